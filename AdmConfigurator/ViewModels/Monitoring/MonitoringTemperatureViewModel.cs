/*
 * Shows the board temperature, which the device reports through one slot of the analog-input array
 * in each poll. The feature map decides whether the feature exists and which slot holds the
 * reading. Polls from devices without the feature change nothing.
 */
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Monitoring
{
    internal class MonitoringTemperatureViewModel : ViewModelBase
    {
        // ------------------------------------------------------------------------------------

        #region Public fields

        private int _temperature;
        public int Temperature
        {
            get
            {
                return _temperature;
            }
            set
            {
                if (_temperature == value)
                {
                    return;
                }

                _temperature = value;
                RaisePropertyChanged("Temperature");
            }
        }

        #endregion

        // ------------------------------------------------------------------------------------

        #region Private fields

        private readonly IFeatureMap _featureMap;

        #endregion 

        // ------------------------------------------------------------------------------------

        #region Constructors

        public MonitoringTemperatureViewModel(IFeatureMap featureMap)
        {
            _featureMap = featureMap;
            Messenger.Default.Register<IPollData>(
                this, "DevicePolled", true, OnDevicePolled);
        }

        #endregion

        // ------------------------------------------------------------------------------------

        #region Private methods

        private void OnDevicePolled(IPollData pollData)
        {
            if (!_featureMap.HasFeature(FeatureType.BoardTemperatureMonitoring))
            {
                return;
            }

            // The array must be at least as long as the protocol's analog input count, and the
            // temperature slot must be filled; otherwise the last shown temperature stays.
            if (pollData.AnalogInputStates == null ||
                pollData.AnalogInputStates.Length < _featureMap.ProtocolUsedAnalogInputsCount ||
                pollData.AnalogInputStates[_featureMap.BoardTemperaturePollDataAinIndex] == null)
            {
                return;
            }

            // The Voltage field of that slot carries the temperature, and the cast to short reads
            // it as signed, so an integral raw value of 65526 becomes -10.
            Temperature = (short)pollData.AnalogInputStates[_featureMap.BoardTemperaturePollDataAinIndex].Voltage;
        }

        #endregion

        // ------------------------------------------------------------------------------------
    }
}
