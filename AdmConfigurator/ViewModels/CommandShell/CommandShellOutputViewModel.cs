/*
 * Collects text from the device service (debug output, asynchronous answers, connect and
 * disconnect), from messenger messages and from debug-mode switches, and appends each piece as a
 * timestamped line to a text document shown as shell output. Every print is posted to the WPF
 * dispatcher, so the document and its running length counter are changed only on the UI thread,
 * even when event handlers run on other threads. Debug output passes through one of two filters,
 * chosen by device features and a saved user setting. The MC60 filter depends on channel bits
 * reported by the debug controller. Text is also traced to two NLog loggers, and the whole
 * document is cleared once the printed length passes a fixed cap.
 */
using System;
using System.Windows.Input;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.DebugMode;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM;
using Peldevio.Localization.Properties;
using GalaSoft.MvvmLight.Messaging;
using ICSharpCode.AvalonEdit.Document;
using NLog;

namespace AdmConfigurator.ViewModels.CommandShell
{
    internal class CommandShellOutputViewModel : ViewModelBase
    {
        #region Fields

        private TextDocument _shellOutputDocument;
        private bool _isDebugModeEnabled;
        private ICommand _copyAllCommand;
        private ICommand _clearAllCommand;

        /// <summary>
        /// Cap of 104,857,600 characters (100 × 1024 × 1024) on the text counted in
        /// _outputTextTotalLength; going above it clears the whole document.
        /// </summary>
        private const int MaxOutputTextTotalLength = 1024 * 1024 * 100;

        /// <summary>
        /// Bit positions in the debug channel mask delivered by DebugChannelsWritten;
        /// OnDebugChannelsWritten tests bits 0, 3 and 7 to set the three MC60 channel flags.
        /// </summary>
        private const int MC60SystemDebugChannelIndex = 0;
        private const int MC60GpsMsgDebugChannelIndex = 3;
        private const int MC60BluetoothDebugChannelIndex = 7;

        /// <summary>
        /// Sum of the raw text lengths printed since the last clear; timestamps and line breaks
        /// added by PrintText are not counted, so the document holds somewhat more characters than
        /// this value.
        /// </summary>
        private int _outputTextTotalLength;

        /// <summary>
        /// The first logger gets filtered debug output, while the raw logger gets debug output
        /// before any filtering; for all other messages both receive the same text.
        /// </summary>
        private readonly Logger _debugModedLogger = LogManager.GetLogger("DebugModeLogger");
        private readonly Logger _debugModeRawLogger = LogManager.GetLogger("DebugModeRawLogger");

        /// <summary>
        /// Upper-cased device type set by OnDevicePrepared; null means no connect message is
        /// pending a matching disconnect message.
        /// </summary>
        private string _deviceTypeName;

        /// <summary>
        /// Должен ли принтер обрезать вывод до последнего 0D0A
        /// </summary>
        private bool _endOfLineFilter;

        /// <summary>
        /// Сервис устройства, к которому подключены события
        /// </summary>
        private readonly IDeviceService _deviceService;
        private readonly IDebugController _debugController;
        private readonly IFeatureMap _featureMap;

        /// <summary>
        /// Максимальная длина последовательности сообщений, которая отрезается в логе
        /// </summary>
        private const int FilterLogMessageSequenceMaxLength = 2;

        /// <summary>
        /// Количество типов последовательностей сообщений, которые отрезаются в логе
        /// </summary>
        private const int FilterLogMessageSequenceCount = 2;

        /// <summary>
        /// Counters for FilterLogMessageSequenceDebug, one per sequence type: index 0 tracks
        /// QSPPREAD lines and index 1 QBTGATCSCAN lines, each holding how many consecutive pattern
        /// lines have been hidden so far, from 0 to FilterLogMessageSequenceMaxLength.
        /// </summary>
        private readonly int[] _filterLogMessageSequenceLengths = new int[FilterLogMessageSequenceCount];

        #endregion

        #region Interface

        /// <summary>
        /// Документ вывода
        /// </summary>
        public TextDocument ShellOutputDocument
        {
            get
            {
                return _shellOutputDocument;
            }
            set
            {
                if (Equals(value, _shellOutputDocument))
                {
                    return;
                }
                _shellOutputDocument = value;
                RaisePropertyChanged(@"ShellOutputDocument");
            }
        }

