/*
 * Builds an outgoing NetworkModule.OutPacket for a client message id through chainable Encode
 * calls. Each call forwards its value to the packet and returns this. The finished packet is
 * handed to the NetworkManager singleton. Run sends with Protocol.EINTERCLIENT.NUM_IC as the
 * response id, while RunAndAwait passes the response id the caller expects.
 */
using System;

public struct PacketSender
{
	public NetworkModule.OutPacket Packet;
	
	public PacketSender(Protocol.ECLIENTINTER e)
	{
		Packet = new NetworkModule.OutPacket(e);
	}
	
	public PacketSender Encode1(byte bByte)
	{
		Packet.Encode1(bByte);
		return this;
	}
	
	/// <summary>
	/// The At variants pass an explicit offset along with the value instead of only the value.
	/// </summary>
	public PacketSender EncodeAt1(byte bByte, UInt32 uOffset)
	{
		Packet.EncodeAt1(bByte, uOffset);
		return this;
	}
	
	public PacketSender Encode2(UInt16 uUInt16)
	{
		Packet.Encode2(uUInt16);
		return this;
	}
	
	public PacketSender Encode2(Int16 nInt16)
	{
		Packet.Encode2(nInt16);
		return this;
	}
	
	public PacketSender EncodeAt2(UInt16 uUInt16, UInt32 uOffset)
	{
		Packet.EncodeAt2(uUInt16, uOffset);
		return this;
	}
	
	public PacketSender EncodeAt2(Int16 nInt16, UInt32 uOffset)
	{
		Packet.EncodeAt2(nInt16, uOffset);
		return this;
	}
	
	public PacketSender Encode4(UInt32 uUInt32)
	{
		Packet.Encode4(uUInt32);
		return this;
	}
	
	public PacketSender EncodeFloat(float fFloat)
	{
		Packet.EncodeFloat(fFloat);
		return this;
	}
	
	public PacketSender Encode4(Int32 nInt32)
	{
		Packet.Encode4(nInt32);
		return this;
	}
	
	public PacketSender EncodeAt4(UInt32 uUInt32, UInt32 uOffset)
	{
		Packet.EncodeAt4(uUInt32, uOffset);
		return this;
	}
	
	public PacketSender EncodeAt4(Int32 nInt32, UInt32 uOffset)
	{
		Packet.EncodeAt4(nInt32, uOffset);
		return this;
	}
	
	public PacketSender Encode8(UInt64 uUInt64)
	{
		Packet.Encode8(uUInt64);
		return this;
	}
	
	public PacketSender Encode8(Int64 nInt64)
	{
		// The unchecked cast keeps the bit pattern, so -1 is sent as UInt64.MaxValue.
		Packet.Encode8((UInt64)nInt64);
		return this;
	}
	
	public PacketSender EncodeAt8(UInt64 uUInt64, UInt32 uOffset)
	{
		Packet.EncodeAt8(uUInt64, uOffset);
		return this;
	}
	
	public PacketSender EncodeAt8(Int64 nInt64, UInt32 uOffset)
	{
		Packet.EncodeAt8(nInt64, uOffset);
		return this;
	}
	
	public PacketSender EncodeStr(string sStr)
	{
		Packet.EncodeStr(sStr);
		return this;
	}
	
	/// <summary>
	/// Both the array, passed by ref, and the size are handed straight to the packet.
	/// </summary>
	public PacketSender EncodeBuffer(ref byte[] pSrc, uint uSize)
	{
		Packet.EncodeBuffer(ref pSrc, uSize);
		return this;
	}
	
	public void Run()
	{
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(Packet, Protocol.EINTERCLIENT.NUM_IC);
	}
	
	public void RunAndAwait(Protocol.EINTERCLIENT responseId)
	{
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(Packet, responseId);
	}
}
