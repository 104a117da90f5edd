/*
 * Runs DeviceService against a TrackerStandIn for model ADM50 that listens on a local port opened
 * when the instance is built. Each test connects remotely with the IMEI and password, calls one or
 * a few service jobs, and checks the returned values or the setting the tracker now holds through
 * GetSetting. Connection status changes are recorded in the order they are raised. Tests whose
 * results depend on the device's features call ConnectAndIdentifyAsync, which fills the feature
 * map from the identification after connecting. Dispose disconnects and stops the tracker for
 * every instance.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands.CanBus;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Core.Adapter;
using AdmConfigurator.ViewModels.Monitoring;
using AdmConfigurator.ViewModels.Status;
using AdmTracker;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace AdmConfigurator.Tests.Device
{
    /// <summary>
    /// The device jobs through DeviceService over the remote-configuration connection (AdmRcDevice) to the tracker stand-in.
    /// </summary>
    public class DeviceServiceTests : IDisposable
    {
        private const string Imei = "123456789012345";
        private const string Password = "1234";

        /// <summary>
        /// A new tracker per test instance, so settings changed by one test are never seen by
        /// another.
        /// </summary>
        private readonly TrackerStandIn _tracker = new TrackerStandIn(Imei, Password, "ADM50");
        private readonly DeviceService _service = new DeviceService();
        private readonly List<ConnectionAttemptStatus> _statuses = new List<ConnectionAttemptStatus>();
        private readonly int _port;

        public DeviceServiceTests()
        {
            // Port 0 lets the system pick a free port; Start returns the one bound.
            _port = _tracker.Start(0);
            // Subscribed before any connect, so the Start status is recorded too.
            _service.ConnectionAttemptStatusChanged += (sender, e) => _statuses.Add(e.Status);
        }

        public void Dispose()
        {
            _service.RequestDeviceDisconnect(false);
            _tracker.Stop();
        }

        /// <summary>
        /// Uses the accepted password unless a test passes another one.
        /// </summary>
        private Task ConnectAsync(string password = Password)
        {
            return _service.ConnectRemoteDeviceAsync("127.0.0.1", _port, Imei, password);
        }

        private async Task ConnectAndIdentifyAsync()
        {
            await ConnectAsync();
            // The map must be filled before polling or switching outputs.
            _service.GetFeatureMap().Initialize(await _service.GetDeviceIdentificationAsync());
        }

        [Fact]
        public async Task ConnectsWithImeiAndPasswordAndIdentifiesTheTracker()
        {
            bool connected = false;
            _service.DeviceConnected += (sender, e) => connected = true;

            await ConnectAsync();

            Assert.True(connected);
            Assert.True(_service.IsRemoteConfiguration);
            // A successful remote connect reports these four statuses, in this order.
            Assert.Equal(new[] { ConnectionAttemptStatus.Start, ConnectionAttemptStatus.RemoteServerIdentification,
                                 ConnectionAttemptStatus.RemoteDeviceWait, ConnectionAttemptStatus.Success }, _statuses);
            var identification = await _service.GetDeviceIdentificationAsync();
            Assert.Equal(DeviceType.Adm50, identification.DeviceType);
            Assert.Equal(3u, identification.FirmwareVersion);
            // The tracker reports the minor version as "0".
            Assert.Equal("0", await _service.GetDeviceMinorVersionAsync());
            Assert.Equal(Imei, await _service.GetImeiAsync());
            Assert.Equal(Imei, _service.ImeiString);
        }

        [Fact]
        public async Task RefusedPasswordLeavesNoDeviceAndAnEmptyPasswordIsTheDefaultOne()
        {
            // A refused password does not throw; the failure shows only in the statuses and the
            // service state.
            await ConnectAsync("9999");

            Assert.Contains(ConnectionAttemptStatus.RemoteServerIdentificationError, _statuses);
            Assert.DoesNotContain(ConnectionAttemptStatus.Success, _statuses);
            Assert.False(_service.IsRemoteConfiguration);
            Assert.Null(_service.GetActiveDeviceConnection());
            // An empty password is normalized to "0", and any other is passed through unchanged.
            Assert.Equal("0", DeviceService.NormailizeAdmDevicePassword(""));
            Assert.Equal(Password, DeviceService.NormailizeAdmDevicePassword(Password));
        }

        [Fact]
        public async Task CommandShellSendsTextAndReceivesTheAnswerOrUnrecognizedCommand()
        {
            await ConnectAsync();

            // Sending returns a token that is later used to collect the matching answer.
            Guid? token = await _service.SendUserCommandAsync("NAME");
            // The tracker answers NAME with the current value in quotes.
            Assert.Equal("NAME 'ADM50'", await _service.ReceiveUserCommandAnswerAsync(token.Value));

            token = await _service.SendUserCommandAsync("NOSUCHCOMMAND 1");
            // Lower-casing makes the check independent of the answer's letter case.
            Assert.Contains("unrecognized", (await _service.ReceiveUserCommandAnswerAsync(token.Value)).ToLower());
        }

        [Fact]
        public async Task PollReadsPositionVoltagesAndGsmLevelAndReachesTheMonitoringAndStatusBar()
        {
            await ConnectAndIdentifyAsync();
            // As ADM50 with PROTOCOL 0 the poll answer has no analog-input block: its reserved slots stay empty.
            var temperature = new MonitoringTemperatureViewModel(_service.GetFeatureMap());
            var statusFields = new StatusFieldsViewModel(_service.GetFeatureMap());

            IPollData poll = await _service.PollDeviceAsync(_service.GetFeatureMap());
            var gsm = await _service.GetGsmSignalLevelAsync();
            // CleanUp runs even if Send throws, so neither view model stays registered with the
            // static Messenger.
            try
            {
                // The poll result is broadcast under the "DevicePolled" token, which both view
                // models receive.
                Messenger.Default.Send(poll, "DevicePolled");
            }
            finally
            {
                temperature.CleanUp();
                statusFields.CleanUp();
            }

            // The status bar takes its latitude from the broadcast poll data.
            Assert.Equal(55.75, statusFields.NavigationMonitoringViewModel.Latitude);
            Assert.True(statusFields.CanShowDeviceOnGoogleMaps);

            Assert.Equal(55.75f, poll.Latitude);
            Assert.Equal(37.625f, poll.Longitude);
            Assert.Equal(5000, poll.PowerVoltage);
            Assert.Equal(4100, poll.BatteryVoltage);
            Assert.Equal(8, poll.GpsSatellitesCount);
            // The GSM level comes from its own request, separate from the poll.
            Assert.Equal(80, gsm.SignalLevel);
        }

        [Fact]
        public async Task ResetFactoryResetAndStorageErase()
        {
            await ConnectAndIdentifyAsync();
            // Renaming first makes the factory reset visible: NAME is back to "ADM50" afterwards.
            _tracker.SetSetting("NAME", "Truck");

            Assert.True(await _service.ResetAsync());
            Assert.True(await _service.FactoryResetAsync());
            Assert.Equal("ADM50", _tracker.GetSetting("NAME"));
            Assert.True(await _service.EraseStorageAsync());
        }

        [Fact]
        public async Task CanTagTableIsReadUpdatedDeletedPresetAndClearedAndTheBusIsScanned()
        {
            await ConnectAsync();

            CanStorageInformation storage = await _service.SetCanFmsPresetsAsync();
            // The presets fill 9 of 64 tag slots, leaving 55.
            Assert.Equal(64u - 9u, storage.RemainedTagCount);
            // Reading MaxTagCount entries returns every slot, empty or not.
            List<CanTag> tags = await _service.GetCanTagTableAsync(storage.MaxTagCount);
            Assert.Equal(64, tags.Count);
            Assert.Equal(0x18FEF100u, tags[0].Id);

            storage = await _service.UpdateCanTagAsync(20, 0x18FEF200u, 3);
            Assert.Equal(64u - 10u, storage.RemainedTagCount);
            // Updating slot 20 takes one more slot; concatenating the uint with a string writes
            // the ID in decimal, as the tracker stores it.
            Assert.Equal(0x18FEF200u + ",3", _tracker.GetSetting("CANID20"));
            storage = await _service.DeleteCanTagAsync(20);
            // Deleting slot 20 frees it again, back to 55.
            Assert.Equal(64u - 9u, storage.RemainedTagCount);
            storage = await _service.DeleteAllCanTags();
            // After deleting all tags every slot is free.
            Assert.Equal(storage.MaxTagCount, storage.RemainedTagCount);

            await _service.SetCanBusScanTimeAsync(3);
            await _service.StartCanBusScanAsync();
            // Stopping the scan returns the IDs seen on the bus during the 3-second scan time.
            List<uint> scannedIds = await _service.StopCanBusScanAsync();
            Assert.Equal(9, scannedIds.Count);
            Assert.Contains(0x0CF00400u, scannedIds);
        }

        [Fact]
        public async Task SimPinIsSetAndRemoved()
        {
            await ConnectAsync();

            Assert.True(await _service.SetPin(0, "4321"));
            Assert.Equal("4321", _tracker.GetSetting("PIN0"));
            Assert.True(await _service.RemovePin(0));
            // Removing the PIN leaves an empty value, not a missing one.
            Assert.Equal("", _tracker.GetSetting("PIN0"));
        }

        [Fact]
        public async Task OutputIsSwitchedAndIButtonStateIsSet()
        {
            await ConnectAndIdentifyAsync();

            Assert.True(await _service.SetOutputStateAsync(0, true));
            Assert.Equal("1", _tracker.GetSetting("OUTPUT"));
            // The result follows the requested state, so switching off returns false.
            Assert.False(await _service.SetOutputStateAsync(0, false));
            // The new iButton state is returned and stored on the tracker as "1".
            Assert.Equal(1, await _service.SetIbuttonStateAsync(1));
            Assert.Equal("1", _tracker.GetSetting("IBUTTON"));
        }

        [Fact]
        public async Task PhotosAreCountedAndMarkedAsUploaded()
        {
            await ConnectAsync();

            Assert.Equal(3u, await _service.GetUploadRemainPhotosCount());
            Assert.True(await _service.MarkAllPhotosAsUploaded());
            // After marking, no photos are left to upload.
            Assert.Equal(0u, await _service.GetUploadRemainPhotosCount());
        }

        [Fact]
        public async Task TachographCardNumberIsReadAndDddUploadStarted()
        {
            await ConnectAsync();

            Assert.Equal("RUD0000000000001", await _service.GetDriverCardNumber(0));
            Assert.True(await _service.UploadDddFileToServer());
        }

        [Fact]
        public async Task GprsFirmwareUpdateIsStarted()
        {
            await ConnectAsync();

            Assert.True(await _service.StartGprsFirmwareUpdateAsync());
        }

        [Fact]
        public async Task DebugChannelsAreWrittenAndReset()
        {
            await ConnectAsync();

            // Switching channel 2 only sets bit 2 of the local mask (value 4); the tracker learns
            // it from WriteDebugChannels.
            _service.SwitchDebugChannel(2, true);
            await _service.WriteDebugChannels();
            Assert.Equal(4, _service.DebugChannels);
            Assert.Equal("4", _tracker.GetSetting("DEBUGINFO"));

            // Resetting writes a mask of 0 to the tracker.
            await _service.ResetDebugChannels();
            Assert.Equal("0", _tracker.GetSetting("DEBUGINFO"));
        }

        [Fact]
        public async Task DisconnectEndsTheSessionAndStopsCommands()
        {
            await ConnectAsync();
            var events = new List<string>();
            DeviceDisconnectedEventArgs disconnected = null;
            _service.DevicePrepareForDisconnect += (sender, e) => events.Add("prepare");
            _service.DeviceDisconnected += (sender, e) => { events.Add("disconnected"); disconnected = e; };

            // Both events are raised before RequestDeviceDisconnect returns, prepare first.
            _service.RequestDeviceDisconnect(false);

            Assert.Equal(new[] { "prepare", "disconnected" }, events);
            Assert.False(disconnected.CommunicationErrorOccurred);
            Assert.Equal(AdapterType.Remote, disconnected.AdapterType);
            Assert.False(_service.IsRemoteConfiguration);
            // With no session, commands return null instead of throwing.
            Assert.Null(await _service.GetImeiAsync());
        }

        [Fact]
        public async Task LostConnectionEndsTheSessionWithAnError()
        {
            await ConnectAsync();
            // The event is awaited through a TaskCompletionSource, since it fires only once the
            // failed command is noticed; TrySetResult ignores any second call.
            var disconnected = new TaskCompletionSource<DeviceDisconnectedEventArgs>();
            _service.DeviceDisconnected += (sender, e) => disconnected.TrySetResult(e);

            // Stopping the tracker makes the next command fail, which ends the session with the
            // error flag set.
            _tracker.Stop();
            await _service.GetImeiAsync();

            Assert.True((await disconnected.Task).CommunicationErrorOccurred);
            Assert.False(_service.IsRemoteConfiguration);
        }
    }
}
