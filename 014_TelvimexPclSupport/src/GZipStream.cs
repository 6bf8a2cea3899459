/*
 * Thin wrapper over the framework GZipStream that maps its own CompressionMode onto the framework
 * enum and exposes only copying, reading and disposal.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace Telvimex.PclSupport
{
    public class GZipStream : IDisposable
    {
        public enum CompressionMode { Compress, Decompress }

        private readonly System.IO.Compression.GZipStream _gzip;

        public GZipStream(Stream baseStream, CompressionMode compressionMode, bool leaveOpen)
        {
            var cm = compressionMode == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress;
            // With leaveOpen false, disposing this wrapper also disposes baseStream.
            _gzip = new System.IO.Compression.GZipStream(baseStream, cm, leaveOpen);
        }

        public void CopyTo(Stream other)
        {
            _gzip.CopyTo(other);
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            // Returns the count of decompressed bytes placed in buffer, or 0 at end of stream.
            return _gzip.Read(buffer, offset, count);
        }

        public void Dispose()
        {
            _gzip.Dispose();
        }
    }
}
