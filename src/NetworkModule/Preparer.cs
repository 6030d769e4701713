/*
 * Holds framing sizes and two byte-array helpers. EnlargeBuffer doubles a buffer until uIdx plus
 * uSize fits; for example, length 128 with index 100 and size 60 grows to 256. EncodeBuffer then
 * copies bytes in at that index and returns the count.
 */
namespace NetworkModule
{
	public class Preparer
	{
		public static ushort INITIAL_BUFFSIZE = 128;
		public static byte HEADER_SIZE = 6; // 2 bytes 를 packetType, 4 bytes 를 Length 로 사용
		public static int HEADERSIZE			= 6;
		public static int SOCKET_BUFFSIZE		= 1460;
		public static int RECVDATA_MAXSIZE		= 1048576;


		public static void EnlargeBuffer (ref byte[] abBuff, uint uIdx, uint uSize)
		{
			uint uBuffSize = (uint)abBuff.Length;

			if (uIdx + uSize > uBuffSize)
			{
				do
				{
					uBuffSize *= 2;
				} while (uIdx + uSize > uBuffSize);

				byte[] abNewBuff = new byte[uBuffSize];
				abBuff.CopyTo(abNewBuff, 0);
				abBuff = abNewBuff;
			}
		}

		public static uint EncodeBuffer (ref byte[] pSrc, uint uSize, ref byte[] pDes, uint uIdx)
		{
			System.Buffer.BlockCopy(pSrc, 0, pDes, (int)uIdx, (int)uSize);

			return uSize;
		}
	}
}
