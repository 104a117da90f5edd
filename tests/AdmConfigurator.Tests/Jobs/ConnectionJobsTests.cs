/*
 * Takes the device password through AuthorizationService over a remote connection from
 * DeviceService to a TrackerStandIn on the local machine. xUnit creates the class anew for each
 * test, so each test gets its own tracker and service. Dispose disconnects the device before it
 * stops the tracker. The visibility service below records the authorization result that
 * AuthorizationService reports. The test reads that result to see whether protected controls would
 * be shown.
 */
using System;
using System.Threading.Tasks;
using AdmConfigurator.Controls.DeviceVisibility;
using AdmConfigurator.Models.Authorization.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using AdmTracker;
using Xunit;

namespace AdmConfigurator.Tests.Jobs
{
    /// <summary>
    /// The device password job through AuthorizationService and DeviceService over the remote-configuration connection to
    /// the tracker stand-in.
    /// </summary>
    public class ConnectionJobsTests : IDisposable
    {
        private const string Imei = "123456789012345";
        private const string Password = "1234";

        private readonly TrackerStandIn _tracker = new TrackerStandIn(Imei, Password, "ADM50");
        private readonly DeviceService _device = new DeviceService();

        public void Dispose()
        {
            _device.RequestDeviceDisconnect(false);
            _tracker.Stop();
        }

        [Fact]
        public async Task DevicePasswordLogsInLogsOutIsChangedAndRemoved()
        {
            // The port passed to the connect call is the one that Start returns for the running
            // tracker.
            await _device.ConnectRemoteDeviceAsync("127.0.0.1", _tracker.Start(0), Imei, Password);
            var visibility = new AuthorizationVisibility();
            var authorization = new AuthorizationService(_device, visibility);

            Assert.False(await authorization.AuthorizeAsync("0"));
            Assert.False(visibility.IsAuthorized);
            Assert.True(await authorization.AuthorizeAsync(Password));
            Assert.True(visibility.IsAuthorized);
            Assert.Equal(Password, authorization.LastSuccessPassword);

            // A wrong old password is refused. After a change, the new password logs in. After it
            // is set to "0", "0" logs in, although "0" was refused at the start.
            Assert.False(await authorization.ChangePassword("9999", "4321"));
            Assert.True(await authorization.ChangePassword(Password, "4321"));
            Assert.True(await authorization.AuthorizeAsync("4321"));
            Assert.True(await authorization.ChangePassword("4321", "0"));
            Assert.True(await authorization.AuthorizeAsync("0"));
        }

        /// <summary>
        /// Records the authorization state that would show or hide the protected controls.
        /// </summary>
        private class AuthorizationVisibility : IConditionalVisibilityService
        {
            public bool IsAuthorized { get; private set; }

            /// <summary>
            /// The feature map plays no part in the authorization state, so this overload passes on
            /// only the value and the condition type.
            /// </summary>
            public void UpdateVisibilityStrategy(IFeatureMap featureMap, bool conditionValue, VisibilityConditionType conditionType)
            {
                UpdateVisibilityStrategy(conditionValue, conditionType);
            }

            public void UpdateVisibilityStrategy(bool conditionValue, VisibilityConditionType conditionType)
            {
                // Only authorization conditions are recorded; every other condition type leaves
                // IsAuthorized as it was.
                if (conditionType == VisibilityConditionType.Authorization)
                {
                    IsAuthorized = conditionValue;
                }
            }
        }
    }
}
