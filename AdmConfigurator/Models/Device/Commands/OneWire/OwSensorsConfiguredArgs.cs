/*
 * Event arguments carrying a count of configured sensors, set once in the constructor and
 * read-only to handlers because the setter is private.
 */
using System;

namespace AdmConfigurator.Models.Device.Commands.OneWire
{
    internal class OwSensorsConfiguredArgs : EventArgs
    {
        private int _configuredSensorsCount;
        public int ConfiguredSensorsCount
        {
            get { return _configuredSensorsCount; }
            private set { _configuredSensorsCount = value; }
        }

        public OwSensorsConfiguredArgs(int configuredSensorsCount)
        {
            ConfiguredSensorsCount = configuredSensorsCount;
        }
    }
}
