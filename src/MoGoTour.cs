/*
 * Moves the player to the scene named "Tour" when clicked, and each frame shows a second
 * background only while that scene is loaded, sized from a base background. From any other scene a
 * click asks UtilObject to change to "Tour". Inside "Tour" a click first calls EnterTour on the
 * user's PvE info and then leaves through the same scene change. If an open player info popup
 * holds a player, that change is deferred until the popup is closed.
 */
using UnityEngine;

public class MoGoTour : MonoBehaviour
{
	/// ------------------------------------------------------------------------------------------------
	void OnClick()
	{
		if (Application.loadedLevelName != "Tour")
		{
			OnExitMatchSceneGotoTour();
		}
		else
		{
			// Inside the Tour scene EnterTour runs before CheckPlayerAttribute, so it happens
			// ahead of any scene change.
			Singleton<UserManager>.UniqueInstance.PveInfo.EnterTour();
			CheckPlayerAttribute();	
		}
	}

	void Update()
	{
		OnNowSceneCheck();
	}

	void OnNowSceneCheck()
	{
		// Both backgrounds are optional inspector references, and with either one unset the method
		// does nothing every frame.
		if (objectBaseBackground == null || objectNowBackground == null)
			return;

		bool isTourScene = Application.loadedLevelName == "Tour";

		if (isTourScene)
		{
			// Shrinks the base scale by 10 on x and y, then raises y to at least 92. For example,
			// a base of (100, 80, 1) gives (90, 70, 1) and then (90, 92, 1).
			Vector3 v = objectBaseBackground.transform.localScale + new Vector3(-10.0f, -10.0f);
			v.Set(v.x, Mathf.Max(92.0f, v.y), v.z);

			objectNowBackground.transform.localScale = v;
			objectNowBackground.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		}

		objectNowBackground.SetActive(isTourScene);
	}

	/// <summary>
	/// --------------------------------------------------------------------------------
	/// </summary>
	void OnExitMatchSceneGotoTour()
	{
        UtilObject.UniqueInstance.CheckChangeInformation("Tour");
	}

	/// <summary>
	/// --------------------------------------------------------------------------------
	/// </summary>
	void CheckPlayerAttribute()
	{
		MoPlayerInfoPopup popup = FindObjectOfType(typeof(MoPlayerInfoPopup)) as MoPlayerInfoPopup;

        if (popup != null && popup.message.playerInfo != null)
        {
            // When the popup shows a player, the scene change waits for the popup's close action
            // instead of running now.
            popup.actionClose = OnExitMatchSceneGotoTour;
            popup.CanBeClosed();
        }
        else
        {
            OnExitMatchSceneGotoTour();
        }
	}

	/// ------------------------------------------------------------------------------------------------
    [SerializeField] GameObject objectBaseBackground = null;
    [SerializeField] GameObject objectNowBackground = null;
}
