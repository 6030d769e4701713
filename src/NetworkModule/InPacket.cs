/*
 * Reads typed values in sequence from a received byte array; each Decode call advances Offset by
 * the bytes it consumed and uses BitConverter in the machine's byte order. After ProcessPacket
 * builds one from header plus body, unPack reads the 6-byte header and decrypts the body in place,
 * so later reads see plain data.
 */
using System;
using System.Text;

namespace NetworkModule
{
	public class InPacket
	{
		private byte[] m_Buff;
		public int Offset { get; set; }
		public int Length { get; private set; }
		public int BytesAvalable { get { return Length - Offset; } }

		public InPacket(byte[] data)
		{
			m_Buff = data;
			this.Offset = 0;
			Length = data.Length; // 버퍼의 크기를 그대로 Length에 대입한다
		}

		public void unPack(uint decKey)
		{
			// Reads past the type and takes the body length from the header; the decrypt then
			// covers exactly that many bytes after the header.
			Decode2();
			uint packetSize = Decode4();
			EncDec.Decrypt(ref m_Buff, (uint)Preparer.HEADERSIZE, m_Buff, (uint)Preparer.HEADERSIZE, packetSize, decKey);
		}

		public byte Decode1()
		{
			byte data = m_Buff[Offset];
			Offset += 1;
			return data;
		}

		public ushort Decode2()
		{
			ushort data = BitConverter.ToUInt16(m_Buff, Offset);
			Offset += 2;
			return data;
		}

		public uint Decode4()
		{
			uint data = BitConverter.ToUInt32(m_Buff, Offset);
			Offset += 4;
			return data;
		}

		public ulong Decode8()
		{
			ulong data = BitConverter.ToUInt64(m_Buff, Offset);
			Offset += 8;
			return data;
		}


		public bool DecodeBoolean()
		{
			byte data = m_Buff[Offset];
			Offset += 1;

			return Convert.ToBoolean(data); 
		}

		public string DecodeStr()
		{
			// The prefix counts UTF-16 characters, so a value of 3 consumes 6 more bytes.
			int length = Decode2();
			length = length * 2; // unicode로 한글자가 2바이트

			String str = Encoding.Unicode.GetString(m_Buff, Offset, length);
			Offset += length;

			return str;
		}

		public float DecodeFloat()
		{
			// System.BitConverter -> http://msdn.microsoft.com/ko-kr/library/bb384044.aspx
			float fVal = System.BitConverter.ToSingle(m_Buff, Offset);

			Offset += 4;

			return fVal;
		}

		public DateTime DecodeDateTime(bool fChangeLocalTime = true)
		{
			int nYear = Decode2();
			int nMonth = Decode2();

			// dotnet 의 dayofweak 은 일요일(0) ~ 토요일(6), 서버에선 월요일(0) ~ 일요일(6) 이다.
			// 요일 정보로 사용하지 않아 일단은 무시
			int nDayOfWeak = Decode2();

			int nDay = Decode2();
			int nHour = Decode2();
			int nMinute = Decode2();
			int nSecond = Decode2();
			int fMiliSecond = Decode2();

			// All eight 2-byte fields, 16 bytes in total, are consumed before construction, so an
			// invalid date still leaves Offset past the whole value.
			try
			{
				DateTime dtTime = new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond, fMiliSecond);
				
				// 2000 <= dataTime Year <= 3000년 까지 Parse 허용
				if (fChangeLocalTime && Util.IsInside(nYear, 2000, 3000))
				{
					// Shifts by the server offset in minutes before converting to local time.
					dtTime = dtTime.AddMinutes(ServerTimer.UniqueInstance.iTimeOffset);
					dtTime = System.TimeZone.CurrentTimeZone.ToLocalTime(dtTime);
				}

				return dtTime;
			}
			catch (Exception e)
			{
				if (nYear == 0)
				{
					// nYear 이 0일 경우는 NULL (Not Initialized)로 처리
					return DateTime.MinValue;
				}

				F1Logger.Logger.LogError(string.Format("[InPacket::DecodeDateTime] error[{0}]. nYear[{1}] nMonth[{2}] nDay[{3}] nHour[{4}] nMinute[{5}] nSecond[{6}], nDayOfWeak[{7}]"
													   , e, nYear, nMonth, nDay, nHour, nMinute, nSecond, nDayOfWeak));
				// Other invalid values are logged and replaced by the current local time.
				return DateTime.Now;
			}
		}
	}

}
