/*
 * Shows power and battery voltages, their warning states and the live values of the analog and
 * pulse inputs. Three messages drive it: device identification sizes the AnalogInputs and
 * PulseInputs collections from the feature map and resets the warnings, each poll fills in values,
 * and a list of pulse modes sets each pulse input's units. Identification has to arrive before the
 * other two, since both write into the collections by position. Which poll fields are applied is
 * decided by feature-map checks made on every poll.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Monitoring
{
    internal class MonitoringVoltageViewModel : ViewModelBase
    {
        // ------------------------------------------------------------------------------------

        #region Public fields

        private ObservableCollection<InputViewModel> _analogInputs;
        /// <summary>
        /// The collection object is created once in the constructor and refilled in place; the
        /// setter compares references, so only assigning a different instance raises a
        /// notification.
        /// </summary>
        public ObservableCollection<InputViewModel> AnalogInputs
        {
            get
            {
                return _analogInputs;
            }
            set
            {
                if (_analogInputs == value)
                {
                    return;
                }

                _analogInputs = value;
                RaisePropertyChanged("AnalogInputs");
            }
        }

        private ObservableCollection<InputViewModel> _pulseInputs;
        public ObservableCollection<InputViewModel> PulseInputs
        {
            get
            {
                return _pulseInputs;
            }
            set
            {
                if (_pulseInputs == value)
                {
                    return;
                }

                _pulseInputs = value;
                RaisePropertyChanged("PulseInputs");
            }
        }

        /// <summary>
        /// Taken as-is from each poll, with no feature check.
        /// </summary>
        private ushort _powerVoltage;
        public ushort PowerVoltage
        {
            get
            {
                return _powerVoltage;
            }
            set
            {

                if (value.Equals(_powerVoltage))
                {
                    return;
                }

                _powerVoltage = value;
                RaisePropertyChanged("PowerVoltage");
            }
        }

        private ushort _batteryVoltage;
        public ushort BatteryVoltage
        {
            get
            {
                return _batteryVoltage;
            }
            set
            {

                if (value.Equals(_batteryVoltage))
                {
                    return;
                }

                _batteryVoltage = value;
                RaisePropertyChanged("BatteryVoltage");
            }
        }

        /// <summary>
        /// Written only when the device has the BatteryVoltageLevelPercent feature; otherwise it
        /// keeps its last value, 0 for a fresh instance.
        /// </summary>
        private ushort _batteryVoltagePercent;
        public ushort BatteryVoltagePercent
        {
            get
            {
                return _batteryVoltagePercent;
            }
            set
            {
                if (value == _batteryVoltagePercent)
                {
                    return;
                }

                _batteryVoltagePercent = value;
                RaisePropertyChanged("BatteryVoltagePercent");
            }
        }

        /// <summary>
        /// Stays false for devices without PowerHighVoltageStatus, because polls update it only
        /// when that feature is present and identification resets it.
        /// </summary>
        private bool _isHighPowerVoltage;
        public bool IsHighPowerVoltage
        {
            get
            {
                return _isHighPowerVoltage;
            }
            set
            {
                if (value == _isHighPowerVoltage)
                {
                    return;
                }

                _isHighPowerVoltage = value;
                RaisePropertyChanged("IsHighPowerVoltage");
            }
        }

        private bool _isLowBatteryVoltage;
        public bool IsLowBatteryVoltage
        {
            get
            {
                return _isLowBatteryVoltage;
            }
            set
            {
                if (value == _isLowBatteryVoltage)
                {
                    return;
                }
                
                _isLowBatteryVoltage = value;
                RaisePropertyChanged("IsLowBatteryVoltage");
            }
        }

        private bool _showBatteryLevelInPercent;
        public bool ShowBatteryLevelInPercent
        {
            get
            {
                return _showBatteryLevelInPercent;
            }
            set
            {
                if (value == _showBatteryLevelInPercent)
                {
                    return;
                }

                _showBatteryLevelInPercent = value;
                RaisePropertyChanged("ShowBatteryLevelInPercent");
            }
        }

        private bool _isPowerVoltageMonitoringDynamicallyDetected;
        public bool IsPowerVoltageMonitoringDynamicallyDetected
        {
            get
            {
                return _isPowerVoltageMonitoringDynamicallyDetected;
            }
            set
            {
                if (value == _isPowerVoltageMonitoringDynamicallyDetected)
                {
                    return;
                }

                _isPowerVoltageMonitoringDynamicallyDetected = value;
                RaisePropertyChanged("IsPowerVoltageMonitoringDynamicallyDetected");
            }
        }

        #endregion

        // ------------------------------------------------------------------------------------

        #region Private fields

        private readonly IFeatureMap _featureMap;

        #endregion 

        // ------------------------------------------------------------------------------------

        #region Constructors

        public MonitoringVoltageViewModel(IFeatureMap featureMap)
        {
            _featureMap = featureMap;
            // The identification and poll registrations pass true, so derived or implementing
            // message types are delivered too; the pulse-mode registration accepts only an exact
            // List<PulseInputMode>.
            Messenger.Default.Register<DeviceIdentificationData>(
                this, "DeviceIdentificationUpdated", true, OnDeviceIdentified);
            Messenger.Default.Register<IPollData>(
                this, "DevicePolled", true, OnDevicePolled);
            Messenger.Default.Register<List<PulseInputMode>>(
                this, "UpdatePulseModeMeasureUnits", OnSetPulseModeMeasureUnits);

            this.AnalogInputs = new ObservableCollection<InputViewModel>();
            this.PulseInputs = new ObservableCollection<InputViewModel>();

            // The fields already start as false, so these assignments raise no notification.
            IsLowBatteryVoltage = false;
            IsHighPowerVoltage = false;
            ShowBatteryLevelInPercent = false;
        }

        /// <summary>
        /// Sets units and discrete display for each pulse input from its mode, matching list
        /// position i to PulseInputs[i]. A null list, or one whose length differs from the feature
        /// map's pulse input count, is ignored whole. Frequency meters show hertz, the flow-meter
        /// and phased modes show generic units, discrete mode shows no units but a discrete value,
        /// and disabled shows neither.
        /// </summary>
        private void OnSetPulseModeMeasureUnits(List<PulseInputMode> pulseInputModes)
        {
            if (pulseInputModes == null || 
                pulseInputModes.Count != _featureMap.PulseInputsCount)
            {
                return;
            }

            for (var i = 0; i < pulseInputModes.Count; ++i)
            {
                var pulseinputMode = pulseInputModes[i];
                switch (pulseinputMode)
                {
                    case PulseInputMode.FrequencyMeter:  // Гц
                        this.PulseInputs[i].MeasureUnits = Resources.Common_MeasureUnits_Hz;
                        this.PulseInputs[i].NeedDiscreteValue = false;
                        break;

                    case PulseInputMode.FlowMeter:
                    case PulseInputMode.DifferentialFlowMeter:
                    case PulseInputMode.InstantFlowMeter:
                    case PulseInputMode.Phased:
                        this.PulseInputs[i].MeasureUnits = Resources.Common_MeasureUnits_Units;
                        this.PulseInputs[i].NeedDiscreteValue = false;
                        break;

                    case PulseInputMode.Discrete: // дискретный
                        this.PulseInputs[i].MeasureUnits = string.Empty;
                        this.PulseInputs[i].NeedDiscreteValue = true;
                        break;

                    case PulseInputMode.Disabled: // отключен
                        this.PulseInputs[i].MeasureUnits = string.Empty;
                        this.PulseInputs[i].NeedDiscreteValue = false;
                        break;
                    // A mode outside the listed cases throws NotSupportedException; inputs earlier
                    // in the list have already been updated, and those after it are left
                    // unchanged.
                    default:
                        throw new NotSupportedException($"Неизвестный тип режима импульсных входов: {pulseinputMode}");
                }
            }
        }

        #endregion

        // ------------------------------------------------------------------------------------

        #region Private methods

        private void OnDeviceIdentified(DeviceIdentificationData deviceIdentification)
        {
            // The payload is not read; the feature map supplies the counts. Clearing first means
            // each identification replaces every input view model, so units set by an earlier
            // pulse-mode message are gone until the next one arrives.
            AnalogInputs.Clear();
            for (var i = 0; i < _featureMap.AnalogInputsCount; i++)
            {
                // Each input view model receives its zero-based position.
                AnalogInputs.Add(new InputViewModel(i));
            }

            PulseInputs.Clear();
            for (var i = 0; i < _featureMap.PulseInputsCount; i++)
            {
                PulseInputs.Add(new InputViewModel(i));
            }
            
            ShowBatteryLevelInPercent = _featureMap.HasFeature(FeatureType.BatteryVoltageLevelPercent);
            IsPowerVoltageMonitoringDynamicallyDetected = _featureMap.PowerVoltageMonitoringDynamiclyDetected;
            // Warnings are reset so nothing carries over to the new device until a poll reports
            // it.
            IsLowBatteryVoltage = false;
            IsHighPowerVoltage = false;
        }

        private void OnDevicePolled(IPollData pollData)
        {
            if (pollData == null)
            {
                return;
            }

            var flags = pollData.StatusFlags;
            // The low-battery flag is read on every poll, whatever the feature map says.
            IsLowBatteryVoltage = flags.HasFlag(StatusFlags.BatteryLowVoltage);
            if (_featureMap.HasFeature(FeatureType.PowerHighVoltageStatus))
            {
                IsHighPowerVoltage = flags.HasFlag(StatusFlags.PowerHighVoltage);
            }

            PowerVoltage = pollData.PowerVoltage;
            BatteryVoltage = pollData.BatteryVoltage;

            var analogInputStates = pollData.AnalogInputStates;
            // The analog array may be longer than the collection but not shorter; a shorter or
            // null array skips all analog updates, including the battery percentage.
            if (analogInputStates != null &&
                AnalogInputs.Count <= analogInputStates.Length)
            {
                if (_featureMap.HasFeature(FeatureType.BatteryVoltageLevelPercent))
                {
                    // The percentage is taken from element 1 of the analog array, cast to ushort,
                    // rather than from the battery voltage field.
                    BatteryVoltagePercent = (ushort)analogInputStates[1].Voltage;
                }
                if (_featureMap.HasFeature(FeatureType.AutoTrackerSeries))
                {
                    // Per-input values are applied only for the AutoTrackerSeries feature; for
                    // other devices the input view models keep their initial values.
                    for (int i = 0; i < AnalogInputs.Count; i++)
                    {
                        AnalogInputs[i].AnalogVoltageValue = analogInputStates[i].Voltage;
                        // With DiscreteInputStatePolling the device's own alarm bit becomes the
                        // discrete state; without it the input view model derives the state from
                        // the voltage through its threshold method.
                        if (_featureMap.HasFeature(FeatureType.DiscreteInputStatePolling))
                        {
                            AnalogInputs[i].DiscreteVoltageValue = analogInputStates[i].IsAlarm;
                        }
                        else
                        {
                            AnalogInputs[i].UpdateDiscreteValueUsingThreshold();
                        }
                    }
                }
            }

            var pulseInputStates = pollData.PulseInputStates;
            // Pulse values need an exact length match, unlike the analog check, plus the
            // AutoTrackerSeries feature; for example, 4 pulse view models and a 5-element array
            // skip the update.
            if (pulseInputStates != null &&
                (PulseInputs.Count == pulseInputStates.Length) &&
                _featureMap.HasFeature(FeatureType.AutoTrackerSeries))
            {
                for (int i = 0; i < PulseInputs.Count; i++)
                {
                    // Both the value and the alarm bit come from the poll; there is no threshold
                    // fallback here.
                    PulseInputs[i].AnalogVoltageValue = pulseInputStates[i].Voltage;
                    PulseInputs[i].DiscreteVoltageValue = pulseInputStates[i].IsAlarm;
                }
            }
        }

        #endregion

        // ------------------------------------------------------------------------------------
    }
}
