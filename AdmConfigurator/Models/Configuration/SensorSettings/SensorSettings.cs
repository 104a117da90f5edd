/*
 * Holds a device's sensor configuration: RS485, RS232, CAN bus, tachograph, headset, BLE, Fuel
 * United and 1‑Wire sub-settings, plus a CAN log mode. Two extra exchanges with the device sit
 * beside the base group's work. One reads and writes the CAN log mode. The other reads the sensor
 * type of each RS232 port and compares those types. The Prepare methods add these exchanges to the
 * caller's action list depending on the device's feature map. PrepareRead must run before reading
 * RS232 sensor types, because it sets the port count and rebuilds the port list.
 */
using AdmConfigurator.Models.Configuration.SensorSettings.BLE;
using AdmConfigurator.Models.Configuration.SensorSettings.CanBus;
using AdmConfigurator.Models.Configuration.SensorSettings.FuelUnited;
using AdmConfigurator.Models.Configuration.SensorSettings.Headset;
using AdmConfigurator.Models.Configuration.SensorSettings.OneWire;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings;
using AdmConfigurator.Models.Configuration.SensorSettings.TachoSettings;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Set232;
using AdmConfigurator.Models.Device.Features;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AdmConfigurator.Models.Configuration.SensorSettings
{
    internal class SensorSettings : ConfigurationSettingsGroupBase, ISensorSettings
    {
        #region Implementation of ISensorSettings

        //RS485
        public Rs485_Settings.IRs485_Settings Rs485_Settings { get; set; }

        //RS232
        public List<IRs232_Settings> Rs232_PortSettingsList { get; set; }

        [FeatureRequirement(FeatureType.CanBus)]
        public ICanBusSettings CanBusSettings { get; set; }

        /// <summary>
        /// Unlike most properties here it has no FeatureRequirement attribute; its device exchange
        /// is gated by the CanLogCommand feature in the Prepare methods instead.
        /// </summary>
        public CanLogMode CanLogMode { get; set; }

        #region Rs232

        [FeatureRequirement(FeatureType.Rs232)]
        public IRs232_CommonSettings Rs232_CommonSettings { get; set; }

        [FeatureRequirement(FeatureType.Tacho)]
        public ITachoSettings TachoSettings { get; set; }

        // headset protocol
        [FeatureRequirement(FeatureType.Headset)]
        public IHeadsetSettings HeadsetSettings { get; set; }

        #endregion

        #region BleSesnor

        [FeatureRequirement(FeatureType.BleSensor)]
        public IBleSensorConfiguration BleSensorConfiguration { get; set; }

        #endregion

        #region FUSensor

        [FeatureRequirement(FeatureType.FuelUnitedSensor)]
        public IFuelUnitedConfiguration FuelUnitedConfiguration { get; set; }

        #endregion

        #region OneWire

        [FeatureRequirement(FeatureType.OneWire)]
        public IOwTempSensorConfiguration OwTempSensorConfiguration { get; set; }

        [FeatureRequirement(FeatureType.OneWire)]
        public IOwIbuttonConfiguration OwIbuttonConfiguration { get; set; }

        #endregion
        /// <summary>
        /// The getter treats a null list the same as an empty one. Setting true clears the list if
        /// it exists. Setting false does nothing.
        /// </summary>
        public bool IsRs232_PortSettingsListEmpty
        {
            get
            {
                return Rs232_PortSettingsList == null || Rs232_PortSettingsList.Count == 0;
            }
            set
            {
                if (value)
                {
                    Rs232_PortSettingsList?.Clear();
                }
            }
        }

        #endregion

        /// <summary>
        /// Every sub-setting starts with a fresh default instance, so none of the properties is
        /// null after construction.
        /// </summary>
        public SensorSettings()
        {
            //RS485
            Rs485_Settings = new Rs485_Settings.Rs485_Settings();

            //RS232
            Rs232_CommonSettings = new Rs232_CommonSettings();
            Rs232_PortSettingsList = new List<IRs232_Settings>();
            CanBusSettings = new CanBusSettings();

            TachoSettings = new TachoSettings.TachoSettings();

            HeadsetSettings = new HeadsetSettings();

            BleSensorConfiguration = new BleSensorConfiguration();

            OwTempSensorConfiguration = new OwTempSensorConfiguration();
            OwIbuttonConfiguration = new OwIbuttonConfiguration();

            FuelUnitedConfiguration = new FuelUnitedConfiguration();
            CanLogMode = CanLogMode.None;

            _rs232EqualityComparer = new Rs232EqualityComparer();

            SettingsGroupName = ConfigurationSettingGroupNames.SensorsSettingsGroupName;
            _canLogActionSet = CreateVerifiableActionSet<ISensorSettings>(WriteCanLogAsync, ReadCanLogAsync, PrepareCanLogCommandAsync, CheckCanLogEquality);
            // This set has no write step and no config-list step, so it can only read the port
            // sensor types and compare them.
            _rs232SensorTypesVerificationActionSet = CreateVerifiableActionSet<ISensorSettings>(null, ReadRs232SensorTypesAsync, null, CheckRs232SensorTypesEquality);
        }

        #region Implementation of IConfigurationSettingsGroup

        /// <summary>
        /// Only TachoSettings can change here, and only when port 0 exists.
        /// </summary>
        public override void InitializeAfterLoadingFromFile(IFeatureMap featureMap, IConfiguration deviceConfiguration)
        {
            // Example: TachoType 0, TachoPortType 0 and port 0 set to a non-VDO sensor gives
            // TachoType 255. If port 0 is Tachograph_VDO, the zeros are kept.
            if (Rs232_PortSettingsList != null && Rs232_PortSettingsList.Count > 0
                && TachoSettings != null && TachoSettings.TachoType == 0 && TachoSettings.TachoPortType == 0
                && (Rs232_PortSettingsList[0].SensorType != AdmDevice_Rs232_SensorType.Tachograph_VDO))
            {
                TachoSettings.TachoType = 255;
            }
        }

        /// <summary>
        /// Sized RS232 port settings are built here before any read action runs, so the sensor-type
        /// read has a list of the right length to fill.
        /// </summary>
        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            if (featureMap.HasFeature(FeatureType.Rs232SeparatedPortConfiguration) && featureMap.Rs232PortsCount > 0)
            {
                // This is the only place the port count is set. If the feature is missing or the
                // count is 0, the count stays 0 and the sensor-type read copies nothing.
                _rs232PortCount = featureMap.Rs232PortsCount;
                // Clears any ports loaded earlier and replaces them with default entries.
                InitializePortsSettings(_rs232PortCount);
                actionSetList.Add(_rs232SensorTypesVerificationActionSet);
            }

            if (featureMap.HasFeature(FeatureType.CanLogCommand))
            {
                actionSetList.Add(_canLogActionSet);
            }

            base.PrepareRead(actionSetList, featureMap);
        }

        /// <summary>
        /// The base group's actions go first, followed by the RS232 and CAN log sets. The CAN log
        /// set is added only when the device has CanLogCommand.
        /// </summary>
        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);

            AddActionSetIfHasChanges(_rs232SensorTypesVerificationActionSet, actionSetList, otherConfigurationSettingsGroup);

            if (featureMap.HasFeature(FeatureType.CanLogCommand))
            {
                AddActionSetIfHasChanges(_canLogActionSet, actionSetList, otherConfigurationSettingsGroup);
            }
        }

        private void InitializePortsSettings(int rs232PortsCount)
        {
            Rs232_PortSettingsList.Clear();
            for (int i = 0; i < rs232PortsCount; i++)
            {
                // Each entry gets its zero-based port index, so list position and port number
                // match.
                var portSettings = new Rs232_Settings.Rs232_Settings(i);
                Rs232_PortSettingsList.Add(portSettings);
            }
        }
        #endregion

        #region CanLog


        /// <summary>
        /// Sends the current mode to the device. The answer is awaited but not stored.
        /// </summary>
        private async Task WriteCanLogAsync(ICommandProcessor commandProcessor)
        {
            var command = new CanLogCommand(CanLogMode);
            await commandProcessor.SendAndReceiveAnswerAsync<CanLogMode>(command);
        }

        /// <summary>
        /// The CAN log command is listed before the base group's entries.
        /// </summary>
        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            if (featureMap.HasFeature(FeatureType.CanLogCommand))
            {
                actionSetList.Add(_canLogActionSet);
            }
            base.PrepareConfigList(actionSetList, featureMap);
        }

        /// <summary>
        /// Works synchronously: it appends the text form of a CAN log command built from the
        /// current mode and sends nothing to the device.
        /// </summary>
        private void PrepareCanLogCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var command = new CanLogCommand(CanLogMode);
            ConfigList.Add(command.CommandData);
        }

        /// <summary>
        /// The parameterless command queries the device, and the returned mode replaces the local
        /// CanLogMode.
        /// </summary>
        private async Task ReadCanLogAsync(ICommandProcessor commandProcessor)
        {
            var command = new CanLogCommand();
            var answer = await commandProcessor.SendAndReceiveAnswerAsync<CanLogMode>(command);
            CanLogMode = answer;
        }

        private bool CheckCanLogEquality(ISensorSettings otherSensorSettings)
            => CanLogMode == otherSensorSettings.CanLogMode;

        private readonly IConfigurationActionSet _canLogActionSet;

        #endregion

        #region Rs232 Sensors type

        /// <summary>
        /// Copies answer entries by position into the first _rs232PortCount ports. The answer is
        /// expected to hold at least that many types. A null answer leaves the ports unchanged.
        /// </summary>
        private async Task ReadRs232SensorTypesAsync(ICommandProcessor commandProcessor)
        {
            var command = new Set232Command();
            var sensorTypes = await commandProcessor.SendAndReceiveAnswerAsync<List<AdmDevice_Rs232_SensorType>>(command);
            if (sensorTypes != null)
            {
                for (int i = 0; i < _rs232PortCount; i++)
                {
                    Rs232_PortSettingsList[i].SensorType = sensorTypes[i];
                }
            }
        }

        /// <summary>
        /// False when the other list is null. Otherwise the lists must have the same length, and
        /// each port must have the same sensor type as the port in the same position. Other port
        /// fields are not compared.
        /// </summary>
        private bool CheckRs232SensorTypesEquality(ISensorSettings otherSensorSettings)
        {
            return otherSensorSettings.Rs232_PortSettingsList != null
                && otherSensorSettings.Rs232_PortSettingsList.SequenceEqual(Rs232_PortSettingsList, _rs232EqualityComparer);
        }

        private readonly Rs232EqualityComparer _rs232EqualityComparer;

        internal class Rs232EqualityComparer : IEqualityComparer<IRs232_Settings>
        {
            /// <summary>
            /// The same reference, including both null, counts as equal. Exactly one null counts as
            /// different. Otherwise only SensorType decides.
            /// </summary>
            public bool Equals(IRs232_Settings x, IRs232_Settings y)
            {
                if (x == y)
                {
                    return true;
                }

                if (x == null || y == null)
                {
                    return false;
                }

                return x.SensorType == y.SensorType;
            }

            public int GetHashCode(IRs232_Settings obj) => obj.GetHashCode();
        }

        private readonly IConfigurationActionSet _rs232SensorTypesVerificationActionSet;

        #endregion

        /// <summary>
        /// Holds the port count taken from the feature map in PrepareRead.
        /// ReadRs232SensorTypesAsync uses it as its loop bound.
        /// </summary>
        private int _rs232PortCount;
    }
}
