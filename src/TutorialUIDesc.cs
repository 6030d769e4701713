/*
 * Fills one tutorial description row with its text, raises the dot's depth, and returns the
 * label's measured size.
 */
using UnityEngine;

public class TutorialUIDesc : MonoBehaviour
{

    [SerializeField]
    UILabel labelDesc;

    [SerializeField]
    UISprite spriteDot;

    public Vector2 SetData(string _sDesc, int _nMaxWidth)
    {
        spriteDot.depth = 10;

        labelDesc.text = _sDesc;

        return Util.GetNGUIWidgetSize(labelDesc.gameObject);
    }

}
