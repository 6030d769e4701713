using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;

/// <summary>
/// Mobile counterpart of WebPopup: a titled window over a web page (redeem, local payment, mobile
/// charging, notice). The page is the url with the postData query; the popup's web view shows its
/// text in pageLabel, and a line typed into pageInput fills the page's form field and posts it.
/// Closing runs the callback once. Type 1 (the notice) also offers "don't show again today".
/// </summary>
public class MoWebPopup : MonoBehaviour
{
	public UILabel titleLabel;
	public UIImageButton okBtn;
	public GameObject closeOneDayBtn;
	public UILabel pageLabel;
	public UIInput pageInput;

	public System.Action OkCB;
	public string url;
	public int type;

	/// <summary>The name of the page form's field (its input tag), if it has one.</summary>
	private string fieldName;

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
			StartCoroutine(LoadPage(null));
		if (pageInput != null)
			pageInput.onSubmit = OnSubmitPage;
	}

	/// <summary>
	/// Loads the page (posting the form when there is one) and shows its text without the markup;
	/// the new page's field is empty.
	/// </summary>
	private IEnumerator LoadPage(WWWForm form)
	{
		WWW www = (form == null) ? new WWW(url) : new WWW(url, form);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
			yield break;
		Match field = Regex.Match(www.text, "<input name=\"(\\w+)\"");
		fieldName = field.Success ? field.Groups[1].Value : null;
		if (pageInput != null)
			pageInput.text = string.Empty;
		if (pageLabel != null)
			pageLabel.text = Regex.Replace(Regex.Replace(www.text, "<title>.*?</title>|<[^>]*>", " "), "\\s+", " ").Trim();
	}

	private void OnSubmitPage(string text)
	{
		if (fieldName == null)
			return;
		WWWForm form = new WWWForm();
		form.AddField(fieldName, text);
		StartCoroutine(LoadPage(form));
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
