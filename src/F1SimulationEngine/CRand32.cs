using System;

namespace F1SimulationEngine
{
	/// <summary>
	/// A three-part shift-and-xor generator. The same three seeds always produce the same sequence.
	/// </summary>
	class CRand32
	{
		// Seed
		private uint m_s1;
		private uint m_s2;
		private uint m_s3;

		// 생성시 사칙형 4섹터 시간 초기화
		public CRand32()
		{
			// Only the low 32 bits of the tick count are used.
			uint uSeed = (uint)DateTime.Now.Ticks;

			uint s1 = CrtRand(uSeed);
			uint s2 = CrtRand1(s1);
			uint s3 = CrtRand2(s2);

			Seed(s1, s2, s3);
		}

		public CRand32(uint uSeed)
		{
			uint s1 = CrtRand(uSeed);
			uint s2 = CrtRand1(s1);
			uint s3 = CrtRand2(s2);

			Seed(s1, s2, s3);
		}

		// 사칙형 시드 초기화
		public CRand32(uint s1, uint s2, uint s3)
		{
			Seed(s1, s2, s3);
		}

		// 사칙형 시드 초기화
		public void Seed(uint s1, uint s2, uint s3)
		{
			// Forcing one bit on in each part keeps every state nonzero, so a seed of 0 still
			// produces output.
			m_s1 = s1 | 0x00100000;
			m_s2 = s2 | 0x00001000;
			m_s3 = s3 | 0x00000010;
		}

		// 사칙형 시드 확인
		public void GetSeed(out uint ps1, out uint ps2, out uint ps3)
		{
			ps1 = m_s1;
			ps2 = m_s2;
			ps3 = m_s3;
		}

		// 사칙형 시드 초기화
		public void SetSeed(uint s1, uint s2, uint s3)
		{
			m_s1 = s1;
			m_s2 = s2;
			m_s3 = s3;
		}

		// Base Random Engine
		// 사칙형 3개로 시드값을 조정하여, 2^47보다 주기가 큰 난수 생성
		public uint Random()
		{
			// All three parts advance on every call, and the result is their xor.
			return (((m_s1 = (((m_s1) & 0xFFFFFFFE) << 12) ^ ((((m_s1) << 13) ^ (m_s1)) >> 19))) ^
					(((m_s2 = (((m_s2) & 0xFFFFFFF8) << 4) ^ ((((m_s2) << 2) ^ (m_s2)) >> 25))) ^
					 ((m_s3 = (((m_s3) & 0xFFFFFFF0) << 17) ^ ((((m_s3) << 3) ^ (m_s3)) >> 11)))));
		}

		/// <summary>
		/// Inclusive on both ends. Random()/2^32 lies in [0,1). For example, Range(1,6) with
		/// Random()=0x80000000 gives 0.5*6+1, which is 4.
		/// </summary>
		public int Range(int nMin, int nMax)
		{
			return ((int)(Random() / 4294967296.0 * (nMax - nMin + 1) + nMin));
		}

		// Seed값 조정을 위한 성능 보장 Random Engine
		private static uint CrtRand(uint uSeed)
		{
			uint uRet = uSeed;
			uSeed = (uSeed * 214013 + 2531011);
			return uRet;
		}

		// Seed값 조정을 위한 성능 보장 Random Engine
		private static uint CrtRand1(uint uSeed)
		{
			uint uRet = uSeed;
			uSeed = ((uSeed * 214013 + 2531011) >> 16) & 0x7ffff;
			return uRet;
		}

		// Seed값 조정을 위한 성능 보장 Random Engine
		private static uint CrtRand2(uint uSeed)
		{
			uint uRet = uSeed;
			uint nResult = 0;

			uRet *= 1103515245;
			uRet += 12345;
			nResult = (uRet / 65536) % 2048;

			uRet *= 1103515245;
			uRet += 12345;
			nResult <<= 10;
			nResult ^= ((uRet / 65536) % 2048);

			uSeed = uRet;
			return nResult;
		}
	}
}
