/*
 * A combo row variant that adds a flag sprite to the left of the name, using the same offsets as
 * ComboBoxFlag's header. InitComboItem recomputes those offsets from the parent's width and
 * depends on Awake having already found both the label and the flag sprite.
 */
using UnityEngine;

public class ComboItemFlag : ComboItem 
{
	private		UISprite		spriteFlag;
	protected override void Awake()
	{			
		F1Logger.Logger.Log("[ComboItemFlag::Awake] start.");
		base.Awake();
		spriteFlag	= transform.FindChild("Sprite_flag").GetComponent<UISprite>();
	}
		
	public override void InitComboItem(ComboBox _parent, string[] aBgName, int nIndex)
	{
		F1Logger.Logger.Log("[ComboItemFlag::InitComboItem] start.");
		base.InitComboItem(_parent, aBgName, nIndex);
		
		spriteFlag.transform.localPosition = new Vector3(_parent.nWidth / -2f + 16, 0, -1);
		labelName.transform.localPosition	= new Vector3(_parent.nWidth / -2f + 16 + 16, 0, -1);
	}
		
	public void SetComboItemFlagData(int _nValue, string _sName, int _nCountry)
	{
		SetComboItemData(_nValue, _sName);
		// The sprite name is the country number written as text, matching the header's convention.
		spriteFlag.spriteName = _nCountry.ToString();
	}
}
