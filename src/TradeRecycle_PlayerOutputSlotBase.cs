/*
 * No-op virtual hooks for an output slot, which shows either empty or a position with a quality
 * range.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class TradeRecycle_PlayerOutputSlotBase : MonoBehaviour
{
	public virtual void SetEmpty() {}
	public virtual void SetPlayerInfo(Position positon, int fromQuality, int toQuality) {}
}
