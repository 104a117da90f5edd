using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM.Dialogs;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.Service
{
    /// <summary>
    /// Хранит конфигурацию устройства и её копию, редактируемую пользователем; читает, записывает и проверяет её на устройстве,
    /// сохраняет в файл и загружает из файла (.txt - по команде устройства в строке, .admcfg - protobuf).
    /// </summary>
    internal class ConfigurationService : IConfigurationService
    {
        #region Constants

        private const string AdmcfgFileExtension = ".admcfg";
        private const string TxtFileExtension = ".txt";

        #endregion

        #region Fields

        /// <summary>
        /// NLog rules pick targets by this logger name.
        /// </summary>
        private readonly ILogger _configurationLogger = LogManager.GetLogger("ConfigurationLogger");

        private readonly ICommandProcessor _commandProcessor;
        private readonly IFeatureMap _featureMap;

        /// <summary>
        /// Конфигурация загружена в интерфейс: изменения свойств view model с этого момента вносит пользователь
        /// </summary>
        private bool _isLoadingFinished;

        #endregion

        #region Properties

        /// <summary>
        /// Конфигурация, редактируемая пользователем
        /// </summary>
        public IConfiguration CurrentConfiguration { get; private set; }

        /// <summary>
        /// Конфигурация в том виде, в котором она записана в устройстве
        /// </summary>
        public IConfiguration DeviceConfiguration { get; private set; }

        /// <summary>
        /// Конфигурация, полученная применением команд последнего открытого .txt файла к текущей конфигурации
        /// </summary>
        public IConfiguration DeviceConfigurationFromFile { get; private set; }

        /// <summary>
        /// Расширение файла конфигурации, предлагаемое пользователю
        /// </summary>
        public string ConfigurationFileExtension
        {
            // Only .txt is offered, although .admcfg is still accepted for loading and saving.
            get { return TxtFileExtension; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Пользователь изменил параметр конфигурации после её загрузки в интерфейс
        /// </summary>
        public event EventHandler ConfigurationChangedByUser;

        #endregion

        #region Constructor

        public ConfigurationService(IDeviceService deviceService)
        {
            _commandProcessor = deviceService.GetCommandProcessor();
            _featureMap = deviceService.GetFeatureMap();
        }

        #endregion

        #region Device

        /// <summary>
        /// Сбрасывает все конфигурации (при отключении устройства)
        /// </summary>
        public void ClearConfiguration()
        {
            _isLoadingFinished = false;
            CurrentConfiguration = null;
            DeviceConfiguration = null;
            DeviceConfigurationFromFile = null;
        }

        /// <summary>
        /// Читает всю конфигурацию из устройства: она становится и конфигурацией устройства, и редактируемой копией
        /// </summary>
        /// <param name="progressReporter">Получает имя читаемой группы настроек и долю прочитанного</param>
        public async Task ReadConfigurationAsync(IProgressReporter progressReporter)
        {
            // Cleared so that property changes made while the interface fills do not raise
            // ConfigurationChangedByUser. SetLoadingFinishedFlag sets it again.
            _isLoadingFinished = false;

            var configuration = new Configuration();
            configuration.InitializeDuringReading(_featureMap);

            var actionSetList = new List<IConfigurationActionSet>();
            configuration.PrepareRead(actionSetList, _featureMap);

            for (int i = 0; i < actionSetList.Count; i++)
            {
                progressReporter.SetMessage(actionSetList[i].SettingsGroupName);
                await actionSetList[i].ReadAsync(_commandProcessor);
                // Progress is the fraction of action sets done: with 4 sets it reports 0.25, 0.5,
                // 0.75, 1. An empty list skips the loop, so nothing divides by zero.
                progressReporter.SetProgress((double)(i + 1) / actionSetList.Count);
            }

            // Both properties change only after every read succeeded; an exception leaves the
            // previous ones in place. The editable copy is a clone, so edits do not reach
            // DeviceConfiguration.
            DeviceConfiguration = configuration;
            CurrentConfiguration = Clone(configuration);
        }

        /// <summary>
        /// Записывает в устройство группы настроек, которые в текущей конфигурации отличаются от конфигурации устройства
        /// </summary>
        /// <param name="progressReporter">Получает имя записываемой группы настроек и долю записанного</param>
        /// <returns>false, если записывать не с чем сравнивать или устройство не подтвердило запись</returns>
        public async Task<bool> WriteConfigurationAsync(IProgressReporter progressReporter)
        {
            if (CurrentConfiguration == null || DeviceConfiguration == null)
            {
                return false;
            }

            var actionSetList = PrepareWriteChanges(CurrentConfiguration);
            _configurationLogger.Info("Запись конфигурации: групп настроек к записи: {0}.", actionSetList.Count);

            bool isSingleWriteMode = _featureMap.HasFeature(FeatureType.FastConfigurationWrite);
            // With FastConfigurationWrite, the writes are bracketed by an opening (true) and a
            // closing (false) command. If the opening is not confirmed, nothing is written.
            if (isSingleWriteMode && !await _commandProcessor.SendAndReceiveAnswerAsync(new ConfigurationSingleWriteCommand(true)))
            {
                return false;
            }

            for (int i = 0; i < actionSetList.Count; i++)
            {
                progressReporter.SetMessage(actionSetList[i].SettingsGroupName);
                await actionSetList[i].WriteAsync(_commandProcessor);
                progressReporter.SetProgress((double)(i + 1) / actionSetList.Count);
            }

            // Without the feature the result is true once all writes finish; with it, the result
            // is the answer to the closing command.
            return !isSingleWriteMode || await _commandProcessor.SendAndReceiveAnswerAsync(new ConfigurationSingleWriteCommand(false));
        }

        /// <summary>
        /// Читает из устройства записанные группы настроек и сравнивает их с текущей конфигурацией
        /// </summary>
        /// <param name="progressReporter">Получает имя проверяемой группы настроек и долю проверенного</param>
        /// <returns>Имена групп настроек, значения которых в устройстве отличаются от записанных</returns>
        public async Task<string[]> VerifyWrittenConfiguration(IProgressReporter progressReporter)
        {
            // Чтение при проверке не должно менять текущую конфигурацию, поэтому читается её копия. Наборы действий привязаны
            // к своим группам настроек, и копия даёт тот же список изменений, что и записанная конфигурация, в том же порядке.
            var writtenActionSetList = PrepareWriteChanges(CurrentConfiguration);
            var verifyActionSetList = PrepareWriteChanges(Clone(CurrentConfiguration));

            var failedSettingsGroupNames = new List<string>();
            for (int i = 0; i < verifyActionSetList.Count; i++)
            {
                var writtenActionSet = writtenActionSetList[i];
                progressReporter.SetMessage(writtenActionSet.SettingsGroupName);

                // A group with several failing sets is listed once.
                if (!await verifyActionSetList[i].Verify(_commandProcessor, writtenActionSet.TargetConfigurationSettingsGroup) &&
                    !failedSettingsGroupNames.Contains(writtenActionSet.SettingsGroupName))
                {
                    failedSettingsGroupNames.Add(writtenActionSet.SettingsGroupName);
                }

                progressReporter.SetProgress((double)(i + 1) / verifyActionSetList.Count);
            }

            return failedSettingsGroupNames.ToArray();
        }

        /// <summary>
        /// Считает записанную конфигурацию конфигурацией устройства
        /// </summary>
        public void LoadLastWrittenConfiguration()
        {
            _isLoadingFinished = false;
            // A clone, so later edits to CurrentConfiguration stay separate from the device copy.
            DeviceConfiguration = Clone(CurrentConfiguration);
        }

        #endregion

        #region Files

        /// <summary>
        /// Загружает конфигурацию из файла .admcfg: она становится текущей
        /// </summary>
        /// <param name="path">Путь к файлу</param>
        public Task LoadAdmcfgConfigurationFileAsync(string path)
        {
            // Runs on a thread-pool thread, so CurrentConfiguration is assigned there and not on
            // the caller's thread.
            return Task.Run(() =>
            {
                ConfigurationWrapper wrapper;
                using (var stream = File.OpenRead(path))
                {
                    wrapper = Serializer.Deserialize<ConfigurationWrapper>(stream);
                }

                var configuration = (IConfigurationSettingsGroup)wrapper.Configuration;
                // Initialized before it becomes current. If opening or deserializing throws,
                // CurrentConfiguration keeps its previous value.
                configuration.InitializeAfterLoadingFromFile(_featureMap, DeviceConfiguration);
                CurrentConfiguration = wrapper.Configuration;
            });
        }

        /// <summary>
        /// Загружает конфигурацию из файла .txt: каждая строка - команда устройства, которую разбирает знающая её группа настроек.
        /// Результат - текущая конфигурация с применёнными командами (DeviceConfigurationFromFile).
        /// </summary>
        /// <param name="path">Путь к файлу</param>
        /// <exception cref="InvalidDataException">В файле есть строки, которые не знает ни одна группа настроек</exception>
        public Task LoadTxtConfigurationFileAsync(string path)
        {
            return Task.Run(() =>
            {
                var commands = File.ReadAllLines(path).Select(line => line.Trim()).Where(line => line.Length > 0).ToList();

                var currentConfiguration = (IConfigurationSettingsGroup)CurrentConfiguration;
                // Known names are the first tokens of the lines this configuration would export
                // itself; empty names are dropped.
                var knownCommandNames = PrepareConfigList(CurrentConfiguration).Select(GetCommandName).Where(name => name.Length > 0).Distinct().ToList();
                var configurationFromFile = Clone(CurrentConfiguration);
                var unknownCommands = new List<string>();

                foreach (var command in commands)
                {
                    // A line also counts as known if applying it changed the serialized
                    // configuration, even when its name is not exported.
                    var configurationBefore = Serialize(configurationFromFile);
                    // Parsed by the current configuration's groups but written into
                    // configurationFromFile. Lines apply cumulatively, so a later line overrides
                    // an earlier one for the same setting.
                    currentConfiguration.SetExternalCommand(new List<IConfigurationActionSet>(), _featureMap, command, configurationFromFile);

                    bool isKnownCommand = knownCommandNames.Any(command.StartsWith) ||
                                          !configurationBefore.SequenceEqual(Serialize(configurationFromFile));
                    if (!isKnownCommand)
                    {
                        unknownCommands.Add(command);
                    }
                }

                // A single unknown line fails the whole load, and DeviceConfigurationFromFile
                // keeps its previous value.
                if (unknownCommands.Count > 0)
                {
                    _configurationLogger.Warn("Файл конфигурации {0}: неизвестные команды: {1}", path, string.Join("; ", unknownCommands));
                    throw new InvalidDataException(string.Format("Неизвестные команды в файле конфигурации: {0}", string.Join("; ", unknownCommands)));
                }

                DeviceConfigurationFromFile = configurationFromFile;
            });
        }

        /// <summary>
        /// Сохраняет текущую конфигурацию в файл: .txt - командами устройства, .admcfg - protobuf
        /// </summary>
        /// <param name="path">Путь к файлу</param>
        /// <exception cref="ArgumentException">Расширение файла не .txt и не .admcfg</exception>
        public Task SaveConfigurationAsync(string path)
        {
            AdmConfigurationExtensions extension;
            // Checked before Task.Run, so an unsupported extension throws to the caller instead of
            // faulting the returned task.
            if (!ValidateConfigurationFileName(path, out extension))
            {
                throw new ArgumentException(string.Format("Неподдерживаемое расширение файла конфигурации: {0}", path), "path");
            }

            return Task.Run(() =>
            {
                if (extension == AdmConfigurationExtensions.TxtExtension)
                {
                    File.WriteAllLines(path, PrepareConfigList(CurrentConfiguration));
                }
                else
                {
                    // Stamps the current configuration itself, not a copy.
                    CurrentConfiguration.Version = Configuration.Version_Actual;
                    using (var stream = File.Create(path))
                    {
                        Serializer.Serialize(stream, new ConfigurationWrapper(CurrentConfiguration));
                    }
                }
            });
        }

        /// <summary>
        /// Просит view model внести значения из интерфейса в текущую конфигурацию
        /// </summary>
        public void SaveUIConfigurationToCurrent()
        {
            // Messenger sends synchronously, so recipients of the "ConfigurationSaving" token have
            // filled the instance when this returns.
            Messenger.Default.Send(CurrentConfiguration, "ConfigurationSaving");
        }

        /// <summary>
        /// Определяет формат файла конфигурации по его расширению
        /// </summary>
        /// <param name="fileName">Имя или путь файла</param>
        /// <param name="extension">Формат файла (None, если расширение не поддерживается)</param>
        /// <returns>true, если формат файла поддерживается</returns>
        public bool ValidateConfigurationFileName(string fileName, out AdmConfigurationExtensions extension)
        {
            extension = AdmConfigurationExtensions.None;
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }

            // Case is ignored, so "cfg.TXT" is .txt. Only the last extension counts, so
            // "cfg.admcfg.bak" is unsupported.
            var fileExtension = Path.GetExtension(fileName);
            if (string.Equals(fileExtension, TxtFileExtension, StringComparison.OrdinalIgnoreCase))
            {
                extension = AdmConfigurationExtensions.TxtExtension;
            }
            else if (string.Equals(fileExtension, AdmcfgFileExtension, StringComparison.OrdinalIgnoreCase))
            {
                extension = AdmConfigurationExtensions.AdmcfgExtension;
            }

            return extension != AdmConfigurationExtensions.None;
        }

        #endregion

        #region Change tracking

        /// <summary>
        /// Сообщает об изменении параметра конфигурации пользователем (если конфигурация уже загружена в интерфейс)
        /// </summary>
        public void NotifyConfigurationParameterChanged()
        {
            if (_isLoadingFinished)
            {
                ConfigurationChangedByUser?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Следит за свойствами view model, помеченными [NotifyConfigurationChanged]
        /// </summary>
        public void SubscribePropertyChangedEvent(INotifyPropertyChanged viewModel)
        {
            viewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        public void UnsubscribePropertyChangedEvent(INotifyPropertyChanged viewModel)
        {
            // A handler added twice needs two removals.
            viewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }

        /// <summary>
        /// Конфигурация загружена в интерфейс: дальнейшие изменения вносит пользователь
        /// </summary>
        public void SetLoadingFinishedFlag()
        {
            _isLoadingFinished = true;
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty PropertyName, which means all properties changed, is ignored.
            var property = string.IsNullOrEmpty(e.PropertyName) ? null : sender.GetType().GetProperty(e.PropertyName);
            if (property != null && property.IsDefined(typeof(NotifyConfigurationChangedAttribute), true))
            {
                NotifyConfigurationParameterChanged();
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Наборы действий записи групп настроек, которые в конфигурации отличаются от конфигурации устройства
        /// </summary>
        private List<IConfigurationActionSet> PrepareWriteChanges(IConfiguration configuration)
        {
            // VerifyWrittenConfiguration pairs two such lists by index, so their order must match.
            var actionSetList = new List<IConfigurationActionSet>();
            ((IConfigurationSettingsGroup)configuration).PrepareWriteChanges(actionSetList, _featureMap,
                (IConfigurationSettingsGroup)DeviceConfiguration);
            return actionSetList;
        }

        /// <summary>
        /// Команды устройства, задающие конфигурацию (строки .txt файла)
        /// </summary>
        private List<string> PrepareConfigList(IConfiguration configuration)
        {
            var actionSetList = new List<IConfigurationActionSet>();
            ((IConfigurationSettingsGroup)configuration).PrepareConfigList(actionSetList, _featureMap);

            var configList = new List<string>();
            foreach (var actionSet in actionSetList)
            {
                actionSet.WriteToExternConfig(configList, _featureMap);
            }

            return configList;
        }

        private static string GetCommandName(string command)
        {
            // Takes the text up to the first space: "SETHOST1 a,b" gives "SETHOST1", and a line
            // without spaces is returned whole.
            return command.Split(' ')[0];
        }

        private static IConfiguration Clone(IConfiguration configuration)
        {
            // A deep copy through a protobuf round trip; only contract members are copied.
            return Serializer.DeepClone(new ConfigurationWrapper(configuration)).Configuration;
        }

        private static byte[] Serialize(IConfiguration configuration)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, new ConfigurationWrapper(configuration));
                // These bytes are only compared for equality to detect whether a command changed
                // anything.
                return stream.ToArray();
            }
        }

        #endregion
    }
}
