/*
 * Groups the RS232 sensor settings, and its constructor creates one LLS Omnicom group and one
 * camera group so both properties are non-null until replaced; it overrides no base behaviour.
 */
using AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.Camera;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.LLS_Omnicom;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings
{
    internal class Rs232_CommonSettings : ConfigurationSettingsGroupBase, IRs232_CommonSettings
    {
        public ILLS_Omnicom_Rs232_Settings LLS_Omnicom_Settings { get; set; }
        public ICameraSettings CameraSettings { get; set; }

        public Rs232_CommonSettings()
        {
            LLS_Omnicom_Settings = new LLS_Omnicom_Rs232_Settings();
            CameraSettings = new CameraSettings();
        }
      
    }
}
