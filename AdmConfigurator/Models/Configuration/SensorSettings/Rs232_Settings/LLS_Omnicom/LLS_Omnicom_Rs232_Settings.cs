/*
 * Keeps an address and a replaced-input index for an LLS Omnicom sensor on the RS232 port. Both
 * values are tied to one device command, which is used to read, write, export to a config list and
 * apply external command text. The constructor builds a single verifiable action set from the
 * write, read, config-list and equality callbacks, and the Prepare overrides decide when that set
 * is added to a caller's list. Reading overwrites both properties from the device answer, while
 * external commands update another configuration rather than this one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.LLS_Omnicom;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.LLS_Omnicom
{
    internal class LLS_Omnicom_Rs232_Settings : ConfigurationSettingsGroupBase, ILLS_Omnicom_Rs232_Settings
    {
        public byte Address { get; set; }

        public byte ReplacedInputIndex { get; set; }

        public LLS_Omnicom_Rs232_Settings()
        {
            SettingsGroupName = ConfigurationSettingGroupNames.Rs232SettingGroupName;
            // The action set is built once and reused for every read, write and config-list
            // request, and each callback works on this instance's two properties.
            _llsOmnicom232SettingActionSet = CreateVerifiableActionSet<ILLS_Omnicom_Rs232_Settings>(WriteLlsOmnicom232Async,
                ReadLlsOmnicom232Async, PrepareDataToInputCommandAsync,
                CheckLlsOmnicom232Equality);
        }

        #region private 

        private readonly IConfigurationActionSet _llsOmnicom232SettingActionSet;

        #endregion

        #region base implementations 
        #region public void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // The set is added without calling the base and without checking the feature map.
            actionSetList.Add(_llsOmnicom232SettingActionSet);
        }
        #endregion

        #region public void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            // The base helper gets the other group to compare against, and no feature check is
            // made here.
            AddActionSetIfHasChanges(_llsOmnicom232SettingActionSet, actionSetList, otherConfigurationSettingsGroup);
        }
        #endregion

        #region private Task ReadLlsOmnicom232Async(ICommandProcessor commandProcessor)
        private async Task ReadLlsOmnicom232Async(ICommandProcessor commandProcessor)
        {
            var answer = await commandProcessor.SendAndReceiveAnswerAsync<LLS_Omnicom_Rs232_DataToInputAnswer>(
                new LLS_Omnicom_Rs232_DataToInputCommand());
            // A null answer leaves both properties at their previous values.
            if (answer != null)
            {
                Address = answer.Address;
                ReplacedInputIndex = answer.ReplacedInputIndex;
            }
        }
        #endregion

        #region private bool CheckLlsOmnicom232Equality(ILLS_Omnicom_Rs232_Settings other)
        private bool CheckLlsOmnicom232Equality(ILLS_Omnicom_Rs232_Settings otherLlsOmnicom232Settings)
        {
            // Both values must match for the group to count as unchanged.
            return (Address == otherLlsOmnicom232Settings.Address && ReplacedInputIndex == otherLlsOmnicom232Settings.ReplacedInputIndex);
        }
        #endregion

        #region private Task WriteLlsOmnicom232Async(ICommandProcessor commandProcessor)
        private async Task WriteLlsOmnicom232Async(ICommandProcessor commandProcessor)
        {
            // The command takes the index first and the address second, and the answer is awaited
            // but discarded.
            await commandProcessor.SendAndReceiveAnswerAsync<LLS_Omnicom_Rs232_DataToInputAnswer>(
                new LLS_Omnicom_Rs232_DataToInputCommand(ReplacedInputIndex, Address));
        }
        #endregion


        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // The set is added before the base call, and only when the device reports the Rs232
            // feature.
            if (featureMap.HasFeature(FeatureType.Rs232))
                actionSetList.Add(_llsOmnicom232SettingActionSet);
      
            base.PrepareConfigList(actionSetList, featureMap);
        }

        private void PrepareDataToInputCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var command = new LLS_Omnicom_Rs232_DataToInputCommand(ReplacedInputIndex, Address);
            // A null command text is stored as an empty string, so each call adds exactly one
            // entry.
            ConfigList.Add(command.CommandData ?? "");
        }

        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            var _lls_Omnicom_232Command = new LLS_Omnicom_Rs232_DataToInputCommand(ReplacedInputIndex, Address);
            // The prefix is the text before the first space or comma of this group's own command
            // text, so "AB 1,2" gives "AB".
            var thisPrefixCommand = _lls_Omnicom_232Command.CommandData.Split(' ', ',')[0];

            // Text that starts with the prefix but differs from the current command is parsed, and
            // the parsed values go into otherConfiguration's LLS Omnicom RS232 settings; this
            // instance is not changed, and identical text is ignored.
            if (command.StartsWith(thisPrefixCommand) && !Equals(_lls_Omnicom_232Command.CommandData, command))
            {
                var answer = _lls_Omnicom_232Command.ProcessExternalCommand(command);
                otherConfiguration.SensorSettings.Rs232_CommonSettings.LLS_Omnicom_Settings.ReplacedInputIndex = answer.ReplacedInputIndex;
                otherConfiguration.SensorSettings.Rs232_CommonSettings.LLS_Omnicom_Settings.Address = answer.Address;
            }

            // The base runs whether or not the command matched.
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
        #endregion

    }
}
