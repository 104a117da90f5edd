/*
 * Drives the update pieces against an UpdateServer that serves files from a temporary folder. The
 * address provider builds request strings from the connected device's feature map. HostClient asks
 * the server for the newest version and downloads files, and the change-log providers fetch the
 * logs that the parsers read. The constructor writes the served files, each named by its version,
 * and Dispose stops the server and deletes the folder. The localization service is built under the
 * Russian UI culture, which the RU_ change-log names follow.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Update.ChangeLog.Parsing;
using AdmConfigurator.Models.Update.Configurator;
using AdmConfigurator.Models.Update.Core.AddressProvider;
using AdmConfigurator.Models.Update.Core.HostClient;
using AdmConfigurator.Models.Update.Firmware;
using Peldevio.Localization;
using UpdateServerStandIn;
using Xunit;

namespace AdmConfigurator.Tests.Update
{
    /// <summary>
    /// The updaters take the application service, and the application settings hold WPF types (neither loads on plain .NET),
    /// so these tests go through what the updaters join: the address provider on the stand-in server's address, the host
    /// client with each updater's log messages, the change-log providers and parsers.
    /// </summary>
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// Two entries: the first has a release date plus Add and Fix changes, and the second has
        /// no date and only None changes. Parsing is thus tested both with and without the optional
        /// parts.
        /// </summary>
        private const string ChangeLog = "[{\"Version\":\"3.5.12\",\"ReleaseDate\":\"2024-03-01T00:00:00\",\"Changes\":{\"Add\":[\"CAN\"],\"Fix\":[\"SIM\"]}},{\"Version\":\"3.5.11\",\"Changes\":{\"None\":[\"first\"]}}]";

        /// <summary>
        /// A new folder per test instance, named by a GUID, keeps the tests from seeing each
        /// other's files.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), $"updates-{Guid.NewGuid():N}");
        private readonly string _downloads;
        private readonly UpdateServer _server;
        private readonly ILocalizationService _localization;

        public UpdateTests()
        {
            var served = Path.Combine(_root, "served");
            // Each folder is the name a request asks for, such as the product, device or manual.
            // The file name without its extension is the version the server reports. The text
            // files are the change logs.
            foreach (var (path, content) in new[] { ("confadm2/3050012.exe", "setup"), ("RU_WIN_CONF_ADM.txt", ChangeLog),
                ("Adm100/80.bin", "firmware 80"), ("Adm700_3G/81.bin", "firmware 81 3G"), ("RU_FW_ADM100.txt", ChangeLog),
                ("manAdm100/15.pdf", "manual 1.5") })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(served, path)));
                File.WriteAllText(Path.Combine(served, path), content);
            }
            _downloads = Directory.CreateDirectory(Path.Combine(_root, "downloads")).FullName;
            _server = new UpdateServer(served);
            var culture = CultureInfo.CurrentUICulture;
            // The culture is switched only while LocalizationService is built and is put back at
            // once, so the thread keeps its own culture afterwards.
            CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("ru-RU");
            _localization = new LocalizationService();
            CultureInfo.CurrentUICulture = culture;
        }

        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Builds an address provider on the server's address, with a feature map initialized for a
        /// device of the given model name and type and with no features.
        /// </summary>
        private IAddressProvider ConnectedDevice(string modelName, DeviceType deviceType)
        {
            var featureMap = new FeatureMap();
            featureMap.Initialize(new DeviceIdentificationData(modelName, 80, deviceType, DeviceFeatures.None));
            return new AddressProvider(_server.Address, "vendor.example", featureMap);
        }

        [Fact]
        public async Task NewerConfiguratorVersionIsFoundAndItsChangeLogParsed()
        {
            var addressProvider = ConnectedDevice("ADM100", DeviceType.Adm100);
            var hostClient = new HostClient(new ConfiguratorDownloadLogMessages());
            var changeLogProvider = new ConfiguratorChangeLogProvider(addressProvider, _downloads, _localization);

            // The reported version is the served file name under confadm2 without its extension.
            Assert.Equal("3050012", await hostClient.GetActualFileVersionFromHost(addressProvider.CreateUpdateRequestString("confadm2"), CancellationToken.None));
            Assert.True(await changeLogProvider.DownloadChangelogAsync());
            // The change log is saved in the downloads folder under a name of its own, not the
            // served file's name.
            Assert.Equal(Path.Combine(_downloads, "RU_confChangeLog.txt"), changeLogProvider.ChangeLogDownloadFilePath);

            var versions = new ConfiguratorChangeLogParser().Parse(changeLogProvider.ChangeLogDownloadFilePath);
            Assert.Equal(("3.5.12", new DateTime(2024, 3, 1)), (versions[0].Version, versions[0].ReleaseDate));
            Assert.Equal(new[] { "CAN" }, versions[0].Changes[ChangeType.Add]);
            Assert.Equal(new[] { "SIM" }, versions[0].Changes[ChangeType.Fix]);
            // A missing release date is parsed as null, not as a default date.
            Assert.Null(versions[1].ReleaseDate);
            Assert.Equal(new[] { "first" }, versions[1].Changes[ChangeType.None]);
        }

        [Fact]
        public async Task FirmwareForTheConnectedDeviceTypeIsFoundAndDownloaded()
        {
            var addressProvider = ConnectedDevice("ADM100", DeviceType.Adm100);
            var hostClient = new HostClient(new FirmwareDownloadLogMessages());
            // With true, the request follows the device's revision, as the 3G case below shows.
            // Without it, as for confadm2, the path is the same for every revision.
            var firmwareUri = addressProvider.CreateUpdateRequestString(DeviceType.Adm100.ToString(), true);
            var firmwarePath = Path.Combine(_downloads, "firmware.bin");

            Assert.Equal("80", await hostClient.GetActualFileVersionFromHost(firmwareUri, CancellationToken.None));
            // DownloadFileFromHost returns the path it wrote to when the download succeeds.
            Assert.Equal(firmwarePath, await hostClient.DownloadFileFromHost(firmwareUri, firmwarePath));
            Assert.Equal("firmware 80", File.ReadAllText(firmwarePath));

            var changeLogProvider = new FirmwareChangeLogProvider(addressProvider, _localization);
            changeLogProvider.Initialize(DeviceType.Adm100, _downloads);
            Assert.True(await changeLogProvider.DownloadChangelogAsync());
            Assert.Equal("3.5.12", new FirmwareChangeLogParser().Parse(changeLogProvider.ChangeLogDownloadFilePath)[0].Version);

            // the 3G revision of a device gets its own firmware; other files are the same for every revision
            var device3G = ConnectedDevice("ADM700 3G", DeviceType.Adm700);
            Assert.Equal("81", await hostClient.GetActualFileVersionFromHost(device3G.CreateUpdateRequestString(DeviceType.Adm700.ToString(), true), CancellationToken.None));
            Assert.EndsWith("/confadm2", device3G.CreateUpdateRequestString("confadm2"));
        }

        [Fact]
        public async Task ManualIsDownloaded()
        {
            var manualUri = ConnectedDevice("ADM100", DeviceType.Adm100).CreateUpdateRequestString("man" + DeviceManualType.Adm100);
            var hostClient = new HostClient();
            var manualPath = Path.Combine(_downloads, "1.5.pdf");

            Assert.Equal("15", await hostClient.GetActualFileVersionFromHost(manualUri, CancellationToken.None));
            Assert.Equal(manualPath, await hostClient.DownloadFileFromHost(manualUri, manualPath));
            Assert.Equal("manual 1.5", File.ReadAllText(manualPath));
        }

        [Fact]
        public async Task UnreachableServerIsReportedAsNoVersionAndNoDownload()
        {
            var addressProvider = ConnectedDevice("ADM100", DeviceType.Adm100);
            var changeLogProvider = new ConfiguratorChangeLogProvider(addressProvider, _downloads, _localization);
            var hostClient = new HostClient(new ConfiguratorDownloadLogMessages());
            // Disposing the server before the calls leaves nothing listening at its address.
            _server.Dispose();

            // Failures come back as a null version, a null download path and false from the
            // change-log provider, not as exceptions.
            Assert.Null(await hostClient.GetActualFileVersionFromHost(addressProvider.CreateUpdateRequestString("confadm2"), CancellationToken.None));
            Assert.Null(await hostClient.DownloadFileFromHost(addressProvider.CreateUpdateRequestString("confadm2"), Path.Combine(_downloads, "setup.exe")));
            Assert.False(await changeLogProvider.DownloadChangelogAsync());
        }
    }
}
