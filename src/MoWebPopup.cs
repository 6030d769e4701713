using UnityEngine;
using System;

/// <summary>
/// Mobile counterpart of WebPopup: a titled window over a web page (redeem, local payment, mobile
/// charging, notice). The page is the url with the postData query; it is opened through
/// Application.OpenURL, since no web view draws inside the popup. Closing runs the callback once.
/// Type 1 (the notice) also offers "don't show again today".
/// </summary>
public class MoWebPopup : MonoBehaviour
{
	public UILabel titleLabel;
	public UIImageButton okBtn;
	public GameObject closeOneDayBtn;

	public System.Action OkCB;
	public string url;
	public int type;

	public static MoWebPopup Create()
	{
		// Loads and instantiates the prefab at Resources/Prefabs/M_WebPopup; without the prefab a
		// bare popup object is made.
		UnityEngine.Object prefab = Resources.Load("Prefabs/M_WebPopup");
		GameObject obj = (prefab != null) ? (GameObject)Instantiate(prefab) : new GameObject("M_WebPopup");
		MoWebPopup popup = obj.GetComponent<MoWebPopup>();
		if (popup == null)
		{
			popup = obj.AddComponent<MoWebPopup>();
		}
		return popup;
	}

	public static MoWebPopup Create(string _title, System.Action _okCB, string _url, string _postData, int _type = 0)
	{
		MoWebPopup popup = Create();
		popup.Set(_title, _okCB, _url, _postData, _type);
		return popup;
	}

	public void Set(string _title, System.Action _okCB, string _url, string _postData, int _type)
	{
		if (titleLabel != null)
			titleLabel.text = _title;
		if (okBtn != null)
			okBtn.gameObject.SetActive(true);
		if (closeOneDayBtn != null)
			closeOneDayBtn.SetActive(_type == 1);
		OkCB = _okCB;
		type = _type;

		url = _url;
		if (!string.IsNullOrEmpty(_postData))
			url += (url.Contains("?") ? "&" : "?") + _postData;
		if (!string.IsNullOrEmpty(url))
			Application.OpenURL(url);
	}

	/// <summary>
	/// Runs the callback before destroying the popup.
	/// </summary>
	public void OnOkClicked()
	{
		System.Action cb = OkCB;
		OkCB = null;
		if (cb != null)
			cb();

		NGUITools.Destroy(gameObject);
	}

	/// <summary>
	/// Saves the close-for-a-day choice under the user's CSN, then closes like OK.
	/// </summary>
	private void OnCloseOneDayClicked()
	{
		WebNoticeManager webNoticeManager = FindObjectOfType(typeof(WebNoticeManager)) as WebNoticeManager;
		if (webNoticeManager != null)
		{
			webNoticeManager.SavePlayerPrefs(Singleton<UserManager>.UniqueInstance.UserInfo.CSN);
		}

		OnOkClicked();
	}
}
