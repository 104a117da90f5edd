using AdmConfigurator.Models.Configuration.SensorSettings.Rs485_Settings.LLS_Omnicom;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20;
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20V2;
using AdmConfigurator.Models.Configuration.SensorSettings.Modbus;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Rs485_Settings
{
    /// <summary>
    /// Класс - настройки группы "Конфигурация RS485 (дополнительные датчики на RS485)".
    /// </summary>
    internal class Rs485_Settings : ConfigurationSettingsGroupBase, IRs485_Settings
    {
        #region Извещатель топлива "ОМНИКОМ" RS485

        /// <summary>
        /// Свойство описывает параметры извещателя топлива "ОМНИКОМ" RS485.
        /// </summary>
        [FeatureRequirement(FeatureType.Rs485FuelSensorConfig)]
        public ILLS_Omnicom_Rs485_Settings LLS_Omnicom_Settings { get; set; }

        #endregion        

        #region Конфигурация ADM20 (внешняя считыватель iButton)

        /// <summary>
        /// Свойство описывает параметры ADM20 (внешняя считыватель iButton)
        /// </summary>
        [FeatureRequirement(FeatureType.Adm20Reader)]
        public IAdm20Configuration Adm20Configuration { get; set; }

        /// <summary>
        /// Свойство описывает параметры ADM20 v2 (внешняя считыватель iButton)
        /// </summary>
        [FeatureRequirement(FeatureType.Adm20V2)]
        public IAdm20V2Configuration Adm20V2Configuration { get; set; }

        #endregion

        /// <summary>
        /// Свойство описывает параметры устройств с интерфейсом Modbus (ДУТ выносные и т.п.) 
        /// </summary>
        [FeatureRequirement(FeatureType.ModbusConfigure)]
        public IModbusSettings ModbusSettings { get; set; }

        /// <summary>
        /// All four groups are created here whatever their FeatureRequirement says, so a freshly
        /// built instance never holds a null group. The setters are public, so code that assigns
        /// them later can still leave one null.
        /// </summary>
        public Rs485_Settings()
        {
            // Each group gets its own new object, so two Rs485_Settings instances built here never
            // share a group.
            LLS_Omnicom_Settings = new LLS_Omnicom_Rs485_Settings();
            Adm20Configuration = new Adm20Configuration();
            Adm20V2Configuration = new Adm20V2Configuration();
            ModbusSettings = new ModbusSettings();
        }
    }
}
