/*
 * Exercises the layer below DeviceService with no network: command objects parse answer text
 * directly, and DataProcessor and CommandProcessor run over PipeConnection, an in-memory
 * IConnection. Bytes the test passes to Send are returned by Read, and each Write is kept as ASCII
 * text to be taken back with TakeWritten. DataProcessor reads the connection and raises
 * DataProcessed once per frame; CommandProcessor, once subscribed to it, matches answers to the
 * command it is waiting on. Every wait has a timeout, so a missing packet or command fails the
 * assertion rather than hanging the run.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading.Tasks;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Device.Parser;
using Xunit;

namespace AdmConfigurator.Tests.Device
{
    public class DeviceLayerTests
    {
        [Fact]
        public void PollAnswerIsDecodedIntoPositionSpeedVoltagesAndTime()
        {
            var featureMap = new FeatureMap();
            // The feature map is initialized first because the poll command is built from it.
            featureMap.Initialize(new DeviceIdentificationData("ADM50", 3, DeviceType.Adm50, DeviceFeatures.None));
            var poll = new PollCommand(featureMap);

            // navigation block only: 55.75 N, 37.625 E, 123.4 km/h, 8 GPS + 2 GLONASS, 1700000000 s, 12000 mV, 4000 mV
            poll.ProcessAnswer("00002200030100000000005F42008016420000D204000000002800F15365E02EA00F");
            IPollData data = poll.GetAnswer();
            // Speed comes back whole: the 123.4 km/h in the packet reads as 123.
            Assert.Equal((55.75f, 37.625f, (ushort)123), (data.Latitude, data.Longitude, data.Speed));
            Assert.Equal((8, 2), (data.GpsSatellitesCount, data.GlonassSatellitesCount));
            Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc), data.UtcTime);
            Assert.Equal((12000, 4000), (data.PowerVoltage, data.BatteryVoltage));

            // a symbol that is not hex drops the packet
            poll.ProcessAnswer("00002200030100000000005F42008016420000D204000000002800F15365E02EA0XX");
            Assert.Null(poll.GetAnswer());
        }

        [Fact]
        public void IdentificationAnswerGivesModelTypeAndFirmware()
        {
            var who = new IdentificationCommand();
            // The answer is split on commas; the model name loses its leading space, and the
            // features come out as Glonass and Can.
            who.ProcessAnswer("0, ADM50 VPOW,33,ADM50,70,0");
            DeviceIdentificationData identification = who.GetAnswer();
            Assert.Equal("ADM50 VPOW", identification.ModelName);
            Assert.Equal(DeviceType.Adm50, identification.DeviceType);
            Assert.Equal(70u, identification.FirmwareVersion);
            Assert.Equal(DeviceFeatures.Glonass | DeviceFeatures.Can, identification.Features);

            // an unknown device type is no identification
            who.ProcessAnswer("0, ADM999,0,ADM999,70,0");
            // An unrecognized device type gives null, not partial identification data.
            Assert.Null(who.GetAnswer());
        }

        [Fact]
        public void DataProcessorSplitsAnswerFramesWithTheActiveParser()
        {
            var connection = new PipeConnection();
            // Only DataProcessed is observed here; the CommandProcessor is neither subscribed nor
            // started.
            var dataProcessor = new DataProcessor(new CommandProcessor());
            var packets = new BlockingCollection<PacketParsedEventArgs>();
            dataProcessor.DataProcessed += (sender, e) => packets.Add(e);
            dataProcessor.Start(connection);

            // text frames: 03...00 answers and 05...00 asynchronous packets, noise between them, a frame over two reads
            connection.Send(Encoding.ASCII.GetBytes("\r\n\u0003IMEI 1234\0\r\n\u0005\u0003Debug\0\u0003PASS "));
            // The CR LF noise before the frame is skipped, and neither the start byte nor the
            // terminating zero appears in Data.
            AssertPacket(packets, PacketFormat.SyncAnswerFormat, "IMEI 1234");
            // An asynchronous frame keeps the 03 byte that follows its 05 start byte in its data.
            AssertPacket(packets, PacketFormat.AsyncAnswerFormat, "\u0003Debug");
            connection.Send(Encoding.ASCII.GetBytes("OK\0"));
            // The frame begun in the previous read is completed by this one and delivered as one
            // packet.
            AssertPacket(packets, PacketFormat.SyncAnswerFormat, "PASS OK");

            // CAN scan frames: 02 ?? ?? N, then N containers of 7 bytes
            dataProcessor.SwitchParser(PacketFormat.CanBusAnswerFormat);
            connection.Send(new byte[] { 2, 0, 0, 1, 0x12, 0x34, 4, 1, 2, 3, 4, 2, 0, 0, 0 });
            Assert.True(packets.TryTake(out var tags, 2000));
            // The first frame, with N = 1, gives its one 7-byte container as data.
            Assert.Equal(new byte[] { 0x12, 0x34, 4, 1, 2, 3, 4 }, tags.Data);
            Assert.True(packets.TryTake(out var none, 2000));
            // A frame with N = 0 still yields a packet, with empty data.
            Assert.Equal((PacketFormat.CanBusAnswerFormat, 0), (none.Format, none.Data.Length));

            // The processor is stopped before the connection closes, so its read loop ends on
            // Stop.
            dataProcessor.Stop();
            connection.Close();
        }

        [Fact]
        public async Task CommandProcessorKeepsOneCommandOutstandingAndGivesUpAfterItsTimeout()
        {
            var connection = new PipeConnection();
            var commandProcessor = new CommandProcessor();
            var dataProcessor = new DataProcessor(commandProcessor);
            // Subscribing lets answers parsed by DataProcessor reach the command processor; both
            // are started on the same connection.
            commandProcessor.Subscribe(dataProcessor);
            dataProcessor.Start(connection);
            commandProcessor.Start(connection, CommandProtocolType.ADMConfigurator);

            Task<string> imei = commandProcessor.SendAndReceiveAnswerAsync(new ImeiCommand());
            Task<DeviceIdentificationData> who = commandProcessor.SendAndReceiveAnswerAsync(new IdentificationCommand());
            // Commands go out as ASCII text ending in a zero byte.
            Assert.Equal("IMEI\0", connection.TakeWritten(2000));
            // WHO is held back for 300 ms because only one command may be outstanding until IMEI
            // is answered.
            Assert.Null(connection.TakeWritten(300)); // WHO waits for the answer to IMEI

            connection.Send(Encoding.ASCII.GetBytes("\u0003IMEI 123456789012345\0"));
            Assert.Equal("123456789012345", await imei);
            Assert.Equal("WHO\0", connection.TakeWritten(2000));
            // WHO is written only once IMEI is answered; with no reply the awaited result is null,
            // reached after the normal answer timeout.
            Assert.Null(await who); // no answer: given up after the normal answer timeout

            commandProcessor.Stop();
            dataProcessor.Stop();
            connection.Close();
        }

        /// <summary>
        /// Waits up to 2 s for the next packet and compares its format and ASCII data in one
        /// assertion.
        /// </summary>
        private static void AssertPacket(BlockingCollection<PacketParsedEventArgs> packets, PacketFormat format, string text)
        {
            Assert.True(packets.TryTake(out var packet, 2000));
            Assert.Equal((format, text), (packet.Format, Encoding.ASCII.GetString(packet.Data)));
        }

        /// <summary>A connection whose far end is the test: what is sent arrives in Read, what is written is kept.</summary>
        private sealed class PipeConnection : IConnection
        {
            /// <summary>
            /// Each Send adds one chunk, and each Read hands back exactly one chunk.
            /// </summary>
            private readonly BlockingCollection<byte[]> _incoming = new BlockingCollection<byte[]>();
            private readonly BlockingCollection<string> _written = new BlockingCollection<string>();

            /// <summary>
            /// The event is never raised; handlers are ignored.
            /// </summary>
            public event EventHandler DataError { add { } remove { } }

            public bool DataAvailable => _incoming.Count > 0;

            public Task<ConnectionAttemptStatus> OpenAsync(int tryCount) => Task.FromResult(ConnectionAttemptStatus.Success);

            /// <summary>
            /// After CompleteAdding, TryTake fails once the queue is empty, so Read returns 0 and
            /// the reader sees the end of the stream.
            /// </summary>
            public void Close() => _incoming.CompleteAdding();

            public int Read(byte[] buffer, int offset, int count)
            {
                // Blocks up to 10 s for a chunk and returns 0 when none arrives.
                if (!_incoming.TryTake(out var data, 10000))
                    return 0;
                Buffer.BlockCopy(data, 0, buffer, offset, data.Length);
                return data.Length;
            }

            /// <summary>
            /// Each Write call becomes one entry, so one TakeWritten returns one whole command.
            /// </summary>
            public void Write(byte[] buffer, int offset, int count) => _written.Add(Encoding.ASCII.GetString(buffer, offset, count));

            public void Send(byte[] data) => _incoming.Add(data);

            /// <summary>
            /// Returns null when nothing was written within the timeout.
            /// </summary>
            public string TakeWritten(int timeout) => _written.TryTake(out var text, timeout) ? text : null;
        }
    }
}
