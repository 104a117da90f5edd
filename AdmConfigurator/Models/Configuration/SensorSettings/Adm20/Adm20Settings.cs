/*
 * Holds one ADM20 reader's settings and turns them into device actions. These actions read the
 * reader's address and mode, write enable, disable and output-mode commands, build command lines
 * for an external config list, and apply incoming text commands to another configuration. The
 * Index setter keeps the group name, mode settings and existing action sets aligned. The action
 * sets are built once, in the constructors. PrepareWriteChanges stores the output mode to send in
 * a field that WriteOutputModeAsync and the config-list builder read later, so it must run before
 * those actions execute.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands.Adm20;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;
using System.Threading.Tasks;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Adm20
{
    internal class Adm20Settings : ConfigurationSettingsGroupBase, IAdm20Settings, IIndexedConfigurationSettingsGroup
    {
        /// <summary>
        /// Output mode actually sent by the output-mode actions; InActive until PrepareWriteChanges
        /// sets it, and forced to InActive when the reader is being switched off.
        /// </summary>
        private ActivityState _outputModeToWrite;
        private int _index;
        private IConfigurationActionSet _enableReaderActionSet;
        private IConfigurationActionSet _disableReaderActionSet;
        private IConfigurationActionSet _outputModeNewValue;
        private IConfigurationActionSet _outputModePrepareActionSet;

        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                // ModeSettings is still null when the int constructor assigns Index, so this check
                // is needed.
                if (ModeSettings != null)
                {
                    ModeSettings.UpdateIndex(_index);
                }
                SettingsGroupName = ConfigurationSettingGroupNames.CreateAdm20ReaderSettingsGroupName(Index);
                // Renames the already created action sets so they stay in the reader's current
                // group.
                if (_enableReaderActionSet != null)
                {
                    _enableReaderActionSet.SettingsGroupName = SettingsGroupName;
                }
                if (_disableReaderActionSet != null)
                {
                    _disableReaderActionSet.SettingsGroupName = SettingsGroupName;
                }
                if (_outputModeNewValue != null)
                {
                    _outputModeNewValue.SettingsGroupName = SettingsGroupName;
                }
            }
        }

        public int ElementIndex { get { return Index; } }

        public byte Address { get; set; }

        public IAdm20ModeSettings ModeSettings { get; set; }

        public ActivityState OutputMode { get; set; }

        /// <summary>
        /// Создает новые настройки на основе индекса по умолчанию
        /// </summary>
        public Adm20Settings()
        {
            // Index stays 0 and ModeSettings stays null here, so ModeSettings must be assigned
            // before any prepare, write or read method dereferences it.
            _outputModeToWrite = ActivityState.InActive;
            ConstructWriteActions();
        }

        /// <summary>
        /// Создает новые настройки последовательного считывателя
        /// </summary>
        /// <param name="readerIndex">индекс считывателя</param>
        public Adm20Settings(int readerIndex)
        {
            Index = readerIndex;
            // Created after Index is set, so it gets the index through its constructor; the Index
            // setter had nothing to forward it to yet.
            ModeSettings = new Adm20ModeSettings(Index);
            _outputModeToWrite = ActivityState.InActive;
            ConstructWriteActions();
        }

        /// <summary>
        /// Создает запросы записи
        /// </summary>
        private void ConstructWriteActions()
        {
             // Recomputed here because the default constructor never runs the Index setter.
             SettingsGroupName = ConfigurationSettingGroupNames.CreateAdm20ReaderSettingsGroupName(Index);
             // The enable set pairs its write with a read-back through ReadAdm20ReaderAsync, a
             // config-list builder and CheckAdm20ReaderEquality as comparison. The disable set
             // shares the read and comparison but has no config-list builder.
             _enableReaderActionSet = CreateVerifiableActionSet(WriteEnableReaderAsync, ReadAdm20ReaderAsync, PrepareEnableReadCommandAsync,
                                                                (IAdm20Settings settings) => CheckAdm20ReaderEquality(settings));
             _disableReaderActionSet = CreateVerifiableActionSet(WriteDisableReaderAsync, ReadAdm20ReaderAsync, null,
                                                                (IAdm20Settings settings) => CheckAdm20ReaderEquality(settings));
             _outputModeNewValue = CreateWriteActionSet(WriteOutputModeAsync);
             _outputModePrepareActionSet = CreateWriteToExternConfigActionSet(PrepareOutputModeCommandAsync);
        }

        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // Reading goes through the enable set because it carries ReadAdm20ReaderAsync.
            actionSetList.Add(_enableReaderActionSet);
            base.PrepareRead(actionSetList, featureMap);
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            var otherAdm20Settings = otherConfigurationSettingsGroup as IAdm20Settings;
            // A reader mode of None means the reader is to be switched off, so the disable set
            // replaces the enable set.
            bool shouldDisable = (ModeSettings.ReaderMode == Adm20ReaderMode.None);
            AddActionSetIfHasChanges(shouldDisable ? _disableReaderActionSet : _enableReaderActionSet, actionSetList, otherConfigurationSettingsGroup);
            if (featureMap.HasFeature(FeatureType.Adm20OutputMode))
            {
                // Queued when there is no comparable IAdm20Settings or the modes differ. For
                // example, with reader mode None, OutputMode Active and the other side InActive, a
                // write of InActive is queued.
                if (otherAdm20Settings == null || OutputMode != otherAdm20Settings.OutputMode)
                {
                    _outputModeToWrite = shouldDisable ? ActivityState.InActive : OutputMode;
                    actionSetList.Add(_outputModeNewValue); 
                }
            }
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
        }

        /// <summary>
        /// Записывает считыватель последовательного интерфейса в конфиг прибора
        /// </summary>
        private async Task WriteEnableReaderAsync(ICommandProcessor commandProcessor)
        {
            var command = new Adm20Command(Index, Address, ModeSettings.ReaderMode);

            await commandProcessor.SendAndReceiveAnswerAsync<Adm20Answer>(command);
        }

        /// <summary>
        /// Выключает последовательних считыватель в конфиге прибора
        /// </summary>
        private async Task WriteDisableReaderAsync(ICommandProcessor commandProcessor)
        {
            // The address 0xFF is what the rest of this class treats as a switched-off reader; see
            // CheckAdm20ReaderEquality and PrepareConfigList.
            var command = new Adm20Command(Index, 0xFF, ModeSettings.ReaderMode);

            await commandProcessor.SendAndReceiveAnswerAsync<Adm20Answer>(command);
        }

        private async Task WriteOutputModeAsync(ICommandProcessor commandProcessor)
        {
            var outModeCommand = new Adm20OutModeCommand(Index, _outputModeToWrite);
            await commandProcessor.SendAndReceiveAnswerAsync<List<ActivityState>>(outModeCommand);
        }

        /// <summary>
        /// Считывает конфигурацию последовательных считывателей
        /// </summary>
        private async Task ReadAdm20ReaderAsync(ICommandProcessor commandProcessor)
        {
            var command = new Adm20Command(Index);
            var answer = await commandProcessor.SendAndReceiveAnswerAsync<Adm20Answer>(command);
            // The answer overwrites the local Address and ReaderMode, which
            // CheckAdm20ReaderEquality then compares with the other settings.
            Address = answer.Address;
            ModeSettings.ReaderMode = answer.ReaderMode;
        }

        /// <summary>
        /// Проверяет соответствие текущего считывателя последовательного интерфейса считывателю в ADM
        /// </summary>
        private bool CheckAdm20ReaderEquality(IAdm20Settings otherAdm20Settings)
        {
            var isEqual = ModeSettings.ReaderMode == otherAdm20Settings.ModeSettings.ReaderMode;
            // For a switched-off reader the other side's address is ignored and only the own
            // address must be 0xFF. For example, both modes None with own Address 5 gives false.
            if (ModeSettings.ReaderMode == Adm20ReaderMode.None)
            {
                return isEqual && Address == 0xFF;
            }
            return isEqual && Address == otherAdm20Settings.Address;
        }

        private void PrepareOutputModeCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            // Uses the output mode last stored by PrepareWriteChanges, or InActive from the
            // constructor.
            var outModeCommand = new Adm20OutModeCommand(Index, _outputModeToWrite);

            ConfigList.Add(outModeCommand.CommandData);
        }

        /// <summary>
        /// Получает команду для записи/удаления считывателя последовательного интерфейса для записи в конфиг
        /// </summary>
        private void PrepareEnableReadCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var adm20Command = new Adm20Command(Index, Address, ModeSettings.ReaderMode);

            ConfigList.Add(adm20Command.CommandData);
        }

        /// <summary>
        /// Устанавливает пришедшую команду
        /// </summary>
        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            var adm20Command = new Adm20Command(Index, Address, ModeSettings.ReaderMode);
            var outModeCommand = new Adm20OutModeCommand(Index, _outputModeToWrite);

            // The own command texts are split the same way as the incoming command so that their
            // tokens can be compared.
            var adm20 = adm20Command.CommandData.Split(new[] { ' ', ','});
            var adm20Reader = outModeCommand.CommandData.Split(new[] { ' ', ',' });
            var commandArr = command.Split(new[] { ' ', ',' });

            // object.Equals on two strings compares their text. An ADM20OUTMODE command has a
            // different first token, so it falls to the second branch.
            if (Equals("ADM20", commandArr[0]))
            {
                // Applies the command only if it differs from this reader's current command text
                // and its second token matches this reader's. The parsed address and mode go into
                // the reader at the same Index in otherConfiguration, not into this instance.
                if( !Equals(adm20Command.CommandData, command) && Equals(commandArr[1], adm20[1]) ) 
                {
                    var createdAdm20Settings = adm20Command.ProcessExternalCommand(command);

                    var readerIndex = Index;
                    otherConfiguration.SensorSettings.Rs485_Settings.Adm20Configuration.Adm20Readers[readerIndex].Address = createdAdm20Settings.Address;
                    otherConfiguration.SensorSettings.Rs485_Settings.Adm20Configuration.Adm20Readers[readerIndex].ModeSettings.ReaderMode = createdAdm20Settings.ReaderMode;                   
                }
            }
            else if (command.StartsWith("ADM20OUTMODE")) 
            {
                // int.Parse throws on a non-numeric second token.
                int index = int.Parse(commandArr[1]);
                if (!Equals(outModeCommand.CommandData, command) && index == Index) 
                {
                    var createdOutModSettings = outModeCommand.ProcessExternalCommand(command);
                    // Only the first parsed state is used as the output mode.
                    otherConfiguration.SensorSettings.Rs485_Settings.Adm20Configuration.Adm20Readers[index].OutputMode = createdOutModSettings[0];
                }
            }
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }

        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // A reader with address 0xFF contributes nothing to the config list; otherwise each
            // action set is added only when the device reports the matching feature.
            if (featureMap.HasFeature(FeatureType.Adm20OutputMode) && Address != 0xFF)
            {
                actionSetList.Add(_outputModePrepareActionSet);
            }
            var shouldAdd = Address != 0xFF && featureMap.HasFeature(FeatureType.Adm20Reader);
            if (shouldAdd) { actionSetList.Add(_enableReaderActionSet); }
            base.PrepareConfigList(actionSetList, featureMap);
        }
    }
}
