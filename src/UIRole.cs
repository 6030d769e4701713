/*
 * Shows a Position as a background sprite and a name label, taken from the children
 * "Label_PositionName" and "Sprite_PositionBackground". Init looks them up once. Set calls Init
 * again so it also works if it runs before Awake.
 */
using UnityEngine;
 
public class UIRole : MonoBehaviour
{
    public enum E_TYPE
    {
        POSITION = 0,
        PREFER_POSITION = 1,
        MATCH_POSITION = 2,
    };

    private UILabel LabelRolePositionName = null;
    private UISprite SpriteRolePositionBack = null;

    public E_TYPE type;

    void Awake()
    {
        Init();
    }

    void Init()
    {
        // The lookup runs only until the label is found; a missing child makes it throw.
        if (LabelRolePositionName == null)
        {
            LabelRolePositionName = transform.Find("Label_PositionName").GetComponent<UILabel>();
            SpriteRolePositionBack = transform.Find("Sprite_PositionBackground").GetComponent<UISprite>();
        }
    }

    public void Set(Position pos)
    {
        Init();
        _SetIfMobile(pos);
    }
	public void _SetIfMobile(Position _pos)
    {
		SpriteRolePositionBack.spriteName = SpriteNameMap.PieceBox(_pos);
	
		LabelRolePositionName.text = PlayerFieldPosition.PositionName(_pos);
	}
    public void SetRoleTooltip(Position pos)
    {
        if (LabelRolePositionName != null)
        {
            // DontRequireReceiver makes both messages do nothing when no tooltip component is on
            // the label.
            LabelRolePositionName.SendMessage("SetTooltipData", (byte)pos, SendMessageOptions.DontRequireReceiver);
            LabelRolePositionName.SendMessage("SetCorrectionPos", "MainRolePosition", SendMessageOptions.DontRequireReceiver);
        }
    }
}
