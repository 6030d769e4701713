/*
 * Shows a player's preferred foot as a sprite plus a localized label. Both are hidden for any foot
 * value other than LEFT, RIGHT or EITHER.
 */
using UnityEngine;

public class MoFormationDefaultPlayerFoot : LocalStringTableAdapter
{
    [SerializeField]
    UISprite                footS;
    [SerializeField]
    UILabel                 footLabel;

    public bool valueVisible
    {
        set
        {
            footS.gameObject.SetActive( value );
            footLabel.gameObject.SetActive( value );
        }
    }

    /// <summary>
    /// LocalString indexes the adapter's string table: 0 for left, 1 for right and 2 for either.
    /// </summary>
    public void Set(Foot type)
    {
        valueVisible = true;
        if (type == Foot.LEFT)
        {
            footS.spriteName = "foot_left";
            footLabel.text = LocalString(0);
        }
        else if (type == Foot.RIGHT)
        {
            footS.spriteName = "foot_right";
            footLabel.text = LocalString(1);
        }
        else if (type == Foot.EITHER)
        {
            footS.spriteName = "i_foot1";
            footLabel.text = LocalString(2);
        }
        else
        {
            valueVisible = false;
        }
    }
}
