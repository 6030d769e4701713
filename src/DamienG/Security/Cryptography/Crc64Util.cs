/*
 * Builds a 64-bit checksum from two CRC-32 passes over the same buffer. Each pass uses its own
 * polynomial table, built once in the constructor.
 */
using System;
using System.Security.Cryptography;

namespace DamienG.Security.Cryptography {
    public sealed class Crc64Util{
        public const UInt64 DefaultSeed = 0xFFFFFFFFFFFFFFFF - 306674911;
        private static readonly UInt32[] DefaultPolynomial = new UInt32[2] {0xedb88320, 0xffffffff};
        public UInt32[][] table;
		
		public Crc64Util() {
			table = new UInt32[2][];
			table[0] = Crc32.InitializeTable(DefaultPolynomial[0]);
			table[1] = Crc32.InitializeTable(DefaultPolynomial[1]);
        }

		public UInt64 Compute(UInt64 seed, byte[] buffer) {
            // The low 32 bits of the seed start the first pass and the high 32 bits start the
            // second. The results fill the low and high halves of the value returned.
            UInt64 crc0 = Crc32.Compute(table[0], (uint)(seed<<32>>32), buffer );
            UInt64 crc1 = Crc32.Compute(table[1], (uint)(seed>>32), buffer );
            return   crc0 | crc1<<32;
        }
        public UInt64 Compute(byte[] buffer){return Compute(DefaultSeed, buffer);}          
     }
}
