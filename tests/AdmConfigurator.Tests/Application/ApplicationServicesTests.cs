using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Crypt;
using AdmConfigurator.Models.HostPresets;
using AdmConfigurator.Models.HostPresets.Core;
using AdmConfigurator.Models.Logging;
using AdmConfigurator.Models.Mail;
using netDumbster.smtp;
using NLog;
using Peldevio.Localization;
using Xunit;

namespace AdmConfigurator.Tests.Application
{
    public class ApplicationServicesTests
    {
        /// <summary>The feedback receiver as the program holds it (encrypted with the real key, which the code does not hold).</summary>
        private const string FeedbackReceiverAddress = "Zc/FD2rYk9xzBio4/8w7Ywj0OjI=";

        /// <summary>
        /// CryptService's key is a placeholder (it throws on every address), so the receiver of the
        /// sent mail is handed over as it would come out of the real key.
        /// </summary>
        private class DecryptedReceiver : ICryptService
        {
            /// <summary>
            /// Hands every address back unchanged, so the receiver passed to SendMailAsync is the
            /// one the mail goes to.
            /// </summary>
            public string DecryptString(string input) => input;
        }

        [Fact]
        public async Task FeedbackMailWithAttachmentReachesSmtpServer()
        {
            // A random port keeps parallel runs from colliding; disposing the server at the end of
            // the test stops it.
            using var server = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build();
            // A Guid in the name keeps concurrent runs from sharing the attachment file.
            var attachment = Path.Combine(Path.GetTempPath(), $"feedback-{Guid.NewGuid():N}.zip");
            File.WriteAllText(attachment, "log");
            var mail = new MailService(new DecryptedReceiver(), "127.0.0.1", server.Configuration.Port, "configurator@vendor.example");

            var sent = await mail.SendMailAsync("Сообщение от пользователя", "Текст", "support@vendor.example", attachment);

            Assert.True(sent);
            var received = Assert.Single(server.ReceivedEmail);
            Assert.Equal("support@vendor.example", received.ToAddresses.Single().Address);
            // The attachment is found by its file name in the header of a message part.
            Assert.Contains(received.MessageParts, p => p.HeaderData.Contains(Path.GetFileName(attachment)));
            File.Delete(attachment);
        }

        [Fact]
        public async Task MailToReceiverThatTheRedactedKeyCannotDecryptIsNotSent()
        {
            using var server = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build();
            var mail = new MailService(new CryptService(), "127.0.0.1", server.Configuration.Port, "configurator@vendor.example");

            // A receiver that cannot be decrypted makes SendMailAsync return false rather than
            // throw, and nothing reaches the server.
            Assert.False(await mail.SendMailAsync("Отзыв", "Текст", FeedbackReceiverAddress));
            Assert.Empty(server.ReceivedEmail);
        }

        [Fact]
        public async Task RecentLogsAreCompressedWithConfigurationTraceOnlyWhileEnabled()
        {
            var root = Path.Combine(Path.GetTempPath(), $"adm-logs-{Guid.NewGuid():N}");
            // LogManager's configuration is process-wide, so the old logDirectory is kept to be
            // put back below.
            var layout = LogManager.Configuration.Variables["logDirectory"];
            LogManager.Configuration.Variables["logDirectory"] = Path.Combine(root, "Logs");
            var logService = new LogService(Path.Combine(root, "Temp"));
            var commandLogger = LogManager.GetLogger("CommandLogger");

            LogManager.GetLogger("ApplicationLogger").Info("started");
            // The three Trace calls bracket Enable and Disable, so the assertions below show that
            // only the middle one lands in Configuration.log.
            commandLogger.Trace("-> TRACE-BEFORE-ENABLE");
            logService.EnableConfigurationTraceLogging();
            commandLogger.Trace("-> SETHOST0");
            logService.DisableConfigurationTraceLogging();
            commandLogger.Trace("-> TRACE-AFTER-DISABLE");
            var archivePath = await logService.CompressRecentLogDirectoryAsync();
            var recentLogDirectory = logService.GetRecentLogDirectory();
            // Restored before the assertions, so a failing assertion does not leave other tests
            // logging into this temporary folder.
            LogManager.Configuration.Variables["logDirectory"] = layout;

            // The recent directory is the day's folder under Logs, named by the local date as
            // yyyy-MM-dd.
            Assert.Equal(Path.Combine(root, "Logs", DateTime.Now.ToString("yyyy-MM-dd")), recentLogDirectory);
            using var archive = ZipFile.OpenRead(archivePath);
            Assert.Contains("started", Read(archive, "Application.log"));
            var configurationLog = Read(archive, "Configuration.log");
            Assert.Contains("-> SETHOST0", configurationLog);
            Assert.DoesNotContain("TRACE-BEFORE-ENABLE", configurationLog);
            Assert.DoesNotContain("TRACE-AFTER-DISABLE", configurationLog);
        }

