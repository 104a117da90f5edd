/*
 * Holds one server's host address, port and protocol type, and ties each of them to device
 * commands. Construction builds three verifiable action sets, each pairing a write, a read, a
 * file-export step and an equality check. PrepareRead, PrepareWriteChanges and PrepareConfigList
 * then pick the host set and one of the two protocol sets according to the device's feature map.
 * SetExternalCommand parses a raw command string and writes the parsed values into the matching
 * server entry of another configuration, not into this instance.
 */
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.SetHost;
using AdmConfigurator.Models.Device.Features;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AdmConfigurator.Models.Configuration.ServerSettings.HostSettings {
    [ProtoContract]
    class HostSettings : ConfigurationSettingsGroupBase, IHostSettings {
        #region Поля

        #region Недоступны на других языках

        /// <summary>
        /// Address and port are read and written together as one set, and CheckHostEquality decides
        /// whether the set counts as changed.
        /// </summary>
        private IConfigurationActionSet _hostActionSet;
        /// <summary>
        /// This protocol set is used for devices without the MultiServerSupport and
        /// ProtocolEgtsAdmP50 features, and its commands carry no server index.
        /// </summary>
        private IConfigurationActionSet _protocolTypeActionSet;
        /// <summary>
        /// This protocol set is used when either of those features is present; it passes
        /// ServerIndex and shares CheckProtocolTypeEquality with the single-server set.
        /// </summary>
        private IConfigurationActionSet _protocolMultiServerActionSet;

        #endregion

        #endregion

        #region Доступные свойства

        public string Address { get; set; }
        public int Port { get; set; }
        public ProtocolType ProtocolType { get; set; }
        /// <summary>
        /// Selects which server slot the host commands and multi-server protocol commands address;
        /// when it is never set it stays 0.
        /// </summary>
        public int ServerIndex { get; set; }

        #endregion 

        #region Конструкторы

        /// <summary>
        /// The defaults are an empty address, port 0 and the ADM protocol, and the action sets are
        /// built here as well.
        /// </summary>
        public HostSettings() {
            Address = string.Empty;
            Port = default(int);
            ProtocolType = ProtocolType.ADM;
            ConstructWriteActions();
        }

        /// <summary>
        /// Chains to the default constructor for the default values, then sets the slot and builds
        /// the action sets again.
        /// </summary>
        public HostSettings(int serverIndex)
            : this() {
            ServerIndex = serverIndex;
            ConstructWriteActions();
        }

        /// <summary>
        /// Does not chain to this(), so the property defaults of the other constructors are not
        /// applied; the action sets and group name are set only when getOptions is true.
        /// </summary>
        public HostSettings(int serverIndex, bool getOptions) {
            if (getOptions) {
                ServerIndex = serverIndex;
                ConstructWriteActions();
            }
        }

        #endregion

        #region Вспомогательные методы

        /// <summary>
        /// Each action set receives its delegates in the order write to device, read from device,
        /// export to file, then compare. All three sets belong to the server settings group name.
        /// </summary>
        void ConstructWriteActions() {
            SettingsGroupName = ConfigurationSettingGroupNames.ServerSettingsGroupName;

            _hostActionSet = 
                   
                    this.CreateVerifiableActionSet<IHostSettings>(
                    WriteHostAsync,
                    ReadHostAsync,
                    PrepareSetHostCommandAsync,
                    CheckHostEquality
                    );

            _protocolTypeActionSet = 
                
                   this.CreateVerifiableActionSet<IHostSettings>(
                    WriteProtocolTypeAsync,
                    ReadProtocolTypeAsync,
                    PrepareSetProtocolCommandAsync,
                    CheckProtocolTypeEquality
                    );

            _protocolMultiServerActionSet =
                
                    this.CreateVerifiableActionSet<IHostSettings>(
                    WriteProtocolTypeMultiServerAsync,
                    ReadProtocolTypeMultiServerAsync,
                    PrepareSetPrtocolMultiServerCommandAsync,
                    CheckProtocolTypeEquality
                    );
        }

        #endregion 

        #region Основные методы

        /// <summary>
        /// The host set is always read, but the protocol type is read only with
        /// ProtocolTypeConfiguration, and then through exactly one set. For example, a map with
        /// ProtocolTypeConfiguration and ProtocolEgtsAdmP50 gets the host set plus the multi-server
        /// set.
        /// </summary>
        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap) {
            actionSetList.Add(_hostActionSet);
            if (!featureMap.HasFeature(FeatureType.ProtocolTypeConfiguration)) {
                return;
            }
            if (featureMap.HasFeature(FeatureType.MultiServerSupport) || featureMap.HasFeature(FeatureType.ProtocolEgtsAdmP50)) {
                
                actionSetList.Add(_protocolMultiServerActionSet);
            }
            else {
                actionSetList.Add(_protocolTypeActionSet);
            }
        }

       
        /// <summary>
        /// Uses the same selection as PrepareRead, but each set goes through
        /// AddActionSetIfHasChanges against the other group. The base class adds its own sets
        /// first.
        /// </summary>
        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup) {            
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
            AddActionSetIfHasChanges(_hostActionSet, actionSetList, otherConfigurationSettingsGroup);
            if (!featureMap.HasFeature(FeatureType.ProtocolTypeConfiguration)) { return; }
            if (featureMap.HasFeature(FeatureType.MultiServerSupport) || featureMap.HasFeature(FeatureType.ProtocolEgtsAdmP50)) {
                AddActionSetIfHasChanges(_protocolMultiServerActionSet, actionSetList, otherConfigurationSettingsGroup);
            }
            else {
                AddActionSetIfHasChanges(_protocolTypeActionSet, actionSetList, otherConfigurationSettingsGroup);
            }
        }
        #endregion


        #region Методы для записи и чтения настроек с устройства

        /// <summary>
        /// The false flag selects the device form of the command. The answer is awaited, so the
        /// write finishes only after the device replies, and the answer's content is ignored.
        /// </summary>
        async Task WriteHostAsync(ICommandProcessor commandProcessor) {
            var command = new SetHostCommand(Address, Port, ServerIndex, false);
            await commandProcessor.SendAndReceiveAnswerAsync<SetHostAnswer>(command);
        }

        async Task WriteProtocolTypeAsync(ICommandProcessor commandProcessor) {
            var command = new SetProtocolCommand(ProtocolType);
            await commandProcessor.SendAndReceiveAnswerAsync<ProtocolType>(command);
        }

        async Task WriteProtocolTypeMultiServerAsync(ICommandProcessor commandProcessor) {
            var command = new SetProtocolCommand(ProtocolType, ServerIndex);
            await commandProcessor.SendAndReceiveAnswerAsync<ProtocolType>(command);
        }

        /// <summary>
        /// The single-argument constructor builds the query for this slot, and the reply overwrites
        /// both Address and Port.
        /// </summary>
        async Task ReadHostAsync(ICommandProcessor commandProcessor) {
            var command = new SetHostCommand(ServerIndex);
            var answer = await commandProcessor.SendAndReceiveAnswerAsync<SetHostAnswer>(command);
            Address = answer.Address;
            Port = answer.Port;
        }

        /// <summary>
        /// The query has no index, and the returned protocol type is stored as the value of this
        /// group.
        /// </summary>
        async Task ReadProtocolTypeAsync(ICommandProcessor commandProcessor) {
            var command = new SetProtocolCommand();
            ProtocolType = await commandProcessor.SendAndReceiveAnswerAsync<ProtocolType>(command);
        }

        /// <summary>
        /// Queries the protocol type of this group's slot by passing ServerIndex.
        /// </summary>
        async Task ReadProtocolTypeMultiServerAsync(ICommandProcessor commandProcessor) {
            var command = new SetProtocolCommand(ServerIndex);
            ProtocolType = await commandProcessor.SendAndReceiveAnswerAsync<ProtocolType>(command);
        }

        #endregion

        #region Методы для проверки настроек
        /// <summary>
        /// Address and port are compared as a pair, so a difference in either makes the whole host
        /// set unequal.
        /// </summary>
        bool CheckHostEquality(IHostSettings otherHostSettings) {
            return Address == otherHostSettings.Address && Port == otherHostSettings.Port;
        }

        bool CheckProtocolTypeEquality(IHostSettings otherHostSettings) {
            return ProtocolType == otherHostSettings.ProtocolType;
        }
        #endregion

        #region Для записи конфига в файл
        /// <summary>
        /// Builds the same command as WriteHostAsync but with the file flag set. Its CommandData
        /// text is appended to the list instead of being sent, and the feature map is not used.
        /// </summary>
        void PrepareSetHostCommandAsync(List<string> ConfigList, IFeatureMap featureMap) {
            bool prepareToFile = true;
            var command = new SetHostCommand(Address, Port, ServerIndex, prepareToFile);
            ConfigList.Add(command.CommandData);
        }

        void PrepareSetProtocolCommandAsync(List<string> ConfigList, IFeatureMap featureMap) {
            var command = new SetProtocolCommand(ProtocolType);
            ConfigList.Add(command.CommandData);
        }

         void PrepareSetPrtocolMultiServerCommandAsync(List<string> ConfigList, IFeatureMap featureMap) {
            var command = new SetProtocolCommand(ProtocolType, ServerIndex);
            ConfigList.Add(command.CommandData);
        }

        #endregion

        #region Для записи файла конфигурации
        /// <summary>
        /// Unlike PrepareRead, this adds a protocol set without checking ProtocolTypeConfiguration,
        /// and the base sets come after this group's own sets.
        /// </summary>
        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap) {
            actionSetList.Add(_hostActionSet);
            if (featureMap.HasFeature(FeatureType.MultiServerSupport) || featureMap.HasFeature(FeatureType.ProtocolEgtsAdmP50)) {
                actionSetList.Add(_protocolMultiServerActionSet);
            }
            else {
                actionSetList.Add(_protocolTypeActionSet);
            }
            base.PrepareConfigList(actionSetList, featureMap);
        }
        #endregion

        #region Для записи настроек прибора внешними командами
        /// <summary>
        /// Compares the incoming command with the commands this instance would build and skips text
        /// that is identical. Otherwise the parsed values go into otherConfiguration's server
        /// entries, and actionSetList is only passed on to the base class.
        /// </summary>
        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration) {
            var protocolCommand = new SetProtocolCommand(ProtocolType);
            var multiServerProtocolCommand = new SetProtocolCommand(ProtocolType, ServerIndex);
            var hostCommand = new SetHostCommand(Address, Port, ServerIndex, false);

            var protocolCommandSeparated = protocolCommand.CommandData.Split(new char[] { ' ', ',' });
            var protocolCommandSeparatedMulti = multiServerProtocolCommand.CommandData.Split(new char[] { ' ', ',' });
            if (command.StartsWith("DN") || command.StartsWith("SETHOST")) {
                if (!Equals(hostCommand.CommandData, command)) {
                    // The first token ends at the first '.', ':' or space, and the digit after the
                    // prefix is the slot. For example, a command starting "DN1:" gives the token
                    // DN1 and index 1, and a token SETHOST2 gives index 2.
                    string[] sperator = command.Split(new char[] { '.', ':', ' ' });
                    int index = 0;
                    if (command.StartsWith("DN")) {
                        index = Convert.ToInt32(Char.GetNumericValue(sperator[0][2]));
                    }
                    if (command.StartsWith("SETHOST")) {
                        index = Convert.ToInt32(Char.GetNumericValue(sperator[0][7]));
                    }
                    var result = hostCommand.ProcessExternalCommand(command);
                    if (result != null) {
                        // A result address of a single NUL character clears the slot, setting the
                        // address to empty and the port to 0.
                        if (result.Address == "\0") {
                            if (!String.IsNullOrEmpty(otherConfiguration.ServerSettingsList[index].HostSettings.Address)) {
                                otherConfiguration.ServerSettingsList[index].HostSettings.Address = "";
                            }
                            otherConfiguration.ServerSettingsList[index].HostSettings.Port = 0;
                        }
                        else {
                            otherConfiguration.ServerSettingsList[index].HostSettings.Address = result.Address;
                        otherConfiguration.ServerSettingsList[index].HostSettings.Port = result.Port;
                        }
                    }
                    
                }
            }
            // Protocol commands are recognised by the first word of the command this instance
            // would build, so the prefix follows SetProtocolCommand's own format.
            if (featureMap.HasFeature(FeatureType.MultiServerSupport) || featureMap.HasFeature(FeatureType.ProtocolEgtsAdmP50)) {
                if (command.StartsWith(protocolCommandSeparatedMulti[0]) && !Equals(multiServerProtocolCommand.CommandData, command)) {
                    // An empty separator array splits on whitespace, and the character at position
                    // 11 of the first word gives the slot. For example, a digit 3 there writes to
                    // ServerSettingsList[3].
                    string[] sperator = command.Split(new char[0]);
                    var result = multiServerProtocolCommand.ProcessExternalCommand(command);
                    otherConfiguration.ServerSettingsList[Convert.ToInt32(Char.GetNumericValue(sperator[0][11]))].HostSettings.ProtocolType = result;
                }
            }
            else {
                // Without the multi-server features, the parsed protocol type always goes to the
                // first server entry.
                if (command.StartsWith(protocolCommandSeparated[0]) && !Equals(protocolCommand.CommandData, command)) {
                    var result = protocolCommand.ProcessExternalCommand(command);
                    otherConfiguration.ServerSettingsList[0].HostSettings.ProtocolType =result;
                }
            }
            // The base class handles every command after this group's own parsing.
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
    #endregion
    }
}
