/*
 * Holds the device protocol setting of a server-settings group and connects it to the
 * configuration read, write and export pipeline. The constructor builds two action sets once: a
 * read-only set that asks whether the protocol is busy, and a verifiable set that combines write,
 * read, config-list preparation and an equality check. PrepareRead, PrepareWriteChanges and
 * PrepareConfigList decide, from device features or from differences with another configuration,
 * which of these prebuilt sets to append to the caller's list. SetExternalCommand parses a text
 * command that carries this command's prefix and copies the resulting protocol into the other
 * configuration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;
using ProtoBuf;
using System;

namespace AdmConfigurator.Models.Configuration.ServerSettings.ProtocolSettings
{
    /// <summary>
    ///     Класс, представляющий собой настройки DRAMERIX->КШ.
    /// </summary>
    [ProtoContract]
    class ProtocolSettings : ConfigurationSettingsGroupBase, IProtocolSettings
    {

        /// <summary>
        /// The same instance is reused by read, write and config-list preparation, so it can appear
        /// in several caller lists.
        /// </summary>
        private IConfigurationActionSet _protocolActionSet;
        private IConfigurationActionSet _isProtocolBusyActionSet;

        /// <summary>
        ///     Настройки DRAMERIX->КШ.
        /// </summary>
        public AdmProtocol Protocol { get; set; }
        public CanDataType CanDataType { get; set; }
        /// <summary>
        /// Only ever set to true by ReadIsProtocolBusyAsync; a later non-busy answer does not clear
        /// an earlier true.
        /// </summary>
        public bool IsBbBusy { get; set; }

        /// <summary>
        ///     Конструктор класса.
        /// </summary>
        public ProtocolSettings()
        {
            // The Prepare methods add these action-set fields to lists, so the sets have to exist
            // before any of them runs.
            ConstructWriteActions();
        }


        /// <summary>
        ///     Конструктор операций записи.
        /// </summary>
        private void ConstructWriteActions()
        {
            SettingsGroupName = ConfigurationSettingGroupNames.ServerSettingsGroupName;

            _isProtocolBusyActionSet = CreateReadActionSet(ReadIsProtocolBusyAsync);

            _protocolActionSet = this.CreateVerifiableActionSet<IProtocolSettings>(
                                            WriteProtocolAsync,
                                            ReadProtocolAsync,
                                            PrepareProtocolCommandAsync,
                                            CheckProtocolEquality
                                     );


        }

        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {

            // The busy query is added before the protocol set, so on devices with this feature the
            // busy state is read first.
            if (featureMap.HasFeature(FeatureType.CheckFormattingProcess))
            {
                actionSetList.Add(_isProtocolBusyActionSet);
            }
            actionSetList.Add(_protocolActionSet);
        }

        /// <summary>
        ///     Подготовка к записи изменений нажатием кнопки "Записать" в конфигурацию.
        /// </summary>
        /// <param name="actionSetList">Список наборов операций, зависящих от версии прибора</param>
        /// <param name="featureMap">Доступные устройству фичи</param>
        /// <param name="otherConfigurationSettingsGroup">Группа настроек, в которой этот класс содержит для сравнения с собой</param>
        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            //Принимает список подготавливаемых к выполнению операций, карту функций устройства и группу настроек другой конфигурации(для сравнения)

            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
            // The base class adds its sets first; the protocol set follows only if
            // AddActionSetIfHasChanges finds a difference from the other group.
            AddActionSetIfHasChanges(_protocolActionSet, actionSetList, otherConfigurationSettingsGroup);
        }


        #region Config operations

        /// <summary>
        ///     Асинхронная запись настроек.
        /// </summary>
        /// <param name="commandProcessor">Обработчик комманд</param>
        /// <returns>Асинхронная задача</returns>
        async Task WriteProtocolAsync(ICommandProcessor commandProcessor)
        {
            var command = new ProtocolCommand(Protocol);
            // The answer is a pair of protocol and busy flag; after writing, the protocol reported
            // back by the device replaces the local value.
            var result = await commandProcessor.SendAndReceiveAnswerAsync<Tuple<AdmProtocol, bool>>(command);
            Protocol = result.Item1;
        }

        async Task ReadIsProtocolBusyAsync(ICommandProcessor commandProcessor)
        {
            // Only the busy flag in Item2 is used here; the protocol in Item1 is ignored.
            var command = new ProtocolCommand(true);
            var result = await commandProcessor.SendAndReceiveAnswerAsync<Tuple<AdmProtocol, bool>>(command);
            if (result.Item2)
                IsBbBusy = true;
        }

        /// <summary>
        ///     Асинхронное чтение настроек.
        /// </summary>
        /// <param name="commandProcessor">Обработчик комманд</param>
        /// <returns>Асинхронная задача</returns>
        async Task ReadProtocolAsync(ICommandProcessor commandProcessor)
        {
            // Only the protocol part of the answer is kept; the busy flag is not looked at.
            var command = new ProtocolCommand(false);
            var result = await commandProcessor.SendAndReceiveAnswerAsync<Tuple<AdmProtocol, bool>>(command);
            Protocol = result.Item1;
        }

        /// <summary>
        /// This runs synchronously and appends the text form of the current protocol command to the
        /// exported configuration list.
        /// </summary>
        void PrepareProtocolCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            ProtocolCommand command = new ProtocolCommand(this.Protocol);
            ConfigList.Add(command.CommandData);
        }

        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // The protocol set is exported only on devices that have EventListCommandV2.
            if (featureMap.HasFeature(FeatureType.EventListCommandV2))
            {
                actionSetList.Add(_protocolActionSet);
            }
            base.PrepareConfigList(actionSetList, featureMap);
        }

        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            ProtocolCommand admCommand = new ProtocolCommand(this.Protocol);
            // The first token of the current command text, split on spaces and commas, serves as
            // the prefix to match incoming commands against.
            string[] admCommandStart = admCommand.CommandData.Split(new[] { ' ', ',' });
            // A command identical to the current one is skipped, so only a differing command with
            // the same starting text is parsed.
            if (command.StartsWith(admCommandStart[0]) && !admCommand.CommandData.Equals(command))
            {
                var commandResult = admCommand.ProcessExternalCommand(command);
                // Writes into the first server-settings entry of the other configuration, so that
                // list must be non-empty.
                otherConfiguration.ServerSettingsList[0].ProtocolSettings.Protocol = commandResult.Item1;
            }


            // Base handling runs whether or not this command matched.
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }


        #endregion

        /// <summary>
        ///     Метод для проверки конфигурации введённых данных и данных из прибора.
        /// </summary>
        bool CheckProtocolEquality(IProtocolSettings otherProtocolSettings)
        {
            // Only Protocol is compared; CanDataType and IsBbBusy take no part in verification.
            return Protocol == otherProtocolSettings.Protocol;
        }
    }
}
