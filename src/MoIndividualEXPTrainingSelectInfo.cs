/*
 * Displays one individual EXP training option from the permanent data table: title, EXP type and
 * amount, retry time, price and event marker. OnClickTraining sends that training's ID to
 * IndividualEXPTrainingLogic. SetIndividualEXPTrainingItem must run first; it loads the table row
 * that the helper methods and the click handler read.
 */
using UnityEngine;

public class MoIndividualEXPTrainingSelectInfo : MonoBehaviour {
	[SerializeField] UILabel labelTrainingTitle = null;
	[SerializeField] UILabel labelType = null;
	[SerializeField] UILabel labelEXP = null;

	[SerializeField] UILabel labelCoolTime = null;
	[SerializeField] UILabel labelPrice = null;
	[SerializeField] UISprite spritePrice = null;
	[SerializeField] GameObject goEvent = null;

	TFIndividualEXPTraining tfEXPTraining = null;
	MoTrainingIndividualUIController expUIController = null;
	IndividualEXPTrainingLogic logic = null;

	void Start ()
	{
		// The UI controller found here is stored but not read by the shown methods.
		expUIController	= FindObjectOfType(typeof(MoTrainingIndividualUIController)) as MoTrainingIndividualUIController;
		logic			= FindObjectOfType(typeof(IndividualEXPTrainingLogic)) as IndividualEXPTrainingLogic;
	}

	void Update ()
	{
	
	}

	public void SetIndividualEXPTrainingItem(int _nID)
	{
		tfEXPTraining = Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTraining(_nID);
		// For an unknown ID the labels read "NULL", and tfEXPTraining stays null, so
		// OnClickTraining sends nothing.
		if (tfEXPTraining == null)
		{
			labelTrainingTitle.text = "NULL";
			labelEXP.text			= "NULL";
			labelCoolTime.text		= "NULL";
			labelPrice.text			= "NULL";
			return;
		}

		labelTrainingTitle.stringId = tfEXPTraining.nStringID;

		// 개인 훈련 EXP 종류
		SetKindTrainingEXP();
		
		// 가격 타입
		SetPriceType();
		
		//훈련시간
		labelCoolTime.text = tfEXPTraining.nRetryTime + StringTable.Get(290302);
		
		goEvent.SetActive(tfEXPTraining.bEvent);
	}

	/// <summary>
	/// nKind picks which EXP field and type label to show. Any other kind shows 0 and leaves the
	/// type label unchanged.
	/// </summary>
	void SetKindTrainingEXP()
	{
		int nTrainingEXP = 0;
		if(tfEXPTraining.nKind == (int)IndividualEXPTrainingLogic.KIND.KIND_ATTACK)
		{
			nTrainingEXP = tfEXPTraining.nAttack;
			labelType.stringId = 290305;
		}
		else if(tfEXPTraining.nKind == (int)IndividualEXPTrainingLogic.KIND.KIND_DEFENCE)
		{
			nTrainingEXP = tfEXPTraining.nDefense;
			labelType.stringId = 290306;
		}
		else if (tfEXPTraining.nKind == (int)IndividualEXPTrainingLogic.KIND.KIND_PM)
		{
			nTrainingEXP = tfEXPTraining.nPM;
			labelType.stringId = 290307;
		}
		else
		{
			nTrainingEXP = 0;
		}

		labelEXP.text = nTrainingEXP.ToString();
	}

	void SetPriceType()
	{
		uint uPrice = 0;
		// A nonzero cash price wins. Only when cash is 0 is the point price shown, with its own
		// icon.
		if (tfEXPTraining.nCash != 0)
		{
			uPrice = tfEXPTraining.nCash;
			spritePrice.spriteName = "i_c";
		}
		else
		{
			uPrice = tfEXPTraining.nPoint;
			spritePrice.spriteName = "i_p";
		}
		
		labelPrice.text = uPrice.ToString();
	}

	public void OnClickTraining()
	{
		if(tfEXPTraining != null && logic != null)
		{
			logic.SendIndividualEXPTraining(tfEXPTraining.nID);
		}
	}
}
