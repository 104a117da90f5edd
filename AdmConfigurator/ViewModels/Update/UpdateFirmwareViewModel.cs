/*
 * Runs the firmware-update screen, which brings a connected tracker to a state where it accepts a
 * new image, copies the image to it and then watches for the device to come back. Two entry points
 * arrive through MvvmLight messenger tokens: one for a user-selected file, completed later by the
 * file-select child's FirmwareFileSelected event, and one for downloading the current firmware.
 * Each then branches on SelectedAdapterType and DeviceType into a Bluetooth, USB COM, mass-storage
 * or bootloader-command path. Three dispatcher timers poll for a flash-mode device and time out a
 * reboot that does not start or a restart that does not finish. A later DeviceConnected event
 * stops those timers and clears the waiting flags.
 */
using AdmConfigurator.Models;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Update;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Core.Adapter;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Update.Firmware;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels.Timers;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls.Dialogs;
using Peldevio.Localization.Properties;
using Peldevio.UI.Controls;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Threading;
using NLog;

namespace AdmConfigurator.ViewModels.Update
{
    /// <summary>
    /// Screen state lives in bindable properties plus three child view models (file selection, step
    /// status, error). Their Show, Hide and SetUpdateStatus calls mark each step: Processing when
    /// it starts, then Done or Fail.
    /// </summary>
    internal class UpdateFirmwareViewModel : ViewModelBase
    {
        private readonly ILogger _applicationLogger = LogManager.GetLogger("ApplicationLogger");

        /// <summary>
        /// Pause after the go-to-boot progress dialog opens and before AdmP50GoToBootCommand is
        /// sent: 1500 ms.
        /// </summary>
        private const int AdmP50PrepareToFirmwareFlashTimeMs = 1500;
        private string _titleMessage;
        private bool _isProcessingFirmwareUpdate;
        private bool _firmwareUpdateComplete;
        private bool _isWaitingForDeviceRestart;
        private AdapterType _selectedAdapterType;
        private IFileSelectViewModel _fileSelectViewModel;
        private IStatusViewModel _statusViewModel;
        private IErrorViewModel _errorViewModel;
        /// <summary>
        /// Set when an AdmP50 is told to reboot into its bootloader for the
        /// download-current-firmware path. OnDeviceIdentificationUpdated reads and clears it once
        /// the bootloader identifies itself, so that the download starts then.
        /// </summary>
        private bool isUpdateAdmP50ToActualFirmare;

        private const int UserWaitDelay = 1500;

        /// <summary>
        /// Wait after a successful copy before the screen reports completion. Both the Bluetooth
        /// and the USB COM copy paths use it, not only Bluetooth.
        /// </summary>
        private const int BluetoothDeviceInternalBufferReadDelayMs = 10000;
        /// <summary>
        /// Extra wait added after a COM copy when the last identification named the bootloader
        /// model, giving 10000 + 9000 = 19000 ms before completion is shown.
        /// </summary>
        private const int AdmP50GoOutFromBootUpdateDelayMs = 9000;

        private const int PrepareBluetoothAndUsbNewFileCopyDelay = 1500;
        /// <summary>
        /// Used in place of the 1500 ms delay when the feature map reports
        /// IsScVersionOfAllInOneTracker. Only the Bluetooth path checks this.
        /// </summary>
        private const int PrepareBluetoothAndUsbNewFileCopyScDevicesDelay = 5000;

        /// <summary>
        /// Time the mass-storage path allows for the device to leave flash mode after a copy.
        /// RebootStartErrorDetectionTimerTick then checks whether it is still mounted.
        /// </summary>
        private const int DeviceRebootStartTimeout = 10000;

        /// <summary>
        /// Restart timeouts chosen per adapter in OnDeviceIdentificationUpdated: 20 s for USB and
        /// 120 s for Bluetooth.
        /// </summary>
        private const int UsbDeviceRestartTimeoutMilliseconds = 20000;
        private const int BluetoothDeviceRestartTimeoutMilliseconds = 120000;

        /// <summary>
        /// Polling period of the flash-mode detection timer: one check per second.
        /// </summary>
        private const int FlashModeDeviceDetectionTimeout = 1000;


        private readonly IDeviceService _deviceService;
        private readonly IFirmwareUpdater _firmwareUpdater;
        private readonly IUserInterfaceTimer _uiUpdateTimer;
        private readonly IFeatureMap _featureMap;

        private readonly DispatcherTimer _rebootStartErrorDetectionTimer;
        private readonly DispatcherTimer _restartErrorDetectionTimer;
        private readonly DispatcherTimer _flashModeDeviceDetectionTimer;

        /// <summary>
        /// Matched as a substring of ModelName, so any model name containing this text counts as
        /// bootloader mode.
        /// </summary>
        private const String Adm50PBootloaderModeModelName = "ADM P50 BTLD";

