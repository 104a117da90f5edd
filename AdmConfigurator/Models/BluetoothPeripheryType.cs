/*
 * Kind of Bluetooth periphery: Headset is 0 and so is the default, and BLE_Sensor is 1.
 * Description keys pair with the converter attached to the type.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum BluetoothPeripheryType
    {
        [Description("Enum_BluetoothPeripheryType_Headset")] Headset = 0,
        [Description("Enum_BluetoothPeripheryType_BLE_Sensors")] BLE_Sensor = 1
    }
}
