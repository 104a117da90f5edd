/*
 * Exercises the Bluetooth, BLE and 1-Wire periphery controllers that DeviceService hands out,
 * which report what the tracker finds through events. The constructor starts a tracker and
 * connects to it before each test, and Dispose disconnects and stops it. Each test turns the
 * events into TaskCompletionSource results and waits for them through Within. A missing event
 * therefore fails the test after five seconds instead of blocking it.
 */
using System;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Bluetooth.BLE;
using AdmConfigurator.Models.Device.Bluetooth.PeripheryScanner;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;
using AdmTracker;
using Xunit;

namespace AdmConfigurator.Tests.Jobs
{
    /// <summary>
    /// The tracker's periphery (its own Bluetooth, BLE sensors, 1-Wire) through DeviceService's periphery controllers,
    /// which learn what the tracker finds from its asynchronous packets, over the remote connection to the stand-in.
    /// </summary>
    public class PeripheryAndFirmwareJobsTests : IDisposable
    {
        private const string Imei = "123456789012345";
        private const string Password = "1234";

        private readonly TrackerStandIn _tracker = new TrackerStandIn(Imei, Password, "ADM50");
        private readonly DeviceService _service = new DeviceService();

        public PeripheryAndFirmwareJobsTests()
        {
            int port = _tracker.Start(0);
            // Wait blocks because a constructor cannot await; every test therefore begins with the
            // connection already up.
            _service.ConnectRemoteDeviceAsync("127.0.0.1", port, Imei, Password).Wait();
        }

        public void Dispose()
        {
            _service.RequestDeviceDisconnect(false);
            _tracker.Stop();
        }

        /// <summary>
        /// Fails the test unless the source completes within 5000 ms. WhenAny returns whichever
        /// task finishes first, so if the delay wins, the Same check fails. Result is read only
        /// after the task is known to be complete, so reading it does not block.
        /// </summary>
        private static async Task<T> Within<T>(TaskCompletionSource<T> source)
        {
            Assert.Same(source.Task, await Task.WhenAny(source.Task, Task.Delay(5000)));
            return source.Task.Result;
        }

        [Fact]
        public async Task HeadsetIsFoundByTheTrackersScanAndConnected()
        {
            var controller = _service.GetBluetoothPeripheryController();
            var found = new TaskCompletionSource<string>();
            var scanOver = new TaskCompletionSource<bool>();
            var connected = new TaskCompletionSource<HeadsetConnectionOperationResultArgs>();
            // TrySetResult keeps the first device reported; later events on the same source are
            // ignored instead of throwing.
            controller.BluetoothPeripheryDeviceFound += (sender, e) => found.TrySetResult(e.Name + " " + e.Address);
            controller.BluetoothPeripheryScanIsCompleted += (sender, e) => scanOver.TrySetResult(true);
            controller.HeadsetConnectionOperationIsFinished += (sender, e) => connected.TrySetResult(e);

            Assert.True(await controller.StartScanAsync());
            Assert.Equal("Headset 0011AABBCCDD", await Within(found));
            Assert.True(await Within(scanOver));
            Assert.True(await controller.ConnectHeadsetAsync("0011AABBCCDD"));
            var result = await Within(connected);
            // The result must report success, and the requested state must be connected.
            Assert.True(result.Success && result.DesiredConnectionState);
        }

        [Fact]
        public async Task BleSensorCaughtByTheTrackerIsReportedWithItsIndexAndAddress()
        {
            var controller = _service.GetBlePeripheryController();
            var caught = new TaskCompletionSource<BleSensorConfiguredArgs>();
            controller.BleSensorConfigured += (sender, e) => caught.TrySetResult(e);

            Assert.True(await controller.StartAutoConfAsync(true));
            var sensor = await Within(caught);
            Assert.Equal(BleAutoCatchDeviceType.ADM, sensor.SensorType);
            Assert.Equal("AABBCCDDEEFF", sensor.Address);
            Assert.Equal(-55, sensor.Rssi);
            Assert.True(await controller.StopAutoConfAsync());
        }

        [Fact]
        public async Task OneWireEnrolmentReportsTheCountOfConfiguredSensors()
        {
            var controller = _service.GetOwPeripheryController();
            var configured = new TaskCompletionSource<int>();
            controller.OwSensorsConfigEnd += (sender, e) => configured.TrySetResult(e.ConfiguredSensorsCount);

            // The call's own result is 1; the count of configured sensors arrives later, in the
            // OwSensorsConfigEnd event.
            Assert.Equal(1, await controller.StartConfigAsync());
            Assert.Equal(2, await Within(configured));
        }
    }
}