        /// <summary>
        /// Most recent non-null identification. The USB COM copy path reads it to decide whether
        /// the extra bootloader exit wait applies.
        /// </summary>
        private DeviceIdentificationData _lastIdentificationData;

        public string TitleMessage
        {
            get { return _titleMessage; }
            set
            {
                if (value == _titleMessage)
                {
                    return;
                }
                _titleMessage = value;
                RaisePropertyChanged(() => TitleMessage);
            }
        }

        public bool IsProcessingFirmwareUpdate
        {
            get { return _isProcessingFirmwareUpdate; }
            set
            {
                if (value == _isProcessingFirmwareUpdate)
                {
                    return;
                }
                _isProcessingFirmwareUpdate = value;
                RaisePropertyChanged(() => IsProcessingFirmwareUpdate);
            }
        }

        public bool FirmwareUpdateComplete
        {
            get { return _firmwareUpdateComplete; }
            set
            {
                if (_firmwareUpdateComplete == value)
                {
                    return;
                }
                _firmwareUpdateComplete = value;
                RaisePropertyChanged(() => FirmwareUpdateComplete);
            }
        }

        public bool IsWaitingForDeviceRestart
        {
            get { return _isWaitingForDeviceRestart; }
            set
            {
                if (value == _isWaitingForDeviceRestart)
                {
                    return;
                }
                _isWaitingForDeviceRestart = value;
                RaisePropertyChanged(() => IsWaitingForDeviceRestart);
            }
        }

        public AdapterType SelectedAdapterType
        {
            get { return _selectedAdapterType; }
            set
            {
                if (value == _selectedAdapterType)
                {
                    return;
                }
                _selectedAdapterType = value;
                RaisePropertyChanged(() => SelectedAdapterType);
            }
        }
        public IFileSelectViewModel FileSelectViewModel
        {
            get { return _fileSelectViewModel; }
            set
            {
                if (Equals(value, _fileSelectViewModel))
                {
                    return;
                }
                _fileSelectViewModel = value;
                RaisePropertyChanged(() => FileSelectViewModel);
            }
        }
        public IStatusViewModel StatusViewModel
        {
            get { return _statusViewModel; }
            set
            {
                if (Equals(value, _statusViewModel))
                {
                    return;
                }
                _statusViewModel = value;
                RaisePropertyChanged(() => StatusViewModel);
            }
        }
        public IErrorViewModel ErrorViewModel
        {
            get { return _errorViewModel; }
            set
            {
                if (Equals(value, _errorViewModel))
                {
                    return;
                }
                _errorViewModel = value;
                RaisePropertyChanged(() => ErrorViewModel);
            }
        }

        /// <summary>
        /// Timeout for the restart timer, switched by adapter type. It only takes effect when
        /// StartRestartErrorDetectionTimer copies it into the timer's Interval.
        /// </summary>
        private int _restartWaitTimeoutMilliseconds;
        private IMetroDialogManager _metroDialogManager;

        /// <summary>
        /// Wires device events, child view model events and messenger tokens, and builds the three
        /// timers on the current thread's dispatcher. Their Tick handlers therefore run on this
        /// thread, and it must be the UI thread for the property changes to reach bindings.
        /// </summary>
        public UpdateFirmwareViewModel(IDeviceService deviceService, IFirmwareUpdater firmwareUpdater,
            IMetroDialogManager metroDialogManager, IUserInterfaceTimer uiUpdateTimer)
        {
            _deviceService = deviceService;
            _deviceService.DeviceConnected += OnDeviceConnected;
            _deviceService.DeviceDisconnected += OnDeviceDisconnected;

            // The feature map is fetched once here. Later Bluetooth and SC checks use this copy.
            _featureMap = _deviceService.GetFeatureMap();

            _firmwareUpdater = firmwareUpdater;
            _uiUpdateTimer = uiUpdateTimer;
            _metroDialogManager = metroDialogManager;

            // The file-select child receives the same updater and dialog manager. Its
            // FirmwareFileSelected event drives the selected-file path.
            FileSelectViewModel = new UpdateFirmwareFileSelectViewModel(firmwareUpdater, metroDialogManager);
            FileSelectViewModel.FirmwareFileSelected += OnFirmwareFileSelected;

            StatusViewModel = new UpdateFirmwareStatusViewModel();

            ErrorViewModel = new UpdateFirmwareErrorViewModel();
            ErrorViewModel.WorkContinued += OnWorkContinued;

            isUpdateAdmP50ToActualFirmare = false;

            SelectedAdapterType = AdapterType.NotSelected;

            _rebootStartErrorDetectionTimer = new DispatcherTimer(
                TimeSpan.FromMilliseconds(DeviceRebootStartTimeout),
                DispatcherPriority.Normal,
                RebootStartErrorDetectionTimerTick,
                Dispatcher.CurrentDispatcher);

            // The restart timer starts with the USB timeout. OnDeviceIdentificationUpdated may
            // later switch the field to the Bluetooth value, and StartRestartErrorDetectionTimer
            // applies it.
            _restartWaitTimeoutMilliseconds = UsbDeviceRestartTimeoutMilliseconds;
            _restartErrorDetectionTimer = new DispatcherTimer(
                TimeSpan.FromMilliseconds(_restartWaitTimeoutMilliseconds),
                DispatcherPriority.Normal,
                RestartDeviceErrorDetectionTimerTick,
                Dispatcher.CurrentDispatcher);

            _flashModeDeviceDetectionTimer = new DispatcherTimer(
                TimeSpan.FromMilliseconds(FlashModeDeviceDetectionTimeout),
                DispatcherPriority.Normal,
                FlashModeDeviceDetectionTick,
                Dispatcher.CurrentDispatcher);
            // Polling for a device already sitting in flash mode begins as soon as the view model
            // exists, before any update has been requested.
            _flashModeDeviceDetectionTimer.Start();

            // Each identification broadcast both checks for bootloader mode and re-selects the
            // adapter type and restart timeout.
            Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", OnDeviceIdentificationUpdated);

            // Messages sent under this token start the download-current-firmware flow. Despite the
            // token name, that flow also covers Bluetooth when the Bluetooth adapter is selected.
            Messenger.Default.Register<object>(this, "UpdateFirmwareToActualByUsb",
                (o) =>
                {
                    OnUpdateFirmwareToActual();
                });

            Messenger.Default.Register<object>(this, "UpdatingFirmwareToSelected", (o) => { OnUpdatingFirmwareToSelected(); });

        }