        /// <summary>
        /// Флаг включения режима дебаггинга
        /// </summary>
        public bool IsDebugModeEnabled
        {
            get
            {
                return _isDebugModeEnabled;
            }
            set
            {
                if (value == _isDebugModeEnabled)
                {
                    return;
                }
                _isDebugModeEnabled = value;
                RaisePropertyChanged(@"IsDebugModeEnabled");
            }
        }
        /// <summary>
        /// Last known MC60 channel states, changed only by OnDebugChannelsWritten on devices with
        /// the MC60 log filter feature; false means FilterMC60BluetoothLogs hides that channel's
        /// messages.
        /// </summary>
        private bool _isMC60BluetoothChannelEnabled;
        private bool _isMC60SystemChannelEnabled;
        private bool _isMC60GnssMsgChannelEnabled;

        /// <summary>
        /// Команда копирования вывода
        /// </summary>
        public ICommand CopyAllCommand
        {
            get
            {
                // The command is created on first access and reused afterwards; its parameter is
                // ignored.
                return _copyAllCommand ?? (_copyAllCommand = new RelayCommand(o => CopyAll()));
            }
        }

        /// <summary>
        /// Команда очистки вывода
        /// </summary>
        public ICommand ClearAllCommand
        {
            get
            {
                return _clearAllCommand ?? (_clearAllCommand = new RelayCommand(o => ClearAll()));
            }
        }

        /// <summary>
        /// Конструктор по умолчания
        /// </summary>
        /// <param name="deviceService">Сервис устройства</param>
        public CommandShellOutputViewModel(IDeviceService deviceService)
        {
            _deviceService = deviceService;
            // Feature map and debug controller are fetched once here, so feature checks and
            // channel events refer to the objects the service returned at construction.
            _featureMap = deviceService.GetFeatureMap();
            _debugController = deviceService.GetDebugController();

            _deviceService.DeviceDisconnected += OnDeviceDisconnected;
            _deviceService.DebugOutputReceived += OnDebugOutputReceived;
            _deviceService.AsyncAnswerReceived += OnAsyncAnswerReceived;

            _debugController.DebugChannelsWritten += OnDebugChannelsWritten;

            Messenger.Default.Register<string>(this, @"ShellOutputReadyToPrint", OnShellOutputReadyToPrint);
            Messenger.Default.Register<bool>(this, @"PrintDebugModeState", OnPrintDebugModeState);

            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", o => OnDevicePrepared());

            // The true argument lets MVVM Light deliver messages whose type derives from or
            // implements IUserApplicationSettings, so concrete settings objects reach the load and
            // save handlers.
            Messenger.Default.Register<IUserApplicationSettings>(this, @"UserApplicationSettingsLoading", true, OnUserApplicationSettingsLoading);
            Messenger.Default.Register<IUserApplicationSettings>(this, @"UserApplicationSettingsSaving", true, OnUserApplicationSettingsSaving);

            ShellOutputDocument = new TextDocument();
            IsDebugModeEnabled = false;

            // The flags start cleared, so until the controller reports written channels,
            // temperature, Bluetooth scan and GNSS command lines are hidden by the MC60 filter.
            _isMC60BluetoothChannelEnabled = false;
            _isMC60SystemChannelEnabled = false;
            _isMC60GnssMsgChannelEnabled = false;

            _outputTextTotalLength = 0;
            _deviceTypeName = null;
        }

        private void OnDebugChannelsWritten(object sender, DebugChannelWrittenEventArgs args)
        {
            // Devices without the MC60 filter feature keep the flags unchanged;
            // OnDebugOutputReceived does not consult them for such devices.
            if (!_featureMap.HasFeature(FeatureType.MC60_DebugLogFilter))
            {
                return;
            }

            // Each flag reads one bit of the mask. Example: DebugChannels = 0x89 (binary 1000
            // 1001) has bits 0, 3 and 7 set, so all three flags become true; 0x08 enables only the
            // GNSS message channel.
            _isMC60BluetoothChannelEnabled = ((args.DebugChannels >> MC60BluetoothDebugChannelIndex) & 1) != 0;
            _isMC60SystemChannelEnabled = ((args.DebugChannels >> MC60SystemDebugChannelIndex) & 1) != 0;
            _isMC60GnssMsgChannelEnabled = ((args.DebugChannels >> MC60GpsMsgDebugChannelIndex) & 1) != 0;
        }

        /// <summary>
        /// Выполняет деинициализацию вьюмодели
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();

            // Removes the handlers attached in the constructor so the device service and debug
            // controller stop calling into this view model after cleanup.
            if (_deviceService != null)
            {
                _deviceService.DeviceDisconnected -= OnDeviceDisconnected;
                _deviceService.DebugOutputReceived -= OnDebugOutputReceived;
                _deviceService.AsyncAnswerReceived -= OnAsyncAnswerReceived;
            }

