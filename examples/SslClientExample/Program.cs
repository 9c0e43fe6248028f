/*
 * Connects a socket client to ADDRESS and PORT, runs the TLS client handshake and waits for it,
 * prints the server certificate's validation info, then sends MESSAGE with a newline and prints
 * one read reply. The expected common and root names default to SSL.Server when not given; exit
 * code 2 means bad usage, 1 a failed or timed-out handshake.
 */
using System;
using System.Text;
using System.Threading;
using Priredor.SSL.Client;

namespace SslClientExample
{
    /// <summary>
    /// Connects to a TLS server, authenticates as client, prints the server certificate's validation
    /// info, writes the message and prints what the server sends back.
    ///   SslClientExample ADDRESS PORT MESSAGE [EXPECTEDCOMMONNAME EXPECTEDROOTNAME]
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: SslClientExample ADDRESS PORT MESSAGE [EXPECTEDCOMMONNAME EXPECTEDROOTNAME]");
                return 2;
            }
            using (var client = new SocketClient())
            {
                client.Connect(args[0], int.Parse(args[1]));
                var authenticated = new ManualResetEvent(false);
                string error = null;
                // The handler is attached before the handshake starts so its end cannot be missed.
                // It records the error text, where null counts as success, and releases the wait.
                client.OnEndAuthenticate += (socket, e) => { error = e; authenticated.Set(); };
                client.BeginAuthenticateAsSslClient(false, args.Length > 3 ? args[3] : "SSL.Server", args.Length > 4 ? args[4] : "SSL.Server");
                // Waits at most 30 seconds; on a timeout error is still null, so timed out is
                // printed.
                if (!authenticated.WaitOne(30000) || error != null)
                {
                    Console.Error.WriteLine("Handshake failed: " + (error ?? "timed out"));
                    return 1;
                }

                int validationState;
                string rootName, commonName, lastError;
                client.GetServerCertificateValidationInfo(out validationState, out rootName, out commonName, out lastError);
                // The integer state is cast to the enum so its name is printed; an empty lastError
                // adds nothing to the line.
                Console.WriteLine("Certificate: state " + (ServerCertificateValidation.ValidationStateEnum)validationState
                    + ", common name " + commonName + ", root " + rootName + (lastError == "" ? "" : ", " + lastError));

                client.SetTimeouts(10000, 10000);
                client.Write(Encoding.UTF8.GetBytes(args[2] + "\n"));
                Console.WriteLine("Read: " + Encoding.UTF8.GetString(client.Read()).TrimEnd());
            }
            return 0;
        }
    }
}
