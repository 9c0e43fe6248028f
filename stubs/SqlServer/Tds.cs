// Stand-in for Microsoft SQL Server: the TDS endpoint (MS-TDS 7.x) for the managed SqlClient. It serves
// pre-login (with TLS inside TDS when the client asks for encryption), LOGIN7 with SQL Server
// authentication, SQL batches (the plain SELECT of Database.Select), RPC calls of the procedures in
// Database, and attention. One thread per connection; no instances, MARS, transactions or SSPI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// Accepts TCP connections on the loopback address and serves each one on its own background
    /// Session thread. A Session answers one TDS message at a time: it reads the whole request,
    /// builds every reply token in a memory buffer, and then sends the buffer split into packets of
    /// the negotiated size. Database work is serialized under database.Sync, so two connections
    /// never run a query or procedure at the same time.
    /// </summary>
    public class TdsServer
    {
        private const byte SqlBatch = 0x01, Rpc = 0x03, TabularResult = 0x04, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12;
        private const byte EncryptOff = 0, EncryptOn = 1, EncryptNotSupported = 2, EncryptRequired = 3;
        private const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;

        private readonly Database database;
        private readonly X509Certificate2 certificate;
        private readonly string user;
        private readonly string password;
        private TcpListener listener;
        private int nextSpid = 51;

        public TdsServer(Database database, X509Certificate2 certificate, string user, string password)
        {
            this.database = database;
            this.certificate = certificate;
            this.user = user;
            this.password = password;
        }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    // Session ids start at 52 and grow with every connection, and none is ever
                    // reused, whereas SQL Server hands the ids of closed sessions out again.
                    var spid = Interlocked.Increment(ref nextSpid);
                    new Thread(() => Serve(client, spid)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(TcpClient client, int spid)
        {
            try
            {
                using (client)
                {
                    new Session(this, client.GetStream(), (ushort)spid).Run();
                }
            }
            catch (Exception e)
            {
                if (!(e is EndOfStreamException) && !(e is IOException))
                    Console.Error.WriteLine("Connection " + spid + ": " + e);
            }
        }

        private class Session
        {
            private readonly TdsServer server;
            private readonly NetworkStream network;
            private readonly ushort spid;
            private Stream stream;
            private int packetSize = 4096;
            private byte packetId;
            private string databaseName = "master";

            public Session(TdsServer server, NetworkStream network, ushort spid)
            {
                this.server = server;
                this.network = network;
                this.spid = spid;
                stream = network;
            }

            public void Run()
            {
                byte type;
                byte[] message = ReadMessage(out type);
                if (type != PreLogin)
                    return;
                if (AnswerPreLogin(message) == EncryptOn)
                {
                    var tdsStream = new HandshakeStream(network);
                    var ssl = new SslStream(tdsStream, false);
                    ssl.AuthenticateAsServer(server.certificate, false, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);
                    tdsStream.Handshaking = false;
                    stream = ssl;
                }

                message = ReadMessage(out type);
                if (type != Login7 || !AnswerLogin(message))
                    return;

                while (true)
                {
                    message = ReadMessage(out type);
                    var tokens = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                    switch (type)
                    {
                        case SqlBatch:
                            Batch(message, tokens);
                            break;
                        case Rpc:
                            Call(message, tokens);
                            break;
                        // Each request is answered in full before the next message is read, so an
                        // attention here never cancels work in progress as it does on SQL Server.
                        // It only produces the DONE with the attention bit that the client waits
                        // for.
                        case Attention:
                            Done(tokens, 0xFD, DoneAttention, 0, 0);
                            break;
                        default:
                            Error(tokens, 102, 16, "The stand-in serves no TDS message of type 0x" + type.ToString("X2") + ".");
                            Done(tokens, 0xFD, DoneError, 0, 0);
                            break;
                    }
                    WriteMessage(((MemoryStream)tokens.BaseStream).ToArray());
                }
            }

            #region Packets
            private void ReadExactly(byte[] buffer, int count)
            {
                for (int read = 0; read < count;)
                {
                    int n = stream.Read(buffer, read, count - read);
                    if (n <= 0)
                        throw new EndOfStreamException();
                    read += n;
                }
            }

            private byte[] ReadMessage(out byte type)
            {
                var message = new MemoryStream();
                var header = new byte[8];
                while (true)
                {
                    ReadExactly(header, 8);
                    type = header[0];
                    int length = header[2] << 8 | header[3];
                    var payload = new byte[length - 8];
                    ReadExactly(payload, payload.Length);
                    message.Write(payload, 0, payload.Length);
                    // Only the end-of-message bit of the status byte is read. The reset-connection
                    // bits (0x08 and 0x10) that SqlClient sets on a reused pooled connection are
                    // ignored, whereas SQL Server resets the session state when it sees them.
                    if ((header[1] & 0x01) != 0)
                        return message.ToArray();
                }
            }

            private void WriteMessage(byte[] data)
            {
                int offset = 0;
                do
                {
                    int chunk = Math.Min(packetSize - 8, data.Length - offset);
                    bool last = offset + chunk == data.Length;
                    int length = chunk + 8;
                    var packet = new byte[length];
                    packet[0] = TabularResult;
                    packet[1] = (byte)(last ? 0x01 : 0x00);
                    packet[2] = (byte)(length >> 8);
                    packet[3] = (byte)length;
                    packet[4] = (byte)(spid >> 8);
                    packet[5] = (byte)spid;
                    packet[6] = ++packetId;
                    Buffer.BlockCopy(data, offset, packet, 8, chunk);
                    stream.Write(packet, 0, length);
                    offset += chunk;
                } while (offset < data.Length);
                stream.Flush();
            }
            #endregion

            #region Pre-login and login
            private byte AnswerPreLogin(byte[] message)
            {
                byte clientEncryption = EncryptOff;
                for (int i = 0; i < message.Length && message[i] != 0xFF; i += 5)
                {
                    if (message[i] == 0x01)
                        clientEncryption = message[message[i + 1] << 8 | message[i + 2]];
                }
                // A client that sends ENCRYPT_OFF gets ENCRYPT_NOT_SUP, so its LOGIN7, password
                // included, travels without TLS. SQL Server with a certificate answers ENCRYPT_OFF
                // in that case and still encrypts the login packet.
                byte encryption = server.certificate != null && (clientEncryption == EncryptOn || clientEncryption == EncryptRequired)
                    ? EncryptOn
                    : EncryptNotSupported;

                // VERSION 15.0.2000.0, ENCRYPTION, INSTOPT, THREADID, MARS
                var options = new[]
                {
                    new byte[] { 15, 0, 0x07, 0xD0, 0, 0 },
                    new[] { encryption },
                    new byte[] { 0 },
                    BitConverter.GetBytes((uint)spid),
                    new byte[] { 0 }
                };
                var answer = new MemoryStream();
                int offset = options.Length * 5 + 1;
                for (int i = 0; i < options.Length; i++)
                {
                    answer.Write(new[] { (byte)i, (byte)(offset >> 8), (byte)offset, (byte)0, (byte)options[i].Length }, 0, 5);
                    offset += options[i].Length;
                }
                answer.WriteByte(0xFF);
                foreach (var option in options)
                    answer.Write(option, 0, option.Length);
                WriteMessage(answer.ToArray());
                return encryption;
            }

            private static string LoginString(byte[] message, int at, bool password = false)
            {
                int offset = BitConverter.ToUInt16(message, at);
                int length = BitConverter.ToUInt16(message, at + 2) * 2;
                var bytes = new byte[length];
                Buffer.BlockCopy(message, offset, bytes, 0, length);
                if (password)
                {
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        int b = bytes[i] ^ 0xA5;
                        bytes[i] = (byte)((b << 4 | b >> 4) & 0xFF);
                    }
                }
                return Encoding.Unicode.GetString(bytes);
            }

            private bool AnswerLogin(byte[] message)
            {
                uint tdsVersion = BitConverter.ToUInt32(message, 4);
                int requestedPacketSize = (int)BitConverter.ToUInt32(message, 8);
                string login = LoginString(message, 40);
                string secret = LoginString(message, 44, true);
                string requestedDatabase = LoginString(message, 68);
                bool newPacketSize = requestedPacketSize >= 512 && requestedPacketSize <= 32767;

                var tokens = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                if (login != server.user || secret != server.password)
                {
                    Error(tokens, 18456, 14, "Login failed for user '" + login + "'.");
                    Done(tokens, 0xFD, DoneError, 0, 0);
                    WriteMessage(((MemoryStream)tokens.BaseStream).ToArray());
                    return false;
                }

                // Any requested database name is accepted without checking that it exists, while
                // SQL Server fails such a login with error 4060.
                if (requestedDatabase.Length > 0)
                {
                    EnvChange(tokens, 1, requestedDatabase, databaseName);
                    databaseName = requestedDatabase;
                }
                EnvChange(tokens, 2, "us_english", "");
                var collation = TdsType.DefaultCollation;
                tokens.Write((byte)0xE3);
                tokens.Write((ushort)(1 + 1 + collation.Length + 1));
                tokens.Write((byte)7);
                tokens.Write((byte)collation.Length);
                tokens.Write(collation);
                tokens.Write((byte)0);

                if (newPacketSize)
                {
                    EnvChange(tokens, 4, requestedPacketSize.ToString(), packetSize.ToString());
                }

                const string programName = "SQL Server stand-in";
                tokens.Write((byte)0xAD);
                tokens.Write((ushort)(1 + 4 + 1 + programName.Length * 2 + 4));
                tokens.Write((byte)1);
                tokens.Write(new[] { (byte)(tdsVersion >> 24), (byte)(tdsVersion >> 16), (byte)(tdsVersion >> 8), (byte)tdsVersion });
                BVarChar(tokens, programName);
                tokens.Write(new byte[] { 15, 0, 0x07, 0xD0 });
                Done(tokens, 0xFD, 0, 0, 0);
                WriteMessage(((MemoryStream)tokens.BaseStream).ToArray());
                if (newPacketSize)
                    packetSize = requestedPacketSize;
                return true;
            }
            #endregion

            #region Requests
            private static BinaryReader SkipAllHeaders(byte[] message)
            {
                var reader = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
                uint total = reader.ReadUInt32();
                reader.BaseStream.Position = total;
                return reader;
            }

            private void Batch(byte[] message, BinaryWriter tokens)
            {
                var reader = SkipAllHeaders(message);
                var sql = Encoding.Unicode.GetString(reader.ReadBytes(message.Length - (int)reader.BaseStream.Position));
                try
                {
                    ResultSet result;
                    lock (server.database.Sync)
                    {
                        result = server.database.Select(sql);
                    }
                    WriteResult(tokens, result);
                    Done(tokens, 0xFD, DoneCount, 0xC1, result.Rows.Count);
                }
                catch (Exception e)
                {
                    Fail(tokens, e, 0xFD);
                }
            }

            private void Call(byte[] message, BinaryWriter tokens)
            {
                var reader = SkipAllHeaders(message);
                string name;
                try
                {
                    int nameLength = reader.ReadUInt16();
                    name = nameLength == 0xFFFF ? "#" + reader.ReadUInt16() : Encoding.Unicode.GetString(reader.ReadBytes(nameLength * 2));
                    reader.ReadUInt16();
                }
                catch (Exception e)
                {
                    Fail(tokens, e, 0xFE);
                    return;
                }

                var parameters = new List<Parameter>();
                try
                {
                    while (reader.BaseStream.Position < message.Length)
                    {
                        int nameLength = reader.ReadByte();
                        var parameter = new Parameter { Name = Encoding.Unicode.GetString(reader.ReadBytes(nameLength * 2)) };
                        parameter.IsOutput = (reader.ReadByte() & 0x01) != 0;
                        parameter.Type = TdsType.Read(reader);
                        parameter.Value = parameter.Type.ReadValue(reader);
                        parameters.Add(parameter);
                    }

                    ProcedureCall call;
                    int returnStatus;
                    lock (server.database.Sync)
                    {
                        call = server.database.Execute(name, parameters, out returnStatus);
                    }
                    foreach (var result in call.Results)
                    {
                        WriteResult(tokens, result);
                        Done(tokens, 0xFF, DoneMore | DoneCount, 0xC1, result.Rows.Count);
                    }
                    tokens.Write((byte)0x79);
                    tokens.Write(returnStatus);
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        if (!parameters[i].IsOutput)
                            continue;
                        tokens.Write((byte)0xAC);
                        tokens.Write((ushort)i);
                        BVarChar(tokens, parameters[i].Name);
                        tokens.Write((byte)0x01);
                        tokens.Write(0u);
                        tokens.Write((ushort)0x0001);
                        parameters[i].Type.WriteInfo(tokens);
                        parameters[i].Type.WriteValue(tokens, parameters[i].Value);
                    }
                    Done(tokens, 0xFE, 0, 0xE0, 0);
                }
                catch (Exception e)
                {
                    Fail(tokens, e, 0xFE);
                }
            }
            #endregion

            #region Tokens
            private void Fail(BinaryWriter tokens, Exception e, byte doneToken)
            {
                var procedureException = e as ProcedureException;
                Console.Error.WriteLine(procedureException != null ? e.Message : e.ToString());
                // Truncating the buffer drops every token already written for this request,
                // including complete result sets, so the client sees only the error. SQL Server
                // sends the rows it has already produced ahead of the error.
                tokens.BaseStream.SetLength(0);
                Error(tokens, procedureException != null ? procedureException.Number : 50000, 16, e.Message);
                Done(tokens, doneToken, DoneError, doneToken == 0xFE ? (ushort)0xE0 : (ushort)0, 0);
            }

            private static void BVarChar(BinaryWriter tokens, string text)
            {
                tokens.Write((byte)text.Length);
                tokens.Write(Encoding.Unicode.GetBytes(text));
            }

            private static void EnvChange(BinaryWriter tokens, byte type, string newValue, string oldValue)
            {
                tokens.Write((byte)0xE3);
                tokens.Write((ushort)(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2));
                tokens.Write(type);
                BVarChar(tokens, newValue);
                BVarChar(tokens, oldValue);
            }

            private void Error(BinaryWriter tokens, int number, byte severity, string text)
            {
                const string serverName = "127.0.0.1";
                tokens.Write((byte)0xAA);
                tokens.Write((ushort)(4 + 1 + 1 + 2 + text.Length * 2 + 1 + serverName.Length * 2 + 1 + 4));
                tokens.Write(number);
                tokens.Write((byte)1);
                tokens.Write(severity);
                tokens.Write((ushort)text.Length);
                tokens.Write(Encoding.Unicode.GetBytes(text));
                BVarChar(tokens, serverName);
                BVarChar(tokens, "");
                tokens.Write(1);
            }

            private static void Done(BinaryWriter tokens, byte token, ushort status, ushort command, long rows)
            {
                tokens.Write(token);
                tokens.Write(status);
                tokens.Write(command);
                tokens.Write(rows);
            }

            private static void WriteResult(BinaryWriter tokens, ResultSet result)
            {
                var types = new TdsType[result.Columns.Count];
                tokens.Write((byte)0x81);
                tokens.Write((ushort)result.Columns.Count);
                for (int c = 0; c < result.Columns.Count; c++)
                {
                    int column = c;
                    types[c] = TdsType.For(result.Columns[c], result.Rows.Select(r => r[column]));
                    tokens.Write(0u);
                    tokens.Write((ushort)0x0001);
                    types[c].WriteInfo(tokens);
                    BVarChar(tokens, result.Columns[c].Name);
                }
                foreach (var row in result.Rows)
                {
                    tokens.Write((byte)0xD1);
                    for (int c = 0; c < types.Length; c++)
                        types[c].WriteValue(tokens, row[c]);
                }
            }
            #endregion
        }

        /// <summary>
        /// Carries the TLS handshake inside TDS pre-login packets, then passes TLS records straight
        /// through once the handshake is done.
        /// </summary>
        private class HandshakeStream : Stream
        {
            private readonly Stream inner;
            private int remaining;
            public bool Handshaking = true;

            public HandshakeStream(Stream inner)
            {
                this.inner = inner;
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                if (!Handshaking)
                    return inner.Read(buffer, offset, count);
                if (remaining == 0)
                {
                    var header = new byte[8];
                    for (int read = 0; read < 8;)
                    {
                        int n = inner.Read(header, read, 8 - read);
                        if (n <= 0)
                            return 0;
                        read += n;
                    }
                    remaining = (header[2] << 8 | header[3]) - 8;
                }
                int got = inner.Read(buffer, offset, Math.Min(count, remaining));
                remaining -= got;
                return got;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                if (!Handshaking)
                {
                    inner.Write(buffer, offset, count);
                    return;
                }
                var header = new byte[] { PreLogin, 0x01, (byte)((count + 8) >> 8), (byte)(count + 8), 0, 0, 0, 0 };
                inner.Write(header, 0, 8);
                inner.Write(buffer, offset, count);
            }

            public override void Flush() { inner.Flush(); }
            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return true; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
        }
    }
}
