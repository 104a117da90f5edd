/*
 * Holds a configuration group whose only content is a BLE indoor navigation settings object,
 * created in the constructor so the property starts out non-null.
 */
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration.BleIndoorNavigation
{
    class BleIndoorNavigationConfiguration : ConfigurationSettingsGroupBase, IBleIndoorNavigationConfiguration
    {
        public IBleIndoorNavigationSettings BleIndoorNavigationRead { get; set; }

        public BleIndoorNavigationConfiguration()
        {
            BleIndoorNavigationRead = new BleIndoorNavigationSettings();
        }
    }
}
