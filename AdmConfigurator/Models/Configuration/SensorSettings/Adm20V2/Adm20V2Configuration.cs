/*
 * Holds a single ADM20V2 reader settings group, created in the constructor, under the group name
 * used for the ADM20 reader list.
 */
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Adm20V2
{
    internal class Adm20V2Configuration : ConfigurationSettingsGroupBase, IAdm20V2Configuration
    {
        public IAdm20V2Settings Adm20V2Reader { get; set; }

        public Adm20V2Configuration()
        {
            Adm20V2Reader = new Adm20V2Settings();
            SettingsGroupName = ConfigurationSettingGroupNames.Adm20ReaderListSettingsGroupName;
        }
    }
}