        private static string Read(ZipArchive archive, string entryName)
        {
            // GetEntry gives null for a missing entry, so a missing log file fails the test here
            // with a NullReferenceException.
            using var reader = new StreamReader(archive.GetEntry(entryName).Open());
            return reader.ReadToEnd();
        }

        [Fact]
        public void ProgramVersionReadsWithItsRevision()
        {
            Assert.Equal(new Version(1, 0, 0, 0), ApplicationService.BuildConfigurationVersion(true));
            Assert.Equal(new Version(1, 0, 0), ApplicationService.BuildConfigurationVersion(false));
        }

        [Theory]
        [InlineData("ru-RU")]
        [InlineData("en-US")]
        [InlineData("es-ES")]
        public void LicenceAgreementIsShippedForEveryLanguage(string culture)
        {
            // The path ApplicationService.LicenseAgreement reads, beside the program.
            var path = Path.Combine(AppContext.BaseDirectory, "License", $"EULA-{LocalizationHelper.GetCultureCountryString(culture)}.txt");

            // Each culture's licence must sit beside the test binaries and name the product.
            Assert.Contains("ADM Configurator", File.ReadAllText(path));
        }

        [Fact]
        public void PresetsSelectByServerAddressAndProtocol()
        {
            IHostingPreset[] presets =
            {
                new DefaultPreset(), new UnknownPreset(), new MelrizaPreset(), new GlonassSoftPreset(), new WialonPreset(),
                new OmnicomPreset(), new GlobarsPreset(), new RuhavikPreset(), new RnisPreset(), new EraGlonassPreset(),
                new LiveGpsTracking(), new AxentaPreset(), new PilotPreset(),
            };
            // As HostSettingsViewModel does: update the presets that take the protocol, then match address, port and protocol.
            IHostingPreset Select(string address, int port, ProtocolType protocol)
            {
                // Presets that take the protocol are switched to it first, so they are matched by
                // that protocol's address and port.
                foreach (var preset in presets.Where(p => p.CheckProtocolSupport(protocol)))
                {
                    preset.Update(protocol);
                }
                var path = new ServerPathSettings(address, port);
                // Address, port and protocol must all match; otherwise the Unknown preset is the
                // fallback.
                return presets.FirstOrDefault(p => p.ServerPathSettings == path && p.CheckProtocolSupport(protocol))
                    ?? presets.First(p => p.HostingOperator == HostingOperator.Unknown);
            }
            var wialon = presets.Single(p => p.HostingOperator == HostingOperator.Wialon);
            wialon.Update(ProtocolType.WIPS);
            // Copied into a new ServerPathSettings so the WIPS address and port are kept after
            // Wialon is switched back to ADM.
            var wialonWips = new ServerPathSettings(wialon.ServerPathSettings.Address, wialon.ServerPathSettings.Port);
            wialon.Update(ProtocolType.ADM);
            var rnis = presets.Single(p => p.HostingOperator == HostingOperator.Rnis).ServerPathSettings;
            var melriza = presets.Single(p => p.HostingOperator == HostingOperator.Melriza);

            // The address is upper-cased, so this expects the match to ignore its case.
            Assert.Equal(HostingOperator.Wialon, Select(wialonWips.Address.ToUpperInvariant(), wialonWips.Port, ProtocolType.WIPS).HostingOperator);
            // Same address and port with ADM: Wialon's WIPS server does not count for ADM.
            Assert.Equal(HostingOperator.Unknown, Select(wialonWips.Address, wialonWips.Port, ProtocolType.ADM).HostingOperator);
            Assert.Equal(HostingOperator.Rnis, Select(rnis.Address, rnis.Port, ProtocolType.EGTS).HostingOperator);
            Assert.Equal(HostingOperator.Unknown, Select(rnis.Address, rnis.Port, ProtocolType.ADM).HostingOperator);
            Assert.Equal(HostingOperator.Unknown, Select("tracking.example", 5000, ProtocolType.ADM).HostingOperator);

            var russianServer = melriza.ServerPathSettings.Address;
            melriza.Update(CultureInfo.GetCultureInfo("es-ES"));
            // The es-ES culture moves Melriza to another server.
            Assert.NotEqual(russianServer, melriza.ServerPathSettings.Address);
            // Select's Update(ADM) must keep the culture's server for Melriza to be found at it.
            Assert.Equal(HostingOperator.Melriza, Select(melriza.ServerPathSettings.Address, melriza.ServerPathSettings.Port, ProtocolType.ADM).HostingOperator);
        }
    }
}
