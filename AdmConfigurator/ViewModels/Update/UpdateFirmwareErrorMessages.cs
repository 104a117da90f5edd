/*
 * Holds the localized texts for firmware update failures as static read-only strings: file copy
 * errors, USB mount and Bluetooth preparation timeouts, download failure, and reboot or restart
 * timeouts. Each value is read from the resources once, when the class is first initialized, so a
 * later culture change does not update them.
 */
#region Usings And Aliases


using Peldevio.Localization.Properties;

#endregion

namespace AdmConfigurator.ViewModels.Update
{
    internal class UpdateFirmwareErrorMessages
    {
        #region Static Fields

        public static readonly string CopyFirmwareFileErrorMessage  = Resources.Update_Firmware_CopyFileError_Message;
        public static readonly string UsbDeviceMountTimeoutExpiredMessage = Resources.Update_Firmware_UsbMountTimeoutExpired_Message;
        public static readonly string BluetoothDevicePrepareTimeoutExpiredMessage = Resources.Update_Firmware_BluetoothPrepareTimeoutExpired_Message;
        public static readonly string DownloadFirmwareFileFailedMessage = Resources.Update_Firmware_DownloadingFirmwareError_Message;
        public static readonly string RebootStartTimeoutExpiredMessage  = Resources.Update_Firmware_RebootStartTimeoutExpired_Message;
        public static readonly string RestartWaitTimeoutExpiredMessage  = Resources.Update_Firmware_RestartTimeoutExpired_Message;

        #endregion
    }
}
