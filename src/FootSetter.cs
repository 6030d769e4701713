/*
 * Shows a player's preferred foot. Left uses the foot icon, right uses the same icon mirrored 180
 * degrees around Y, and either uses a second icon, each with its own label string id. Any other
 * value clears the label text and leaves the sprite as it was.
 */
using UnityEngine;

public class FootSetter : MonoBehaviour 
{	
	public		UILabel				labelFoot;
	public		UISprite				spriteFoot;
	

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public	void		SetFootData(Foot nType)
	{
		// Both references are required; if either is missing, the method only logs and changes
		// nothing.
		if ( spriteFoot == null || labelFoot == null )
		{
			F1Logger.Logger.LogWarning("FootSetter Label or Sprite is Null!");
			return;
		}
		
		if( nType == Foot.LEFT )
		{
			spriteFoot.spriteName = "i_foot";
			spriteFoot.transform.localRotation = Quaternion.Euler( 0,0,0 );
			
			labelFoot.stringId	= 92000300;
		}
		else if( nType == Foot.RIGHT )
		{
			spriteFoot.spriteName = "i_foot";
			spriteFoot.transform.localRotation = Quaternion.Euler(0, 180, 0);

			labelFoot.stringId	= 92000301;
		}
		else if( nType == Foot.EITHER )
		{
			spriteFoot.spriteName = "i_foot1";
			spriteFoot.transform.localRotation = Quaternion.Euler(0, 0, 0);

			labelFoot.stringId	= 92000302;
		}
		else
		{
			// This path returns early, so MakePixelPerfect is skipped.
			labelFoot.text = string.Empty;
			F1Logger.Logger.LogWarning("FootSetter data is Wrong!");
			return;		
		}
		spriteFoot.MakePixelPerfect();
	}

	public  void    SetTooltipFoot()
	{
        // Sends whatever text the label holds at the moment of the call.
        labelFoot.SendMessage("SetTooltipData", labelFoot.text, SendMessageOptions.DontRequireReceiver);
	}
}
