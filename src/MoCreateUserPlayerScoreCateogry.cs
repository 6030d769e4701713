/*
 * Shows one score category: its title, a gauge that fills over time up to the category's total,
 * and six detail rows built from a prefab. SetData resets the gauge and rebuilds the rows, and
 * Update animates the fill each frame.
 */
using UnityEngine;

public class MoCreateUserPlayerScoreCateogry : MonoBehaviour {
	
	[SerializeField]
	private UIGrid grid;

	[SerializeField]
	private GameObject scoreDetailPrefab;

	[SerializeField]
	private UILabel labelName;
	
	[SerializeField]
	private UISprite spriteGauge;
	
	[SerializeField]
	private UILabel labelScore;

	private int nScoreSum = 0;
	private float fCurScore = 0f;
	private float divisor = 1;

	void Awake()
	{
		// In the "CreateUser" scene the gauge fills in one second; elsewhere it takes two.
		divisor = Application.loadedLevelName == "CreateUser" ? 1f : 2f;
	}

	public void SetData( Constant.ESCORE_CATEGORY _eType, TFPlayer _player )
	{
		int[] _typeStrTextIdTable = new int[] {
			120025,
			120033,
			120040
		};

		// The enum value indexes this three-entry table, so it must be 0, 1 or 2.
		labelName.stringId = _typeStrTextIdTable[(int)_eType];
		nScoreSum = _player.caVarAttr.GetCategoryScoreSum(_eType);

		fCurScore = 0;
		spriteGauge.fillAmount = 0;

		for(int i=0; i<grid.transform.childCount; i++)
		{
			DestroyObject(grid.transform.GetChild(i).gameObject);
		}
		grid.transform.DetachChildren();

		// Each category owns six consecutive detail indexes: category 0 gets 0–5, category 1 gets
		// 6–11 and category 2 gets 12–17.
		for(int i = 0; i < 6; i++)
		{
			GameObject scoreDetail = Instantiate(scoreDetailPrefab, Vector3.zero, Quaternion.identity) as GameObject;

			scoreDetail.name = string.Format("{0}_item", i);
			scoreDetail.transform.parent = grid.transform;
			scoreDetail.transform.localPosition = Vector3.zero;
			scoreDetail.transform.localScale = Vector3.one;

			MoCreateUserPlayerScoreDetail detail = scoreDetail.GetComponent<MoCreateUserPlayerScoreDetail>();
			detail.SetData( (Constant.PVAIDX)(i + 6 * (int)_eType), _player);
		}

		grid.Reposition();
		labelScore.text = string.Empty;
	}

	void Update()
	{
		UpdateGauge();
	}

	private void UpdateGauge()
	{
		if (fCurScore < nScoreSum)
		{
			// Adds nScoreSum / divisor per second, so the total is reached after divisor seconds
			// and then updates stop.
			fCurScore += Time.deltaTime * nScoreSum / divisor;
			fCurScore = Mathf.Clamp (fCurScore, 0, nScoreSum);
			
			// The bar is full at 600, so a sum of 300 fills half.
			spriteGauge.fillAmount = fCurScore / 600f;
			labelScore.text = Util.GetScoreString((int)fCurScore, 6);
		}
	}
}
