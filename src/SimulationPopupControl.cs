/*
 * Match timeline popup. AddMessage instantiates a message prefab under a grid, fills in its time
 * and text, and colors it by home or away team. Open and close switch the popup and slider panels
 * between alpha 1 and alpha 0 and move the commentary label's z. Opening is refused while an
 * object named 1_Panel_Strategy exists. Each new message is named from a counter that starts at
 * 5000 and counts down.
 */
using UnityEngine;
using System.Collections.Generic;	// Dictionary

public class SimulationPopupControl : MonoBehaviour {	// 타임라인 표시 컨트롤
	public UIPanel MessagePopup;
	public UIPanel MessageList_Slider;
	public UILabel Commentary;
	public UISprite spriteMessageColor;

	public GameObject MessageListGameObject;
	public UIGrid MessageListGrid;
	public UIDraggablePanel MessagePanel;
	private bool bIsOpen = false;
	private int nMessageCnt = 5000;
	
	void Start () {
		spriteMessageColor.gameObject.SetActive(false);
	}
	
	void Update () {
		// While open, both panels end every frame at alpha 1, because the 0.9 assignments are
		// overwritten right away.
		if(bIsOpen){
			MessagePopup.alpha = 0.9f;
			MessageList_Slider.alpha = 0.9f;
			MessagePopup.alpha = 1.0f;
			MessageList_Slider.alpha = 1.0f;
		}
	}
	void OnOpenPopup(){
		if(GameObject.Find("1_Panel_Strategy") != null) return;

		bIsOpen = true;
		MessagePopup.alpha = 1.0f;
		MessageList_Slider.alpha = 1.0f;
		Vector3 Vec3 = Commentary.transform.localPosition;
		// The commentary z is 3 while the popup is open and -1 after it closes.
		Vec3.z = 3.0f;
		Commentary.transform.localPosition = Vec3;
	}
	public void OnClosePopup(){
		bIsOpen = false;
		MessagePopup.alpha = 0f;
		MessageList_Slider.alpha = 0f;
		Vector3 Vec3 = Commentary.transform.localPosition;
		Vec3.z = -1f;
		Commentary.transform.localPosition = Vec3;
	}

	public void AddMessage(int nSecond, string strMessage, bool bIsHome, bool bIsTeamMessage)
	{
		GameObject MessageObj = (GameObject)Instantiate(Resources.Load("Prefabs/SimulationMessage_Prefab"));
		MessageObj.transform.parent = this.MessageListGrid.transform;
		MessageObj.transform.localPosition = new Vector3(0, 0, 0);
		
		// The first message is named 5000, the next 4999, and so on, so newer messages get smaller
		// names; the names stay four digits until the count drops below 1000.
		MessageObj.transform.name = nMessageCnt + ""; // 오름차순으로 정렬후 하기 위해서 숫자를 gameobject에 입력해둠.
		
		MessageObj.transform.localScale = new Vector3(1, 1, 1);		// 위젯을 포함할 경우, 스케일이 0이되기 때문에 수정해주어야한다.

		// 분배
		GameObject LabelTime = MessageObj.transform.Find("Label_MessageTime").gameObject;
		UILabel LabelTimeLabel = LabelTime.GetComponent<UILabel>();
		// Shows whole minutes: nSecond 125 gives 2 followed by a quote mark.
		LabelTimeLabel.text = (nSecond/60).ToString()+"\"";

		GameObject LabelSimulMessage = MessageObj.transform.Find("Label_SimulMessage").gameObject;
		UILabel LabelSimulMessageLabel = LabelSimulMessage.GetComponent<UILabel>();
		LabelSimulMessageLabel.text = strMessage;

		GameObject SpriteBackground = MessageObj.transform.Find("Sprite_Background").gameObject;
		UISprite SpriteBackgroundSpriteBackground = SpriteBackground.GetComponent<UISprite>();
		
		// The color indicator stays hidden until the first message arrives.
		if(!spriteMessageColor.gameObject.activeSelf)
		{
			spriteMessageColor.gameObject.SetActive(true);
		}
		
		if(bIsTeamMessage){		// 팀메시지일 경우
			if(bIsHome){		// 홈(푸른팀)이면
				SpriteBackgroundSpriteBackground.spriteName  = "Match Screen_notice_open_blue";
				spriteMessageColor.spriteName = "Match Screen_notice_open_blue";
			} else {			// 어웨이(붉은팀)이면
				SpriteBackgroundSpriteBackground.spriteName  = "Match Screen_notice_open_red";
				spriteMessageColor.spriteName = "Match Screen_notice_open_red";
			}
		} else {				// 팀메시지가 아닐 경우
			// A non-team message hides its background with zero fill and leaves spriteMessageColor
			// unchanged.
			SpriteBackgroundSpriteBackground.fillAmount = 0f;
		}
		MessageListGrid.Reposition();
		nMessageCnt--;
	}
}
