/*
 * Holds the camera photo settings shown in the UI and copies them to and from the configuration's
 * camera settings object when messenger notifications arrive. ConfigurationLoading fills the
 * properties through GetCameraSettings, and ConfigurationSaving writes them back. A file-loading
 * flag is set by ConfigurationLoadingFromFile and cleared by ConfigurationReadAndLoaded or
 * DeviceIsPreparedForWork, and it changes how loading treats zero periods. On the configuration
 * side an alarm input index of 255 means a disabled photo series, while the view model keeps a
 * separate IsPhotoSeriesEnabled flag. Two commands query the device for the count of photos not
 * yet uploaded and mark all photos as uploaded, each behind a progress dialog.
 */
using System;
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.Camera;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.MVVM.Dialogs;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Sensors.Camera
{
    internal class CameraSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Copied into InputMaxCount in the constructor; nothing else in this class changes
        /// InputMaxCount.
        /// </summary>
        private const int TotalInputCount = 8;
        private int _inputMaxCount;
        private bool _isPhotoUploadEnabled;
        private uint _photoSavePeriod;
        private bool _isPhotoSeriesEnabled;
        /// <summary>
        /// Only meaningful while the photo series is enabled; saving writes 255 in its place when
        /// the series is disabled.
        /// </summary>
        private byte _photoSeriesAlarmInputIndex;
        private byte _photoSeriesShootCount;
        private uint _photoSeriesShootPeriod;
        private uint _uploadRemainPhotoCount;
        /// <summary>
        /// False until a count has been read from the device, and reset to false when
        /// DeviceIsPreparedForWork arrives, so it tells whether UploadRemainPhotoCount holds a
        /// value read since then.
        /// </summary>
        private bool _hasUploadRemainPhotoCountData;
        private ICommand _getUploadRemainSnapshotCountCommand;
        private ICommand _markAllSnapshotsAsUploadedCommand;
        private readonly IDeviceService _deviceService;
        private readonly IMetroDialogManager _metroDialogManager;
        /// <summary>
        /// Set on ConfigurationLoadingFromFile and cleared on ConfigurationReadAndLoaded or
        /// DeviceIsPreparedForWork; CheckIfPreviousVeriosnFileConfiguration reads it, so it has
        /// effect only if the from-file message arrives before ConfigurationLoading.
        /// </summary>
        private bool _isLoadingFromFile;

        public int InputMaxCount
        {
            get
            {
                return _inputMaxCount;
            }
            set
            {
                // As in every setter here, an unchanged value returns early, so PropertyChanged is
                // raised only on a real change.
                if(value == _inputMaxCount)
                    return;
                _inputMaxCount = value;
                RaisePropertyChanged("InputMaxCount");
            }
        }

        [NotifyConfigurationChanged]
        public bool IsPhotoUploadEnabled
        {
            get
            {
                return _isPhotoUploadEnabled;
            }
            set
            {
                if (value == _isPhotoUploadEnabled)
                    return;
                _isPhotoUploadEnabled = value;
                RaisePropertyChanged("IsPhotoUploadEnabled");
            }
        }

        [NotifyConfigurationChanged]
        public uint PhotoSavePeriod
        {
            get
            {
                return _photoSavePeriod;
            }
            set
            {
                if (value == _photoSavePeriod)
                    return;
                _photoSavePeriod = value;
                RaisePropertyChanged("PhotoSavePeriod");
            }
        }

        [NotifyConfigurationChanged]
        public bool IsPhotoSeriesEnabled
        {
            get
            {
                return _isPhotoSeriesEnabled;
            }
            set
            {
                if(value == _isPhotoSeriesEnabled)
                    return;
                _isPhotoSeriesEnabled = value;
                RaisePropertyChanged("IsPhotoSeriesEnabled");
            }
        }

        [NotifyConfigurationChanged]
        public byte PhotoSeriesAlarmInputIndex
        {
            get
            {
                return _photoSeriesAlarmInputIndex;
            }
            set
            {
                if(value == _photoSeriesAlarmInputIndex)
                    return;
                _photoSeriesAlarmInputIndex = value;
                RaisePropertyChanged("PhotoSeriesAlarmInputIndex");
            }
        }

        [NotifyConfigurationChanged]
        public byte PhotoSeriesShootCount
        {
            get
            {
                return _photoSeriesShootCount;
            }
            set
            {
                if(value == _photoSeriesShootCount)
                    return;
                _photoSeriesShootCount = value;
                RaisePropertyChanged("PhotoSeriesShootCount");
            }
        }

        [NotifyConfigurationChanged]
        public uint PhotoSeriesShootPeriod
        {
            get
            {
                return _photoSeriesShootPeriod;
            }
            set
            {
                if(value == _photoSeriesShootPeriod)
                    return;
                _photoSeriesShootPeriod = value;
                RaisePropertyChanged("PhotoSeriesShootPeriod");
            }
        }

        public uint UploadRemainPhotoCount
        {
            get
            {
                return _uploadRemainPhotoCount;
            }
            set
            {
                if (value == _uploadRemainPhotoCount)
                    return;
                _uploadRemainPhotoCount = value;
                RaisePropertyChanged("UploadRemainPhotoCount");
            }
        }

        public bool HasUploadRemainPhotoCountData
        {
            get
            {
                return _hasUploadRemainPhotoCountData;
            }
            set
            {
                if (value == _hasUploadRemainPhotoCountData)
                    return;
                _hasUploadRemainPhotoCountData = value;
                RaisePropertyChanged("HasUploadRemainPhotoCountData");
            }
        }

        public ICommand UpdateUploadRemainPhotoCountCommand
        {
            get 
            { 
                // The command is created on first access, and the same instance is returned
                // afterwards.
                return _getUploadRemainSnapshotCountCommand ?? 
                       (_getUploadRemainSnapshotCountCommand = new RelayCommand(UpdateUploadRemainPhotoCount));
            }
        }

        public ICommand MarkAllPhotosAsUploadedCommand
        {
            get
            {
                return _markAllSnapshotsAsUploadedCommand ??
                       (_markAllSnapshotsAsUploadedCommand = new RelayCommand(MarkAllPhotosAsUploaded));
            }
        }

        public CameraSettingsViewModel(IDeviceService deviceService, 
            IConfigurationService configurationService,
            IMetroDialogManager metroDialogManager)
            : base(configurationService)
        {
            _deviceService = deviceService;
            _metroDialogManager = metroDialogManager;
            // Goes through the setter, raising PropertyChanged for the change from 0 to 8.
            InputMaxCount = TotalInputCount;

            // The true argument lets these handlers also receive messages whose content type
            // derives from IConfiguration; each registration is keyed by its token string, so only
            // messages sent with that token reach it.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoadingFromFile", true, o => OnConfigurationLoadingFromFile());
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationReadAndLoaded", true, configuration => OnConfigurationReadAndLoaded());
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
            // The message content is ignored; only the token matters to this handler.
            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", o => OnDeviceIsPrepared());
        }

        private void OnConfigurationLoading(IConfiguration configuration)
        {
            // A missing link anywhere in the chain gives null, and loading then leaves every
            // property unchanged.
            var cameraSettings = GetCameraSettings(configuration);
            if(cameraSettings == null)
                return;

            // The upload flag is taken in every case, even when the rest is skipped below.
            IsPhotoUploadEnabled = cameraSettings.IsPhotoUploadEnabled;

            // When the check is true, PhotoSavePeriod, PhotoSeriesAlarmInputIndex, shoot count and
            // shoot period keep their current values, and only the series is switched off.
            if (CheckIfPreviousVeriosnFileConfiguration(cameraSettings))
            {
                IsPhotoSeriesEnabled = false;
            }
            else
            {
                PhotoSavePeriod = cameraSettings.PhotoSavePeriod;
                // A loaded index of 3 enables the series with index 3, while 255 disables it and
                // sets the index to 0.
                IsPhotoSeriesEnabled = cameraSettings.PhotoSeriesAlarmInputIndex != 255;
                if (IsPhotoSeriesEnabled)
                {
                    PhotoSeriesAlarmInputIndex = cameraSettings.PhotoSeriesAlarmInputIndex;
                }
                else
                {
                    PhotoSeriesAlarmInputIndex = 0;
                }
                PhotoSeriesShootCount = cameraSettings.PhotoSeriesShootCount;
                PhotoSeriesShootPeriod = cameraSettings.PhotoSeriesShootPeriod;
            }
        }

        private void OnConfigurationReadAndLoaded()
        {
            _isLoadingFromFile = false;
        }

        private void OnConfigurationLoadingFromFile()
        {
            _isLoadingFromFile = true;
        }

        private void OnConfigurationSaving(IConfiguration configuration)
        {
            // Nothing is written when the configuration has no camera settings object.
            var shotCameraSettings = GetCameraSettings(configuration);
            if(shotCameraSettings == null)
                return;
            shotCameraSettings.IsPhotoUploadEnabled = IsPhotoUploadEnabled;
            shotCameraSettings.PhotoSavePeriod = PhotoSavePeriod;
            // A disabled series is saved as index 255 whatever PhotoSeriesAlarmInputIndex holds;
            // for example, index 5 with the series off saves 255, and loading that back gives a
            // disabled series with index 0.
            if (IsPhotoSeriesEnabled)
            {
                shotCameraSettings.PhotoSeriesAlarmInputIndex = PhotoSeriesAlarmInputIndex;
            }
            else
            {
                shotCameraSettings.PhotoSeriesAlarmInputIndex = 255;
            }
            shotCameraSettings.PhotoSeriesShootCount = PhotoSeriesShootCount;
            shotCameraSettings.PhotoSeriesShootPeriod = PhotoSeriesShootPeriod;
        }

        /// <summary>
        /// Walks configuration, SensorSettings, Rs232_CommonSettings and CameraSettings, returning
        /// null at the first null link instead of throwing.
        /// </summary>
        public static ICameraSettings GetCameraSettings(IConfiguration configuration)
        {
            if (configuration == null)
                return null;
            var sensorSettings = configuration.SensorSettings;
            if (sensorSettings == null)
                return null;
            var commonSettings = sensorSettings.Rs232_CommonSettings;
            return commonSettings == null ? 
                null : commonSettings.CameraSettings;
        }

        private void OnDeviceIsPrepared()
        {
            HasUploadRemainPhotoCountData = false;
            // Clears the file flag as well, so a flag left set by an earlier load cannot affect
            // loads after the device is prepared.
            _isLoadingFromFile = false;
        }

        /// <summary>
        /// Runs as async void from the command, so the command returns before the device answers;
        /// the progress dialog stays open with an indeterminate bar while the count is awaited, and
        /// the flag is set only after the count has been assigned.
        /// </summary>
        private async void UpdateUploadRemainPhotoCount()
        {
            var progressDialogController = await _metroDialogManager.ShowProgressDialogAsync(Resources.Sensor_Camera_Dialog_Title,
                Resources.Sensor_Camera_UpdateUploadRemainPhotoCount_ProgressMesssage);
            progressDialogController.SetIndeterminate();

            UploadRemainPhotoCount = await _deviceService.GetUploadRemainPhotosCount();
            HasUploadRemainPhotoCountData = true;

            await progressDialogController.CloseSafeAsync();
        }

        /// <summary>
        /// Follows the same pattern as UpdateUploadRemainPhotoCount, but the device returns a
        /// success flag; the progress dialog is closed first, and an error message with an OK
        /// button follows only on failure, while success shows nothing further.
        /// </summary>
        private async void MarkAllPhotosAsUploaded()
        {
            var progressDialogController = await _metroDialogManager.ShowProgressDialogAsync(Resources.Sensor_Camera_Dialog_Title,
                Resources.Sensor_Camera_MarkAllPhotoAsUploaded_ProgressMessage);
            progressDialogController.SetIndeterminate();

            var isSuccess = await _deviceService.MarkAllPhotosAsUploaded();

            await progressDialogController.CloseSafeAsync();

            if (!isSuccess)
            {
                await _metroDialogManager.ShowMessageDialogAsync(Resources.Sensor_Camera_Dialog_Title,
                    Resources.Sensor_Camera_MarkAllPhotoAsUploaded_Error, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// True only while loading from a file and both PhotoSavePeriod and PhotoSeriesShootPeriod
        /// in the file are 0; a file with save period 0 but shoot period 10 is loaded normally.
        /// </summary>
        private bool CheckIfPreviousVeriosnFileConfiguration(ICameraSettings cameraSettings)
        {
            return _isLoadingFromFile && cameraSettings.PhotoSavePeriod == 0 && cameraSettings.PhotoSeriesShootPeriod == 0; 
        }
    }
}
