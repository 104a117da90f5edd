/*
 * Read-write store of per-user preferences: folders for configurations, scripts, firmware,
 * calibration tables and CAN scan results; shell and UI toggles; tooltip flags; culture; debug
 * channels; adapter type; and the remote configuration server endpoint.
 */
using AdmConfigurator.Models.Device.Core.Adapter;

namespace AdmConfigurator.Models.Application
{
    internal interface IUserApplicationSettings
    {
        string ConfigurationDirectoryPath { get; set; }
        string ScriptDirectoryPath { get; set; }
        string FirmwareDirectoryPath { get; set; }
        string FuelSensorsCalibrationTablePath { get; set; }
        string CanBusScanResultDirectory { get; set; }
        bool IsCanBusUserManualEnabled { get; set; }
        bool ShellInputEraseModeEnabled { get; set; }
        bool ShellMuliLineInputEnabled { get; set; }
        /// <summary>
        /// The culture is held as a string name, not as a CultureInfo.
        /// </summary>
        string SelectedCultureString { get; set; }
        bool IsDiagnosticModeEnabled { get; set; }
        int DebugChannels { get; set; }
        bool NeedShowDeviceModeToolTip { get; set; }
        bool NeedShowPollRemoteDeviceToolTip { get; set; }
        bool ResetAllToolTipsMessageWasShown { get; set; }
        bool IsGsmSignalPollEnabled { get; set; }
        /// <summary>
        /// Nullable, so null is a third state distinct from true and false.
        /// </summary>
        bool? IsAnimationEnabled { get; set; }
        bool IsCommandTabSelectedAtStartup { get; set; }
        AdapterType SelectedAdapterType { get; set; }
        bool IsImeiFilterEnabled { get; set; }
        bool TrackExperModeEnabled { get; set; }
        bool ResetDebugChannelsOnDeviceConnection { get; set; }
        bool IsRemoteDeviceAutoPollEnabled { get; set; }
        /// <summary>
        /// Unsigned seconds, so the value cannot be negative; the type still allows zero.
        /// </summary>
        uint RemoteDeviceAutoPollIntervalSec { get; set; }
        string RemoteConfigurationServerAddress { get; set; }
        /// <summary>
        /// The port is kept as an int, so the type itself does not restrict it to 0–65535.
        /// </summary>
        int RemoteConfigurationServerPort { get; set; }
        bool EndOfLineFilter { get; set; }
    }
}
