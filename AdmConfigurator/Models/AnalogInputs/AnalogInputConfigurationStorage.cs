/*
 * Maps a device type and analog input index to one of four input configurations, all built once in
 * the constructor and shared by every caller, since each call returns the same instance. The
 * configurations differ only in maximum and in the default upper false and lower true thresholds;
 * the minimum is 0 for all of them. Most device types get one configuration for every input, while
 * two types pick a configuration by input index.
 */
using System;

namespace AdmConfigurator.Models.AnalogInputs
{
  internal class AnalogInputConfigurationStorage:IAnalogInputConfigurationStorage
  {
    private readonly AnalogInputConfiguration _max6VoltageInputConfiguration;
    private readonly AnalogInputConfiguration _max13VoltageInputConfiguration;
    private readonly AnalogInputConfiguration _max36VoltageInputConfiguration;
    private readonly AnalogInputConfiguration _max60VoltageInputConfiguration;

    #region ctor

    public AnalogInputConfigurationStorage()
    {
      // Example: this yields a false band of 0 to 2000 and a true band of 4000 to 6600, with 2000
      // to 4000 in neither band.
      _max6VoltageInputConfiguration = new AnalogInputConfiguration(
          maximum: 6600, 
          falseUpperDefaultValue: 2000, 
          trueLowerDefaultValue: 4000);

      _max13VoltageInputConfiguration = new AnalogInputConfiguration(
          maximum: 13300, 
          falseUpperDefaultValue: 4000, 
          trueLowerDefaultValue: 8000);

      _max36VoltageInputConfiguration = new AnalogInputConfiguration(
          maximum: 36300, 
          falseUpperDefaultValue: 4000, 
          trueLowerDefaultValue: 8000);

      _max60VoltageInputConfiguration = new AnalogInputConfiguration(
          maximum: 60000, 
          falseUpperDefaultValue: 4000, 
          trueLowerDefaultValue: 7000);
    }
    #endregion

    /// <summary>
    /// The index matters only for Adm600 and Adm700: index 0 gives the 6600 maximum, 1 gives 13300,
    /// and any other value, negative included, gives 36300.
    /// </summary>
    public AnalogInputConfiguration GetConfiguration(DeviceType deviceType, int index)
    {
      switch(deviceType)
      {
        case DeviceType.Adm007:
        case DeviceType.Adm007BLE:
        case DeviceType.Adm333:
        case DeviceType.Adm333BLE:
        case DeviceType.Adm333V2:
        case DeviceType.Adm500:
          return _max60VoltageInputConfiguration;

        case DeviceType.Adm100:
        case DeviceType.Adm300:
          return _max36VoltageInputConfiguration;

        case DeviceType.Adm600:
        case DeviceType.Adm700:
          switch(index)
          {
            case 0:
              return _max6VoltageInputConfiguration;
            case 1:
              return _max13VoltageInputConfiguration;
            default:
              return _max36VoltageInputConfiguration;
          }

        default:
          // Device types not listed here are rejected rather than given a fallback configuration.
          throw new ArgumentOutOfRangeException("deviceType",deviceType,null);
      }
    }
  }
}
