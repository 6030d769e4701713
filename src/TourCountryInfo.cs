/*
 * Holds a country map sprite reference; Start and Update do nothing.
 */
using UnityEngine;

public class TourCountryInfo : MonoBehaviour
{
    #region Variable
    public UISprite spriteMap = null;
    #endregion

    #region MonoBehaviour
	void Start ()
    {
	}

	void Update ()
    {
	}
    #endregion
}
