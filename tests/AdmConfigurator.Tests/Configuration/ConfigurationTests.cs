/*
 * Checks that ConfigurationService and DeviceService read settings from a TrackerStandIn over a
 * loopback connection, write back only what changed, verify the result, and save and open .admcfg
 * and .txt profiles. Every test first calls ConnectAndReadAsync, which starts the tracker on a
 * free port, connects, initializes the feature map and reads the configuration. The tracker's Log
 * is hooked only after that read, so TakeReceived returns just the commands sent by the steps that
 * follow. xUnit builds a new instance for each test, so the tracker, received lines and temp
 * directory all belong to one test, and Dispose disconnects, stops the tracker and deletes the
 * directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels.Events;
using AdmTracker;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace AdmConfigurator.Tests.Config
{
    /// <summary>
    /// The configuration jobs through ConfigurationService and DeviceService over the remote-configuration connection to the
    /// tracker stand-in: read, write and verify, profile files.
    /// </summary>
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// The same IMEI and password are given to the TrackerStandIn and to
        /// ConnectRemoteDeviceAsync.
        /// </summary>
        private const string Imei = "123456789012345";
        private const string Password = "1234";

        private readonly DeviceService _device = new DeviceService();
        /// <summary>
        /// Assigned in the constructor because a field initializer cannot refer to the instance
        /// field _device.
        /// </summary>
        private readonly ConfigurationService _service;
        private readonly Progress _progress = new Progress();
        /// <summary>
        /// Lines passed to the tracker's Log; every access takes lock(_received).
        /// </summary>
        private readonly List<string> _received = new List<string>();
        /// <summary>
        /// Each instance gets its own directory, named by a GUID in "N" format (32 hex digits, no
        /// dashes), which Dispose deletes with its contents.
        /// </summary>
        private readonly string _directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        private TrackerStandIn _tracker;

        public ConfigurationTests()
        {
            _service = new ConfigurationService(_device);
        }

        public void Dispose()
        {
            _device.RequestDeviceDisconnect(false);
            // The null-conditional covers a test that fails before ConnectAndReadAsync assigns
            // _tracker.
            _tracker?.Stop();
            Directory.Delete(_directory, true);
        }

        [Fact]
        public async Task ReadGivesTheSettingsTheTrackerHolds()
        {
            await ConnectAndReadAsync("ADM100");

            var current = _service.CurrentConfiguration;
            // These are the settings the ADM100 tracker starts with, read back through the
            // service.
            Assert.Equal(("ADM100", "127.0.0.1", 5000, 10, 120), Settings(current));
            Assert.Equal("internet", current.CommunicationSettings.SimSettings[1].ApnName);
            Assert.Equal((5000, 30000), (current.IoSettings.AnalogInputs[0].TrueMinVoltage, current.IoSettings.AnalogInputs[0].TrueMaxVoltage));

            // the device's copy is kept apart from the one the user edits
            Assert.NotSame(_service.DeviceConfiguration, current);
            // The two copies are separate objects but hold equal values right after a read.
            Assert.Equal(Settings(current), Settings(_service.DeviceConfiguration));
            Assert.Contains(ConfigurationSettingGroupNames.TrackSettingsGroupName, _progress.Messages);
            // The read reports the track settings group by name and ends with progress at 1.0.
            Assert.Equal(1.0, _progress.Value);
        }

        [Fact]
        public async Task ChangedServerAndPeriodAreWrittenAloneVerifiedAndHeldByTheTracker()
        {
            await ConnectAndReadAsync("ADM100");
            _service.CurrentConfiguration.ServerSettingsList[0].HostSettings.Address = "127.0.0.2";
            _service.CurrentConfiguration.ServerSettingsList[0].HostSettings.Port = 6000;
            _service.CurrentConfiguration.TrackSettings.MovePeriod = 30;
            _service.CurrentConfiguration.TrackSettings.StayPeriod = 600;

            Assert.True(await _service.WriteConfigurationAsync(_progress));
            Assert.Equal(new[] { "SETHOST0 127,0,0,2,6000", "PERIOD 30,600" }, TakeReceived());
            Assert.Empty(await _service.VerifyWrittenConfiguration(_progress));
            // The tracker holds the host as "address:port".
            Assert.Equal(("127.0.0.2:6000", "30,600"), (_tracker.GetSetting("SETHOST0"), _tracker.GetSetting("PERIOD")));

            // a value the tracker does not hold is named by its settings group
            _tracker.SetSetting("PERIOD", "10,120");
            // Verification reads the settings back and returns the name of each group whose values
            // differ.
            Assert.Equal(new[] { ConfigurationSettingGroupNames.TrackSettingsGroupName }, await _service.VerifyWrittenConfiguration(_progress));

            // once written, the configuration is the device's: nothing is left to write
            _service.LoadLastWrittenConfiguration();
            // Discards the commands the verification sent, so the check below sees only what the
            // write sends.
            TakeReceived();
            Assert.True(await _service.WriteConfigurationAsync(_progress));
            Assert.Empty(TakeReceived());

            // a list item that the device's copy lacks is written whole
            _service.DeviceConfiguration.CommunicationSettings.SimSettings.RemoveAll(sim => sim.SimIndex == 1);
            Assert.True(await _service.WriteConfigurationAsync(_progress));
            Assert.Contains(TakeReceived(), command => command.StartsWith("SETGPRS1 internet"));
        }

        [Fact]
        public async Task UserEditInASettingsViewModelIsNoticedAndWritten()
        {
            await ConnectAndReadAsync("ADM50");
            // The view model receives the configuration through the Messenger, so it must exist
            // before the ConfigurationLoading message.
            var viewModel = new EventSosButtonSettingsViewModel(_service, _device.GetFeatureMap());
            int changes = 0;
            _service.ConfigurationChangedByUser += (sender, e) => changes++;

            // loading the configuration into the view model is no user change
            Messenger.Default.Send(_service.CurrentConfiguration, MessageTriggers.ConfigurationLoading);
            _service.SetLoadingFinishedFlag();
            Assert.Equal((SosButtonPolarity.Close, 0), (viewModel.SelectedSosButtonPolarity, changes));

            viewModel.SelectedSosButtonPolarity = SosButtonPolarity.Open;
            Assert.Equal(1, changes);

            // Copies the view model's values into CurrentConfiguration; without this step the
            // write would not see the new polarity, which the tracker then holds as "1".
            _service.SaveUIConfigurationToCurrent();
            Assert.True(await _service.WriteConfigurationAsync(_progress));
            Assert.Equal("1", _tracker.GetSetting("SOSPOL"));
            viewModel.CleanUp();
        }

        [Fact]
        public async Task DeletedAndClearedBleSensorsAreRemovedFromTheTracker()
        {
            await ConnectAndReadAsync("ADM007BLE");
            var sensors = _service.CurrentConfiguration.SensorSettings.BleSensorConfiguration.AdmSensors;
            // Slots without an address are skipped, leaving the two sensors the tracker starts
            // with.
            Assert.Equal(new[] { "A1B2C3D4E5F6", "A1B2C3D4E5F7" }, sensors.Where(s => s.Address != null).Select(s => s.Address));

            // a deleted sensor keeps its slot with no address, as the view model saves it
            sensors[0].Address = null;
            Assert.True(await _service.WriteConfigurationAsync(_progress));
            // BLE sensor writes are framed by CONFIGWRITESTART and CONFIGWRITESTOP; the emptied
            // slot 0 is sent as "BLESENSOR 0,0", and the tracker then holds "0" for it.
            Assert.Equal(new[] { "CONFIGWRITESTART", "BLESENSOR 0,0", "CONFIGWRITESTOP" }, TakeReceived());
            Assert.Empty(await _service.VerifyWrittenConfiguration(_progress));
            Assert.Equal(new[] { "0", "A1B2C3D4E5F7" }, new[] { _tracker.GetSetting("BLESENSOR0"), _tracker.GetSetting("BLESENSOR1") });

            // the view model's clear leaves every slot with no address
            _service.LoadLastWrittenConfiguration();
            TakeReceived();
            sensors.ForEach(s => s.Address = null);
            Assert.True(await _service.WriteConfigurationAsync(_progress));
            // Slot 0 is already empty on the device after the earlier write, so only slot 1 is
            // sent.
            Assert.Equal(new[] { "CONFIGWRITESTART", "BLESENSOR 1,0", "CONFIGWRITESTOP" }, TakeReceived());
            Assert.Equal(new[] { "0", "0" }, new[] { _tracker.GetSetting("BLESENSOR0"), _tracker.GetSetting("BLESENSOR1") });
        }

        [Fact]
        public async Task ProfilesSavedAsAdmcfgAndTxtOpenWithTheSavedSettings()
        {
            await ConnectAndReadAsync("ADM100");
            // The file's extension decides which format is saved.
            await _service.SaveConfigurationAsync(Path.Combine(_directory, "profile.admcfg"));
            await _service.SaveConfigurationAsync(Path.Combine(_directory, "profile.txt"));

            // the user edits the settings; opening the profiles brings back the saved ones
            var current = _service.CurrentConfiguration;
            // These edits differ from the saved values, so the checks below show that the values
            // came from the files.
            current.Name = "edited";
            current.ServerSettingsList[0].HostSettings.Address = "127.0.0.9";
            current.TrackSettings.MovePeriod = 1;

            await _service.LoadTxtConfigurationFileAsync(Path.Combine(_directory, "profile.txt"));
            // Opening a .txt profile fills DeviceConfigurationFromFile, while opening an .admcfg
            // profile replaces CurrentConfiguration.
            Assert.Equal(("ADM100", "127.0.0.1", 5000, 10, 120), Settings(_service.DeviceConfigurationFromFile));

            await _service.LoadAdmcfgConfigurationFileAsync(Path.Combine(_directory, "profile.admcfg"));
            Assert.Equal(("ADM100", "127.0.0.1", 5000, 10, 120), Settings(_service.CurrentConfiguration));

            // a profile written by hand: a name with spaces; the alarm numbers cleared, then one added, in the file's copy alone;
            // an input's averaging time and battery saving
            var path = Path.Combine(_directory, "hand.txt");
            // The assertions below show "NAME" keeping its spaces, "EVENTLIST 255" emptying the
            // list before the number is added, "INFILTER 1,2000" setting input 1's averaging time,
            // and "BATSAVE 6" turning battery saving on.
            File.WriteAllLines(path, new[] { "NAME Truck 1", "EVENTLIST 255", "EVENTLIST +79001234567", "INFILTER 1,2000", "BATSAVE 6" });
            // This number is set in CurrentConfiguration so the test can show the .txt load does
            // not change it.
            _service.CurrentConfiguration.EventSettings.AlarmTelephoneNumbers = new List<string> { "+70000000000" };
            await _service.LoadTxtConfigurationFileAsync(path);
            Assert.Equal("Truck 1", _service.DeviceConfigurationFromFile.Name);
            Assert.Equal(new[] { "+79001234567" }, _service.DeviceConfigurationFromFile.EventSettings.AlarmTelephoneNumbers);
            Assert.Equal(new[] { "+70000000000" }, _service.CurrentConfiguration.EventSettings.AlarmTelephoneNumbers);
            Assert.Equal(2000, _service.DeviceConfigurationFromFile.IoSettings.AnalogInputs[1].AveragingFilterTime);
            Assert.True(_service.DeviceConfigurationFromFile.IsBatterySaveEnabled);
        }

        [Fact]
        public async Task FilesTheProgramCannotTakeAreRefused()
        {
            await ConnectAndReadAsync("ADM100");

            // another extension
            Assert.False(_service.ValidateConfigurationFileName("profile.cfg", out var extension));
            // A rejected name reports AdmConfigurationExtensions.None, and saving under it throws
            // ArgumentException.
            Assert.Equal(AdmConfigurationExtensions.None, extension);
            await Assert.ThrowsAsync<ArgumentException>(() => _service.SaveConfigurationAsync(Path.Combine(_directory, "profile.cfg")));

            // a .txt line no settings group knows
            var path = Path.Combine(_directory, "profile.txt");
            File.WriteAllLines(path, new[] { "PERIOD 15,300", "FOOBAR 1,2" });
            // The error message names the line it could not take, and although the PERIOD line
            // before it is valid, no partial configuration is kept.
            var error = await Assert.ThrowsAsync<InvalidDataException>(() => _service.LoadTxtConfigurationFileAsync(path));
            Assert.Contains("FOOBAR 1,2", error.Message);
            Assert.Null(_service.DeviceConfigurationFromFile);
        }

        /// <summary>
        /// Connects a fresh TrackerStandIn of the given model and reads its configuration, leaving
        /// _tracker and the service ready for the test's own steps.
        /// </summary>
        private async Task ConnectAndReadAsync(string model)
        {
            _tracker = new TrackerStandIn(Imei, Password, model);
            // Port 0 lets the tracker choose a free port, which Start returns for the connect
            // call.
            int port = _tracker.Start(0);
            await _device.ConnectRemoteDeviceAsync("127.0.0.1", port, Imei, Password);
            // The feature map is filled from the device identification before the read.
            _device.GetFeatureMap().Initialize(await _device.GetDeviceIdentificationAsync());

            await _service.ReadConfigurationAsync(_progress);
            // Set after the read so the read's traffic is not recorded; the lock is used because
            // TakeReceived may run while lines arrive.
            _tracker.Log = line =>
            {
                lock (_received)
                {
                    _received.Add(line);
                }
            };
        }

        /// <summary>The commands the tracker received since the last call.</summary>
        private string[] TakeReceived()
        {
            lock (_received)
            {
                // Only lines starting with "> " are commands, and the prefix is removed: "> PERIOD
                // 30,600" becomes "PERIOD 30,600".
                var commands = _received.Where(line => line.StartsWith("> ")).Select(line => line.Substring(2)).ToArray();
                _received.Clear();
                return commands;
            }
        }

        /// <summary>
        /// Returns the name, the first server's address and port, and the move and stay periods as
        /// one tuple, so configurations that are different objects can be compared by value.
        /// </summary>
        private static (string, string, int, int, int) Settings(IConfiguration configuration)
        {
            var host = configuration.ServerSettingsList[0].HostSettings;
            return (configuration.Name, host.Address, host.Port, configuration.TrackSettings.MovePeriod, configuration.TrackSettings.StayPeriod);
        }

        /// <summary>Keeps what the service reports, as the progress dialog shows it.</summary>
        private sealed class Progress : IProgressReporter
        {
            /// <summary>
            /// Each message in the order it was set.
            /// </summary>
            public readonly List<string> Messages = new List<string>();

            /// <summary>
            /// Holds only the last value reported.
            /// </summary>
            public double Value { get; private set; }

            public double Minimum { get; set; }

            public double Maximum { get; set; }

            public void SetTitle(string title)
            {
            }

            public void SetMessage(string message) => Messages.Add(message);

            public void SetProgress(double progressValue) => Value = progressValue;
        }
    }
}
