/*
 * Disables or hides this button while the next PvP league match is playing, polling the league
 * state each physics step. The type field picks the mode: BUTTON_ENABLE toggles isEnabled and
 * restores the label colour saved in Awake, while OBJECT_ACTIVE switches the widgets and colliders
 * below the button on or off. It does nothing when there is no next match or when that match's
 * league type is PVE or above. Both modes change state only on a transition, so a steady state
 * costs nothing.
 */
using UnityEngine;

public class DisableGamePlaying : MonoBehaviour
{
    public enum E_TYPE
    {
        BUTTON_ENABLE,
        OBJECT_ACTIVE,
    }

    public E_TYPE type;

    private UIButton button = null;
    private UIImageButton imageButton = null;
    /// <summary>
    /// Captured in Awake so the label colour can be put back when the button is re-enabled.
    /// </summary>
    private Color originalFontColor;
    /// <summary>
    /// True while SetShown has hidden the object.
    /// </summary>
    private bool bHidden = false;

    /// <summary>
    /// Public flag that is true while this component holds the button disabled during a match.
    /// </summary>
    public bool bDisableActive = false;
    // Use this for initialization
	void Awake ()
    {
        UILabel fontLabel = null;
        button = gameObject.GetComponent<UIButton>();
	    if(button != null)
        {
            fontLabel = button.GetComponentInChildren<UILabel>();
        }

        imageButton = gameObject.GetComponent<UIImageButton>();
        if (imageButton != null)
        {
            // When both button kinds exist, the image button's label wins, since this assignment
            // runs last.
            fontLabel = imageButton.GetComponentInChildren<UILabel>();
        }

        if (fontLabel != null)
        {
            originalFontColor = fontLabel.color;
        }        
	}
	
	void FixedUpdate ()
    {
        SingleLeague singleLeague = Singleton<UserManager>.UniqueInstance.PvpInfo.GetNextMatch();
        if (singleLeague == null || singleLeague.nLeagueType >= Constant.LEAGUE_TYPE.LEAGUE_TYPE_PVE) return;

        if (type == E_TYPE.BUTTON_ENABLE)
        {
            UpdateButtonEnable(singleLeague);
        }
        else if(type == E_TYPE.OBJECT_ACTIVE)
        {
            UpdateObjectActive(singleLeague);
        }
	}

    void UpdateButtonEnable(SingleLeague _league)
    {
        if (button != null)
        {
            // Each branch fires only when the current enabled state disagrees with the match
            // state, so state changes and colour resets happen once per transition.
            if (_league.IsPlaying() == true && button.isEnabled == true)
            {
                button.isEnabled = false;
                bDisableActive = true;
            }
            else if (_league.IsPlaying() == false && button.isEnabled == false)
            {
                button.isEnabled = true;
                Util.SetLabelFontColor(button.gameObject, originalFontColor);
                bDisableActive = false;
            }
        }
        else if (imageButton != null)
        {
            if (_league.IsPlaying() == true && imageButton.isEnabled == true)
            {
                imageButton.isEnabled = false;
                imageButton.UpdateImage();
                bDisableActive = true;
            }
            else if (_league.IsPlaying() == false && imageButton.isEnabled == false && imageButton.gameObject.activeSelf == true) 
            {
                imageButton.isEnabled = true;
                imageButton.UpdateImage();
                Util.SetLabelFontColor(imageButton.gameObject, originalFontColor);
                bDisableActive = false;
            }
        }
    }

    void UpdateObjectActive(SingleLeague _league)
    {
        if (button != null)
        {
            // Toggles only when the playing state differs from the hidden state, which keeps the
            // object's widgets and colliders enabled exactly while no match is playing.
            if (_league.IsPlaying() != bHidden)
            {
                SetShown(button.gameObject, bHidden);
            }
        }
        else if (imageButton != null)
        {
            if (_league.IsPlaying() != bHidden)
            {
                SetShown(imageButton.gameObject, bHidden);
                imageButton.UpdateImage();
            }
        }
    }

    private void SetShown(GameObject go, bool show)
    {
        // Passing true includes inactive children, so widgets under inactive objects are also
        // toggled.
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.enabled = show;
        foreach (Collider c in go.GetComponentsInChildren<Collider>(true)) c.enabled = show;
        // Recording the hidden state here is what the checks in UpdateObjectActive compare against
        // on the next step.
        bHidden = !show;
    }
}
