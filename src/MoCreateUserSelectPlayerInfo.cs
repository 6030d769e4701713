/*
 * Fills the player detail card from a TFPlayer: photo, full name, preferred position, flag, nation
 * name, height, weight, preferred foot and age. SetData reads everything from caConstAttr, plus a
 * country lookup by nationality.
 */
using UnityEngine;

public class MoCreateUserSelectPlayerInfo : MonoBehaviour 
{
	[SerializeField]
	private UITexture texturePhoto;
	
	[SerializeField]
	private GameObject objectFrame;
	
	[SerializeField]
	private UILabel labelName;
	
	[SerializeField]
	private UIRole role;
	
	[SerializeField]
	private UITexture textureFlag;
	
	[SerializeField]
	private UILabel labelNation;
	
	[SerializeField]
	private UILabel labelHeight;
	
	[SerializeField]
	private UILabel labelWeight;
	
	[SerializeField]
	private UILabel labelFoot;
	
	[SerializeField]
	private UISprite spriteFoot;
	
	[SerializeField]
	private UILabel labelAge;

	public void SetData( TFPlayer _player )
	{
		texturePhoto.gameObject.SetActive( false );
		LargePlayerPhotoUi.Build(texturePhoto, _player.caConstAttr.nPlayerID);
		
		labelName.text = Util.GetPlayerFullName(_player.caConstAttr.nPlayerID);
		role.Set((Position)_player.caConstAttr.nPreferPosition1);
		MoFlagUi.Build(textureFlag, _player.caConstAttr.nNationality);
		
		// Nation name comes from the country record looked up by nationality ID.
		TFCountry _objCountry = TFPermanentData.UniqueInstance.GetCountry(_player.caConstAttr.nNationality);
		labelNation.text = _objCountry.sCountryName;
		
		// N0 prints a whole number with group separators, such as "180cm".
		labelHeight.text = string.Format("{0:N0}cm", _player.caConstAttr.nHeight);
		labelWeight.text = string.Format("{0:N0}kg", _player.caConstAttr.nWeight);
		// Sets the foot text to Either, Right or Left.
		if( _player.caConstAttr.nPreferredFoot == Foot.EITHER )
		{
			spriteFoot.spriteName = "foot";
			labelFoot.text = "Either";
		}
		else
		{
			spriteFoot.spriteName = "foot_left";
			
			if( _player.caConstAttr.nPreferredFoot == Foot.RIGHT )
			{
				spriteFoot.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
				labelFoot.text = "Right";
			}
			else
			{
				spriteFoot.transform.localRotation = Quaternion.identity;
				labelFoot.text = "Left";
			}
		}
		
		// Either foot uses "i_foot1". A right foot shows "i_foot" mirrored 180° around Y, and a
		// left foot shows it unrotated.
		spriteFoot.spriteName = _player.caConstAttr.nPreferredFoot == Foot.EITHER 
			? "i_foot1" : "i_foot";
		spriteFoot.transform.localRotation = _player.caConstAttr.nPreferredFoot == Foot.RIGHT 
			? Quaternion.Euler(0f, 180f, 0f) : Quaternion.Euler(0f, 0f, 0f);
		
		labelAge.text = _player.caConstAttr.Age.ToString();
	}
	
	private void SetFlagTexture( Texture _Tex )
	{	
		textureFlag.gameObject.SetActive( true );
		textureFlag.mainTexture = _Tex;
		textureFlag.MarkAsChanged();
	}
	
}
