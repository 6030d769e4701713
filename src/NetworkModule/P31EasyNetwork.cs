/*
 * Declares callback signatures: one takes a received InPacket, the other takes nothing.
 */
namespace NetworkModule
{
	public delegate void OnPacket(InPacket iPacket);
	public delegate void Received();
}
