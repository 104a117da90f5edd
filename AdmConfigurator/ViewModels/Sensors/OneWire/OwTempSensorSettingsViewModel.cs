/*
 * Represents one one-wire temperature sensor row with its bus index and latest reading. Every
 * assignment to Temperature recomputes validity through OwTempSensorInfo.GetOwStatusByTemperature
 * and shows the no-data text when the status is not Ok. The three constructors build a row from a
 * value pair, from a received sensor info or from an index alone.
 */
using AdmConfigurator.Models.Device.Commands.OneWire;
using GalaSoft.MvvmLight;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Sensors.OneWire
{
    internal class OwTempSensorSettingsViewModel : ViewModelBase
    {
        #region Private fields

        /// <summary>
        /// Starts at the no-data marker, so a row has no reading until one arrives.
        /// </summary>
        private double _temperature = OwTempSensorInfo.OwTempNoData;
        private uint _index;

        #endregion

        #region Private fields

        private string _temperatureNoDataString;
        private bool _isSensorValid = false;

        #endregion

        #region Binding fields

        public double Temperature
        {
            get
            {
                return _temperature;
            }
            set
            {
                _temperature = value;
                // The setter has no equality check, so every reading raises Temperature and
                // re-evaluates validity. The value is cast to float for the status check.
                IsSensorValid = (OwTempSensorInfo.GetOwStatusByTemperature((float)Temperature) == OwSensorStatus.Ok);
                TemperatureNoDataString = IsSensorValid ? null : Resources.Converter_NoData_Text;
                RaisePropertyChanged("Temperature");
            }
        }

        public string TemperatureNoDataString
        {
            get { return _temperatureNoDataString; }
            set
            {
                if (value == _temperatureNoDataString)
                {
                    return;
                }

                _temperatureNoDataString = value;
                RaisePropertyChanged("TemperatureNoDataString");
            }
        }

        public uint Index
        {
            get { return _index; }
            set
            {
                if (value == Index)
                {
                    return;
                }

                _index = value;
                RaisePropertyChanged("Index");
            }
        }

        #endregion

        /// <summary>
        /// Index is set through the field after Temperature, so no Index change is raised.
        /// </summary>
        public OwTempSensorSettingsViewModel(float temperature, uint index)
        {
            Temperature = temperature;
            _index = index;
        }

        public OwTempSensorSettingsViewModel(OwTempSensorInfo owTempSensorInfo)
        {
            Temperature = owTempSensorInfo.Temperature;
            // Goes through the setter. Because the field starts at 0, index 0 raises no change.
            Index = owTempSensorInfo.Index;
        }

        public bool IsSensorValid
        {
            get { return _isSensorValid; }
            set
            {
                if (value == _isSensorValid)
                {
                    return;
                }

                _isSensorValid = value;
                RaisePropertyChanged("IsSensorValid");
            }
        }

        /// <summary>
        /// Creates a placeholder for a configured slot. Its validity comes from the status the
        /// helper gives the no-data value.
        /// </summary>
        public OwTempSensorSettingsViewModel(uint index)
        {
            _index = index;
            Temperature = OwTempSensorInfo.OwTempNoData;
        }
    }
}
