/*
 * Exposes one boolean per optional hardware capability so the monitoring view can show or hide
 * sections for it. The values come from the DeviceFeatures bit field of a DeviceIdentificationData
 * message sent with the DeviceIdentificationUpdated token. This view model reads those raw bits
 * directly and takes no feature map, unlike the other monitoring view models beside it.
 */
using AdmConfigurator.Models.Device.Commands;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Monitoring
{
    internal class MonitoringFeaturesViewModel : ViewModelBase
    {
        private bool _supportsGlonass;
        /// <summary>
        /// Every property here follows one pattern: the setter returns early when the value is
        /// unchanged, so PropertyChanged fires only on a real change. The name passed to
        /// RaisePropertyChanged must match the property name for bindings to update.
        /// </summary>
        public bool SupportsGlonass
        {
            get
            {
                return _supportsGlonass;
            }
            set
            {
                if (value == _supportsGlonass)
                {
                    return;
                }

                _supportsGlonass = value;
                RaisePropertyChanged("SupportsGlonass");
            }
        }

        private bool _supportsAnalogInputs;
        public bool SupportsAnalogInputs
        {
            get
            {
                return _supportsAnalogInputs;
            }
            set
            {
                if (value == _supportsAnalogInputs)
                {
                    return;
                }

                _supportsAnalogInputs = value;
                RaisePropertyChanged("SupportsAnalogInputs");
            }
        }

        private bool _supportsPulseInputs;
        public bool SupportsPulseInputs
        {
            get
            {
                return _supportsPulseInputs;
            }
            set
            {
                if (value == _supportsPulseInputs)
                {
                    return;
                }

                _supportsPulseInputs = value;
                RaisePropertyChanged("SupportsPulseInputs");
            }
        }

        private bool _supportsOutputs;
        public bool SupportsOutputs
        {
            get
            {
                return _supportsOutputs;
            }
            set
            {
                if (value == _supportsOutputs)
                {
                    return;
                }

                _supportsOutputs = value;
                RaisePropertyChanged("SupportsOutputs");
            }
        }

        private bool _supportsAccelerometer;
        public bool SupportsAccelerometer
        {
            get
            {
                return _supportsAccelerometer;
            }
            set
            {
                if (value == _supportsAccelerometer)
                {
                    return;
                }

                _supportsAccelerometer = value;
                RaisePropertyChanged("SupportsAccelerometer");
            }
        }

        private bool _supportsCan;
        public bool SupportsCan
        {
            get
            {
                return _supportsCan;
            }
            set
            {
                if (value == _supportsCan)
                {
                    return;
                }

                _supportsCan = value;
                RaisePropertyChanged("SupportsCan");
            }
        }


        private bool _supportsRs232;
        public bool SupportsRs232
        {
            get
            {
                return _supportsRs232;
            }
            set
            {
                if (value == _supportsRs232)
                {
                    return;
                }

                _supportsRs232 = value;
                RaisePropertyChanged("SupportsRs232");
            }
        }

        private bool _supportsRs485;
        public bool SupportsRs485
        {
            get
            {
                return _supportsRs485;
            }
            set
            {
                if (value == _supportsRs485)
                {
                    return;
                }

                _supportsRs485 = value;
                RaisePropertyChanged("SupportsRs485");
            }
        }

        private bool _supportsVoice;
        public bool SupportsVoice
        {
            get
            {
                return _supportsVoice;
            }
            set
            {
                if (value == _supportsVoice)
                {
                    return;
                }
                
                _supportsVoice = value;
                RaisePropertyChanged("SupportsVoice");
            }
        }

        private bool _supportsSd;
        public bool SupportsSd
        {
            get
            {
                return _supportsSd;
            }
            set
            {
                if (value == _supportsSd)
                {
                    return;
                }

                _supportsSd = value;
                RaisePropertyChanged("SupportsSd");
            }
        }


        public MonitoringFeaturesViewModel()
        {
            // Registered without the derived-messages argument, so only messages of exactly
            // DeviceIdentificationData type sent with this token arrive.
            Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", OnDeviceIdentificationUpdated);
        }

        /// <summary>
        /// Sets each capability flag from the matching DeviceFeatures bit. A null message is
        /// ignored, so the previous device's flags stay visible until a non-null identification
        /// arrives.
        /// </summary>
        private void OnDeviceIdentificationUpdated(DeviceIdentificationData deviceIdentificationData)
        {
            if (deviceIdentificationData != null)
            {
                // The bit field is read once, so all ten properties are set from the same value.
                var deviceFeatures = deviceIdentificationData.Features;
                // HasFlag is true only when all bits of the named value are set in deviceFeatures;
                // a value with just the Glonass and Can bits set makes SupportsGlonass and
                // SupportsCan true.
                SupportsGlonass = deviceFeatures.HasFlag(DeviceFeatures.Glonass);
                SupportsAnalogInputs = deviceFeatures.HasFlag(DeviceFeatures.AnalogInputs);
                SupportsPulseInputs = deviceFeatures.HasFlag(DeviceFeatures.PulseInputs);
                // The assignment order has no effect: each setter touches only its own field and
                // raises its own notification.
                SupportsRs232 = deviceFeatures.HasFlag(DeviceFeatures.Rs232);
                SupportsRs485 = deviceFeatures.HasFlag(DeviceFeatures.Rs485);
                SupportsCan = deviceFeatures.HasFlag(DeviceFeatures.Can);
                SupportsOutputs = deviceFeatures.HasFlag(DeviceFeatures.Outputs);
                SupportsAccelerometer = deviceFeatures.HasFlag(DeviceFeatures.Accelerometer);
                SupportsSd = deviceFeatures.HasFlag(DeviceFeatures.SdCard);
                SupportsVoice = deviceFeatures.HasFlag(DeviceFeatures.Voice);
            }
        }
    }
}