        /// <summary>
        /// Clears the pending AdmP50 flag and detaches the event handlers added in the constructor.
        /// The messenger registrations and the timers are not touched here.
        /// </summary>
        public override void CleanUp()
        {
            isUpdateAdmP50ToActualFirmare = false;
            base.CleanUp();
            if (_deviceService != null)
            {
                _deviceService.DeviceConnected -= OnDeviceConnected;
                _deviceService.DeviceDisconnected -= OnDeviceDisconnected;
            }
            if (FileSelectViewModel != null)
            {
                FileSelectViewModel.FirmwareFileSelected -= OnFirmwareFileSelected;
            }
            if (ErrorViewModel != null)
            {
                ErrorViewModel.WorkContinued -= OnWorkContinued;
            }
        }


        /// <summary>
        /// Polling resumes after a disconnect only when no update is being processed. An
        /// intentional disconnect during an update therefore does not bring the file-select screen
        /// back.
        /// </summary>
        private void OnDeviceDisconnected(object sender, EventArgs e)
        {
            if (!IsProcessingFirmwareUpdate)
                _flashModeDeviceDetectionTimer.Start();
        }

        /// <summary>
        /// A device connecting counts as the end of any update cycle. Child views are hidden, the
        /// processing and waiting flags are cleared, and every timer is stopped, so a restart
        /// timeout can no longer raise an error.
        /// </summary>
        private void OnDeviceConnected(object sender, EventArgs eventArgs)
        {
            FileSelectViewModel.Hide();
            StatusViewModel.Hide();
            IsProcessingFirmwareUpdate = false;
            IsWaitingForDeviceRestart = false;

            _flashModeDeviceDetectionTimer.Stop();

            StopRebootErrorDetectionTimers();

        }

        /// <summary>
        /// ModelName must be non-null, since Contains is called on it directly.
        /// </summary>
        private bool IsAdmP50InBootloaderMode(DeviceIdentificationData _deviceIdentificationData) => _deviceIdentificationData.ModelName.Contains(Adm50PBootloaderModeModelName);


