/*
 * Keeps the list of LLS Omnicom fuel sensor addresses on the RS485 bus. The list is tied to one
 * address command, which is used to read, write, export to a config list and apply external
 * command text. A single verifiable action set built in the constructor carries the four
 * callbacks. Write preparation and config-list export queue it only when the list holds at least
 * one address, whereas reading always queues it after the base. Reading replaces the whole list
 * with the device answer, and external commands update another configuration rather than this one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.LLS_Omnicom;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Rs485_Settings.LLS_Omnicom
{
    internal class LLS_Omnicom_Rs485_Settings : ConfigurationSettingsGroupBase, ILLS_Omnicom_Rs485_Settings
    {
        #region Lls addresses settings

        public List<byte> FuelSensorsAdresses { get; set; }



        #endregion

        #region private vars

        private readonly IConfigurationActionSet _llsAddressesActionSet;

        #endregion

        #region ctor


        public LLS_Omnicom_Rs485_Settings()
        {
            SettingsGroupName = ConfigurationSettingGroupNames.LlsOmnicomSettingsGroupName;
            _llsAddressesActionSet = CreateVerifiableActionSet<ILLS_Omnicom_Rs485_Settings>(WriteLlsAddressesSettingsAsync, ReadLlsAddressesAsync, PrepareLlsAddressesCommandAsync, CheckLlsAddressesEquality);
        }
        #endregion

        #region base implementations


        /// <summary>
        /// Prepare for read settings from device
        /// </summary>
        /// <param name="actionSetList">action set list, where child should append own action set</param>
        /// <param name="featureMap"></param>
        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            base.PrepareRead(actionSetList, featureMap);
            // Queued after the base sets and regardless of the feature map, so the addresses are
            // read even when the current list is empty or null.
            actionSetList.Add(_llsAddressesActionSet);
        }


     

        /// <summary>
        /// Prepare to write changes between current connectes devices settings and source 
        /// </summary>
        /// <param name="actionSetList">Action set list, where child should add own action set</param>
        /// <param name="featureMap">Connected device features list</param>
        /// <param name="otherConfigurationSettingsGroup">Other configuration settings group to compare</param>
        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
            // A null or empty list leaves nothing to write, so the set is not queued then, even if
            // the other group holds addresses.
            if (FuelSensorsAdresses != null && FuelSensorsAdresses.Count > 0)
                AddActionSetIfHasChanges(_llsAddressesActionSet, actionSetList, otherConfigurationSettingsGroup);
        }

        private async Task WriteLlsAddressesSettingsAsync(ICommandProcessor commandProcessor)
        {
            await commandProcessor.SendAndReceiveAnswerAsync<List<byte>>(new LLS_Omnicom_Rs485_AddressCommand(FuelSensorsAdresses));
        }

        private async Task ReadLlsAddressesAsync(ICommandProcessor commandProcessor)
        {
            // The list reference is replaced by whatever the answer returns, not merged with the
            // old contents.
            FuelSensorsAdresses = await commandProcessor.SendAndReceiveAnswerAsync<List<byte>>(new LLS_Omnicom_Rs485_AddressCommand());
        }

        private bool CheckLlsAddressesEquality(ILLS_Omnicom_Rs485_Settings otherLlsOmnicomRs485Settings)
        {
            // A null list on the other side counts as different; otherwise order and length both
            // matter, so {1,2} and {2,1} are unequal.
            return otherLlsOmnicomRs485Settings.FuelSensorsAdresses != null &&
                   FuelSensorsAdresses.SequenceEqual(otherLlsOmnicomRs485Settings.FuelSensorsAdresses);
        }

        public bool IsFuelSensorsAdressesEmpty
        {
            get
            {
                // True for a null list as well as for a list with no elements.
                return FuelSensorsAdresses == null || FuelSensorsAdresses.Count == 0;
            }
            // Setting true clears the existing list in place instead of nulling it, and setting
            // false does nothing.
            set
            {
                if (value)
                    FuelSensorsAdresses?.Clear();
            }
        }

        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            base.PrepareConfigList(actionSetList, featureMap);
            
            // Same non-empty condition as write preparation, checked after the base has added its
            // sets.
            if (FuelSensorsAdresses != null && FuelSensorsAdresses.Count > 0)
                actionSetList.Add(_llsAddressesActionSet);
     
        }

        private void PrepareLlsAddressesCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            // With a null list nothing is added, whereas the RS232 group always adds one entry.
            if (FuelSensorsAdresses != null)
            {
                var command = new LLS_Omnicom_Rs485_AddressCommand(FuelSensorsAdresses);
                ConfigList.Add(command.CommandData);
            }
        }

        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            // This group's command text is built from the current list; without a list only the
            // base handles the command.
            if (FuelSensorsAdresses != null)
            {
                var _lls_Omnicom_232Command = new LLS_Omnicom_Rs485_AddressCommand(FuelSensorsAdresses);
                var thisPrefixCommand = _lls_Omnicom_232Command.CommandData.Split(' ', ',')[0];

                // Same prefix rule as the RS232 group, the text before the first space or comma. A
                // differing match is parsed, and the resulting address list replaces the one in
                // otherConfiguration's RS485 LLS Omnicom settings.
                if (command.StartsWith(thisPrefixCommand) && !Equals(_lls_Omnicom_232Command.CommandData, command))
                {
                    var answer = _lls_Omnicom_232Command.ProcessExternalCommand(command);
                    otherConfiguration.SensorSettings.Rs485_Settings.LLS_Omnicom_Settings.FuelSensorsAdresses = answer;
                }
            }

            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
        #endregion
    }
}
