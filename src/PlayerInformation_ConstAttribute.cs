/*
 * Shows a player's base scores as fill gauges, one per score category and one per attribute. The
 * gauges start empty because Start calls Hide. Show later fills each gauge from a TFPlayer record.
 */
using UnityEngine;

public class PlayerInformation_ConstAttribute : MonoBehaviour {

	// 0 ~ 2
	public UISprite[] spriteConstAverages = new UISprite[(int)Constant.ESCORE_CATEGORY.ECATEGORY_END];
	// 0 ~ 17
	public UISprite[] spriteConstAttributes = new UISprite[(int)Constant.PVAIDX.PVAIDX_END];

	// Use this for initialization
	void Start () {
		Hide();
	}

	/// <summary>
	/// Empties every assigned gauge; unassigned slots are skipped, so either array may have gaps.
	/// </summary>
	public void Hide() {
		for (int index = 0 ; index < (int)Constant.ESCORE_CATEGORY.ECATEGORY_END ; ++index) {
			if (spriteConstAverages[index] != null) {
				spriteConstAverages[index].fillAmount = 0;
			}
		}

		for (int index = 0 ; index < (int)Constant.PVAIDX.PVAIDX_END ; ++index) {
			if (spriteConstAttributes[index] != null) {
				spriteConstAttributes[index].fillAmount = 0;
			}
		}
	}

	public void Show(TFPlayer tfPlayer) {
		// A null player leaves the gauges as they were rather than emptying them.
		if (tfPlayer == null) {
			return;
		}

		// Category sums are divided by 600 and single scores by 100, e.g. a sum of 450 fills 0.75.
		for (int index = 0 ; index < (int)Constant.ESCORE_CATEGORY.ECATEGORY_END ; ++index) {
			if (spriteConstAverages[index] != null) {
				// 게이지는 600이 만땅입니다.
				spriteConstAverages[index].fillAmount = tfPlayer.caVarAttr.GetCategoryScoreSum((Constant.ESCORE_CATEGORY)index) / 600.0f;
			}
		}

		for (int index = 0 ; index < (int)Constant.PVAIDX.PVAIDX_END ; ++index) {
			if (spriteConstAttributes[index] != null) {
				// 게이지는 100이 만땅입니다.
				spriteConstAttributes[index].fillAmount = tfPlayer.caVarAttr.aScore[index] / 100.0f;
			}
		}
	}
}
