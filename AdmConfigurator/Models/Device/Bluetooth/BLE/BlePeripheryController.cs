/*
 * Drives automatic BLE sensor discovery through the device and reports the results as events.
 * StartAutoConfAsync and StopAutoConfAsync send an auto-catch command and await its boolean
 * answer. Found sensors arrive later as asynchronous BLEAUTOCATCH messages from a subscribed async
 * packet processor. The payload extractor turns each message into a tuple, which is raised as
 * BleSensorConfigured or, at the end of a scan, as BleSensorScanIsCompleted. The remaining methods
 * fetch sensor and fuel information with single request-response commands.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.AsyncMessageProcessing;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Device.Parser;
using NLog;

namespace AdmConfigurator.Models.Device.Bluetooth.BLE
{
    internal class BlePeripheryController : IBlePeripheryController, IDataSubscriber<IAsyncPacketProcessor>
    {
        /// <summary>
        /// With the BleAutoCatchV2 feature, the RSSI filter is sent as a number: 0 when disabled
        /// and -60 when enabled.
        /// </summary>
        private const int RssiFilterDisabledValue = 0;
        private const int RssiFilterValue = -60;
        private readonly ICommandProcessor _commandProcessor;
        private readonly IAsyncAnswerPayloadExtractor _asyncAnswerPayloadExtractor;
        private readonly IFeatureMap _featureMap;


        public event EventHandler<BleSensorConfiguredArgs> BleSensorConfigured;

        public event EventHandler BleSensorScanIsCompleted;

        public BlePeripheryController(ICommandProcessor commandProcessor, IAsyncAnswerPayloadExtractor asyncAnswerPayloadExtractor, IFeatureMap featureMap)
        {
            _commandProcessor = commandProcessor;
            _asyncAnswerPayloadExtractor = asyncAnswerPayloadExtractor;
            _featureMap = featureMap;
        }

        public Task<bool> StartAutoConfAsync(bool isRssiFilterEnabled)
        {
            BleAutoCatchCommand command;
            // The device's feature map picks the command form: V2 devices take the numeric filter
            // value, while older ones take the boolean flag directly.
            if (_featureMap.HasFeature(FeatureType.BleAutoCatchV2))
            {
                int rssiFilterValue = isRssiFilterEnabled ? RssiFilterValue : RssiFilterDisabledValue;

                // The extended device type is requested only when the device also reports
                // ExtendedDeviceIdInAutocatch.
                command = new BleAutoCatchCommand(
                    _featureMap.HasFeature(FeatureType.ExtendedDeviceIdInAutocatch)
                        ? BleAutoCatchDeviceType.ExtendedAll
                        : BleAutoCatchDeviceType.All,
                    rssiFilterValue);
            }
            else
            {
                command = new BleAutoCatchCommand(
                    BleAutoCatchDeviceType.All,
                    isRssiFilterEnabled);
            }

            return _commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
        }

        public Task<bool> StopAutoConfAsync()
        {
            // The same auto-catch command with the NoDevice type serves as the stop request.
            var command = new BleAutoCatchCommand(
                BleAutoCatchDeviceType.NoDevice);

            return _commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
        }


        /// <summary>
        /// Scan events fire only after this is called; a null processor is silently ignored here
        /// and in UnSubscribe.
        /// </summary>
        public void Subscribe(IAsyncPacketProcessor asyncPacketProcessor)
        {
            if (asyncPacketProcessor != null)
            {
                asyncPacketProcessor.AsyncPacketParsed += OnAsyncPacketParsed;
            }
        }

        public void UnSubscribe(IAsyncPacketProcessor asyncPacketProcessor)
        {
            if (asyncPacketProcessor != null)
            {
                asyncPacketProcessor.AsyncPacketParsed -= OnAsyncPacketParsed;
            }
        }

        protected virtual void RaiseBleSensorAdm3XConfiguted(BleSensorConfiguredArgs e)
        {
            BleSensorConfigured?.Invoke(this, e);
        }

        protected virtual void RaiseBleSensorScanIsCompleted()
        {
            BleSensorScanIsCompleted?.Invoke(this, EventArgs.Empty);
        }

        private void OnAsyncPacketParsed(object sender, AsyncAnswerParsedArgs e)
        {
            var commandName = e.Command;
            var content = e.AnswerContent;

            // An exact, case-sensitive match that works because AsyncPacketProcessor uppercases
            // command names; async answers for any other command are ignored.
            if (commandName == "BLEAUTOCATCH")
            {
                // The extractor needs a BLEAUTOCATCH handler registered for exactly this tuple
                // type, or every message comes back as null.
                var payload =
                    _asyncAnswerPayloadExtractor
                    .ExtractPayload<Tuple<bool, int, string, string, int, BleAutoCatchDeviceType>>(commandName, content);

                // Null means no matching handler was found or parsing failed; the extractor has
                // already logged the reason.
                if (payload == null)
                {
                    return;
                }

                // When Item1 is true, the message only marks the end of the scan, and the other
                // tuple items are not read.
                bool isScanCompleted = payload.Item1;
                if (isScanCompleted)
                {
                    RaiseBleSensorScanIsCompleted();
                }
                else
                {
                    int index = payload.Item2;
                    string name = payload.Item3;
                    string address = payload.Item4;
                    int rssi = payload.Item5;
                    var deviceType = payload.Item6;

                    // The constructor order differs from the tuple order: type, name, address,
                    // index, then RSSI.
                    RaiseBleSensorAdm3XConfiguted(new BleSensorConfiguredArgs(deviceType, name, address, index, rssi));
                }
            }
        }

        public async Task<List<BleAdmSensorInfo>> GetBleSensorInfoAsync()
        {
            var command = new BleSensorInfoCommand();
            // Any exception from the command processor propagates to the awaiting caller, and this
            // applies to the two fuel queries as well.
            return await _commandProcessor.SendAndReceiveAnswerAsync<List<BleAdmSensorInfo>>(command);
        }

        public async Task<List<BleFuelSensorInfoBase>> GetBleFuelInformation()
        {
            var command = new BleFuelInfoCommand();
            return await _commandProcessor.SendAndReceiveAnswerAsync<List<BleFuelSensorInfoBase>>(command);
        }

        public async Task<List<BleFuelSensorInfoBase>> GetFuelUnitedInformation()
        {
            // Uses a separate fuel command but returns the same list type as
            // GetBleFuelInformation.
            var command = new AdmConfigurator.Models.Device.Commands.Fuel.FuelUnitedInfoCommand();
            return await _commandProcessor.SendAndReceiveAnswerAsync<List<BleFuelSensorInfoBase>>(command);
        }
    }

    /// <summary>
    /// Immutable data for one sensor found during an auto-catch scan, with values taken from the
    /// parsed BLEAUTOCATCH tuple.
    /// </summary>
    internal class BleSensorConfiguredArgs : EventArgs
    {
        public BleAutoCatchDeviceType SensorType { get; }

        public string Name { get; }

        public string Address { get; }

        public int Index { get; }

        public int Rssi { get; }

        public BleSensorConfiguredArgs(BleAutoCatchDeviceType sensorType, string name, string address, int index, int rssi)
        {
            SensorType = sensorType;
            Name = name;
            Address = address;
            Index = index;
            Rssi = rssi;
        }
    }
}
