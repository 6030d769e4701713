/*
 * Routes input on a tour map marker. Outside city selection, hover goes to the matching
 * stage-select item and the check flag. Hover also passes nID to this object's country or city
 * tooltip, chosen by the current selection state. Click goes to the stage-select item, and press
 * stops the check flag's blink. onMyHover resends a hover as OnHover to every component on this
 * GameObject.
 */
using UnityEngine;

public class TourEventListener : MonoBehaviour
{
    #region Variable
    public int                  nID                 = 0;

    public TOURSTATE            tourState;

    public TourCheckFlag        checkFlag           = null;

    public TourCountryTooltip   countryTooltip      = null;

    public TourCityTooltip      cityTooltip         = null;

    public SelectParentConstructor selParentConstructor = null;
    #endregion

	#region MonoBehaviour

	void Start () 
    {
	}

	void Update ()
    {
	    
	}
	#endregion

	#region Function
	public void OnHover(bool isOver)
    {
        if (selParentConstructor != null && selParentConstructor.mapStageSelect.ContainsKey(nID) == true &&
            Singleton<UserManager>.UniqueInstance.PveInfo.State != StateStageSelect.STATE_CITYSELECT)
        {
            selParentConstructor.mapStageSelect[nID].onMyHover(isOver);
            checkFlag.onCheckSpriteChange(tourState, isOver);
        }

        if (Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_COUNTRYSELECT)
        {
            // The tooltip is fetched from this same GameObject on each hover and given this
            // marker's ID before its delayed Update reads it.
            countryTooltip = gameObject.GetComponent<TourCountryTooltip>();
            if (countryTooltip != null)
            {
                countryTooltip.nID = nID;
            }
        }

        if (Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_CITYSELECT)
        {
            cityTooltip = gameObject.GetComponent<TourCityTooltip>();
            if (cityTooltip != null)
            {
                cityTooltip.nID = nID;
            }
        }
    }

    void OnClick()
    {
        if (selParentConstructor == null)
        {
            return;
        }

        if (selParentConstructor.mapStageSelect.ContainsKey(nID) == true)
        { 
            selParentConstructor.mapStageSelect[nID].OnClick();
        }
    }

    void OnPress()
    {
        if (checkFlag)
        {
            checkFlag.goBlink.SetActive(false);
            checkFlag.fAlphaValue = 0.0f;
            // Besides hiding the blink, press resets the flag's scale to one.
            checkFlag.transform.localScale = Vector3.one;
        }
    }

    public void onMyHover(bool bOver)
    {
        gameObject.SendMessage("OnHover", bOver, SendMessageOptions.DontRequireReceiver);
    }
	#endregion
}
