// Stand-in of DamienG's Crc32 (the game's variant with public table helpers): reflected, table-driven CRC-32.
namespace DamienG.Security.Cryptography
{
	/// <summary>
	/// Compute takes the running register as seed (0xFFFFFFFF to start) and returns it inverted, so a
	/// caller that continues over more data passes the inverse of the last result back in.
	/// </summary>
	public static class Crc32
	{
		public static uint[] InitializeTable(uint polynomial)
		{
			var table = new uint[256];
			for (uint i = 0; i < 256; i++)
			{
				uint entry = i;
				for (int bit = 0; bit < 8; bit++)
					entry = (entry & 1) != 0 ? (entry >> 1) ^ polynomial : entry >> 1;
				table[i] = entry;
			}
			return table;
		}

		public static uint Compute(uint[] table, uint seed, byte[] buffer)
		{
			return Compute(table, seed, buffer, 0, buffer.Length);
		}

		public static uint Compute(uint[] table, uint seed, byte[] buffer, int start, int size)
		{
			uint crc = seed;
			int end = start + size;
			for (int i = start; i < end; i++)
				crc = (crc >> 8) ^ table[(crc ^ buffer[i]) & 0xFF];
			return ~crc;
		}

		public static uint Compute(uint polynomial, uint seed, byte[] buffer)
		{
			return Compute(InitializeTable(polynomial), seed, buffer);
		}
	}
}
