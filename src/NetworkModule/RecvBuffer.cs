/*
 * Holds received bytes in a fixed-capacity array and hands them out in order: Add appends after
 * the unread data, ReadBytes copies from Position and advances it, and BytesAvalable is the unread
 * count.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using System.Runtime;
using System.Security.Cryptography;
namespace NetworkModule
{
	//----------------------------------------------------------------------------------------
	class RecvBuffer
	{
		byte[] m_Buff;

		public RecvBuffer(int capacity)
		{
			m_Buff = new byte[capacity];
			Position = 0;
			Length = 0;
		}

		public int Position { get; set; }
		public int Length { get; set; }
		public int BytesAvalable
		{
			get { return Length - Position; }
		}

		public void Clear()
		{
			Position = 0;
			Length = 0;
		}

		public void Add(byte[] bytes, int length)
		{
			// Rewinds to the start once everything has been read; otherwise moves the unread bytes
			// to the start so they are never overwritten.
			if (Position == Length)
			{
				Clear();
			}
			else if (Position > 0)
			{
				// For example, with Position 3 and Length 10, the 7 unread bytes move to index 0,
				// and Length becomes 7.
				Array.Copy(m_Buff, Position, m_Buff, 0, Length - Position);
				Length -= Position;
				Position = 0;
			}
			Array.Copy(bytes, 0, m_Buff, Length, length);
			Length += length;
		}

		public byte[] GetBuffer()
		{
			return m_Buff;
		}

		/// <summary>
		/// With Position 2 and Length 10, reading 4 bytes fills the first 4 slots of bytes and
		/// leaves Position 6 and BytesAvalable 4.
		/// </summary>
		public void ReadBytes(ref byte[] bytes, int size)
		{
			Array.Copy(m_Buff, Position, bytes, 0, size);
			Position += size;
		}


	}
	//----------------------------------------------------------------------------------------

}
