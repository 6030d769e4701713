/*
 * Base slot whose virtual playerInfo ignores assignments and returns null.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class TradeRecycle_PlayerSlotBase : MonoBehaviour
{
	public virtual PlayerInfo playerInfo { set {} get { return null; } }
}
