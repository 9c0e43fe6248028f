/*
 * COM contracts for a socket client. ISocketClientEvents is the outgoing interface through which
 * each Begin call reports completion. ISocketClient is the callable surface, with blocking and
 * Begin variants of connect, read, write and TLS authentication.
 */
using System;
using System.Runtime.InteropServices;

namespace Priredor.SSL.Client
{
    [ComVisible(true), Guid("075E48F1-CC7F-4219-9C03-06645E8EF853")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISocketClientEvents
    {
        void OnEndConnect(ISocketClient socket, String error);
        void OnEndAuthenticate(ISocketClient socket, String error);
        /// <summary>
        /// data holds only the bytes actually received; after a failed read it is empty.
        /// </summary>
        void OnEndRead(ISocketClient socket, String error, Byte[] data);
        /// <summary>
        /// size is the length of the array passed to BeginWrite, and it is reported even when error
        /// is set.
        /// </summary>
        void OnEndWrite(ISocketClient socket, String error, Int32 size);
    }

    [ComVisible(true), Guid("2E32884F-ADB5-4CA2-966A-362ED84A07D6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISocketClient
    {
        void Close();
        Boolean IsConnected { get; }
        void Connect(String ipAdress, Int32 port);
        void BeginConnect(String ipAdress, Int32 port);
        void GetEndPoint(Boolean local, out Int32 addressFamily, out String addressFamilyName, out String address, out Int32 port);
        Byte[] Read();
        void BeginRead();
        void Write(Byte[] data);
        void BeginWrite(Byte[] data);
        void GetTimeouts(out Int32 readTimeout, out Int32 writeTimeout);
        void SetTimeouts(Int32 readTimeout, Int32 writeTimeout);
        Boolean IsSslActive { get; }
        /// <summary>
        /// These defaults apply only when the call goes through this interface type; SocketClient's
        /// own method declares none.
        /// </summary>
        void BeginAuthenticateAsSslClient(Boolean legacyTlsEnabled = false, string expectedCommonName = "", string expectedRootName = "");
        void BeginAuthenticateAsSslServer(String certificateFileName, String certificatePassword);
        /// <summary>
        /// Returns false when the store holds no certificate for subjectName, and then no handshake
        /// starts.
        /// </summary>
        Boolean BeginAuthenticateAsSslServer(Boolean useLocalMachine, String storeName, String subjectName);
        /// <summary>
        /// validationState is a ServerCertificateValidation.ValidationStateEnum value cast to int.
        /// </summary>
        void GetServerCertificateValidationInfo(out int validationState, out string rootName, out string commonName, out string lastError);
    }
}
