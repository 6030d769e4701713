/*
 * Fills the result panel for one of three training types: team, individual EXP, or any other type,
 * which is treated as individual skill training. The result level chooses the top background
 * sprite, the title string, a light tween for levels above NORMAL, and a particle effect for
 * VERY_GOOD or FANTASTIC. The training type decides which info block is shown and where its
 * experience figures are read from. A positive bonus percent adds a "+N" label next to each figure
 * and shifts that figure left to make room. OnEnable plays a scale-in animation every time the
 * panel is activated.
 */
using UnityEngine;

public class MoTrainingResultPopup_Result : MonoBehaviour
{
    [SerializeField]
    private GameObject objLight;

    [SerializeField]
    private TweenPosition twLight;

    [SerializeField]
    private GameObject objParticleVeryGood;

    [SerializeField]
    private GameObject objParticleFantastic;

    [SerializeField]
    private UISprite spriteTopBg;

    [SerializeField]
    private UILabel labelTitle;

    [SerializeField]
    private GameObject objectInfoTeam;

    [SerializeField]
    private UILabel[] labelExpTeam;

    [SerializeField]
    private UILabel[] labelBonusTeam;

    [SerializeField]
    private GameObject objectInfoIndividual;

    [SerializeField]
    private UILabel labelExpIndividual;

    [SerializeField]
    private UILabel labelBonusIndividual;

    [SerializeField]
    private GameObject objectAddPercent;

    [SerializeField]
    private UILabel labelAddPercent;

    [SerializeField]
    private MoIndividualEXPTrainingResultInfo resultInfo = null;

    [SerializeField]
    private UILabel labelIndividualTitle;

    [SerializeField]
    private UILabel labelExpIndividualEXPTraining;

    [SerializeField]
    private UILabel labelBonusIndividualEXPTraining;

    [SerializeField]
    private GameObject objectInfoEXPIndividual;

    bool bUpdate = false;

    void OnEnable()
    {
        // The zero-duration tween snaps the scale to half size, and the next tween grows it to
        // full size over 0.5 s.
        TweenScale.Begin(gameObject, 0, new Vector3(0.5f, 0.5f, 0.1f));
        TweenScale.Begin(gameObject, 0.5f, Vector3.one);
    }

