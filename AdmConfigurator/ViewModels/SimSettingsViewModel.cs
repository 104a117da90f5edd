/*
 * Edits the APN name, login and password of one SIM, chosen by an index, and sends PIN set and
 * remove commands to the device for that SIM. The APN values live in a single private ApnSettings
 * object that the three properties read and write directly. Choosing an operator preset copies the
 * preset's values into it, and hand edits (reported through ApnSettingUserChangedCommand) select
 * the preset that compares equal, or the Unknown preset when none does. On loading, the entry at
 * this SIM's index in the configuration's SIM list is copied in and the matching preset is picked;
 * on saving, the values are copied back to that entry; when the device is prepared, the entered
 * PIN is cleared.
 */
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.CommunicationSettings;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.SimSettings;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls.Dialogs;
using Peldevio.Localization.Properties;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace AdmConfigurator.ViewModels
{
    class SimSettingsViewModel : ViewModelBase
    {
        #region Static fields

        private static readonly string PinDialogHeader = Resources.Settings_Sim_Pin_Label;

        #endregion

        #region Fields

        /// <summary>
        /// PIN typed by the user; it is never written into the configuration, only sent to the
        /// device by SetPin.
        /// </summary>
        private string _pin;
        private bool _isPinChanged;

        private ICommand _apnSettingUserChangedCommand;
        private ICommand _setPinCommand;
        private ICommand _removePinCommand;
        private ApnSettings _selecOperatorPreset;

        /// <summary>
        /// Created once in the constructor and never replaced; ApnName, Login and Password read and
        /// write it directly, so == comparisons with presets see the latest edits.
        /// </summary>
        private readonly ApnSettings _currentApnSettings;

        private readonly IMetroDialogManager _metroDialogManager;
        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Position of this SIM in the configuration's SIM list and the index passed to the device
        /// service; SimConfigurationViewModel creates instances with 0 and 1.
        /// </summary>
        private readonly int _simIndex;

        #endregion

        #region Properties

        public ObservableCollection<ApnSettings> OperatorPresets { get; private set; }

        public ApnSettings SelectedOperatorPreset
        {
            get { return _selecOperatorPreset; }
            set
            {
                _selecOperatorPreset = value;
                // The preset's values are copied unless it is the Unknown preset and the current
                // values match no preset. For example, after a custom APN is typed,
                // SetCorrespondingOperatorPreset selects Unknown and the typed values stay.
                if(_selecOperatorPreset.Operator != CelullarOperator.Unknown ||
                    ApnOperatorPresets.Presets.Any(settings => settings == _currentApnSettings))
                {
                    ApnName = _selecOperatorPreset.ApnName;
                    Login = _selecOperatorPreset.Login;
                    Password = _selecOperatorPreset.Password;
                }
                RaisePropertyChanged("SelectedOperatorPreset");
            }
        }


        [NotifyConfigurationChanged]
        public string ApnName
        {
            get { return _currentApnSettings.ApnName; }
            set
            {
                _currentApnSettings.ApnName = value;
                RaisePropertyChanged("ApnName");
            }
        }

        [NotifyConfigurationChanged]
        public string Login
        {
            get { return _currentApnSettings.Login; }
            set
            {
                _currentApnSettings.Login = value;
                RaisePropertyChanged("Login");
            }
        }

        [NotifyConfigurationChanged]
        public string Password
        {
            get { return _currentApnSettings.Password; }
            set
            {
                _currentApnSettings.Password = value;
                RaisePropertyChanged("Password");
            }
        }

        public string Pin
        {
            get { return _pin; }
            set
            {
                _pin = value;
                RaisePropertyChanged("Pin");
                // Any non-blank entry marks the PIN as changed; setting it to empty or whitespace
                // resets the flag.
                IsPinChanged = !string.IsNullOrWhiteSpace(value);
            }
        }

        public bool IsPinChanged
        {
            get { return _isPinChanged; }
            set
            {
                if (value == _isPinChanged) return;
                _isPinChanged = value;
                RaisePropertyChanged("IsPinChanged");
            }
        }

        #endregion

        #region Comamnds


        public ICommand ApnSettingUserChangedCommand
        {
            get
            {
                // Created lazily on first read and cached, so bindings get the same command
                // instance each time.
                return _apnSettingUserChangedCommand ?? (_apnSettingUserChangedCommand =
                    new RelayCommand((o) => SetCorrespondingOperatorPreset()));
            }
        }

        public ICommand SetPinCommand
        {
            get
            {
                return _setPinCommand ?? (_setPinCommand = new RelayCommand(
                    (o) => SetPin()));
            }
        }

        public ICommand RemovePinCommand
        {
            get
            {
                return _removePinCommand ?? (_removePinCommand = new RelayCommand(
                    (o) => RemovePin()));
            }
        }

        #endregion

        public SimSettingsViewModel(int simIndex, IConfigurationService configurationService, IDeviceService deviceService,
            IMetroDialogManager metroDialogManager) : base(configurationService)
        {
            _currentApnSettings = new ApnSettings();
            _metroDialogManager = metroDialogManager;
            _simIndex = simIndex;
            _deviceService = deviceService;
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", (o) => OnDevicePrepared());

            OperatorPresets =
                new ObservableCollection<ApnSettings>(ApnOperatorPresets.Presets);
            // Starting on the Beeline preset copies its values into the current settings; First
            // requires such a preset to exist in the list.
            SelectedOperatorPreset = OperatorPresets.First(preset => preset.Operator == CelullarOperator.Beeline);


        }

        private void SetCorrespondingOperatorPreset()
        {
            // A preset equal to the current values by == is looked for first; if none matches, the
            // Unknown preset is used, and the setter then selects it without overwriting the
            // fields.
            var operatorPreset = ApnOperatorPresets.Presets.FirstOrDefault(
                settings => settings == _currentApnSettings) ??
                           ApnOperatorPresets.Presets.First(
                               settings => settings.Operator == CelullarOperator.Unknown);

            SelectedOperatorPreset = operatorPreset;

        }

        private void OnConfigurationLoading(IConfiguration configuration)
        {
            // When the configuration or its communication settings are null, nothing is loaded and
            // the current values stay.
            if (configuration?.CommunicationSettings == null) return;

            if (!configuration.CommunicationSettings.IsSimSettingsEmpty)
            {
                var simSettingsList = configuration.CommunicationSettings.SimSettings;
                // A list too short for this index, such as one entry while this is SIM 1, leaves
                // this SIM's fields untouched.
                if (_simIndex < simSettingsList.Count)
                {
                    var simSettings = simSettingsList[_simIndex];
                    ApnName = simSettings.ApnName;
                    Login = simSettings.Login;
                    Password = simSettings.Password;
                    // Runs after the three fields are set, so the preset is matched against the
                    // loaded values.
                    SetCorrespondingOperatorPreset();
                }
            }
        }

        private void OnConfigurationSaving(IConfiguration configuration)
        {
            var simSettingsList = configuration.CommunicationSettings.SimSettings;
            // Same bounds rule as loading: an index past the end of the list writes nothing, and
            // no entry is added.
            if (_simIndex < simSettingsList.Count)
            {
                var simSettings = simSettingsList[_simIndex];
                simSettings.ApnName = ApnName;
                simSettings.Login = Login;
                simSettings.Password = Password;
            }
        }

        private void OnDevicePrepared()
        {
            // A PIN entered before the device was prepared is discarded, which also resets
            // IsPinChanged through the Pin setter.
            Pin = string.Empty;
        }


        private async void SetPin()
        {
            // A blank PIN stops here with an error message, and the device is not called.
            if (string.IsNullOrWhiteSpace(Pin))
            {
                await _metroDialogManager.ShowMessageDialogAsync(Resources.Settings_Sim_Pin_Set_DialogTitle, Resources.Settings_Sim_Pin_Empty_Error_Message, MessageBoxButton.OK);
                return;
            }

            // The progress message is formatted with this SIM's index as passed to the device, so
            // the first SIM shows 0.
            var progressDialig =
                    await
                            _metroDialogManager.ShowProgressDialogAsync(Resources.Settings_Sim_Pin_Set_DialogTitle,
                                    string.Format(Resources.Settings_Sim_Pin_Set_Progress_Message, _simIndex), false);
            progressDialig.SetIndeterminate();
            var isOk = await _deviceService.SetPin(_simIndex, Pin);
            var dialogMessage = isOk
                ? Resources.Settings_Sim_Pin_Set_Success_Message
                : Resources.Settings_Sim_Pin_Set_Fail_Message;
            // The PIN is cleared whatever the device reported, before the result message is shown.
            Pin = string.Empty;
            await progressDialig.CloseAsync();
            await _metroDialogManager.ShowMessageDialogAsync(Resources.Settings_Sim_Pin_Set_DialogTitle, dialogMessage, MessageBoxButton.OK);
            IsPinChanged = false;
        }

        private async void RemovePin()
        {
            var progressDialig =
                 await
                         _metroDialogManager.ShowProgressDialogAsync(Resources.Settings_Sim_Pin_Remove_DialogTitle,
                                 string.Format(Resources.Settings_Sim_Pin_Remove_Progress_Message, _simIndex), false);
            progressDialig.SetIndeterminate();
            // Removal takes no PIN input and goes straight to the device with this SIM's index.
            var isOk = await _deviceService.RemovePin(_simIndex);
            var dialogMessage = isOk
                ? Resources.Settings_Sim_Pin_Remove_Success_Message
                : Resources.Settings_Sim_Pin_Remove_Fail_Message;
            Pin = string.Empty;
            await progressDialig.CloseAsync();
            await _metroDialogManager.ShowMessageDialogAsync(Resources.Settings_Sim_Pin_Remove_DialogTitle, dialogMessage, MessageBoxButton.OK);
        }
    }
}
