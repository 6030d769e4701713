/*
 * One row of the EXP training list. SetIndividualEXPTrainingItem looks up a training by ID in the
 * permanent data and fills the title, EXP gain, cool time and price labels. A click sends the
 * stored training's ID to the logic object found in Start.
 */
using UnityEngine;
using Constant;

public class IndividualEXPTrainingItem : MonoBehaviour
{
	[SerializeField]
	private UILabel labelTrainingTitle;

	[SerializeField]
	private UILabel labelEXP;

	[SerializeField]
	private UILabel labelCoolTime;

	[SerializeField]
	private UILabel labelPrice;

	[SerializeField]
	private UISprite spritePrice;

	private TFIndividualEXPTraining tfEXPTraining;
	private IndividualEXPTrainingLogic logic;

	void Start()
	{
		logic = FindObjectOfType(typeof(IndividualEXPTrainingLogic)) as IndividualEXPTrainingLogic;
	}

	void Update()
	{

	}

	public void SetIndividualEXPTrainingItem(int _nID)
	{
		tfEXPTraining = Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTraining(_nID);
		// An unknown ID shows "NULL" in every label and leaves tfEXPTraining null, so
		// OnClickTraining then sends nothing.
		if (tfEXPTraining == null)
		{
			labelTrainingTitle.text = "NULL";
			labelEXP.text = "NULL";
			labelCoolTime.text = "NULL";
			labelPrice.text = "NULL";
		}
		else
		{
			labelTrainingTitle.stringId = tfEXPTraining.nStringID;
			SetKindTrainingEXP();
			SetPriceType();
			labelCoolTime.text = tfEXPTraining.nRetryTime + StringTable.Get(124001204);
		}
	}

	private void SetKindTrainingEXP()
	{
		int nData = 0;

		// Kinds 1, 2 and 3 pick the attack, defense or PM gain; any other kind shows 0.
		if (tfEXPTraining.nKind == 1)
		{
			nData = tfEXPTraining.nAttack;
		}
		else if (tfEXPTraining.nKind == 2)
		{
			nData = tfEXPTraining.nDefense;
		}
		else if (tfEXPTraining.nKind == 3)
		{
			nData = tfEXPTraining.nPM;
		}
		else
		{
			nData = 0;
		}
		labelEXP.text = nData.ToString();
	}

	private void SetPriceType()
	{
		uint nData = 0;
		// The cash price wins whenever it is nonzero; otherwise the point price is shown, even if
		// it is also 0, with the matching currency sprite.
		if (tfEXPTraining.nCash != 0)
		{
			nData = tfEXPTraining.nCash;
			spritePrice.spriteName = "my menu_c";
		}
		else
		{
			nData = tfEXPTraining.nPoint;
			spritePrice.spriteName = "my menu_p";
		}
		labelPrice.text = nData.ToString();
	}


	public void OnClickTraining()
	{
		if (tfEXPTraining != null)
		{
			logic.SendIndividualEXPTraining(tfEXPTraining.nID);
		}
	}
}
