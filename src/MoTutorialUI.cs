/*
 * Shows a tutorial overlay under the UI anchor. It starts with a message bubble, opens a sliding
 * menu on a button click, and then pages through tutorial data using TutorialManager.nStep. Step 1
 * also triggers a click on the main bar menu button. On the last step, it records completion
 * locally and on the server, sends an analytics event, and destroys itself.
 */
using UnityEngine;
using F1Logger;

public class MoTutorialUI : MonoBehaviour 
{
	[SerializeField]
	private GameObject objBlack			= null;

	[SerializeField]
	private GameObject objMainBar		= null;

	[SerializeField]
	private GameObject objMenuButton			= null;

	[SerializeField]
	private GameObject objMenuButtonEffect		= null;

	[SerializeField]
	private GameObject objMessage		= null;

	[SerializeField]
	private GameObject objMenu			= null;

	[SerializeField]
	private MoTutorialUIData objData	= null;

	private void Awake()
	{
		var uiAnchor = Util.GetAnchor();

		transform.parent = uiAnchor.transform;
		transform.localScale = Vector3.one;

		objMessage.SetActive(true);
		objMenu.SetActive(false);

		objData.gameObject.SetActive(false);
	}

	private void Start()
	{
		var setter = FindObjectOfType(typeof(MoMainbarSetter)) as MoMainbarSetter;

		if(setter != null)
		{
			// Places the overlay 100 units below the main bar's z value whenever a main bar is
			// found.
			transform.localPosition = new Vector3(0.0f, 0.0f, setter.transform.localPosition.z - 100.0f);
		}

		var text = objMessage.GetComponentInChildren<UILabel>();
		var size = Util.GetNGUIWidgetSize(text.gameObject);

		var sprite = objMessage.GetComponentInChildren<UISprite>();
		{
			// The bubble sprite is sized to the label width plus 65, with a fixed height of 94.
			sprite.transform.localScale = new Vector3(size.x + 65.0f, 94.0f, 1.0f);
		}
	}

	private void OnClickMenuButton()
	{
		objBlack.transform.localPosition = new Vector3(0.0f, 0.0f, 5.0f);
		objMenuButton.transform.localPosition = new Vector3(objMenuButton.transform.localPosition.x, objMenuButton.transform.localPosition.y, -1.0f);

		objMenuButtonEffect.SetActive(false);

		objMessage.SetActive(false);
		objMenu.SetActive(true);

		// The zero-duration tween places the menu 720 units down, and the 0.3-second tween then
		// slides it back to zero.
		TweenPosition.Begin(objMenu, 0.0f, new Vector3(0.0f, 00.0f - 720.0f, 0.0f));
		TweenPosition.Begin(objMenu, 0.3f, Vector3.zero);

		objData.gameObject.SetActive(true);
		// The data pages start at 0, matching the step that OnClickNextButton advances.
		objData.SetData(0);
	}

	private void OnClickNextButton()
	{
        // 마지막 스텝일 때, 유저 정보 Update
        if (MonoSingleton<TutorialManager>.UniqueInstance.nStep == TutorialManager.LAST_INDEX)
        {
            FreeData data = new FreeData();
            data.m_eFreeDataId = FreeData.E_ID.TUTORIAL_MOBILE;
            // m_nArg1 set to 1 marks the tutorial as finished in the local free data before the
            // server is told.
            data.m_nArg1 = 1;

            UserManager.UniqueInstance.freeDataManager.UpdateFreeData(data);

            NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_EndTutorial);
            // The flag is sent as an int, and false becomes 0.
            outPacket.Encode4(System.Convert.ToInt32(false));//Bool
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);

            var eventDict = new System.Collections.Generic.Dictionary<string, string>();
            eventDict.Add("success", "Complete");
            eventDict.Add("content_id", "TutorialViewFinish");
            MonoSingleton<AppsFlyerManager>.UniqueInstance.SendAppsFlyerInfo(
                AppsFlyerManager.E_APPSFLYER_ID.TUTORIAL_COMPLICTION,
                eventDict);

            // Destroyed only on the last step; other steps keep the overlay alive.
            Destroy(gameObject);
        }
        else
        {
            MonoSingleton<TutorialManager>.UniqueInstance.nStep++;
            objData.SetData(MonoSingleton<TutorialManager>.UniqueInstance.nStep);

            if (MonoSingleton<TutorialManager>.UniqueInstance.nStep == 1)
            {
                var mainBarBtn = FindObjectOfType(typeof(MoMainBarMenuBtn)) as MoMainBarMenuBtn;

                if (mainBarBtn != null)
                {
                    // DontRequireReceiver keeps the message from logging an error if the button
                    // has no OnClick handler.
                    mainBarBtn.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
	}
}
