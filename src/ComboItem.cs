/*
 * One row of a combo box list. It stores a value and a display name, sizes its background and
 * collider to the parent's width, moves the parent's shared hover highlight onto its own row, and
 * reports clicks back to the parent.
 */
using UnityEngine;

public class ComboItem : MonoBehaviour
{
	public 		const	float height		= 20;
	protected				UILabel	labelName;
	private		UISprite		spriteBg;
		
	private		ComboBox		comboBoxParent;
	
	[HideInInspector]
	public int					nValue;
	
	[HideInInspector]
	public string				sName;

	protected virtual void Awake()
	{
		labelName = gameObject.GetComponentInChildren<UILabel>();
		spriteBg	=	transform.FindChild("Sprite_bg").GetComponent<UISprite>();
	}
		
	public virtual void InitComboItem(ComboBox _parent, string[] aBgName, int nIndex)
	{
		comboBoxParent = _parent;
		
		// Background names cycle through the array by index. With two names, rows 0, 1 and 2 use
		// names 0, 1 and 0.
		spriteBg.spriteName =	aBgName[nIndex % aBgName.Length];
		gameObject.GetComponent<BoxCollider>().size = new Vector3(_parent.nWidth, height, 1);
		spriteBg.transform.localScale = new Vector3(_parent.nWidth, height + 0.1f, 1);
	}
		
	public void SetComboItemData(int _nValue, string _sName)
	{
		nValue					= _nValue;
		sName					= _sName;
		labelName.text			= _sName;
	}

	private	void	OnHover(bool isOver)
	{
		// A row that has not been through InitComboItem has no parent, so it ignores hover and
		// click.
		if( comboBoxParent != null )
		{
			comboBoxParent.objectHover.SetActive(isOver);
			if( isOver )
			{
				// Only y is changed, so the highlight keeps its x and lines up with this row.
				comboBoxParent.objectHover.transform.localPosition = new Vector3(comboBoxParent.objectHover.transform.localPosition.x, transform.localPosition.y, 0);		
			}
		}
	}
	
	public void OnClick()
	{
		if( comboBoxParent != null )
		{
			// The label's current text is sent, not sName.
			comboBoxParent.OnSelectionChange(nValue, labelName.text);
		}
	}
}
