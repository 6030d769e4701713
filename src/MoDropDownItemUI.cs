/*
 * Fills one drop-down row with a label and, optionally, a flag texture sized 62 by 42 and built by
 * MoFlagUi, repositioning the horizontal layout after each change.
 */
using UnityEngine;
using ArabicSupport;

public class MoDropDownItemUI : MonoBehaviour
{
    public HorizontalLayout layout;
    public UILabel labelText;
    public UITexture texture;

    public void Set(string sText)
    {
        labelText.text = sText;
        texture.gameObject.SetActive(false);
        layout.Reposition();
    }

    public void Set(string sText, int nFlagId)
    {
        labelText.text = sText;
        texture.transform.localScale = new Vector3(62.0f, 42.0f, 0);
        MoFlagUi.Build(texture, nFlagId);
        layout.Reposition();
    }
}
