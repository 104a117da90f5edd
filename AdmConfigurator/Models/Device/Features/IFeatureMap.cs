/*
 * Describes what a connected device can do. Initialize takes the device identification data.
 * HasFeature answers per FeatureType, and the properties give counts of SIMs, servers, inputs,
 * ports, outputs, sensors and authorized phones, plus a few model flags.
 */
using AdmConfigurator.Models.Device.Commands;

namespace AdmConfigurator.Models.Device.Features
{
	interface IFeatureMap
	{
		/// <summary>
		/// Takes the identification data of the device whose features the other members describe.
		/// </summary>
		void Initialize(DeviceIdentificationData deviceIdentificationData);

		bool HasFeature(FeatureType featureType);

		int SimMaxCount { get; }
		int ServerMaxCount { get; }

		int AnalogInputsCount { get; }
		int PulseInputsCount { get; }
		int Rs232PortsCount { get; }
		int OmnicomFuelSensorsCount { get; }
		int Adm20ReaderMaxCount { get; }
		int OutputsCount { get; }
		bool IsTachoEmbeddedDevice { get; }
		bool Has3GSupport { get; }

		int ProtocolUsedAnalogInputsCount { get; }
		int GsmSignalPollDataAinIndex { get; }
		int BoardTemperaturePollDataAinIndex { get; }

		bool PowerVoltageMonitoringDynamiclyDetected { get; }
		bool OutputDynamiclyDetected { get; }
		bool IsScVersionOfAllInOneTracker { get; }

		int BleAdmSensorCount { get; }
		int BleFuelSensorCount { get; }
		int FuelUnitedSensorCount { get; }
		int AuthorizedPhonesCount { get; }
	}
}
