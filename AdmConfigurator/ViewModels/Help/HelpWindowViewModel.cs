/*
 * Backs the help window, which shows support contacts from localized resources, lets the user
 * re-enable all tooltips and opens a device manual. At construction, the current device's
 * identification and feature map are mapped to a DeviceManualType that preselects the manual, and
 * the user may change SelectedManualDeviceType afterwards. OpenManual asks IManualUpdater for the
 * file path of the selected type and opens it through the shell. Any failure is logged and
 * reported to the user. The device service is used only in the constructor and is not kept.
 */
using System;
using System.Windows.Input;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Update.Manual;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using RelayCommand = GalaSoft.MvvmLight.Command.RelayCommand;
using NLog;

namespace AdmConfigurator.ViewModels.Help
{
    internal class HelpWindowViewModel : ViewModelBase
    {
        private string _supportEmailAddress;
        public string SupportEmailAddress
        {
            get { return _supportEmailAddress; }
            set
            {
                if (value == _supportEmailAddress)
                {
                    return;
                }
                _supportEmailAddress = value;
                RaisePropertyChanged("SupportEmailAddress");
            }
        }

        private string _supportSkypeId;
        public string SupportSkypeId
        {
            get { return _supportSkypeId; }
            set
            {
                if (value == _supportSkypeId)
                {
                    return;
                }
                _supportSkypeId = value;
                RaisePropertyChanged("SupportSkypeId");
            }
        }

        /// <summary>
        /// Fallback used when no device is identified or its type has no explicit case in
        /// SelectDeviceManualType.
        /// </summary>
        private const DeviceManualType DefaultDeviceManualType = DeviceManualType.Adm300;

        private DeviceManualType _selectedManualDeviceType;
        public DeviceManualType SelectedManualDeviceType
        {
            get { return _selectedManualDeviceType; }
            set
            {
                if (value == _selectedManualDeviceType)
                {
                    return;
                }
                _selectedManualDeviceType = value;
                RaisePropertyChanged("SelectedManualDeviceType");
            }
        }

        private ICommand _resetAllToolTipsCommand;
        public ICommand ResetAllToolTipsCommand
        {
            // Created on first access and cached, so bindings always get the same command.
            get { return _resetAllToolTipsCommand ?? (_resetAllToolTipsCommand = new RelayCommand(ResetAllToolTips)); }
        }

        private ICommand _openManualCommand;
        public ICommand OpenManualCommand
        {
            get { return _openManualCommand ?? (_openManualCommand = new RelayCommand(OpenManual)); }
        }

        private readonly IApplicationService _applicationService;
        private readonly IMetroDialogManager _metroDialogManager;
        private readonly IManualUpdater _manualUpdater;
        private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");

        public HelpWindowViewModel(IDeviceService deviceService, IApplicationService applicationService, IMetroDialogManager metroDialogManager, IManualUpdater manualUpdater)
        {
            _applicationService = applicationService;
            _metroDialogManager = metroDialogManager;
            _manualUpdater = manualUpdater;

            SupportEmailAddress = Peldevio.Localization.Properties.Resources.Help_SupportEmail;
            SupportSkypeId = Peldevio.Localization.Properties.Resources.Help_SupportSkypeId;

            // Evaluated once here, so later changes to the device do not update the selection from
            // this class.
            SelectedManualDeviceType = SelectDeviceManualType(deviceService.DeviceIdentification, deviceService.GetFeatureMap());
        }

        private async void ResetAllToolTips()
        {
            // The confirmation dialog is shown only after the reset call returns.
            _applicationService.ResetAllToolTips();
            await _metroDialogManager.ShowMessageDialogAsync(Peldevio.Localization.Properties.Resources.Help_ToolTip_Dialog_Title,
                Peldevio.Localization.Properties.Resources.Help_ToolTipsEnabled_Dialog_Message, System.Windows.MessageBoxButton.OK);
        }

        /// <summary>
        /// Three outcomes set isPathError: a blank path from the updater, a null return from
        /// Process.Start, or an exception while starting the process. Each is logged to
        /// ErrorLogger, and then a single message is shown to the user.
        /// </summary>
        private async void OpenManual()
        {
            string manualPath = GetManualFilePath();
            bool isPathError = false;
            try
            {
                // The blank path is caught before ProcessStartInfo is built, so no process start
                // is attempted for it.
                if (string.IsNullOrWhiteSpace(manualPath))
                {
                    _errorLogger.Error("Путь к файлу с иснтрукцией отсутствует или пуст");
                    isPathError = true;
                }
                else if (System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(manualPath) { UseShellExecute = true }) == null)
                {
                    isPathError = true;
                    _errorLogger.Error("Не удалось запустить процесс открытия файла с инструкцией: {0}", manualPath);
                }
            }
            catch (Exception ex)
            {
                isPathError = true;
                _errorLogger.Error(ex, "Ошибка при попытке открытия файла с инструкцией {0}", manualPath);
            }

            if (isPathError)
            {
                // The enum name of the selected type sits between the two localized parts, so the
                // text contains, for example, "Adm700_3G".
                string errorMessage = string.Format("{0} {1}.\r\n{2}.", Peldevio.Localization.Properties.Resources.Help_Manual_OpenError_Text,
                    SelectedManualDeviceType, Peldevio.Localization.Properties.Resources.Help_Manual_OpenError_Text_2);
                await _metroDialogManager.ShowMessageDialogAsync(Peldevio.Localization.Properties.Resources.Help_Window_Title, errorMessage, System.Windows.MessageBoxButton.OK);
            }
        }

        private string GetManualFilePath()
        {
            return _manualUpdater.GetManualPath(SelectedManualDeviceType);
        }

        private DeviceManualType SelectDeviceManualType(IDeviceIdentification deviceId, IFeatureMap featureMap)
        {
            if (deviceId == null)
            {
                // A null identification yields the default manual without consulting the feature
                // map.
                return DefaultDeviceManualType;
            }

            switch (deviceId.DeviceType)
            {
                case DeviceType.Adm007:
                    return DeviceManualType.Adm007;
                case DeviceType.Adm100:
                    return DeviceManualType.Adm100;
                case DeviceType.Adm300:
                    return DeviceManualType.Adm300;
                case DeviceType.Adm600:
                    return DeviceManualType.Adm600;
                case DeviceType.Adm700:
                    // Only the Adm700 branch reads the feature map. 3G support selects the
                    // separate Adm700_3G manual.
                    if (featureMap.Has3GSupport)
                    {
                        return DeviceManualType.Adm700_3G;
                    }
                    return DeviceManualType.Adm700;
                case DeviceType.Adm50:
                    return DeviceManualType.Adm50;
                // Any device type without its own case falls back to the Adm300 manual.
                default:
                    return DefaultDeviceManualType;
            }
        }
    }
}
