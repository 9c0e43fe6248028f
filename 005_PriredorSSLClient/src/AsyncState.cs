/*
 * Pairs a stream with the buffer given to its BeginRead or BeginWrite, so the completion callback
 * can reach both; neither may be null.
 */
using System;
using System.IO;

namespace Priredor.SSL.Client
{
    public class AsyncState
    {
        public Stream Stream { get; }
        public Byte[] Data { get; }

        public AsyncState(Stream stream, Byte[] data)
        {
            Stream = stream ?? throw new ArgumentNullException(nameof(stream));
            Data = data ?? throw new ArgumentNullException(nameof(data));
        }
    }
}
