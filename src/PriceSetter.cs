/*
 * Shows a price as a grouped number with a currency icon, and hides the whole object when the
 * price is zero.
 */
using UnityEngine;

public class PriceSetter : MonoBehaviour {
	[SerializeField] private HorizontalLayout layout;
	[SerializeField] private UISprite spriteImg;
	[SerializeField] private UILabel labelValue;
	
	void Start () {	
	}
	
	void Update () {
	}
	
	public void Set( int _nValue, Constant.EPaymentType _type)
	{
		if( _nValue == 0){		// 0원이면 표시 해 주지 말자..
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		// N0 adds group separators and no decimals, so 12500 becomes 12,500 under an en-US
		// culture.
		labelValue.text = _nValue.ToString("N0");
		SetImage( _type);
		layout.Reposition ();
	}
	
	void SetImage( Constant.EPaymentType _type)
	{
		// A payment type other than Point, Cash or FP leaves the sprite name null.
		string tex = null;
		
		if( _type == Constant.EPaymentType.Point ){
			tex = "i_p";
		}
		else if( _type == Constant.EPaymentType.Cash ){
			tex = "i_c";
		}
		else if( _type == Constant.EPaymentType.FP ){
			tex = "i_fp";
		}
		
		spriteImg.spriteName = tex;
		spriteImg.MakePixelPerfect();
	}
}
