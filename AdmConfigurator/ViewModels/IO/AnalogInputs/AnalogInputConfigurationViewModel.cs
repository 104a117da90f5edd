/*
 * Builds six analog input setting view models up front, the maximum count. Whenever device
 * identification arrives, it decides which of them the connected device has. It then hands each
 * one the voltage range configuration for that device type and input index. A child only loads or
 * saves configuration while it is marked available, so this handler decides which inputs take part
 * in configuration exchange.
 */
using System.Collections.ObjectModel;
using System.Linq;
using AdmConfigurator.Models.AnalogInputs;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.IO.AnalogInputs
{
    /// <summary>
    ///     Модель представления конфигурации аналоговых входов.
    /// </summary>
    internal class AnalogInputConfigurationViewModel : ViewModelBase
    {
        /// <summary>
        ///     Максимальное количество аналоговых входов.
        /// </summary>
        private const int MaxAnalogInputCount = 6;

        #region Аналоговые входы

        private ObservableCollection<AnalogInputSettingsViewModel> _analogInputs;

        public ObservableCollection<AnalogInputSettingsViewModel> AnalogInputs
        {
            get { return _analogInputs; }
            set
            {
                if (Equals(value, _analogInputs))
                {
                    return;
                }

                _analogInputs = value;
                RaisePropertyChanged("AnalogInputs");
            }
        }

        #endregion

        #region Управление состоянием

        private readonly IFeatureMap _featureMap;
        private readonly IAnalogInputConfigurationStorage _analogInputConfigurationStorage;

        public AnalogInputConfigurationViewModel(IConfigurationService configurationService, IFeatureMap featureMap)
            : base(configurationService)
        {
            _featureMap = featureMap;

            _analogInputConfigurationStorage = new AnalogInputConfigurationStorage();

            AnalogInputs = new ObservableCollection<AnalogInputSettingsViewModel>();
            // Children are created for the maximum count regardless of the device. Which of them
            // apply to the device is decided later through IsAvailable.
            for (int i = 0; i < MaxAnalogInputCount; i++)
            {
                AnalogInputSettingsViewModel analogInputSettingsViewModel = new AnalogInputSettingsViewModel(i, configurationService, _featureMap);
                AnalogInputs.Add(analogInputSettingsViewModel);
            }

            // The true flag also delivers messages whose type derives from
            // DeviceIdentificationData.
            Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", true, OnDeviceIdentificationIsUpdated);
        }

        private void OnDeviceIdentificationIsUpdated(DeviceIdentificationData deviceIdentificationData)
        {
            if (deviceIdentificationData == null)
            {
                return;
            }

            // For personal tracker series devices the handler stops here, so each input keeps its
            // availability and range configuration. With the constructor defaults, that means
            // unavailable and with no range configuration.
            if (_featureMap.HasFeature(FeatureType.PersonalTrackerSeries))
            {
                return;
            }

            foreach (AnalogInputSettingsViewModel analogInput in AnalogInputs)
            {
                // Example: with AnalogInputsCount equal to 4, inputs 0 to 3 become available and
                // inputs 4 and 5 unavailable. Range configuration is still assigned to every
                // input, available or not.
                analogInput.IsAvailable = analogInput.Index < _featureMap.AnalogInputsCount;

                IAnalogInputConfiguration rangesConfiguration = _analogInputConfigurationStorage.GetConfiguration(deviceIdentificationData.DeviceType, analogInput.Index);
                analogInput.SetRangeConfiguration(rangesConfiguration);
            }
        }

        #endregion
    }
}
