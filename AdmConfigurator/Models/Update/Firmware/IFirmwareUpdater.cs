/*
 * Firmware update contract, plus a COM interface for the Windows AutoPlay cancel hook. The updater
 * starts from a device identification, raises an event when an update is available, and downloads
 * firmware or checks selected file names against a filter. USB and Bluetooth devices have separate
 * prepare steps, taking the file size, and separate copy steps. A USB device can also be switched
 * to flash mode and waited on until it mounts as a drive, and the mount point is the copy target.
 */
namespace AdmConfigurator.Models.Update.Firmware
{
    using Core;
    using Configuration;
    using System;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;

    interface IFirmwareUpdater : IUpdaterBase
    {
        bool ValidateFirmwareFileName(string firmwareFileName);
        string FirmwareFileFilter { get; }

        event EventHandler<FirmwareUpdateAvailableArgs> FirmwareUpdateIsAvailable;

        void Start(IDeviceIdentification deviceId);
        void Stop();
        void Close();
        bool CheckFlashModeDeviceIsConnected();
        Task<string> DownloadActualFirmwareAsync();
        void StartSwitchingUsbDeviceToFlashMode();
        Task<string> WaitForUsbDeviceMountAsFlashDriveAsync();
        Task<bool> PrepareBluetoothDeviceForUpdateAsync(long firmwarefileSize);
        Task<bool> PrepareUsbDeviceForUpdateAsync(long firmwarefileSize);
        Task<bool> CopyFirmwareToBluetoothDeviceAsync(string firmwareFilePath, long firmwareFileSize);
        Task<bool> CopyFirmwareToUsbComDeviceAsync(string firmwareFilePath, long firmwareFileSize);
        Task<bool> CopyFirmwareToUsbDeviceAsync(string firmwareFilePath, string deviceFlashDriveMountingPoint);
    }

    /// <summary>
    /// COM import of the shell's IQueryCancelAutoPlay. The GUID must match the shell's definition,
    /// or the shell will not find this interface.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("DDEFE873-6997-4e68-BE26-39B633ADBE12")]
    public interface IQueryCancelAutoPlay
    {
        /// <summary>
        /// PreserveSig returns the raw HRESULT instead of turning failure codes into exceptions.
        /// The content type and serial number are marshalled as 32-bit unsigned values.
        /// </summary>
        [PreserveSig]
        int AllowAutoPlay(
            [MarshalAs(UnmanagedType.LPWStr)] string pszPath,
            [MarshalAs(UnmanagedType.U4)] AutorunContent dwContentType,
            [MarshalAs(UnmanagedType.LPWStr)] string pszLabel,
            [MarshalAs(UnmanagedType.U4)] int dwSerialNumber);
    }
}