    public void SetData(TrainingResultPopup.E_TYPE _eType, int _nTrainingId, TrainingResult _trainingResult, int _nBonusPercent)
    {
        switch (_trainingResult.eLevel)
        {
            case TrainingResult.E_LEVEL.FANTASTIC:
                spriteTopBg.spriteName = "training_fantastic";
                break;
            case TrainingResult.E_LEVEL.VERY_GOOD:
                spriteTopBg.spriteName = "training_verygood";
                break;
            case TrainingResult.E_LEVEL.GOOD_JOB:
                spriteTopBg.spriteName = "training_goodjob";
                break;
            case TrainingResult.E_LEVEL.NORMAL:
                spriteTopBg.spriteName = "training_success";
                break;
        }

		// The title id is offset by the enum's integer value. For example, a level whose value is
		// 2 gives 210047.
		labelTitle.stringId = 210045 + (int)_trainingResult.eLevel;

        // This relies on the enum order: only levels declared after NORMAL turn on the light.
        bool bLight = _trainingResult.eLevel > TrainingResult.E_LEVEL.NORMAL;
        objLight.SetActive(bLight);

        if (bLight)
        {
            // Reset puts the light tween back to its start so it replays from the beginning each
            // time data is set.
            twLight.Reset();
            twLight.Play(true);
        }

        objParticleVeryGood.SetActive(_trainingResult.eLevel == TrainingResult.E_LEVEL.VERY_GOOD);
        objParticleFantastic.SetActive(_trainingResult.eLevel == TrainingResult.E_LEVEL.FANTASTIC);

        if (_eType == TrainingResultPopup.E_TYPE.TEAM)
        {
            objectInfoTeam.SetActive(true);
            objectInfoIndividual.SetActive(false);
            objectInfoEXPIndividual.SetActive(false);

			TFTeamTraining info = Singleton<TFPermanentData>.UniqueInstance.GetTeamTrainingInfo(_nTrainingId);
			// Indices 0 to 2 are cast to score categories, so labelExpTeam and labelBonusTeam each
			// need at least three entries.
			for (int i = 0; i < 3; ++i)
			{
				labelExpTeam[i].text = info.GetExp((Constant.ESCORE_CATEGORY)i).ToString("N0");

                bool bBonus = _nBonusPercent > 0;
                labelBonusTeam[i].gameObject.SetActive(bBonus);

                if (bBonus)
                {
                    // With a bonus, the experience label moves to x 188.5 to leave room for the
                    // bonus label. Without one, it stays at x 260.5.
                    labelExpTeam[i].transform.localPosition = new Vector3(188.5f, 0, 0);
                    // Integer division drops the fraction. For example, 150 exp with a 15% bonus
                    // gives 2250 / 100 = 22, which shows as "+22".
                    labelBonusTeam[i].text = string.Format("+{0}", (info.GetExp((Constant.ESCORE_CATEGORY)i) * _nBonusPercent) / 100);
                }
                else
                {
                    labelExpTeam[i].transform.localPosition = new Vector3(260.5f, 0, 0);
                }
			}
        }
        else if (_eType == TrainingResultPopup.E_TYPE.INDIVIDUAL_EXP)
        {
            objectInfoTeam.SetActive(false);
            objectInfoIndividual.SetActive(false);
            objectInfoEXPIndividual.SetActive(true);

			TFIndividualEXPTraining expInfo = Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTraining(_nTrainingId);
            if (expInfo == null)
                return;
            int nTargetExp = 0;
			// nKind counts from 1, so subtracting 1 lines it up with the score category values. If
			// it matches none of the three, the figure stays 0 and the title is left unchanged.
			if ( expInfo.nKind-1 == (int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK )
            {
				nTargetExp = expInfo.nAttack;
                labelIndividualTitle.stringId = 210049;
            }
			else if (expInfo.nKind - 1 == (int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE)
			{
				nTargetExp = expInfo.nDefense;
                labelIndividualTitle.stringId = 210050;
            }
			else if (expInfo.nKind - 1 == (int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM)
			{
				nTargetExp = expInfo.nPM;
                labelIndividualTitle.stringId = 210051;
            }

            resultInfo.SetResultPlayer();
            // Unlike the team and skill figures, this value uses plain ToString, so it has no
            // thousands separators.
            labelExpIndividualEXPTraining.text = nTargetExp.ToString();

            bool bBonus = _nBonusPercent > 0;
            labelBonusIndividualEXPTraining.gameObject.SetActive(_nBonusPercent > 0);

            if (bBonus)
            {
                labelExpIndividualEXPTraining.transform.localPosition = new Vector3(188.5f, 0, 0);
                // This uses the same truncating formula as the team bonus, applied to the single
                // target category's experience.
                labelBonusIndividualEXPTraining.text = string.Format("+{0}", (nTargetExp * _nBonusPercent) / 100);
            }
            else
            {
                labelExpIndividualEXPTraining.transform.localPosition = new Vector3(260.5f, 0, 0);
            }
        }
        else
        {
            objectInfoTeam.SetActive(false);
            objectInfoIndividual.SetActive(true);
            objectInfoEXPIndividual.SetActive(false);
            
			TFIndividualTraining info = Singleton<TFPermanentData>.UniqueInstance.GetIndividualTrainingInfo(_nTrainingId);
			// For every type not handled above, the skill experience of the individual training
			// record is shown.
			labelExpIndividual.text = info.nSkillExp.ToString("N0");

            bool bBonus = _nBonusPercent > 0;
            labelBonusIndividual.gameObject.SetActive(_nBonusPercent > 0);
            
			if (bBonus)
            {
                labelExpIndividual.transform.localPosition = new Vector3(188.5f, 0, 0);
                labelBonusIndividual.text = string.Format("+{0}", (info.nSkillExp * _nBonusPercent) / 100);
            }
            else
            {
                labelExpIndividual.transform.localPosition = new Vector3(260.5f, 0, 0);
            }
        }

		// The bonus-percent badge appears only when both conditions hold: a level above NORMAL and
		// a positive bonus.
		if (_trainingResult.eLevel > TrainingResult.E_LEVEL.NORMAL && _nBonusPercent > 0)
		{
			objectAddPercent.SetActive(true);
			labelAddPercent.text = _nBonusPercent.ToString();
			// The parent HorizontalLayout is laid out again because the label's new text can
			// change its width.
			labelAddPercent.transform.parent.GetComponent<HorizontalLayout>().Reposition();
		}
		else
		{
			objectAddPercent.SetActive(false);
		}
    }
}
