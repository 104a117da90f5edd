/*
 * Holds the three beacon-mode values that BeaconModeCommand sends or parses, using the view-model
 * enums.
 */
using AdmConfigurator.ViewModels.Device;

namespace AdmConfigurator.Models.Device.Commands.BeaconMode
{
	internal class BeaconModeSettings
	{
		public GpsModuleMode GpsModuleModeInSleep
		{
			get; set;
		}

		public bool GsmModuleEnabledInSleep
		{
			get; set;
		}

		public CoordinateSource CoordinateSource
		{
			get; set;
		}
    }
}
