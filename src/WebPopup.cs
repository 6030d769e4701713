/*
 * Shows a titled popup, built from the Prefabs/WebPopup resource, with an OK button. OK runs the
 * stored callback and destroys the popup. The close-for-one-day handler first has any
 * WebNoticeManager save its setting under the current user's CSN, then behaves like OK.
 */
using UnityEngine;
using System;

public class WebPopup : MonoBehaviour
{
  public UISprite window;
  public UILabel titleLabel;
  public UIImageButton okBtn;

  public System.Action OkCB;

  public static WebPopup Create()
  {
	  var obj = (GameObject)Instantiate(Resources.Load("Prefabs/WebPopup"));
	  if(null == obj)
	  {
		  return null;
	  }
	  else
	  {
		  return obj.GetComponent<WebPopup>();
	  }
  }

  public static WebPopup Create(string _title, System.Action _okCB, string _url)
  {
	  var popup = Create();
	  popup.Set(_title, _okCB,_url);  
	return popup;


  }

  public void Set(string _title, System.Action _okCB,string _url)
  {
    titleLabel.text = _title;
    okBtn.gameObject.SetActive(true);
    // OkCB is replaced rather than added to; OnOkClicked calls it before destroying the popup.
    OkCB = _okCB;
  }

  public void OnOkClicked()
  {
    if (OkCB != null)
    	OkCB();

    NGUITools.Destroy(gameObject);
  }

  public void OnDestroy()
  {
  }

  private void OnCloseOneDayClicked()
  {
  	WebNoticeManager 	webNoticeManager = FindObjectOfType(typeof(WebNoticeManager)) as WebNoticeManager;

	// When no WebNoticeManager exists, the save is skipped but the popup still closes.
	if(webNoticeManager != null)
	{
      webNoticeManager.SavePlayerPrefs( Singleton<UserManager>.UniqueInstance.UserInfo.CSN );
	}

    OnOkClicked();
  }
}
