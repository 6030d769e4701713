/*
 * Byte-wise cipher for packet bodies: each byte has its adjacent bit pairs swapped and is XORed
 * with the low byte of a key that CrtRand advances per byte. Decrypt undoes the two steps in
 * reverse order.
 */
namespace NetworkModule
{
	public class EncDec
	{
		public static uint Encrypt(ref byte[] abDes, uint uDesIdx, byte[] abSrc, uint uSrcIdx, uint uLen, uint uEncKey)
		{
			for (uint ii = 0; ii < uLen; ++ii)
			{		   
				abDes[ii + uDesIdx] = (byte)((abSrc[ii + uSrcIdx] & 0xaa) >> 1 | (abSrc[ii + uSrcIdx] & 0x55) << 1);
				abDes[ii + uDesIdx] ^= (byte)CrtRand(ref uEncKey);
			}

			return uEncKey;
		}

		public static uint Decrypt(ref byte[] abDes , uint uDesIdx , byte[] abSrc , uint uSrcIdx , uint uLen , uint uDecKey)
		{
			for (uint ii = 0; ii < uLen; ++ii)
			{
				abDes[ii + uDesIdx] = (byte)(abSrc[ii + uSrcIdx] ^ CrtRand(ref uDecKey));
				abDes[ii + uDesIdx] = (byte)((abDes[ii + uDesIdx] & 0xaa) >> 1 | (abDes[ii + uDesIdx] & 0x55) << 1);
			}

			return uDecKey;
		}

		public static uint CrtRand(ref uint uSeed)
		{
			uint uRes  = uSeed;
			uSeed = uSeed * 0x343fd+ 0x269ec3;

			return uRes;
		}
	}
}
