/*
 * A cash shop item that changes only the logged text; it inherits all buying behaviour.
 */
using UnityEngine;
using NetworkModule;

public class ItemInfoCash : ItemInfo
{
	public ItemInfoCash()
	{
	}

    public override string ToString()
    {
        return string.Format("[ItemInfoCash::ToString] nItemId[{0}] eItemCode[{1}]", nItemId, eItemCode);
    }
}
