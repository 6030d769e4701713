/*
 * Shows a player's total stat score counting up from zero and builds a breakdown row for each
 * score category. SetData resets the count and rebuilds the rows; Update then raises the displayed
 * value each frame until it reaches the sum.
 */
using UnityEngine;

public class MoCreateUserSelectPlayerStat : MonoBehaviour 
{
    [SerializeField]
    private UILabel labelScore;

    [SerializeField]
    private UIGrid grid;

    [SerializeField]
    private GameObject scoreCategoryPrefab;

    private int nScoreSum;
    private float fCurScore;
    float divisor = 1;

    void Awake() {
        // A divisor of 1 in the "CreateUser" scene makes the count-up take about one second;
        // elsewhere, 2 makes it take about two.
        divisor = (Application.loadedLevelName == "CreateUser") ? 1 : 2;
    }

	public void SetData (TFPlayer _player)
	{
		nScoreSum = _player.caVarAttr.GetStatSum ();
		fCurScore = 0;

		for (int i = 0; i < grid.transform.childCount; ++i) {
			DestroyObject (grid.transform.GetChild (i).gameObject);
		}
		grid.transform.DetachChildren ();

        // Three rows are made: ESCORE_CATEGORY_ATTACK and the next two enum values in order.
        for (Constant.ESCORE_CATEGORY eType = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK; eType <= Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK + 2; ++eType)
        {
            GameObject obj = Instantiate(scoreCategoryPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            obj.name = string.Format("{0}_{1}", (int)eType, eType.ToString());
			obj.transform.parent = grid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;

            MoCreateUserPlayerScoreCateogry item = obj.GetComponent<MoCreateUserPlayerScoreCateogry>();
            item.SetData(eType, _player);
        }

		grid.Reposition ();
	}

    // Update is called once per frame
    void Update() {
        if (fCurScore < nScoreSum) {
            // Adds sum/divisor per second and clamps at the sum; for example, sum 300 with divisor
            // 1 adds 5 on a 1/60 s frame. A sum of zero or less never enters this branch.
            fCurScore += Time.deltaTime * nScoreSum  / divisor;
            fCurScore = Mathf.Clamp(fCurScore, 0, nScoreSum);
            labelScore.text = Util.GetScoreString((int)fCurScore, 18);
        }
    }
}
