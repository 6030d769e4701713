/*
 * Defines the point item, which only overrides ToString and keeps all base purchase behavior.
 */
using UnityEngine;

public class ItemInfoPoint : ItemInfo
{
    public ItemInfoPoint() : base() { }
    public override string ToString()
    { return string.Format("[ItemInfoPoint::ToString] nItemId[{0}] eItemCode[{1}]", nItemId, eItemCode); }
}