        /// <summary>
        /// async void because it is a messenger callback. Exceptions from the awaited download are
        /// not returned to the sender.
        /// </summary>
        private async void OnDeviceIdentificationUpdated(DeviceIdentificationData deviceIdentificationData)
        {
            if (deviceIdentificationData != null)
            {
                _lastIdentificationData = deviceIdentificationData;
                if (IsAdmP50InBootloaderMode(deviceIdentificationData))
                {
                    // A bootloader report that arrives mid-update is ignored. The return also
                    // skips the adapter re-selection at the end of this method.
                    if (IsProcessingFirmwareUpdate)
                    {
                        return;
                    }
                    _applicationLogger.Info("Обнаружено устройство в режиме bootloader");
                    TitleMessage = Resources.Update_FlashModeDeviceFound_Message;
                    IsWaitingForDeviceRestart = false;
                    FirmwareUpdateComplete = false;
                    StopRebootErrorDetectionTimers();
                    // The flag is cleared before the await, so a later identification message
                    // during the download goes to the else branch rather than starting a second
                    // download.
                    if (isUpdateAdmP50ToActualFirmare)
                    {
                        isUpdateAdmP50ToActualFirmare = false;
                        string updatedFirmwareFilePath = await DownloadActualFirmwareAsync();
                        // On download failure DownloadActualFirmwareAsync has already marked the
                        // step as failed and set the error. Returning here leaves
                        // SelectedAdapterType unchanged.
                        if (String.IsNullOrWhiteSpace(updatedFirmwareFilePath))
                        {
                            return;
                        }
                        // The downloaded path is handed on through the messenger.
                        // IsProcessingFirmwareUpdate is set only after the send, so the flash-mode
                        // poll and further bootloader reports back off from then on.
                        Messenger.Default.Send(updatedFirmwareFilePath, "AdmP50ActualFirmwareIsDownloadedAndReadyToFlash");
                        IsProcessingFirmwareUpdate = true;
                    }
                    else
                    {
                        // A bootloader device found without a pending download is treated like a
                        // flash-mode drive: preparation is shown as done and the user is asked to
                        // pick a file.
                        StatusViewModel.Hide();
                        StatusViewModel.ResetState();
                        StatusViewModel.SetUpdateMethod(FirmwareUpdateMethod.Selected);
                        StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.PrepareDevice, FirmwareUpdateStatus.Done);
                        ErrorViewModel.ClearError();
                        FileSelectViewModel.Show();
                        IsProcessingFirmwareUpdate = true;
                    }
                }
            }

            var activeAdapterType = _deviceService.GetActiveAdapterType();
            // Bluetooth is chosen only when the feature map supports it and the active adapter is
            // Bluetooth. Everything else, including no active adapter, falls back to USB with its
            // 20 s restart timeout.
            if (_featureMap.HasFeature(FeatureType.Bluetooth) && activeAdapterType.HasValue && activeAdapterType==AdapterType.Bluetooth)
            {
                SelectedAdapterType = AdapterType.Bluetooth;
                _restartWaitTimeoutMilliseconds = BluetoothDeviceRestartTimeoutMilliseconds;
            }
            else
            {
                SelectedAdapterType = AdapterType.Usb;
                _restartWaitTimeoutMilliseconds = UsbDeviceRestartTimeoutMilliseconds;
            }
        }

        /// <summary>
        /// Polling stops first, so the tick cannot re-show the file picker during the copy.
        /// Bluetooth always uses the Bluetooth path. On USB, Adm500 and AdmP50 go through the COM
        /// path and every other device type goes through the mass-storage path.
        /// </summary>
        private async void OnFirmwareFileSelected(object sender, StringDataEventArgs e)
        {
            FileSelectViewModel.Hide();
            StatusViewModel.Show();
            _flashModeDeviceDetectionTimer.Stop();
            var firmwarePath = e.Data;

            StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.SelectFile, FirmwareUpdateStatus.Done);