            if (_debugController != null)
            {
                _debugController.DebugChannelsWritten -= OnDebugChannelsWritten;
            }
        }

        #endregion

        #region Messages handling

        /// <summary>
        /// Обрабатывает сообщение о завершении процедуры определения состояния устройства
        /// </summary>
        private void OnDevicePrepared()
        {
            IDeviceIdentification deviceIdentification = _deviceService.DeviceIdentification;
            // Without identification nothing is printed and _deviceTypeName keeps its previous
            // value.
            if (deviceIdentification == null)
            {
                return;
            }

            _deviceTypeName = deviceIdentification.DeviceType.ToString().ToUpper();
            
            var message = string.Format(Resources.CommandShell_DeviceConnected_Message, _deviceTypeName);
            PrintTextSafeBeginInvoke(message);
        }

        /// <summary>
        /// Обрабатывает сообщение об отключении устройства
        /// </summary>
        /// <param name="sender">Источник</param>
        /// <param name="e">Параметры</param>
        private void OnDeviceDisconnected(object sender, EventArgs e)
        {
            // The name is cleared after printing, so repeated disconnect events produce a single
            // message until the next OnDevicePrepared.
            if (_deviceTypeName != null)
            {
                var message = string.Format(Resources.CommandShell_DeviceDisconnected_Message, _deviceTypeName);
                PrintTextSafeBeginInvoke(message);
                _deviceTypeName = null;
            }
        }

        /// <summary>
        /// Обрабатывает сообщение, предлагающее печатать данные в на экран
        /// </summary>
        /// <param name="text">Поток байтов</param>
        /// <exception cref="InvalidOperationException">Исключение в случае несоответствия типов</exception>
        private void OnShellOutputReadyToPrint(string text)
        {
            // The text is shown in every mode; the loggers receive it only while debug mode is on.
            PrintTextSafeBeginInvoke(text);

            if (IsDebugModeEnabled)
            {
                _debugModedLogger.Trace(text);
                _debugModeRawLogger.Trace(text);
            }
        }

        /// <summary>
        /// Обрабатывает сообщение информации с origin = MsgOrigin::DBG_OUTPUT
        /// </summary>
        /// <param name="sender">Источник</param>
        /// <param name="stringDataEventArgs">Аргументы</param>
        /// <exception cref="InvalidOperationException">Исключение в случае несоответствия типов</exception>
        private void OnDebugOutputReceived(object sender, StringDataEventArgs stringDataEventArgs)
        {
            var data = stringDataEventArgs.Data;
            // The end-of-line filter needs both the user setting and the device feature, and it
            // takes precedence: when it applies, the MC60 filter is skipped even if that feature
            // is present.
            if (_endOfLineFilter && _featureMap.HasFeature(FeatureType.DebugEndOfLineFilter))
            {
                var endOfLineData = FilterADMP50Logs(data);
                PrintTextSafeBeginInvoke(endOfLineData);
                _debugModedLogger.Trace(endOfLineData);
            }
            else if (!_featureMap.HasFeature(FeatureType.MC60_DebugLogFilter) || FilterMC60BluetoothLogs(data))
            {
                // Reached when the device lacks the MC60 filter feature or the filter accepted the
                // line; a rejected line is neither shown nor written to the filtered log.
                PrintTextSafeBeginInvoke(data);
                _debugModedLogger.Trace(data);
            }

            // The raw log receives every unfiltered chunk, regardless of IsDebugModeEnabled and of
            // both filters.
            _debugModeRawLogger.Trace(data);
        }

        /// <summary>
        /// Обрабатывает сообщение о выполнении запроса <see cref="SwitchDebugModeCommand" />
        /// </summary>
        /// <param name="isDebugModeEnabled">Успешность выполнения</param>
        private void OnPrintDebugModeState(bool isDebugModeEnabled)
        {
            // Updating the property first means later shell output and async answers are logged
            // according to the new state.
            IsDebugModeEnabled = isDebugModeEnabled;

            string message = isDebugModeEnabled ? Resources.CommandShell_DebugMode_Enabled_Message : Resources.CommandShell_DebugMode_Disabled_Message;
            PrintTextSafeBeginInvoke(message);
            
            _debugModedLogger.Trace(message);
            _debugModeRawLogger.Trace(message);
        }

