/*
 * Copies a Java NIO buffer's bytes into a managed array, then puts the buffer's position back
 * where it was.
 */
using Java.Nio;

namespace Telvimex.AccuChekConnect.Android.Extensions.ByteBuffers
{
    public static class ByteBufferExtensions
    {
        public static byte[] ToByteArray(this ByteBuffer byteBuffer)
        {
            var position = byteBuffer.Position();
            // Copying starts at 0, not at the current position, so position 3 with limit 10 yields
            // all 10 bytes.
            byteBuffer.Position(0);
            var result = new byte[byteBuffer.Remaining()];
            byteBuffer.Get(result);
            byteBuffer.Position(position);
            return result;
        }
    }
}
