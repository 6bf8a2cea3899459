/*
 * Wraps a framework SHA-1 instance behind a private constructor and a Create factory, forwarding
 * incremental hashing calls. Callers feed data with TransformBlock, finish with
 * TransformFinalBlock, and only then read Hash; Dispose releases the wrapped instance.
 */
using System;
using System.Security.Cryptography;

namespace Telvimex.PclSupport
{
    public class SHA1 : IDisposable
    {
        private readonly System.Security.Cryptography.SHA1 _sha1;

        public static SHA1 Create()
        {
            return new SHA1();
        }

        private SHA1()
        {
            _sha1 = System.Security.Cryptography.SHA1.Create();
        }

        public byte[] Hash
        {
            // Reading this before TransformFinalBlock has run throws in the framework
            // implementation.
            get { return _sha1.Hash; }
        }

        public void TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            _sha1.TransformBlock(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
        }

        public void TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            _sha1.TransformFinalBlock(inputBuffer, inputOffset, inputCount);
        }

        public void Dispose()
        {
            _sha1.Dispose();
        }
    }
}
