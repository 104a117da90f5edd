/*
 * Holds the tachograph settings: the tachograph mode and port, plus two flags for sending the
 * driver card number and the odometer data. The constructor binds each setting to an action set
 * made of write, read, config-line and equality delegates. PrepareRead, PrepareWriteChanges and
 * PrepareConfigList choose which of those sets run, and each adds the card and odometer sets only
 * when the feature map reports the matching feature. Read methods fill the properties from device
 * answers, and write and config methods build commands from the current property values.
 * SetExternalCommand matches a command line from a file and parses it into another configuration's
 * tachograph settings.
 */
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.Tacho;

namespace AdmConfigurator.Models.Configuration.SensorSettings.TachoSettings
{
  /// <summary>        
    /// Класс - сборка команд для работы с основными настройками тахографа.
    /// </summary>
    internal class TachoSettings : ConfigurationSettingsGroupBase, ITachoSettings
    {
        /// <summary>
        /// 0 - выключен
        /// 1 - ответ тахографа 
        /// 2 - запрос на получение данных
        /// </summary>
        public int TachoType { get; set; }
 
        /// <summary>
        /// 0 - RS-232
        /// 1 - CAN
        /// </summary>
        public int TachoPortType { get; set; }

        /// <summary>
        /// 0 - выключен
        /// 1 - включен
        /// </summary>
        public bool CardNumberTransmitEnabled { get; set; }

        /// <summary>
        /// 0 - выключен
        /// 1 - включен
        /// </summary>
        public bool OdometerDataTransmitEnabled { get; set; }
        

        #region Конструктор.

        public TachoSettings()
        {
            SettingsGroupName = ConfigurationSettingGroupNames.TachoSettingsGroupName;

            // Mode and port share one TachoEnabledCommand, so they are read, compared and written
            // as one set. Changing only the port still sends both values.
            _tachoEnabledActionSet = CreateVerifiableActionSet<ITachoSettings>(
                WriteTachoEnabledAsync,
                ReadTachoEnabledAsync,
                PrepareTachoEnabledCommandAsync,
                CheckTachoEnabledEquality);

            _cardNumberTransmitActionSet = CreateVerifiableActionSet<ITachoSettings>(
                WriteCardNumberTransmitEnabledAsync,
                ReadCardNumberTransmitEnabledAsync,
                PrepareTransmitCardCommandAsync,
                CheckCardNumberTransmitEnabledEquality);

            _odometerDataTransmitActionSet = CreateVerifiableActionSet<ITachoSettings>(
                WriteOdometerDataTransmitEnabledDataAsync,
                ReadOdometerDataTransmitEnabledAsync,
                PrepareTransmitOdometrCommandAsync,
                CheckOdometerDataTransmitEnabledEquality);
        }


        #endregion

        #region IConfigurationSettingsGroup implementation.

        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // The on/off set is added without a feature check, so every device is asked for it.
            // The card and odometer sets are added only if the device has those features.
            actionSetList.Add(_tachoEnabledActionSet);

            if (featureMap.HasFeature(FeatureType.TachoCardNumberTransmit))
            {
                actionSetList.Add(_cardNumberTransmitActionSet);
            }

            if (featureMap.HasFeature(FeatureType.TachoOdometerTransmit))
            {
                actionSetList.Add(_odometerDataTransmitActionSet);
            }
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            // Each set is passed with the other group to AddActionSetIfHasChanges. The same
            // feature checks as in PrepareRead apply, so a set for a feature the device lacks is
            // never queued, even if its value differs.
            AddActionSetIfHasChanges(_tachoEnabledActionSet, actionSetList, otherConfigurationSettingsGroup);

            if (featureMap.HasFeature(FeatureType.TachoCardNumberTransmit))
            {
                AddActionSetIfHasChanges(_cardNumberTransmitActionSet, actionSetList, otherConfigurationSettingsGroup);
            }

            if (featureMap.HasFeature(FeatureType.TachoOdometerTransmit))
            {
                AddActionSetIfHasChanges(_odometerDataTransmitActionSet, actionSetList, otherConfigurationSettingsGroup);
            }
        }

        #endregion
      
        #region Tacho ON/OFF

        private readonly IConfigurationActionSet _tachoEnabledActionSet;
        private async Task ReadTachoEnabledAsync(ICommandProcessor commandProcessor)
        {
            var result = await commandProcessor.SendAndReceiveAnswerAsync<System.Tuple<int, int>>(new TachoEnabledCommand());
            // A null answer leaves TachoType and TachoPortType at their earlier values instead of
            // setting them to 0.
            if (result != null)
            {
                TachoType = result.Item1;
                TachoPortType = result.Item2;
            }
        }

        private bool CheckTachoEnabledEquality(ITachoSettings otherTachoSettings)
        {
            // Both fields must match. For example, mode 1 with port 0 against mode 1 with port 1
            // counts as a change, and the whole pair is written.
            return TachoType == otherTachoSettings.TachoType &&
                   TachoPortType == otherTachoSettings.TachoPortType;
        }

        private async Task WriteTachoEnabledAsync(ICommandProcessor commandProcessor)
        {
            var command = new TachoEnabledCommand(TachoType, TachoPortType);
            // The answer is awaited only so the write finishes. The properties are not updated
            // from it.
            await commandProcessor.SendAndReceiveAnswerAsync<System.Tuple<int, int>>(command);
        }

        #endregion        

        #region Card number transmit

        private readonly IConfigurationActionSet _cardNumberTransmitActionSet;

