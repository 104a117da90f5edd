/*
 * Tests view models together with a real DeviceService and ConfigurationService, linked through
 * MvvmLight's Messenger.Default. The tests send the same messages the program sends
 * ("ConfigurationLoading", "ConfigurationSaving", "DevicePolled", "DeviceIsPreparedForWork") and
 * register receivers for what the view models publish. Messenger.Default is static and shared, so
 * the tests that register a receiver unregister it and clean up their view model in a finally
 * block. Only the command shell test connects to a TrackerStandIn; the others run without a device
 * connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.ViewModels.CommandShell;
using AdmConfigurator.ViewModels.Sensors;
using AdmConfigurator.ViewModels.Sensors.LLS;
using AdmConfigurator.ViewModels.Track;
using AdmTracker;
using GalaSoft.MvvmLight.Messaging;
using Xunit;
using Rs232PortSettings = AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.Rs232_Settings;

namespace AdmConfigurator.Tests.ViewModels
{
    /// <summary>
    /// Jobs whose logic lives in the view models, with the program's own services (the parts that need no WPF).
    /// </summary>
    public class ViewModelTests : IDisposable
    {
        private readonly DeviceService _deviceService = new DeviceService();
        private readonly ConfigurationService _configurationService;

        public ViewModelTests()
        {
            _configurationService = new ConfigurationService(_deviceService);
        }

        public void Dispose()
        {
            // Disconnects whatever device a test connected through the shared DeviceService.
            _deviceService.RequestDeviceDisconnect(false);
        }

        [Fact]
        public async Task CommandShellSendsTypedLinesToTheTrackerAndPrintsItsAnswers()
        {
            var tracker = new TrackerStandIn("123456789012345", "1234", "ADM50");
            int port = tracker.Start(0);
            var shell = new CommandShellInputViewModel(null, _deviceService, null, null, null, _configurationService, null);
            var printed = new List<string>();
            // Completed when the fourth printed line arrives; TrySetResult does not throw if more
            // lines follow.
            var fourLinesPrinted = new TaskCompletionSource<bool>();
            var receiver = new object();
            Messenger.Default.Register<string>(receiver, "ShellOutputReadyToPrint", text =>
            {
                printed.Add(text);
                if (printed.Count == 4) fourLinesPrinted.TrySetResult(true);
            });
            try
            {
                await _deviceService.ConnectRemoteDeviceAsync("127.0.0.1", port, "123456789012345", "1234");
                // Sends the shell the same message the program sends once a device is ready for
                // work, before any input is processed.
                Messenger.Default.Send<object>(null, "DeviceIsPreparedForWork");

                // Two typed lines give two commands, and each is echoed and then answered: "NAME",
                // "NAME 'ADM50'", "NOSUCHCOMMAND 1", then an error answer, four printed lines in
                // all.
                shell.ShellInputText = "NAME" + Environment.NewLine + "NOSUCHCOMMAND 1";
                shell.ProcessShellInputCommand.Execute(null);

                // Waits up to 10 seconds; if the delay finishes first, Assert.Same fails instead
                // of hanging.
                Assert.Same(fourLinesPrinted.Task, await Task.WhenAny(fourLinesPrinted.Task, Task.Delay(10000)));
                Assert.Equal(new[] { "NAME", "NAME 'ADM50'", "NOSUCHCOMMAND 1" }, printed.Take(3));
                Assert.Contains("unrecognized", printed[3].ToLower());
            }
            finally
            {
                Messenger.Default.Unregister(receiver);
                shell.CleanUp();
                tracker.Stop();
            }
        }

        [Fact]
        public void FuelSensorCalibrationTableIsFilledFromTheSensorAndSurvivesCsvSaveAndOpen()
        {
            // AddCalibrationValue stores the current SensorFuelLevel as the row's SensorValue: row
            // 0 gets 120 and row 1 gets 340, with a real level of 60.
            var sensor = new LLS_Common_SensorViewModel(0, _configurationService);
            sensor.SensorFuelLevel = 120;
            sensor.AddCalibrationValue(0);
            sensor.SensorFuelLevel = 340;
            sensor.AddCalibrationValue(1);
            sensor.CalibrationTable[1].RealFuelLevel = 60;

            // deleting a row renumbers the rows after it
            sensor.SelectedCalibrationUnit = sensor.CalibrationTable[0];
            sensor.DeleteRowCommand.Execute(null);
            // After row 0 is deleted, the row with 340 and 60 moves up to Index 0.
            Assert.Equal((0, 340u, 60u), (sensor.CalibrationTable[0].Index, sensor.CalibrationTable[0].SensorValue, sensor.CalibrationTable[0].RealFuelLevel));

            var csv = new MemoryStream();
            // leaveOpen is true, so disposing the writer flushes it without closing the
            // MemoryStream, which is then rewound for reading.
            using (var writer = new StreamWriter(csv, Encoding.UTF8, 1024, true))
            {
                sensor.SaveCalibrationTableToCsv(writer);
            }
            csv.Position = 0;
            var opened = new LLS_Common_SensorViewModel(0, _configurationService);
            Assert.True(opened.LoadCalibrationTableFromCsv(new StreamReader(csv)));

            // Loading a table with rows turns calibration on.
            Assert.True(opened.IsCalibrationEnabled);
            Assert.Equal(new[] { (0, 340u, 60u) }, opened.CalibrationTable.Select(row => (row.Index, row.SensorValue, row.RealFuelLevel)));

            // a file whose last row is its last line keeps that row; deleting with no row selected changes nothing
            var lastLineIsARow = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(csv.ToArray()).TrimEnd());
            Assert.True(opened.LoadCalibrationTableFromCsv(new StreamReader(new MemoryStream(lastLineIsARow))));
            // With no row selected, the delete command leaves the table as it is.
            opened.SelectedCalibrationUnit = null;
            opened.DeleteRowCommand.Execute(null);
            Assert.Equal(new[] { (0, 340u, 60u) }, opened.CalibrationTable.Select(row => (row.Index, row.SensorValue, row.RealFuelLevel)));
            sensor.CleanUp();
            opened.CleanUp();
        }

        [Fact]
        public void TrackV2PresetSetsTheValuesAndValuesEqualToAPresetSelectIt()
        {
            var track = new TrackV2GeneralSettingsViewModel(_configurationService, _deviceService.GetFeatureMap());

            // "use presets" selects the default preset
            track.EnableUsingPresetsCommand.Execute(null);
            // The default preset is index 2, with speed 4, distance 1000, acceleration 10 and the
            // three speed modes shown below.
            Assert.True(track.IsUsingPresets);
            Assert.Equal(2, track.PresetIndex);
            Assert.Equal((4, 1000, 10), (track.MinimalMoveSpeed, track.Distance, track.Acceleration));
            Assert.Equal(new[] { (20, 6), (10, 6), (5, 6) }, track.SpeedModeViewModels.Select(mode => (mode.Angle, mode.Crosstrack)));

            // a value no preset has leaves the presets
            track.SpeedModeViewModels[1].Angle = 7;
            Assert.False(track.IsUsingPresets);
            // A value that matches no preset clears IsUsingPresets and sets PresetIndex to -1.
            Assert.Equal(-1, track.PresetIndex);

            // values typed in that equal a preset select it
            foreach (var mode in track.SpeedModeViewModels)
            {
                mode.Angle = 5;
                mode.Crosstrack = 3;
            }
            Assert.True(track.IsUsingPresets);
            // Setting every mode to angle 5 and crosstrack 3 matches preset 4, so the presets are
            // used again.
            Assert.Equal(4, track.PresetIndex);
            track.CleanUp();
        }

        [Fact]
        public void Rs232PortShowsTheSensorTypeOfTheConfigurationAndWritesItBack()
        {
            // The configuration holds only port 1, set to CANLog_SH, and the view model below is
            // for port 1.
            var configuration = new Configuration();
            var portSettings = new Rs232PortSettings(1) { SensorType = AdmDevice_Rs232_SensorType.CANLog_SH };
            configuration.SensorSettings.Rs232_PortSettingsList.Add(portSettings);
            var port = new Rs232_ConfigurationViewModel(1, _configurationService, _deviceService, _deviceService.GetFeatureMap(),
                null, null, null, null);
            var sensorTypeChanges = new List<Rs232_SensorType>();
            var receiver = new object();
            Messenger.Default.Register<Rs232_SensorType>(receiver, "Rs232SensorTypeChanged", sensorTypeChanges.Add);
            try
            {
                // Loading shows the port's type as CanLog and publishes one Rs232SensorTypeChanged
                // message.
                Messenger.Default.Send<IConfiguration>(configuration, "ConfigurationLoading");

                // a CAN-LOG in an old mode is shown as CAN-LOG with the old-mode warning, and written back in the main mode
                Assert.Equal(Rs232_SensorType.CanLog, port.SelectedSensorType);
                Assert.Equal(new[] { Rs232_SensorType.CanLog }, sensorTypeChanges);
                Assert.True(port.CanLogMonitoringViewModel.NeedCanLogDepricatedModeWarning);

                // a poll with a CAN-LOG block: the coolant temperature warning is shown as such, not as the oil warning
                var poll = new PollCommand(_deviceService.GetFeatureMap());
                // A 131-byte poll answer is passed to ProcessAnswer as a hex string, two uppercase
                // digits for each byte, so it has 262 characters.
                var canLogPoll = new byte[131];
                canLogPoll[67] = 64;
                canLogPoll[97] = 0x04;
                poll.ProcessAnswer(string.Concat(canLogPoll.Select(value => value.ToString("X2"))));
                // The port's CAN-LOG monitoring view model sets its warning flags from the polled
                // answer sent with "DevicePolled".
                Messenger.Default.Send(poll.GetAnswer(), "DevicePolled");
                Assert.Equal((true, false), (port.CanLogMonitoringViewModel.CoolerTemp, port.CanLogMonitoringViewModel.Oil));

                // Saving writes the CAN-LOG type back as CANLog_COM, not the CANLog_SH it was
                // loaded with.
                Messenger.Default.Send<IConfiguration>(configuration, "ConfigurationSaving");
                Assert.Equal(AdmDevice_Rs232_SensorType.CANLog_COM, portSettings.SensorType);

                port.SelectedSensorType = Rs232_SensorType.Tachograph_VDO;
                Messenger.Default.Send<IConfiguration>(configuration, "ConfigurationSaving");
                // A type chosen in the view model is written to the port settings on the next
                // save.
                Assert.Equal(AdmDevice_Rs232_SensorType.Tachograph_VDO, portSettings.SensorType);
            }
            finally
            {
                Messenger.Default.Unregister(receiver);
                port.CleanUp();
            }
        }
    }
}
