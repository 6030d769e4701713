/*
 * Shows one player's level, grade stars and skill panel, and animates the skill experience gauge
 * from an old value up to the new one. SetData looks the player up by serial and stores the target
 * skill id and experience. It keeps the old experience only when the same player is shown again,
 * so the gain animates. Update then raises fOldExp each frame and works out which skill id that
 * experience falls in. The red gauge and labels follow the animated value, and the yellow gauge
 * shows the target. Nothing moves while the training result popup flag is set.
 */
using UnityEngine;
using F1SimulationEngine;

public class TrainingSkillData : MonoBehaviour {
	
	[SerializeField]	private UILabel labelLevel;
	[SerializeField]	private GradeStar gradeStar;
	[SerializeField]	private GameObject objectSkill;
	[SerializeField]	private UISprite skillIconSprite;
	[SerializeField]	private UILabel skillLevelLabel;
	[SerializeField]	private UISprite skillExpGaugeRed;
	[SerializeField]	private UISprite skillExpGaugeYellow;
	[SerializeField]	private UILabel skillRestExpPercentLabel;

	private TrainingMgr trainingMgr = null;
	private long nPlayerSrl;
	private int nNewId;
	private float fOldExp;
	private int nNewExp;

	void Awake() {
		nPlayerSrl = 0;
		nNewId = 0;
		// -1 marks that nothing has been shown yet, so the first SetData jumps straight to the new
		// experience instead of animating.
		fOldExp = -1f;
		nNewExp = 0;
	}

    // Use this for initialization
    void Start () {		
		trainingMgr = FindObjectOfType(typeof(TrainingMgr)) as TrainingMgr;
	}

    // Update is called once per frame
	void Update () {
		if( trainingMgr != null && trainingMgr.fShowTrainingResultPopup )
		{
			return;
		}
		
		if(!objectSkill.active || nNewId == 0)
		{
			return;
		}

		if(fOldExp < nNewExp) {
			// Rises 100 experience per second, e.g. 2 per frame at 50 frames per second. It stops
			// rising once it reaches nNewExp.
			fOldExp += UnityEngine.Time.deltaTime * 100;
		}		

		int id = Singleton<TFPermanentData>.UniqueInstance.GetSkillIdbyExp(nNewId, (int)fOldExp);
		// While the animated experience still maps to a different skill id than the target, the
		// yellow gauge is drawn full, because the target lies beyond that level.
		if(id == nNewId)
		{
			skillExpGaugeYellow.fillAmount = PlayerInfo.GetSkillExpPercent(nNewId, nNewExp) / 100f;
			
		}
		else
		{
			skillExpGaugeYellow.fillAmount = 1;
		}
		 
		skillExpGaugeRed.fillAmount = PlayerInfo.GetSkillExpPercent(id, (int)fOldExp) / 100f;
		
		var skillLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo( id );		
		skillLevelLabel.text = skillLevelInfo.GetLevel().ToString();
		skillRestExpPercentLabel.text = string.Format("{0}%", (int)PlayerInfo.GetSkillExpPercent(id, (int)fOldExp) );
	}

	public void SetData(long _nPlayerSrl)
	{			
		PlayerInfo playerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl( _nPlayerSrl );
		if(playerInfo != null)
		{	
			nNewId = playerInfo.nSkillID;
			nNewExp = (int)playerInfo.nSkillExp;

			// Snaps to the new value on the first call or when the player changes; the same player
			// keeps the old value so the gauge animates the gain.
			if(fOldExp == -1f ||  _nPlayerSrl != nPlayerSrl)
			{
				fOldExp = nNewExp;				
			}

			nPlayerSrl = _nPlayerSrl;
			
			labelLevel.text = "" + playerInfo.GetPlayerLevel();			
			labelLevel.SendMessage( "SetTooltipData", labelLevel.text, SendMessageOptions.DontRequireReceiver );
			gradeStar.SetGrade( playerInfo.caVarAttr.GetOffenseStatSum(), playerInfo.caVarAttr.GetDefenseStatSum(), playerInfo.caVarAttr.GetPMStatSum(), playerInfo.caVarAttr.GetStatSum() );			

			// A skill id of zero or less hides the skill panel, and Update then returns early
			// because the panel is inactive.
			if(playerInfo.nSkillID > 0)
			{
				objectSkill.SetActive(true);											
				var skillLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo( playerInfo.nSkillID );
				skillIconSprite.spriteName = skillLevelInfo.sIconS;				
				skillIconSprite.MakePixelPerfect();													
				skillLevelLabel.SendMessage( "SetTooltipData", playerInfo, SendMessageOptions.DontRequireReceiver );
			}		
			else
			{
				objectSkill.SetActive(false);
			}			
		}
	}
}
