/*
 * Builds name-based GUIDs in the RFC 4122 version 5 form, so the same namespace and name always
 * yield the same Guid. It hashes the namespace bytes, reordered to big-endian, followed by the
 * UTF-8 name with SHA-1. It then keeps the first 16 hash bytes and stamps the version and variant
 * bits. Finally it reorders the bytes back to the layout the Guid constructor expects.
 */
using Telvimex.PclSupport;
using System;
using System.Text;

namespace Telvimex.AccuChekConnect.Core.Utilities
{
    public static class DeterministicGuid
    {
        public static Guid NewGuid(Guid namespaceId, string name)
        {
            return CreateGuid(namespaceId, name);
        }

        /// <summary>
        /// The name is upper-cased with invariant rules first, so "abc" and "ABC" map to the same
        /// Guid. A null name throws before any hashing.
        /// </summary>
        public static Guid NewGuidIgnoreCase(Guid namespaceId, string name)
        {
            return CreateGuid(namespaceId, name.ToUpperInvariant());
        }

        private static Guid CreateGuid(Guid namespaceId, string name)
        {
            byte[] nameBytes = GetHash(namespaceId, name);
            return CreateGuidFromHash(nameBytes);
        }

        private static byte[] GetHash(Guid namespaceId, string name)
        {
            byte[] namespaceBytes = ConvertToBytes(namespaceId);
            byte[] nameBytes = Encoding.UTF8.GetBytes(name);

            using (var hashAlgorithm = SHA1.Create())
            {
                // The namespace goes in as a non-final block and the name as the final block. Hash
                // is read only after TransformFinalBlock, so this order is required.
                hashAlgorithm.TransformBlock(namespaceBytes, 0, namespaceBytes.Length, null, 0);
                hashAlgorithm.TransformFinalBlock(nameBytes, 0, nameBytes.Length);

                return hashAlgorithm.Hash;
            }
        }

        /// <summary>
        /// SHA-1 yields 20 bytes; only the first 16 become the Guid and the last 4 are dropped.
        /// </summary>
        private static Guid CreateGuidFromHash(byte[] hash)
        {
            const int ByteArrayLength = 16;

            var guidBytes = new byte[ByteArrayLength];

            Array.Copy(hash, 0, guidBytes, 0, ByteArrayLength);

            SetVersionField(guidBytes);

            SetVariantField(guidBytes);

            return GetGuidFromByteArray(guidBytes);
        }

        private static void SetVersionField(byte[] guidBytes)
        {
            const int VersionIndex = 6;
            const byte VersionMask = 0xF0;
            const byte VersionSet = 0x50;

            // This keeps the low nibble and forces the high nibble to 5. For example, 0x3A becomes
            // (0x3A & 0x0F) | 0x50 = 0x5A. Index 6 counts in big-endian order because the swap
            // back runs afterwards.
            guidBytes[VersionIndex] = (byte)((guidBytes[VersionIndex] & ~VersionMask) | VersionSet);
        }

        private static void SetVariantField(byte[] guidBytes)
        {
            const int VariantIndex = 8;
            const byte VariantMask = 0xC0;
            const byte VariantSet = 0x80;

            // This clears the top two bits and sets them to binary 10. For example, 0xFF becomes
            // (0xFF & 0x3F) | 0x80 = 0xBF.
            guidBytes[VariantIndex] = (byte)((guidBytes[VariantIndex] & ~VariantMask) | VariantSet);
        }

        private static byte[] ConvertToBytes(Guid guid)
        {
            byte[] bytes = guid.ToByteArray();
            TransformBytes(bytes);
            return bytes;
        }

        private static Guid GetGuidFromByteArray(byte[] bytes)
        {
            // The swap works on a clone, so the array passed in is left unchanged.
            var bytesCopy = (byte[])bytes.Clone();
            TransformBytes(bytesCopy);
            return new Guid(bytesCopy);
        }

        /// <summary>
        /// Guid.ToByteArray stores its first three fields little-endian, and these swaps reverse
        /// them. Applying the swaps twice restores the original, so the same routine converts in
        /// both directions.
        /// </summary>
        private static void TransformBytes(byte[] bytes)
        {
            SwapBytes(bytes, 0, 3);
            SwapBytes(bytes, 1, 2);
            SwapBytes(bytes, 4, 5);
            SwapBytes(bytes, 6, 7);
        }

        private static void SwapBytes(byte[] bytes, int a, int b)
        {
            byte tempByte = bytes[a];
            bytes[a] = bytes[b];
            bytes[b] = tempByte;
        }
    }
}
