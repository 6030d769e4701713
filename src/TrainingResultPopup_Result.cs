/*
 * Fills in and animates the result panel of the training result popup. SetData maps the result
 * level to the top banner, title, light and particles, then shows the experience gained. TEAM and
 * INDIVIDUAL_EXP use the three-category layout with a bonus per category, while INDIVIDUAL shows a
 * single skill experience. The bonus percentage line appears only for levels above the first with
 * a positive bonus. Start scales the panel up from half size the first time it runs.
 */
using UnityEngine;

/// <summary>
/// 훈련 결과 팝업 (결과창) TrainingResultPopup_Result
/// </summary>
public class TrainingResultPopup_Result : MonoBehaviour
{
	[SerializeField]
	private GameObject objLight = null;
	[SerializeField]
	private GameObject objParticleVeryGood = null;
	[SerializeField]
	private GameObject objParticleFantastic = null;
	[SerializeField]
	private UISprite spriteBg = null;
	[SerializeField]
	private UISprite spriteTopBg = null;
	[SerializeField]
	private UILabel labelTitle = null;

	[SerializeField]
	private GameObject objectInfoTeam = null;
	[SerializeField]
	private UILabel[] labelExpTeam;
	[SerializeField]
	private UILabel[] labelBonusTeam;

	[SerializeField]
	private GameObject objectInfoIndividual = null;
	[SerializeField]
	private UILabel labelExpIndividual = null;
	[SerializeField]
	private UILabel labelBonusIndividual = null;

	[SerializeField]
	private GameObject objectAddPercent = null;
	[SerializeField]
	private UILabel labelAddPercent = null;

	[SerializeField]
	private IndividualEXPTrainingResultInfo resultPlayerInfo = null;

	void Start()
	{
		// Snaps to half scale, with z 0.1, and then grows to full scale over 0.5 s.
		TweenScale.Begin(this.gameObject, 0.0f, new Vector3(0.5f, 0.5f, 0.1f));
		TweenScale.Begin(this.gameObject, 0.5f, Vector3.one);
	}

	public void SetData(TrainingResultPopup.E_TYPE _eType, int _nTrainingId, TrainingResult _trainingResult, int _nBonusPercent)
	{
		// The level is used 1-based for the sprite name and 0-based for the title. For example,
		// level 2 gives training_result_top3 and "Very Good!". Levels outside 0 to 3 make the
		// title lookup throw.
		spriteTopBg.spriteName = string.Format("training_result_top{0}", (int)_trainingResult.eLevel + 1);
		string[] strTitle = new string[] {
			"Success!",
			"Good Job!",
			"Very Good!",
			"Fantastic!"
		};
		labelTitle.text = strTitle[(int)_trainingResult.eLevel];
		// The light shows for every level above the first; each particle shows only for its own
		// level.
		objLight.SetActive((int)_trainingResult.eLevel > 0);
		objParticleVeryGood.SetActive(_trainingResult.eLevel == TrainingResult.E_LEVEL.VERY_GOOD);
		objParticleFantastic.SetActive(_trainingResult.eLevel == TrainingResult.E_LEVEL.FANTASTIC);
		if (_eType == TrainingResultPopup.E_TYPE.TEAM) {
			objectInfoTeam.SetActive(true);
			objectInfoIndividual.SetActive(false);

			TFTeamTraining team_training_info = Singleton<TFPermanentData>.UniqueInstance.GetTeamTrainingInfo(_nTrainingId);

			// The loop assumes score categories 0 to 2, and that labelExpTeam and labelBonusTeam
			// each hold at least three labels.
			for (int i = 0; i < 3; ++i) {
				labelExpTeam[i].text = team_training_info.GetExp((Constant.ESCORE_CATEGORY)i).ToString("N0");
				labelBonusTeam[i].gameObject.SetActive(_nBonusPercent > 0);
				// The bonus is the experience times the percent, divided by 100; for example, 200
				// at 10 percent shows +20. With a bonus of 0 the text is still set, but the label
				// is hidden.
				labelBonusTeam[i].text = string.Format("+{0}", (team_training_info.GetExp((Constant.ESCORE_CATEGORY)i) * _nBonusPercent) / 100);
			}
		} else if(_eType == TrainingResultPopup.E_TYPE.INDIVIDUAL_EXP) {

			// EXP training reuses the team labels and adds the player result block. The background
			// is stretched to height 220 to fit it, and the other branches do not set that height.
			objectInfoTeam.SetActive(true);
			objectInfoIndividual.SetActive(false);
			resultPlayerInfo.gameObject.SetActive(true);
			TFIndividualEXPTraining player_training_info = Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTraining(_nTrainingId);
			
			for (int i = 0; i < 3; ++i) {
				labelExpTeam[i].text = player_training_info.GetExp((Constant.ESCORE_CATEGORY)i).ToString("N0");
				labelBonusTeam[i].gameObject.SetActive(_nBonusPercent > 0);
				labelBonusTeam[i].text = string.Format("+{0}", (player_training_info.GetExp((Constant.ESCORE_CATEGORY)i) * _nBonusPercent) / 100);
			}

			Vector3 newscale = spriteBg.transform.localScale;
			newscale.y = 220.0f;
			spriteBg.transform.localScale = newscale;
			resultPlayerInfo.SetEXPTrainingResult();

		} else {
			objectInfoTeam.SetActive(false);
			objectInfoIndividual.SetActive(true);

			TFIndividualTraining individual_training_info = Singleton<TFPermanentData>.UniqueInstance.GetIndividualTrainingInfo(_nTrainingId);

			labelExpIndividual.text = individual_training_info.nSkillExp.ToString("N0");
			labelBonusIndividual.gameObject.SetActive(_nBonusPercent > 0);
			labelBonusIndividual.text = string.Format("+{0}", (individual_training_info.nSkillExp * _nBonusPercent) / 100);
		}

		// The parent HorizontalLayout is repositioned after the number changes, so the line is
		// laid out again for the new text width.
		if ((int)_trainingResult.eLevel > 0 && _nBonusPercent > 0) {
			objectAddPercent.SetActive(true);
			labelAddPercent.text = _nBonusPercent.ToString();
			labelAddPercent.transform.parent.GetComponent<HorizontalLayout>().Reposition();
		} else {
			objectAddPercent.SetActive(false);
		}
	}
}
