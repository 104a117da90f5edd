/*
 * Holds one voltage range of an analog input: the lower and upper bounds edited by the user, plus
 * the allowed minimum and maximum. It validates the bounds against both. Every change of a bound
 * is broadcast on the VoltageRangeChanged token so analog input view models can recheck whether
 * their ranges overlap. DiscreteState records, at construction, whether the range stands for the
 * true or the false discrete state.
 */
using System;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.IO.AnalogInputs
{
    /// <summary>
    /// Модель представления данных для конфигурации аналогового входа.
    /// </summary>
    internal class DiscreteRangeViewModel : ViewModelBase
    {
        #region Свойства

        private bool _discreteState;

        /// <summary>
        /// Состояния дискретного значения.
        /// </summary>
        public bool DiscreteState
        {
            get
            {
                return _discreteState;
            }
            set
            {
                if (value == _discreteState)
                {
                    return;
                }

                _discreteState = value;
                RaisePropertyChanged("DiscreteState");
            }
        }

        private double _lowerValue;

        /// <summary>
        /// Нижняя граница диапазона дискретного входа.
        /// </summary>
        [NotifyConfigurationChanged]
        public double LowerValue
        {
            get
            {
                return _lowerValue;
            }
            set
            {
                // A difference smaller than double.Epsilon counts as no change, so reassigning the
                // same value neither notifies nor broadcasts.
                if (Math.Abs(value - _lowerValue) < double.Epsilon)
                {
                    return;
                }

                _lowerValue = value;
                RaisePropertyChanged("LowerValue");

                // The message carries no data and no sender. Every analog input view model
                // registered on the token receives it, not only the one owning this range, and
                // each recomputes its own warning.
                Messenger.Default.Send<object>(null, "VoltageRangeChanged");
            }
        }

        private double _upperValue;
        /// <summary>
        /// Верхняя граница диапазона дискретного входа.
        /// </summary>
        [NotifyConfigurationChanged]
        public double UpperValue
        {
            get
            {
                return _upperValue;
            }
            set
            {
                if (Math.Abs(value - _upperValue) < double.Epsilon)
                {
                    return;
                }

                _upperValue = value;
                RaisePropertyChanged("UpperValue");

                Messenger.Default.Send<object>(null, "VoltageRangeChanged");
            }
        }

        private double _minValue;
        /// <summary>
        /// Минимальное значение диапазона.
        /// </summary>
        public double MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                // MinValue and MaxValue are the allowed limits, filled from the device range
                // configuration. Until then both are zero, so any nonzero bound fails validation.
                if (Math.Abs(value - _minValue) < double.Epsilon)
                {
                    return;
                }

                _minValue = value;
                RaisePropertyChanged("MinValue");
            }
        }

        private double _maxValue;

        /// <summary>
        /// МаксимальноЕ значение диапазона.
        /// </summary>
        public double MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                if (Math.Abs(value - _maxValue) < double.Epsilon)
                {
                    return;
                }

                _maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }

        #endregion

        #region Управление состоянием

        /// <summary>
        /// Создает экземпляр <see cref="DiscreteRangeViewModel"/>.
        /// </summary>
        public DiscreteRangeViewModel(bool discreteState, IConfigurationService configurationService)
            : base(configurationService)
        {
            DiscreteState = discreteState;
        }

        /// <summary>
        /// Validates the two bounds by property name; any other property name falls back to the
        /// base class.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "LowerValue")
                {
                    return ValidateVoltageValue(LowerValue);
                }

                if (columnName == "UpperValue")
                {
                    return ValidateVoltageValue(UpperValue);
                }

                return base[columnName];
            }
        }

        private string ValidateVoltageValue(double voltageValue)
        {
            // The checked value must lie within the limits and the bounds must be in order. With
            // limits 0..10000, lower 2000 and upper 3000 pass, while lower 12000 and upper 15000
            // fail the range test.
            if (voltageValue >= MinValue && voltageValue <= MaxValue && LowerValue <= UpperValue)
            {
                return null;
            }

            // The order message takes precedence. With lower 6000 and upper 5000, both bounds
            // report it even though each lies inside the limits.
            if (LowerValue > UpperValue)
            {
                return "Нижняя граница диапазона должна быть меньше верхней";
            }

            // Limits are formatted with no decimal places.
            return string.Format("Значение должно находится в диапазоне {0:0}..{1:0}", MinValue, MaxValue);
        }

        #endregion


    }
}
