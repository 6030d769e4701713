/*
 * Fills a player hint panel from a PlayerInfo. Start blanks every label and hides the flag, photo
 * and foot widget. Each Set call for a new player then writes the name, flag, height, weight, body
 * type, preferred foot and age, and starts a photo download. The pending request is kept in
 * photoRequest so that a later Set for another player can cancel it, and the load callback clears
 * it.
 */
using UnityEngine;
using Constant;

public class PlayerInfoHintGraph : MonoBehaviour
{
	public PlayerInfo pInfo = null;
	
	public UITexture texPhoto;
	public UILabel labelName;
	public FlagUi NationalFlag;

	// 신체 정보
	public UILabel labelHeight;
	public UILabel labelWeight;
	public UILabel labelBodyType;
	public FootSetter footSetter;
	public UILabel labelAge;
	
	private IDlcRequest photoRequest = null;
	
	void Start()
	{
		labelName.text = string.Empty;
		NationalFlag.gameObject.SetActive(false);
		texPhoto.gameObject.SetActive(false);
		
		labelHeight.text = string.Empty;
		labelWeight.text = string.Empty;
		labelBodyType.text = string.Empty;
		labelAge.text = string.Empty;
		footSetter.gameObject.SetActive(false);
		
	}
	
	// 업데이트 때 넣지 않고, 값을 넣는 함수만들어 놓음. 숨건 그래프 옮길시 동적 할당 방지
	public void Set(PlayerInfo playerInfo)
	{
		// Reference check: passing the player already shown returns at once, so no labels are
		// rewritten and no second photo request starts.
		if (pInfo == playerInfo) return;
		
		// 다른 플레이어 정보가 들어왔을 때, 진행중인 다운로드가 있을 경우 다운로드 요청 종료.
		if (this.photoRequest != null && this.photoRequest.isRunning)
		{
			DlcTextureUiBase.Cancle(this.photoRequest);
		}
		
		pInfo = playerInfo;
		footSetter.gameObject.SetActive(true);
		
		string name = pInfo.caConstAttr.sFirstName + " " +  pInfo.caConstAttr.sLastName;
		// The name is passed by ref so CheckNameLength can replace it, with 22 as the length
		// argument, before it reaches the label.
		UtilObject.UniqueInstance.CheckNameLength(ref name, 22);
		labelName.text = name;
		
		if(NationalFlag.gameObject.activeSelf == false)
			NationalFlag.gameObject.SetActive(true);

		NationalFlag.id = pInfo.caConstAttr.nNationality;
		labelHeight.text = pInfo.caConstAttr.nHeight + "cm";
		labelWeight.text = pInfo.caConstAttr.nWeight + "kg";
		labelBodyType.text = pInfo.GetBodyTypeString();

		if(footSetter != null)
		{
			footSetter.SetFootData(pInfo.caConstAttr.nPreferredFoot);
		}
		else
		{
			F1Logger.Logger.LogWarning("FootSetter is Null!");
		}
		
		labelAge.text = pInfo.caConstAttr.Age + string.Empty;
		// The old photo is hidden before the new request starts, so the previous player's picture
		// is not left showing while the download runs.
		texPhoto.gameObject.SetActive(false);
		photoRequest = SmallPlayerPhotoUi.Build( texPhoto, pInfo.caConstAttr.nPlayerID, _OnPhotoLoaded );
	}

	private void _OnPhotoLoaded(bool success)
	{
		// The request is cleared whether or not the load succeeded, so Set only cancels downloads
		// that are still pending.
		this.photoRequest = null;
	}
}
