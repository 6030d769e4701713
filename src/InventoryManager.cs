/*
 * Keeps the player's item counts keyed by item code. The map is rebuilt from a full list packet,
 * then adjusted by single-count updates and item-use results. Items are created only through a
 * switch on the code, so codes outside the five handled kinds are never stored. A use-result
 * packet either shows an error box and reports failure to that code's callbacks, or lets the item
 * decode its new count and reports success. Callbacks are multicast delegates kept per code.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkModule;

public class InventoryManager
{
	//<itemCode, InventoryItem>
	Dictionary<ItemCode.E_CODE, InventoryItem> m_mInventoryItem = new Dictionary<ItemCode.E_CODE, InventoryItem>();

	//<itemCode, function>
	Dictionary<ItemCode.E_CODE, System.Action<bool>> m_mInventoryUseDelegates = new Dictionary<ItemCode.E_CODE, System.Action<bool>>();
	
	public InventoryManager ()
	{
	}

	/// <summary>
	/// Clears every item first, then reads a count followed by that many code/count pairs. A code
	/// repeated within one packet reaches Dictionary.Add twice, which throws ArgumentException.
	/// </summary>
	public void Decodefrom( InPacket iPacket )
	{
		m_mInventoryItem.Clear();
		
		int nCount = (int)iPacket.Decode4();
		F1Logger.Logger.Log( string.Format("[InventoryManager::Decodefrom] nCount[{0}]", nCount ) );
		for( int i=0; i<nCount; ++i )
		{
			ItemCode.E_CODE eCode = (ItemCode.E_CODE)(int)iPacket.Decode4();
			int nItemCount = (int)iPacket.Decode4();
			CreateInventoryItem(eCode, nItemCount);
		}
	}
	
	void CreateInventoryItem(ItemCode.E_CODE _eCode, int _nCount)
	{
		InventoryItem item = null;
		
		switch(_eCode)
		{
		case ItemCode.E_CODE.PLAYER_SLOT:
			item = new InventoryItemPlayerSlot(_nCount);
			break;
		case ItemCode.E_CODE.TREATMENT_PACK:
			item = new InventoryItemTreatment(_nCount);
			break;
		case ItemCode.E_CODE.HEALTH_PACK:
			item = new InventoryItemHealthPack(_nCount);
			break;
		case ItemCode.E_CODE.CONDITION_DRINK:
			item = new InventoryItemConditionDrink(_nCount);
			break;
        case ItemCode.E_CODE.FRIENDLY_MATCH_TICKET:
            item = new InventoryItemFriendlyMatchTicket(_nCount);
            break;
		// Codes without a case leave item null, so nothing is stored for them.
		default:
			break;
		}
		
		if (item != null)
		{
			m_mInventoryItem.Add(_eCode, item);
		}
	}

	public void SetInventoryItemCount( ItemCode.E_CODE _eCode, int _nCount )
	{
		// Updates an existing item in place. Otherwise it creates one, which again only succeeds
		// for the handled codes.
		if (m_mInventoryItem.ContainsKey(_eCode))
		{
			m_mInventoryItem[_eCode].SetCount(_nCount);
		}
		else
		{
			CreateInventoryItem(_eCode, _nCount);
		}
	}
	
	// _eCode에 해당하는 아이템의 소유갯수를 얻는다.
	public int GetItemCount( ItemCode.E_CODE _eCode )
	{
		// 소유하지 않은 아이템일 경우 0을 반환
		if (m_mInventoryItem.ContainsKey(_eCode))
			return m_mInventoryItem[_eCode].GetCount();
		else
			return 0;
	}
	
	public InventoryItem GetInventoryItem(ItemCode.E_CODE _eCode)
	{
		// A handled code that is not held yet gets a zero-count item, so the lookup below finds
		// it.
		if (!m_mInventoryItem.ContainsKey(_eCode))
		{
			CreateInventoryItem(_eCode, 0);
		}
		
		return m_mInventoryItem[_eCode];
	}
	
	public void OnUseItem( InPacket iPacket )
	{
		ItemCode.E_CODE eCode = (ItemCode.E_CODE)(int)iPacket.Decode4();
		ErrorCode.E_TYPE eResult = (ErrorCode.E_TYPE)(int)iPacket.Decode4();
		// INVENTORY_ERROR_CODE_BEGIN is the success value here. Any other result is shown to the
		// user and reported as failure without changing the count.
		if (eResult != ErrorCode.E_TYPE.INVENTORY_ERROR_CODE_BEGIN)
		{
			Util.AddMessageBox( eResult );
			_CallUseDelegate(eCode, false);
			return;
		}
		
		InventoryItem inventoryItem = Singleton<UserManager>.UniqueInstance.inventoryManager.GetInventoryItem( eCode );
		// The item's own decode reads the rest of the packet, which lets subclasses report the
		// change in count.
		inventoryItem.DecodeUseResultPacket( iPacket );
		_CallUseDelegate(eCode, true);
	}
	
	// 아이템 사용 시에 Callback 등록
	public void AddUseDelegate(ItemCode.E_CODE _eCode, System.Action<bool> _onAction)
	{
		if (m_mInventoryUseDelegates.ContainsKey(_eCode))
		{
			m_mInventoryUseDelegates[_eCode] += _onAction;
		}
		else
		{
			m_mInventoryUseDelegates[_eCode] = _onAction;
		}
	}
	
	// 아이템 사용 시에 Callback 등록 취소
	public void DeleteUseDelegate(ItemCode.E_CODE _eCode, System.Action<bool> _onAction)
	{
		// The code must already have an entry, or the indexer read throws KeyNotFoundException.
		// Removing the last handler stores null, which the call below skips.
		m_mInventoryUseDelegates[_eCode] -= _onAction;
	}
	
	// Callback 함수를 실행한다.
	void _CallUseDelegate( ItemCode.E_CODE _eCode, bool isSuccess )
	{
		System.Action<bool> onUse;
		if (m_mInventoryUseDelegates.TryGetValue(_eCode, out onUse) && onUse != null)
		{
			onUse(isSuccess);
		}
	}
}
