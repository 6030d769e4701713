/*
 * Computes a CRC32 over a byte array on a coroutine, processing at most 512 KB per frame, and then
 * passes the result to a callback.
 */
using System;
using System.Collections;
using DamienG.Security.Cryptography;

public class DlcVerifyAgent : MonoSingleton<DlcVerifyAgent>
{
    const int crcBatchLimit = 1024 * 1024 / 2;    // nuance would be the development of the game so you can control according to conditions

    public void AsyncCrc(uint polynomial, uint seed, byte[] bytes, Action<uint> crcCallabck)
    {
        StartCoroutine(_LazyCrc(polynomial, seed, bytes, crcCallabck));
    }

    IEnumerator _LazyCrc (uint polynomial, uint seed, byte[] bytes, Action<uint> crcCallabck)
    {
        // crc holds the value as returned by Compute, and ~crc is fed back on each slice; starting
        // from ~seed means the first slice is given seed itself.
        uint crc = ~seed;
        int begin = 0;
        int remained = bytes.Length;
        int batchSize = 0;

        uint[] table = Crc32.InitializeTable(polynomial);

        while (remained > 0)
        {
            batchSize = UnityEngine.Mathf.Min(crcBatchLimit, remained);

            crc = Crc32.Compute(table, ~crc, bytes, begin, batchSize);

            begin += batchSize;
            remained -= batchSize;

            // One slice per frame: 1,200,000 bytes are processed as 524,288 + 524,288 + 151,424
            // over three frames. An empty array skips the loop and yields ~seed without waiting.
            yield return null;
        }

        if (crcCallabck != null)
            crcCallabck(crc);
    }
}
