/*
 * Extends the combo box so that its collapsed header shows a flag sprite beside the selected name.
 * AddItemFlag builds each row with its own country code. A later selection takes its flag from one
 * of two sources: a language-to-country lookup, or, when a ChangeNationalityPopup exists in the
 * scene, the stored country table.
 */
using UnityEngine;

public class ComboBoxFlag : ComboBox
{
	public UISprite	spriteFlag;

	protected override void Awake()
	{			
		F1Logger.Logger.Log("[ComboBoxFlag::Awake] start.");
		base.Awake();
			
		// The flag sits 16 units in from the header's left edge and the label 16 units further
		// right. For example, nWidth 200 puts the flag at x -84 and the label at x -68.
		spriteFlag.transform.localPosition = new Vector3(nWidth / -2f + 16, 0, -1);
		labelName.transform.localPosition	= new Vector3(nWidth / -2f + 16 + 16, 0, -1);
	}
			
	public override void OnSelectionChange(int _nValue, string _sName) 
	{
		base.OnSelectionChange(_nValue, _sName);
				
		// Whether this popup is present decides how _nValue is read: as a StringTable.eLanguage
		// value when it is absent, and as a country key when it is present.
		ChangeNationalityPopup popup = FindObjectOfType(typeof(ChangeNationalityPopup)) as ChangeNationalityPopup;
		if( popup == null )
		{
			spriteFlag.spriteName = Singleton<StringTable>.UniqueInstance.GetCountryId((StringTable.eLanguage)_nValue).ToString();
		}
		else
		{
			TFCountry country = Singleton<TFPermanentData>.UniqueInstance.GetCountry(_nValue);
			// If no country matches, the flag keeps whatever sprite it showed before.
			if( country != null )
			{
				spriteFlag.spriteName = country.nCountryID.ToString();
			}
		}
	}

	public void AddItemFlag(int _nValue, string _sName, int _nCountry, bool _fSelected = false)
	{
		F1Logger.Logger.Log(string.Format("[ComboBox::AddItem] _nValue[{0}] _sName[{1}] _nCountry[{2}] _fSelected[{3}]", _nValue, _sName, _nCountry, _fSelected ));
			
		GameObject newobj	= Instantiate(comboItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		newobj.transform.parent = grid.transform;
		newobj.transform.localPosition = Vector3.zero;
		newobj.transform.localScale = Vector3.one;			
		// The post-increment passes the current count as this row's index, which selects its
		// background, and then advances the count for the next row.
		newobj.GetComponent<ComboItemFlag>().InitComboItem(this, aSpriteComboItemBg, nItemCount++);
		newobj.GetComponent<ComboItemFlag>().SetComboItemFlagData(_nValue, _sName, _nCountry);

		// int.MinValue marks that nothing has been chosen yet, so the first added item becomes
		// current. Any later item added with _fSelected replaces it.
		if (nCurValue == int.MinValue || _fSelected == true) 
		{
			nCurValue = _nValue;
			Util.ShortenLabelText(labelName, _sName, "...");
				
			spriteFlag.spriteName = _nCountry.ToString();
		}			
		
		PostAddItem();
	}
}