            if (SelectedAdapterType == AdapterType.Bluetooth)
            {
                await PrepareBluetoothDeviceForUpdateAndCopyFirmware(firmwarePath);
            }
            else
            {
                // DeviceIdentification may be null here. The null-conditional then compares null
                // with each type, and the mass-storage path is taken.
                if (_deviceService.DeviceIdentification?.DeviceType == DeviceType.Adm500 || _deviceService.DeviceIdentification?.DeviceType == DeviceType.AdmP50)
                    await PrepareUsbComDeviceForUpdateAndCopyFirmware(firmwarePath);
                else
                    await WaitForDeviceGoToFlashModeAndCopyFirmware(firmwarePath);
            }
        }

        /// <summary>
        /// Runs when the error view lets the user carry on. For Bluetooth it re-enables and
        /// restarts discovery, so the device can be found again. It also restarts flash-mode
        /// polling and marks the screen as waiting, which sets IsProcessingFirmwareUpdate to false.
        /// </summary>
        private void OnWorkContinued(object sender, EventArgs eventArgs)
        {
            if (SelectedAdapterType == AdapterType.Bluetooth)
            {
                _deviceService.EnableDiscoveryStartOnConnectionLost();
                _deviceService.StartDiscovery(AdapterType.Bluetooth);
            }
            _flashModeDeviceDetectionTimer.Start();
            SwitchUsbDeviceWaitingState(true);
            FirmwareUpdateComplete = false;
            IsWaitingForDeviceRestart = false;
        }

        private void OnUpdatingFirmwareToSelected()
        {
            // Begins the selected-file flow by showing the picker with SelectFile in Processing.
            // For USB it also asks the updater to start switching the device into flash mode, so
            // the device can change over while the user chooses a file.
            TitleMessage = SelectedAdapterType == AdapterType.Bluetooth
                                ? Resources.Update_SelectedFirmware_Bluetooth_Title
                                : Resources.Update_SelectedFirmware_Usb_Title;

            FirmwareUpdateComplete = false;
            ErrorViewModel.ClearError();
            FileSelectViewModel.Show();
            IsProcessingFirmwareUpdate = true;
            if (SelectedAdapterType != AdapterType.Bluetooth)
            {
                _firmwareUpdater.StartSwitchingUsbDeviceToFlashMode();
            }
            StatusViewModel.ResetState();
            StatusViewModel.SetUpdateMethod(FirmwareUpdateMethod.Selected);
            StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.SelectFile, FirmwareUpdateStatus.Processing);
        }


        /// <summary>
        /// Begins the download-current-firmware flow and stops the UI update timer for its
        /// duration. DeviceIdentification is dereferenced without a null check, so it must be set
        /// when this message arrives.
        /// </summary>
        private async void OnUpdateFirmwareToActual()
        {
            
            TitleMessage = Resources.Update_ActualFirmware_Title;

            _flashModeDeviceDetectionTimer.Stop();
            ErrorViewModel.ClearError();
            StatusViewModel.ResetState();
            StatusViewModel.SetUpdateMethod(FirmwareUpdateMethod.Actual);
            FirmwareUpdateComplete = false;

            _uiUpdateTimer.Stop();

            // For AdmP50 the status panel is not shown yet and the pending flag is reset here.
            // UpdateFirmwareToActuablByUsbAsync sets it again just before the go-to-boot command.
            if (_deviceService.DeviceIdentification.DeviceType == DeviceType.AdmP50)
            {
                isUpdateAdmP50ToActualFirmare = false;
                StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.PrepareDevice, FirmwareUpdateStatus.Processing);
                IsProcessingFirmwareUpdate = true;
            }
            else
            {
                StatusViewModel.Show();
                IsProcessingFirmwareUpdate = true;
                StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.Download, default(FirmwareUpdateStatus));
            }

            // SelectedAdapterType reflects the last identification broadcast, not the device type
            // checked above.
            if (SelectedAdapterType == AdapterType.Bluetooth)
            {
                await UpdateFirmwareToActuablByBluetoothAsync();
            }
            else
            {
                await UpdateFirmwareToActuablByUsbAsync();
            }
        }


        /// <summary>
        /// Shows an indeterminate, non-cancellable progress dialog while the device reboots into
        /// its bootloader. No code here closes it.
        /// </summary>
        private async Task ShowGoToBootProgressDialog()
        {
            if (_metroDialogManager != null)
            {
                var controller = await _metroDialogManager.ShowProgressDialogAsync
                            (Resources.AdmP50Updater_GoToBootDialog_Title, Resources.AdmP50Updater_GoToBootDialog_Text, false);
                controller.SetIndeterminate();
            }
        }

        /// <summary>
        /// Three USB routes. Adm500 downloads, then prepares and copies over COM. AdmP50 is sent to
        /// its bootloader and finishes later in OnDeviceIdentificationUpdated. Any other device is
        /// switched to flash mode before the download starts, so the switch overlaps the download,
        /// and then the path waits for the mount and copies.
        /// </summary>
        private async Task UpdateFirmwareToActuablByUsbAsync()
        {
            if (_deviceService.DeviceIdentification.DeviceType == DeviceType.Adm500)
            {

                string updatedFirmwareFilePath = await DownloadActualFirmwareAsync();

                if (!String.IsNullOrWhiteSpace(updatedFirmwareFilePath))
                    await PrepareUsbComDeviceForUpdateAndCopyFirmware(updatedFirmwareFilePath);
            }
            else if (_deviceService.DeviceIdentification.DeviceType == DeviceType.AdmP50)
            {
                // Set before the command is sent, so the bootloader identification that may follow
                // is recognised even if it arrives quickly.
                isUpdateAdmP50ToActualFirmare = true;
                var commandProcessor = _deviceService.GetCommandProcessor();
                // With no command processor nothing is sent, but the flag stays set. A later
                // bootloader report would still start the download.
                if (commandProcessor != null)
                {
                    await ShowGoToBootProgressDialog();
                    await Task.Delay(AdmP50PrepareToFirmwareFlashTimeMs);
                    var admP50GoToBootCommand = new AdmP50GoToBootCommand();
                    await commandProcessor.SendCommandAsync<Boolean>(admP50GoToBootCommand);
                }
                commandProcessor = null;

            }
            else
            {
                _firmwareUpdater.StartSwitchingUsbDeviceToFlashMode();

                string updatedFirmwareFilePath = await DownloadActualFirmwareAsync();
                if (!String.IsNullOrWhiteSpace(updatedFirmwareFilePath))
                {
                    await WaitForDeviceGoToFlashModeAndCopyFirmware(updatedFirmwareFilePath);
                }

            }
        }

        /// <summary>
        /// A Bluetooth device always takes the prepare-and-copy route after a successful download.
        /// An empty or whitespace path ends the flow with the download error already shown.
        /// </summary>
        private async Task UpdateFirmwareToActuablByBluetoothAsync()
        {
            string updatedFirmwareFilePath = await DownloadActualFirmwareAsync();

            if (!String.IsNullOrWhiteSpace(updatedFirmwareFilePath))
            {
                await PrepareBluetoothDeviceForUpdateAndCopyFirmware(updatedFirmwareFilePath);
            }
        }

        /// <summary>
        /// Order matters. Discovery-on-connection-loss is switched off so the expected link drop
        /// does not start a search. The device is prepared for the file length, command processing
        /// is stopped, and after a pause the file is copied. The finally block always requests a
        /// disconnect, on success, on failure, and when FileInfo.Length throws for a missing file.
        /// </summary>
        private async Task PrepareBluetoothDeviceForUpdateAndCopyFirmware(string firmwareFilePath)
        {
            try
            {
                _deviceService.DisableDiscoveryStartOnConnectionLost();
                var fileInfo = new FileInfo(firmwareFilePath);
                var firmwareFileLength = fileInfo.Length;

                _uiUpdateTimer.Stop();

                StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.PrepareDevice, FirmwareUpdateStatus.Processing);
                // Preparation receives the file size in bytes, taken from the file on disk.
                if (await _firmwareUpdater.PrepareBluetoothDeviceForUpdateAsync(firmwareFileLength))
                {
                    _deviceService.StopCommandProcessing();
                    // Example: an SC all-in-one tracker waits 5000 ms here, any other device 1500
                    // ms.
                    await Task.Delay(_featureMap.IsScVersionOfAllInOneTracker ? PrepareBluetoothAndUsbNewFileCopyScDevicesDelay : PrepareBluetoothAndUsbNewFileCopyDelay);

                    StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.PrepareDevice, FirmwareUpdateStatus.Done);

                    StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.CopyFile, FirmwareUpdateStatus.Processing);
                    if (await _firmwareUpdater.CopyFirmwareToBluetoothDeviceAsync(firmwareFilePath, firmwareFileLength))
                    {
                        // Discovery-on-loss is re-enabled only after a successful copy. On either
                        // failure branch it stays disabled until OnWorkContinued turns it back on.
                        _deviceService.EnableDiscoveryStartOnConnectionLost();

                        StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.CopyFile, FirmwareUpdateStatus.Done);

                        // After this 10 s pause the restart timer runs with the adapter's timeout,
                        // so for Bluetooth the screen waits 120 s more before reporting a restart
                        // failure.
                        await Task.Delay(BluetoothDeviceInternalBufferReadDelayMs);

                        StatusViewModel.Hide();
                        FirmwareUpdateComplete = true;

                        IsWaitingForDeviceRestart = true;

                        StartRestartErrorDetectionTimer();
                    }
                    else
                    {
                        StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.CopyFile, FirmwareUpdateStatus.Fail);
                        ErrorViewModel.SetError(UpdateFirmwareErrorMessages.CopyFirmwareFileErrorMessage);
                    }
                }
                else
                {
                    StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.PrepareDevice, FirmwareUpdateStatus.Fail);
                    ErrorViewModel.SetError(UpdateFirmwareErrorMessages.BluetoothDevicePrepareTimeoutExpiredMessage);
                }
            }
            finally
            {
                _deviceService.RequestDeviceDisconnect(false);
            }
        }

        /// <summary>
        /// Same sequence as the Bluetooth path over the USB COM link, with a fixed 1500 ms pause.
        /// When the last identification was the bootloader, completion comes 19 s after the copy
        /// instead of 10 s. The preparation failure branch reuses the Bluetooth timeout message.
        /// </summary>
        private async Task PrepareUsbComDeviceForUpdateAndCopyFirmware(string firmwareFilePath)
        {
            try
            {
                _deviceService.DisableDiscoveryStartOnConnectionLost();
                var fileInfo = new FileInfo(firmwareFilePath);
                var firmwareFileLength = fileInfo.Length;

                _uiUpdateTimer.Stop();

                StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.PrepareDevice, FirmwareUpdateStatus.Processing);
                if (await _firmwareUpdater.PrepareUsbDeviceForUpdateAsync(firmwareFileLength))
                {
                    _deviceService.StopCommandProcessing();
                    await Task.Delay(PrepareBluetoothAndUsbNewFileCopyDelay);

                    StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.PrepareDevice, FirmwareUpdateStatus.Done);

                    StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.CopyFile, FirmwareUpdateStatus.Processing);
                    if (await _firmwareUpdater.CopyFirmwareToUsbComDeviceAsync(firmwareFilePath, firmwareFileLength))
                    {
                        _deviceService.EnableDiscoveryStartOnConnectionLost();

                        StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.CopyFile, FirmwareUpdateStatus.Done);

                        await Task.Delay(BluetoothDeviceInternalBufferReadDelayMs);

                        // This relies on _lastIdentificationData still describing the device that
                        // received the file. It is set by identification broadcasts only.
                        if (_lastIdentificationData != null)
                        {
                            if (IsAdmP50InBootloaderMode(_lastIdentificationData))
                            {
                                // Setting processing and stopping the poll and reboot timers keeps
                                // the bootloader's own exit from re-showing the picker. The
                                // restart timer is then started again below.
                                IsProcessingFirmwareUpdate = true;
                                TitleMessage = Resources.Update_AdmP50_UpdateCompleted_Title;
                                await Task.Delay(AdmP50GoOutFromBootUpdateDelayMs);
                                FileSelectViewModel.Hide();
                                IsWaitingForDeviceRestart = true;
                                _flashModeDeviceDetectionTimer.Stop();
                                StopRebootErrorDetectionTimers();
                            }

                        }

                        StatusViewModel.Hide();
                        FirmwareUpdateComplete = true;

                        IsWaitingForDeviceRestart = true;

                        StartRestartErrorDetectionTimer();
                    }
                    else
                    {
                        StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.CopyFile, FirmwareUpdateStatus.Fail);
                        ErrorViewModel.SetError(UpdateFirmwareErrorMessages.CopyFirmwareFileErrorMessage);
                    }
                }
                else
                {
                    StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.PrepareDevice, FirmwareUpdateStatus.Fail);
                    ErrorViewModel.SetError(UpdateFirmwareErrorMessages.BluetoothDevicePrepareTimeoutExpiredMessage);
                }
            }
            finally
            {
                _deviceService.RequestDeviceDisconnect(false);
            }
        }

        /// <summary>
        /// Returns null when the updater fails, after marking Download as failed and setting the
        /// error. Callers treat a null or whitespace path as the end of the flow.
        /// </summary>
        private async Task<String> DownloadActualFirmwareAsync()
        {
            StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.Download, FirmwareUpdateStatus.Processing);

            var firmwareFilePath = await _firmwareUpdater.DownloadActualFirmwareAsync();
            if (firmwareFilePath == null)
            {
                StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.Download, FirmwareUpdateStatus.Fail);
                ErrorViewModel.SetError(UpdateFirmwareErrorMessages.DownloadFirmwareFileFailedMessage);
            }
            else
            {
                StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.Download, FirmwareUpdateStatus.Done);
            }

            return firmwareFilePath;
        }

        /// <summary>
        /// Proceeds only when a mount point was found and the copy succeeded. CopyFileToDeviceAsync
        /// returns false on success, which is why its result is negated. On any failure the status
        /// panel stays visible with the error set.
        /// </summary>
        private async Task WaitForDeviceGoToFlashModeAndCopyFirmware(string firmwarePath)
        {
            var deviceMountPoint = await WaitForDeviceIsMountAsFlash();
            if (!string.IsNullOrWhiteSpace(deviceMountPoint) &&
                !await CopyFileToDeviceAsync(firmwarePath, deviceMountPoint))
            {
                await Task.Delay(UserWaitDelay);
                StatusViewModel.Hide();
                FirmwareUpdateComplete = true;

                IsWaitingForDeviceRestart = true;

                // Starts the 10 s reboot-start check, not the restart timer. Its tick decides
                // whether to go on to the restart timeout.
                _rebootStartErrorDetectionTimer.Start();
            }
        }

        /// <summary>
        /// A null mount point means the updater gave up waiting for the drive. That marks
        /// PrepareDevice as failed and sets the mount timeout error.
        /// </summary>
        private async Task<String> WaitForDeviceIsMountAsFlash()
        {
            StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.PrepareDevice, FirmwareUpdateStatus.Processing);

            var deviceMountPoint = await _firmwareUpdater.WaitForUsbDeviceMountAsFlashDriveAsync();
            if (deviceMountPoint == null)
            {
                StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.PrepareDevice, FirmwareUpdateStatus.Fail);
                ErrorViewModel.SetError(UpdateFirmwareErrorMessages.UsbDeviceMountTimeoutExpiredMessage);
            }
            else
            {
                StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.PrepareDevice, FirmwareUpdateStatus.Done);
            }
            return deviceMountPoint;
        }

        /// <summary>
        /// Returns false when the copy succeeded and true when it failed. The caller is written
        /// against this inverted meaning.
        /// </summary>
        private async Task<bool> CopyFileToDeviceAsync(string firmwarePath, string deviceMountPoint)
        {
            bool copyResult;
            StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.CopyFile, FirmwareUpdateStatus.Processing);
            if (await _firmwareUpdater.CopyFirmwareToUsbDeviceAsync(firmwarePath, deviceMountPoint))
            {
                StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.CopyFile, FirmwareUpdateStatus.Done);
                copyResult = false;
            }
            else
            {
                StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.CopyFile, FirmwareUpdateStatus.Fail);
                ErrorViewModel.SetError(UpdateFirmwareErrorMessages.CopyFirmwareFileErrorMessage);

                copyResult = true;
            }
            return copyResult;
        }

        /// <summary>
        /// One-shot: stops itself after the first tick. If the flash drive is still attached after
        /// 10 s, the device did not reboot, so an error is shown. Otherwise the restart timer
        /// starts with the current adapter's timeout.
        /// </summary>
        private void RebootStartErrorDetectionTimerTick(object sender, EventArgs eventArgs)
        {
            _applicationLogger.Info("Сработал таймер детектирования ошибки запуска загрузчика");
            if (_firmwareUpdater.CheckFlashModeDeviceIsConnected())
            {
                ErrorViewModel.SetError(UpdateFirmwareErrorMessages.RebootStartTimeoutExpiredMessage);
                _applicationLogger.Warn("Превышено время ожидания запуска загрузчика({0} мс.)", DeviceRebootStartTimeout);
            }
            else
            {
                StartRestartErrorDetectionTimer();
            }
            _rebootStartErrorDetectionTimer.Stop();
        }

        /// <summary>
        /// One-shot like the reboot check. The error fires only if IsWaitingForDeviceRestart is
        /// still true, which a DeviceConnected event would have cleared. For Bluetooth it also
        /// stops discovery.
        /// </summary>
        private void RestartDeviceErrorDetectionTimerTick(object sender, EventArgs e)
        {
            _applicationLogger.Info("Сработал таймер детектирования ошибки перезагрузки устройства");
            if (IsWaitingForDeviceRestart)
            {
                ErrorViewModel.SetError(UpdateFirmwareErrorMessages.RestartWaitTimeoutExpiredMessage);
                if (SelectedAdapterType == AdapterType.Bluetooth)
                {
                    _deviceService.StopDiscovery();
                }
                _applicationLogger.Warn("Превышено время ожидания перезагрузки устройства({0} мс.)",_restartWaitTimeoutMilliseconds);
            }
            _restartErrorDetectionTimer.Stop();
        }

        /// <summary>
        /// Stops both the reboot-start and restart checks, leaving the flash-mode poll alone.
        /// </summary>
        private void StopRebootErrorDetectionTimers()
        {
            _rebootStartErrorDetectionTimer.Stop();
            _restartErrorDetectionTimer.Stop();
        }

        /// <summary>
        /// Runs every second while started. A flash drive found outside an update resets the screen
        /// to pick-a-file with preparation done. A flash drive found during an update is ignored.
        /// With no drive present during an update, the screen returns to waiting, which clears
        /// IsProcessingFirmwareUpdate.
        /// </summary>
        private void FlashModeDeviceDetectionTick(object sender, EventArgs e)
        {
            if (_firmwareUpdater.CheckFlashModeDeviceIsConnected())
            {
                if (IsProcessingFirmwareUpdate) return;
                
                _applicationLogger.Info("Обнаружено устройство в режиме FLASH-накопителя");

                TitleMessage = Resources.Update_FlashModeDeviceFound_Message;
                IsWaitingForDeviceRestart = false;
                FirmwareUpdateComplete = false;

                StopRebootErrorDetectionTimers();

                StatusViewModel.Hide();
                StatusViewModel.ResetState();
                StatusViewModel.SetUpdateMethod(FirmwareUpdateMethod.Selected);
                StatusViewModel.SetUpdateStatus(FirmwareUpdateStatusType.PrepareDevice, FirmwareUpdateStatus.Done);
                ErrorViewModel.ClearError();

                FileSelectViewModel.Show();

                SwitchUsbDeviceWaitingState(false);
            }
            else
            {
                if (IsProcessingFirmwareUpdate)
                {
                        SwitchUsbDeviceWaitingState(true);
                }
            }
        }

        /// <summary>
        /// Broadcasts the waiting state and keeps IsProcessingFirmwareUpdate as its inverse:
        /// waiting (true) means not processing, and device found (false) means processing.
        /// </summary>
        private void SwitchUsbDeviceWaitingState(bool isWaitingForDevice)
        {
            Messenger.Default.Send(isWaitingForDevice, "UsbDeviceWaitingStateChanged");
            IsProcessingFirmwareUpdate = !isWaitingForDevice;
        }

        /// <summary>
        /// Interval is reassigned on every start, so a change of adapter since construction, for
        /// example to 120000 ms for Bluetooth, applies to this run.
        /// </summary>
        private void StartRestartErrorDetectionTimer()
        {
            _restartErrorDetectionTimer.Interval = TimeSpan.FromMilliseconds(_restartWaitTimeoutMilliseconds);
            _restartErrorDetectionTimer.Start();
        }
    }
}
