// Stand-in for the ADM tracker and its remote-configuration server, used to run the program's device code here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AdmTracker
{
    /// <summary>
    /// One TCP listener on 127.0.0.1 that plays the remote-configuration server (33-byte request, 5-byte Wait and
    /// Connected answers) and then, on the same socket, the tracker.
    /// All connections talk to the same tracker, whose settings stay in memory for the stand-in's life.
    /// </summary>
    public sealed class TrackerStandIn : IDisposable
    {
        private const int RequestSize = 33;
        private const byte KeepAliveByte = 0xAA;
        private const byte UpdateUsbCommandFirstByte = 0x04;  // binary 04 00 04 BC DF 11 34: switch to USB flash mode, no answer
        private const int UpdateUsbCommandSize = 7;
        private static readonly byte[] Header = { (byte)'N', (byte)'R', (byte)'C' };
        private static readonly byte[] WaitAnswer = { (byte)'N', (byte)'R', (byte)'C', 0x01, 0x00 };
        private static readonly byte[] ConnectedAnswer = { (byte)'N', (byte)'R', (byte)'C', 0x01, 0x01 };

        private readonly object _gate = new object();
        private readonly Tracker _tracker;
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private TcpListener _listener;
        private volatile bool _stopping;

        /// <param name="imei">The IMEI the server accepts and the tracker reports (digits).</param>
        /// <param name="password">The tracker's password the server checks (up to 8 characters).</param>
        /// <param name="model">ADM50, ADM100 or ADM007BLE (BLE and fuel sensors).</param>
        public TrackerStandIn(string imei, string password, string model)
        {
            if (string.IsNullOrEmpty(imei) || imei.Length > 16 || !IsDigits(imei))
            {
                throw new ArgumentException("The IMEI must be 1 to 16 digits.", nameof(imei));
            }

            if (password == null || password.Length > 8)
            {
                throw new ArgumentException("The password must be at most 8 characters.", nameof(password));
            }

            Profile profile = Profile.Get(model);
            Model = profile.Model;
            _tracker = new Tracker(profile, imei, password);
        }

        public string Imei => _tracker.Imei;

        public string Model { get; }

        /// <summary>The tracker's current password (PASS old,new changes it).</summary>
        public string Password
        {
            get { lock (_gate) { return _tracker.Password; } }
        }

        /// <summary>Optional trace of connections, commands ("&gt; ...") and answers ("&lt; ...").</summary>
        public Action<string> Log { get; set; }

        /// <summary>Binds 127.0.0.1:<paramref name="port"/> (0 = any free port) and serves clients in the background.</summary>
        /// <returns>The bound port.</returns>
        public int Start(int port)
        {
            int boundPort;
            lock (_gate)
            {
                if (_listener != null)
                {
                    throw new InvalidOperationException("Already started.");
                }

                _stopping = false;
                _listener = new TcpListener(IPAddress.Loopback, port);
                _listener.Start();
                boundPort = ((IPEndPoint)_listener.LocalEndpoint).Port;
            }

            StartThread(AcceptLoop, "AdmTracker accept");
            return boundPort;
        }

        /// <summary>Stops listening and closes every connection.</summary>
        public void Stop()
        {
            TcpClient[] clients;
            lock (_gate)
            {
                _stopping = true;
                _listener?.Stop();
                _listener = null;
                clients = _clients.ToArray();
                _clients.Clear();
            }

            foreach (TcpClient client in clients)
            {
                client.Close();
            }
        }

        public void Dispose() => Stop();

        /// <summary>
        /// The stored value of a setting, by command name (SETHOST0, NAME, TRACK, ...; DN0 = SETHOST0, SETPROTOCOL =
        /// SETPROTOCOL0, PROTOCOL = PROTOCOL0): the arguments of its write form as last written (SETHOST as
        /// "host:port", "" when disabled). Other keys: EVENTLIST, OUTPUT, INTRUE&lt;i&gt;, INFALSE&lt;i&gt;, INFILTER&lt;i&gt;,
        /// CANID&lt;i&gt; ("id,mask"), TACHOCARD&lt;slot&gt;, CAMUPLOADSIZE. Null if the model has no such setting.
        /// </summary>
        public string GetSetting(string command)
        {
            lock (_gate)
            {
                return _tracker.GetSetting(command);
            }
        }

        /// <summary>Sets a stored value, as if the tracker had been configured so (same keys as <see cref="GetSetting"/>).</summary>
        public void SetSetting(string command, string value)
        {
            lock (_gate)
            {
                _tracker.SetSetting(command, value);
            }
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpListener listener;
                lock (_gate)
                {
                    listener = _listener;
                }

                if (listener == null)
                {
                    return;
                }

                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception) when (_stopping)
                {
                    return;
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                lock (_gate)
                {
                    if (_stopping)
                    {
                        client.Close();
                        return;
                    }

                    _clients.Add(client);
                }

                StartThread(() => Serve(client), "AdmTracker client");
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                if (Handshake(stream))
                {
                    RunTracker(stream);
                }
            }
            catch (IOException)
            {
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (_gate)
                {
                    _clients.Remove(client);
                }

                client.Close();
                Trace("connection closed");
            }
        }

        /// <summary>The server part: checks the request's IMEI and password; answers Wait then Connected, or closes.</summary>
        private bool Handshake(NetworkStream stream)
        {
            var request = new byte[RequestSize];
            if (!ReadExactly(stream, request))
            {
                return false;
            }

            string imei, password;
            if (!ParseRequest(request, out imei, out password))
            {
                Trace("refused: not a connection request: " + BitConverter.ToString(request));
                return false;
            }

            string expectedPassword = Password;
            if (imei != Imei || password != expectedPassword)
            {
                Trace("refused: IMEI " + imei + " / password '" + password + "'");
                return false;
            }

            stream.Write(WaitAnswer, 0, WaitAnswer.Length);
            Thread.Sleep(50); // the tracker "comes online": Connected arrives as a packet of its own
            stream.Write(ConnectedAnswer, 0, ConnectedAnswer.Length);
            Trace("connected: IMEI " + imei);
            return true;
        }

        /// <summary>
        /// Request: "NRC", type 0, version 1, IMEI size, 8 bytes of BCD IMEI (high nibble first, F = end),
        /// password size, 8 bytes of password, 10 zero bytes.
        /// </summary>
        private static bool ParseRequest(byte[] request, out string imei, out string password)
        {
            imei = null;
            password = null;
            if (request[0] != Header[0] || request[1] != Header[1] || request[2] != Header[2] || request[3] != 0x00 || request[4] != 0x01)
            {
                return false;
            }

            int imeiSize = request[5];
            int passwordSize = request[14];
            if (imeiSize > 8 || passwordSize > 8)
            {
                return false;
            }

            var digits = new StringBuilder();
            for (int i = 0; i < imeiSize; i++)
            {
                foreach (int nibble in new[] { request[6 + i] >> 4, request[6 + i] & 0x0F })
                {
                    if (nibble > 9)
                    {
                        i = imeiSize;
                        break;
                    }

                    digits.Append((char)('0' + nibble));
                }
            }

            imei = digits.ToString();
            password = Encoding.ASCII.GetString(request, 15, passwordSize);
            return true;
        }

        /// <summary>
        /// The tracker part: commands end in \r\n, \r, \n or \0; 0xAA keep-alive bytes and the binary USB-update
        /// command are dropped; a raw firmware image announced by UPDATE/BTUPDATE is read and dropped.
        /// </summary>
        private void RunTracker(NetworkStream stream)
        {
            var buffer = new byte[4096];
            var line = new List<byte>();
            int skip = 0;
            bool lineEndedWithCr = false;
            while (true)
            {
                int count = stream.Read(buffer, 0, buffer.Length);
                if (count <= 0)
                {
                    return;
                }

                for (int i = 0; i < count; i++)
                {
                    byte b = buffer[i];
                    if (lineEndedWithCr)
                    {
                        lineEndedWithCr = false;
                        if (b == (byte)'\n')
                        {
                            continue; // the \n of a \r\n terminator: not part of a raw image that follows
                        }
                    }

                    if (skip > 0)
                    {
                        skip--;
                        continue;
                    }

                    if (b == KeepAliveByte)
                    {
                        continue;
                    }

                    if (b == UpdateUsbCommandFirstByte && line.Count == 0)
                    {
                        skip = UpdateUsbCommandSize - 1;
                        Trace("> (binary USB update command, no answer)");
                        continue;
                    }

                    if (b == 0x00 || b == (byte)'\r' || b == (byte)'\n')
                    {
                        if (line.Count > 0)
                        {
                            skip = Answer(stream, Encoding.ASCII.GetString(line.ToArray()));
                            line.Clear();
                            lineEndedWithCr = b == (byte)'\r';
                        }

                        continue;
                    }

                    line.Add(b);
                }
            }
        }

        private int Answer(NetworkStream stream, string command)
        {
            byte[] answer;
            int rawBytesToFollow;
            lock (_gate)
            {
                answer = _tracker.Execute(command, out rawBytesToFollow);
            }

            Trace("> " + command);
            Trace("< " + Describe(answer));
            stream.Write(answer, 0, answer.Length);
            return rawBytesToFollow;
        }

        private static string Describe(byte[] answer)
        {
            if (answer.Length > 0 && answer[0] == 0x02)
            {
                return "(CAN scan result) " + BitConverter.ToString(answer);
            }

            return Encoding.ASCII.GetString(answer).Replace("\u0003", "").Replace("\0", " | ").TrimEnd(' ', '|');
        }

        private static bool ReadExactly(Stream stream, byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int count = stream.Read(buffer, offset, buffer.Length - offset);
                if (count <= 0)
                {
                    return false;
                }

                offset += count;
            }

            return true;
        }

        private void Trace(string message)
        {
            Action<string> log = Log;
            if (log != null)
            {
                log(message);
            }
        }

        private static void StartThread(ThreadStart body, string name)
        {
            new Thread(body) { IsBackground = true, Name = name }.Start();
        }

        private static bool IsDigits(string text)
        {
            foreach (char c in text)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }

            return true;
        }
    }
}
