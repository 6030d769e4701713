/*
 * Shows the rewards for reaching a manager level, read from the level table. Rows with no reward
 * are hidden, and row spacing tightens when every row is shown.
 */
using UnityEngine;

public class ManagerLevelUpPopupUI : MonoBehaviour
{
	/// <summary>
	/// The values index objectRewards and labelRewards, so their order must match the arrays set in
	/// the inspector.
	/// </summary>
	private enum E_REWARD_TYPE
	{
		CASH,
		POINT,
		ENEGRY_FULL,
		ENEGRY,
		NUN
	}

	[SerializeField] private UILabel			labelLevel		= null;

	[SerializeField] private GameObject[]		objectRewards	= null;
	[SerializeField] private UILabel[]			labelRewards	= null;

	[SerializeField] private VerticalLayout		rewardLayout	= null;

	public void SetLevel(int _nLevel)
	{
		gameObject.ActiveSpriteMakePixelPerfect();
		gameObject.ActiveLayoutReposition();

		TFManagerExp tfManagerExp = Singleton<TFPermanentData>.UniqueInstance.GetManagerExp(_nLevel);
		if (tfManagerExp != null)
		{
			labelLevel.text = _nLevel.ToString();

			// Stays true only when all four reward rows are shown; the layout spacing is then -4
			// instead of 5.
			bool bHavSep = true;

			objectRewards[(int)E_REWARD_TYPE.CASH].SetActive(tfManagerExp.nAdditionCash > 0);
			labelRewards[(int)E_REWARD_TYPE.CASH].text = tfManagerExp.nAdditionCash.ToString("N0");
			if (tfManagerExp.nAdditionCash == 0)
				bHavSep = false;

			// The point row appears for any nonzero value, while the cash row needs a positive
			// one.
			objectRewards[(int)E_REWARD_TYPE.POINT].SetActive(tfManagerExp.nAdditionPoint != 0);
			labelRewards[(int)E_REWARD_TYPE.POINT].text = tfManagerExp.nAdditionPoint.ToString("N0");
			if (tfManagerExp.nAdditionPoint == 0)
				bHavSep = false;

			objectRewards[(int)E_REWARD_TYPE.ENEGRY_FULL].SetActive(tfManagerExp.nEngergyRecharge > 0);
			if (tfManagerExp.nEngergyRecharge == 0)
				bHavSep = false;

			// The energy row shows old -> new only when level-up energy is positive and differs
			// from the previous level's value.
			if (tfManagerExp.nLevelupEnergy > 0)
			{
				TFManagerExp tfManagerExpOld = Singleton<TFPermanentData>.UniqueInstance.GetManagerExp(_nLevel - 1);
				if (tfManagerExpOld.nLevelupEnergy != tfManagerExp.nLevelupEnergy)
				{
					objectRewards[(int)E_REWARD_TYPE.ENEGRY].SetActive(true);

					string strChangeLevel = string.Format("{0} -> {1}", tfManagerExpOld.nLevelupEnergy, tfManagerExp.nLevelupEnergy);
					int catalog = 10004;
					labelRewards[(int)E_REWARD_TYPE.ENEGRY].text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(catalog), strChangeLevel);
				}
				else
				{
					objectRewards[(int)E_REWARD_TYPE.ENEGRY].SetActive(false);
					bHavSep = false;
				}
			}
			else
			{
				objectRewards[(int)E_REWARD_TYPE.ENEGRY].SetActive(false);
				bHavSep = false;
			}

			if (bHavSep)
			{
				rewardLayout.interSpace = -4f;
			}
			else
			{
				rewardLayout.interSpace = 5f;
			}

			// The layout is refreshed again because rows were switched on or off after the first
			// pass.
			gameObject.ActiveSpriteMakePixelPerfect();
			gameObject.ActiveLayoutReposition();

			// Posts a Facebook Open Graph action that carries the new level.
			MonoSingleton<FacebookController>.UniqueInstance.UseOpenGraph( "Leveled Up" , "Level" , (System.Collections.Generic.Dictionary<string, string> query) =>
			                                                              {
				query.Add("level" , _nLevel.ToString()); 
			});
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void		OnClockOk()
	{
		Destroy(gameObject);
	}
}
