using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Telvimex.Logging;

namespace Telvimex.AccuChekConnect.BolusCalculator.Integrity
{
    /// <summary>
    /// Provides a basic implementation of the CRC32 hashing algorithm.
    /// </summary>
    public sealed class Crc32
    {
        /// <summary>
        /// Buffer size for an asynchronous read of the data stream to be hashed.
        /// </summary>
        private const int ChunkSize = 4096;

        /// <summary>
        /// The default CRC-32 seed value.
        /// </summary>
        public const uint DefaultSeed = 0xffffffffu;

        /// <summary>
        /// The default CRC-32 polynomial.
        /// </summary>
        public const uint DefaultPolynomial = 0xedb88320u;

        /// <summary>
        /// Static lookup table cache for the default polynomial.
        /// </summary>
        private static uint[] _defaultTable;

        /// <summary>
        /// Instance seed value.
        /// </summary>
        private readonly uint _seed;

        /// <summary>
        /// Instance lookup table.
        /// </summary>
        private readonly uint[] _table;

        /// <summary>
        /// Initial hash value.
        /// </summary>
        private uint _hash;

        /// <summary>
        /// Initializes a new instance of the Crc32 class using the default CRC-32
        /// polynomial and seed.
        /// </summary>
        public Crc32() : this(DefaultPolynomial, DefaultSeed) { }

        /// <summary>
        /// Initializes a new instance of the Crc32 class using a user-defined
        /// polynomial and seed.
        /// </summary>
        /// <param name="polynomial">User-defined CRC-32 polynomial.</param>
        /// <param name="seed">User-defined CRC-32 seed value.</param>
        public Crc32(uint polynomial, uint seed)
        {
            _table = InitializeTable(polynomial);
            // _seed is kept so that each hash can restart from it after finishing.
            _seed = _hash = seed;
        }

        /// <summary>
        /// Computes the hash for the provided stream.
        /// </summary>
        /// <param name="inputStream">Stream of data to be hashed.</param>
        /// <returns>CRC-32 hash.</returns>
        /// <remarks>This is a bit inefficient due to the asynchronous framework,
        /// but it is necessary in order to support Metro apps.</remarks>
        public async Task<byte[]> ComputeHashAsync(Stream inputStream)
        {
            // This instance is not safe for concurrent use: _hash holds the running state across
            // the awaits until the reset.
            var buffer = new byte[ChunkSize];
            int bytesRead;
            do
            {
                // A read of zero bytes marks the end of the stream; a short read only hashes the
                // bytes it returned.
                bytesRead = await inputStream.ReadAsync(buffer, 0, ChunkSize);
                if (bytesRead > 0)
                {
                    // Start is always 0 here, so the loop in CalculateHash covers exactly
                    // bytesRead bytes.
                    _hash = CalculateHash(_table, _hash, buffer, 0, bytesRead);
                }
            } while (bytesRead > 0);

            var result = FinalizeHash(_hash);

            // The reset comes after finalising, so the same instance can hash another stream. It
            // is skipped if the read throws.
            ResetHash();

            return result;
        }

        /// <summary>
        /// Resets the CRC-32 hash.
        /// </summary>
        private void ResetHash()
        {
            _hash = _seed;
        }

        /// <summary>
        /// Computes the CRC-32 hash for the provided data set.
        /// </summary>
        /// <param name="table">CRC-32 lookup table.</param>
        /// <param name="seed">CRC-32 seed value.</param>
        /// <param name="buffer">Buffer containing data to be hashed.</param>
        /// <param name="start">First element in the buffer to be hashed</param>
        /// <param name="size">Last element in the buffer to be hashed</param>
        /// <returns>CRC-32 hash.</returns>
        private static uint CalculateHash(uint[] table, uint seed, IList<byte> buffer, int start, int size)
        {
            var result = seed;
            for (var i = start; i < size - start; i++)
            {
                // Reflected, LSB-first table step: the low byte of the register, XORed with the
                // data byte, picks the table entry.
                result = (result >> 8) ^ table[buffer[i] ^ ((int)result & 0xff)];
            }

            return result;
        }

        /// <summary>
        /// Computes the finalized CRC-32 hash.
        /// </summary>
        /// <param name="hash">Current CRC-32 hash value.</param>
        /// <returns>Finalized CRC-32 hash.</returns>
        private static byte[] FinalizeHash(uint hash)
        {
            // Inverting the register is the final XOR that pairs with the all-ones seed. The bytes
            // come out most significant first.
            return UInt32ToBigEndianBytes(~hash);
        }

        /// <summary>
        /// Converts and unsigned integer to a byte array in big-endian order.
        /// </summary>
        /// <param name="value">Unsigned integer to convert.</param>
        /// <returns>4-byte array representing the provided unsigned integer.</returns>
        private static byte[] UInt32ToBigEndianBytes(uint value)
        {
            var result = BitConverter.GetBytes(value);

            // GetBytes follows machine order, so the array is reversed on little-endian machines
            // to give big-endian on every platform.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(result);
            }

            return result;
        }

        /// <summary>
        /// Generates the lookup table for intermediate computations.
        /// </summary>
        /// <param name="polynomial">Polynomial to use in generating the table.</param>
        /// <returns>CRC-32 lookup table.</returns>
        /// <remarks>If the table is generated for the default polynomial,
        /// the table is cached and re-used in subsequent CRC calculations.</remarks>
        private static uint[] InitializeTable(uint polynomial)
        {
            // Only the default-polynomial table is cached; any other polynomial builds a new table
            // on each construction.
            if ((polynomial == DefaultPolynomial) && (_defaultTable != null))
            {
                return _defaultTable;
            }

            var table = new uint[256];
            for (var i = 0; i < 256; i++)
            {
                var entry = (uint)i;
                for (var j = 0; j < 8; j++)
                {
                    // Processes the bits LSB first, which matches the reflected polynomial form
                    // used by the default.
                    if ((entry & 1) == 1)
                    {
                        entry = (entry >> 1) ^ polynomial;
                    }
                    else
                    {
                        entry >>= 1;
                    }
                }

                table[i] = entry;
            }

            // The cache write is unsynchronised; if two threads race, each builds an identical
            // table and the last one written wins.
            if (polynomial == DefaultPolynomial)
            {
                _defaultTable = table;
            }
            return table;
        }
    }
}