        private async Task ReadCardNumberTransmitEnabledAsync(ICommandProcessor commandProcessor)
        {
            var command = new TachoTransmitCardNumberCommand();
            // The bool answer overwrites the flag directly. Unlike the mode read, there is no null
            // case to leave the old value in place.
            var answer = await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);

            CardNumberTransmitEnabled = answer;
        }

        private bool CheckCardNumberTransmitEnabledEquality(ITachoSettings otherTachoSettings)
        {
            return CardNumberTransmitEnabled == otherTachoSettings.CardNumberTransmitEnabled;
        }

        private async Task WriteCardNumberTransmitEnabledAsync(ICommandProcessor commandProcessor)
        {
            // The flag is sent as it stands in this instance. This is the value the read above
            // filled in, or the value the user changed.
            var command = new TachoTransmitCardNumberCommand(CardNumberTransmitEnabled);
            await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
        }

        #endregion

        #region Odometer transmit

        private readonly IConfigurationActionSet _odometerDataTransmitActionSet;

        private async Task ReadOdometerDataTransmitEnabledAsync(ICommandProcessor commandProcessor)
        {
            var command = new TachoTransmitOdometerCommand();
            var answer = await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);

            OdometerDataTransmitEnabled = answer;
        }

        private bool CheckOdometerDataTransmitEnabledEquality(ITachoSettings otherTachoSettings)
        {
            return OdometerDataTransmitEnabled == otherTachoSettings.OdometerDataTransmitEnabled;
        }

        private async Task WriteOdometerDataTransmitEnabledDataAsync(ICommandProcessor commandProcessor)
        {
            var command = new TachoTransmitOdometerCommand(OdometerDataTransmitEnabled);
            await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
        }

        #endregion
        #region Конфигурация тахографа для конфигурации в файле

        /// <summary>
        /// Uses the same selection as PrepareRead, and then the base call adds its own sets. The
        /// tachograph lines therefore come before anything the base adds.
        /// </summary>
        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {                       
            actionSetList.Add(_tachoEnabledActionSet);

            if (featureMap.HasFeature(FeatureType.TachoCardNumberTransmit))
            {
                actionSetList.Add(_cardNumberTransmitActionSet);
            }

            if (featureMap.HasFeature(FeatureType.TachoOdometerTransmit))
            {
                actionSetList.Add(_odometerDataTransmitActionSet);
            }

            base.PrepareConfigList(actionSetList, featureMap);
            
        }
        /// <summary>
        /// Builds the command from the current mode and port and stores its CommandData text as one
        /// line of the file configuration.
        /// </summary>
        private void PrepareTachoEnabledCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var command = new TachoEnabledCommand(TachoType, TachoPortType);
            ConfigList.Add(command.CommandData);
        }
        private void PrepareTransmitCardCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var command = new TachoTransmitCardNumberCommand(CardNumberTransmitEnabled);
            ConfigList.Add(command.CommandData);
        }
        private void PrepareTransmitOdometrCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var command = new TachoTransmitOdometerCommand(OdometerDataTransmitEnabled);
            ConfigList.Add(command.CommandData);
        }
        /// <summary>
        /// The three commands are built from this group's values only to get their text. The first
        /// token of each CommandData, split on space or comma, is the prefix that the incoming line
        /// is tested against.
        /// </summary>
        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            var tachoCommand = new TachoEnabledCommand(TachoType, TachoPortType);
            var transmitCardCommand = new TachoTransmitCardNumberCommand(CardNumberTransmitEnabled);
            var transmitOdometrCommand = new TachoTransmitOdometerCommand(OdometerDataTransmitEnabled);

            var tachoCommandStr = tachoCommand.CommandData.Split(new char[] { ' ', ',' });
            var transmitCardCommandStr = transmitCardCommand.CommandData.Split(new char[] { ' ', ',' });
            var transmitOdometrCommandStr = transmitOdometrCommand.CommandData.Split(new char[] { ' ', ',' });
            // Prefixes are tested in the order mode, card, odometer, and only the first match is
            // handled. If the mode prefix is also the start of a card or odometer line, that line
            // is parsed as a mode command.
            if (command.StartsWith(tachoCommandStr[0]))
            {
                // If the incoming line equals the text this group would produce, nothing is set.
                // Otherwise the parsed values go into otherConfiguration, and this instance stays
                // unchanged.
                if (!Equals(tachoCommand.CommandData, command))
                {
                    var parseCommand = tachoCommand.ProcessExternalCommand(command);
                    // ProcessExternalCommand returns the pair in the same order as the read
                    // answer: Item1 is the mode and Item2 is the port.
                    otherConfiguration.SensorSettings.TachoSettings.TachoType = parseCommand.Item1;
                    otherConfiguration.SensorSettings.TachoSettings.TachoPortType = parseCommand.Item2;
                }
            }
            else if (command.StartsWith(transmitCardCommandStr[0]))
            {
                if (!Equals(transmitCardCommand.CommandData, command))
                {
                    otherConfiguration.SensorSettings.TachoSettings.CardNumberTransmitEnabled = transmitCardCommand.ProcessExternalCommand(command);
                }
            }
            else if (command.StartsWith(transmitOdometrCommandStr[0]))
            {
                if (!Equals(transmitOdometrCommand.CommandData, command))
                {
                    otherConfiguration.SensorSettings.TachoSettings.OdometerDataTransmitEnabled = transmitOdometrCommand.ProcessExternalCommand(command);
                }
            }
            // The base is called for every line, whether or not one of the three prefixes matched.
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
        #endregion
    }
}