        /// <summary>
        /// Обрабатывает сообщение информации с origin != MsgOrigin::DBG_OUTPUT
        /// </summary>
        /// <param name="sender">Источник</param>
        /// <param name="stringDataEventArgs">Аргументы</param>
        /// <exception cref="InvalidOperationException">Исключение в случае несоответствия типов</exception>
        private void OnAsyncAnswerReceived(object sender, StringDataEventArgs stringDataEventArgs)
        {
            var data = stringDataEventArgs.Data;
            PrintTextSafeBeginInvoke(data);

            if (IsDebugModeEnabled)
            {
                _debugModedLogger.Trace(data);
                _debugModeRawLogger.Trace(data);
            }
        }

        private void OnUserApplicationSettingsLoading(IUserApplicationSettings userApplicationSettings)
        {
            // A null settings object leaves the current filter flag unchanged.
            if (userApplicationSettings == null)
            {
                return;
            }

            _endOfLineFilter = userApplicationSettings.EndOfLineFilter;
        }

        private void OnUserApplicationSettingsSaving(IUserApplicationSettings userApplicationSettings)
        {
            if (userApplicationSettings == null)
            {
                return;
            }

            // Writes the current filter flag back so the saved settings carry it.
            userApplicationSettings.EndOfLineFilter = _endOfLineFilter;
        }
        
        #endregion

        #region Actions

        /// <summary>
        /// Копирует текст из вывода в буфер обмена
        /// </summary>
        private void CopyAll()
        {
            var text = ShellOutputDocument.Text;
            // Empty output leaves the clipboard untouched.
            if (!string.IsNullOrEmpty(text))
            {
                System.Windows.Clipboard.SetText(text);
            }
        }

        /// <summary>
        /// Очищает вывод
        /// </summary>
        private void ClearAll()
        {
            ShellOutputDocument.Text = string.Empty;
            // Resetting the counter makes the size cap count from the cleared state; PrintTextSafe
            // also calls this method when the cap is passed.
            _outputTextTotalLength = 0;
        }

        #endregion

        #region Text printing

        private void PrintTextSafeBeginInvoke(string text)
        {
            // Null or empty text is dropped before dispatching, so no bare timestamp line is
            // added.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // BeginInvoke queues the print on the application's UI dispatcher and returns at once,
            // so callers never wait for the document update and prints queued at the same priority
            // are applied in the order they were queued.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                PrintTextSafe(text);
            }));
        }

        /// <summary>
        /// Осуществляет потокобезопасный вывод текста
        /// </summary>
        ///<param name="text">Текст, который следует напечатать</param>
        private void PrintTextSafe(string text)
        {
            PrintText(text);

            // Only the raw text length is added. With the cap at 104,857,600, a print that raises
            // the total from 104,857,000 to 104,858,100 is shown and then the whole document,
            // including that print, is cleared; reaching exactly the cap does not clear.
            _outputTextTotalLength += text.Length;
            if (_outputTextTotalLength > MaxOutputTextTotalLength)
            {
                ClearAll();
            }
        }

        private void PrintText(string text)
        {
            // Each entry gets a local-time prefix; for example, text "OK" printed at 14:03:07
            // becomes "[14:03:07]: OK".
            string outputText = string.Format(@"[{0:HH:mm:ss}]: {1}", DateTime.UtcNow.ToLocalTime(), text);
            // A line break is prepended only when the document already has text, so the first
            // entry after a clear starts at the top without a blank line.
            if (ShellOutputDocument.TextLength > 0)
            {
                outputText = Environment.NewLine + outputText;
            }
            ShellOutputDocument.Insert(ShellOutputDocument.TextLength, outputText);
        }

        /// <summary>
        /// Обрабатывает данные для принтера ADM
        /// </summary>
        /// <param name="stringData">Данные для печати или в Debug Mode</param>
        /// <returns>Обработанные данные</returns>
        private string FilterADMP50Logs(string stringData)
        {
            string result;
            // Only chunks containing MODEM_MSG are changed; any other chunk is returned as it
            // came.
            var isModemMessage = stringData.Contains(@"MODEM_MSG");
            var hasEndOfLine = stringData.Contains("\r\n");// \r\n означает конец строки
            var hasDoubleEndOfLines = stringData.Contains("\r\r\n");// \r\r\n означает два конца линии

            // The \r\r\n case is tested first because replacing \r\n first would leave a stray \r.
            // Example: "MODEM_MSG a\r\r\nb" becomes "MODEM_MSG a\nb", where \n is the two visible
            // characters backslash and n, so the line break disappears from the entry.
            if (isModemMessage && hasDoubleEndOfLines)
            {
                result = stringData.Replace("\r\r\n", @"\n");
            }
            else if (isModemMessage && hasEndOfLine)
            {
                result = stringData.Replace("\r\n", @"\n");
            }
            else
            {
                return stringData;
            }

            return result;
        }

        /// <summary>
        /// Обрабатывает данные для принтера MC60
        /// </summary>
        /// <param name="paramLine"></param>
        /// <returns></returns>
        private bool FilterMC60BluetoothLogs(string paramLine)
        {
            // Null or blank input counts as accepted; PrintTextSafeBeginInvoke later drops null or
            // empty text.
            if (string.IsNullOrWhiteSpace(paramLine))
            {
                return true;
            }

            // Leading characters from the listed set are stripped so the prefix checks below still
            // match when a line begins with whitespace, quotes, asterisks or backslashes.
            var line = paramLine.TrimStart(' ', '\t', '\n', 'n', '*', '\'', '*', '\\', '"');

            var isOutputToCommandShell = true;

            // +QBTIND lines are hidden whatever the channel state; the next three prefixes are
            // hidden only while their channel is off.
            if (line.StartsWith("+QBTIND"))
            {
                isOutputToCommandShell = false;
            }
            else if (!_isMC60SystemChannelEnabled && line.StartsWith("+QTEMP:"))
            {
                isOutputToCommandShell = false;
            }
            else if (!_isMC60BluetoothChannelEnabled && line.StartsWith("+QBTGATCSCAN"))
            {
                isOutputToCommandShell = false;
            }
            else if (!_isMC60GnssMsgChannelEnabled && line.StartsWith("+QGNSSCMD"))
            {
                isOutputToCommandShell = false;
            }
            else
            {
                // Lines not matched by a prefix go through the sequence filters. The QSPPREAD
                // counter is updated for every such line, while the QBTGATCSCAN counter is updated
                // only when the Bluetooth channel is off and the first filter let the line
                // through.
                isOutputToCommandShell = FilterLogMessageSequenceDebug(line, "QSPPREAD", 0);
                if (!_isMC60BluetoothChannelEnabled && isOutputToCommandShell)
                {
                    isOutputToCommandShell = FilterLogMessageSequenceDebug(line, "QBTGATCSCAN", 1);
                }
            }

            return isOutputToCommandShell;
        }

        /// <summary>
        /// Отключает вывод поледовательностей длиной не более <see cref="FilterLogMessageSequenceMaxLength" /> в Command Shell.
        /// Для регистрации начала последовательности, отсчета длины последовательности и ее скрытия необходимо входное сообщение,
        /// содержающее <see cref="filterPattern" /> и не содержащее разделителя ("<"). 
        /// Механизм основан на том, что последовательности начинаются с указанного <see cref="filterPattern" /> 
        /// и заканчиваются разделителем ("<") с <see cref="FilterLogMessageSequenceMaxLength" /> непрерывающимися сообщениями между ними.
        /// Пару последовательностей можно легко дополнить.
        /// ВНИМАНИЕ: каждая последовательность подлежит учету в <see cref="FilterLogMessageSequenceCount" /> и регистрации в <see cref="_filterLogMessageSequenceLengths" />.
        /// </summary>
        /// <param name="data">Входное сообщение</param>
        /// <param name="filterPattern">Начало последовательности</param>
        /// <param name="filterSequenceIndex">Индекс типа последовательности</param>
        /// <returns>True, если сообщение выводится в Command Shell</returns>
        private bool FilterLogMessageSequenceDebug(string data, string filterPattern, int filterSequenceIndex)
        {
            bool isOutputToCommandShell = true;

            // Trace with a maximum length of 2: two lines containing the pattern raise the counter
            // to 1 and then 2 and are hidden; a third pattern line at count 2 is not caught here
            // and falls through to the checks below.
            if (data.Contains(filterPattern) && _filterLogMessageSequenceLengths[filterSequenceIndex] < FilterLogMessageSequenceMaxLength)
            {
                _filterLogMessageSequenceLengths[filterSequenceIndex]++;
                isOutputToCommandShell = false;
            }
            else if (data.StartsWith("<") && _filterLogMessageSequenceLengths[filterSequenceIndex] >= FilterLogMessageSequenceMaxLength)
            {
                // The "<" terminator is hidden only after a full run of
                // FilterLogMessageSequenceMaxLength pattern lines; after a single pattern line it
                // reaches the else branch and is shown.
                _filterLogMessageSequenceLengths[filterSequenceIndex] = 0;
                isOutputToCommandShell = false;
            }
            else
            {
                // Any other line ends the run: the counter returns to 0 and the line is shown, so
                // a later pattern line starts a new run.
                _filterLogMessageSequenceLengths[filterSequenceIndex] = 0;
            }

            return isOutputToCommandShell;
        }
        #endregion
    }
}
