/*
 * Shows a player's overall score as a counter that counts up from 0, and builds one
 * PlayerScoreUICategory row per score category. SetData clears the grid, creates the rows from the
 * prefab, and resets the counter. Update then raises the counter toward the stat sum.
 */
using UnityEngine;

public class PlayerScoreUIAll : MonoBehaviour
{
    [SerializeField] private UILabel labelScore;
    [SerializeField] private UIGrid grid;
    [SerializeField] private GameObject scoreCategoryPrefab;

    int nScoreSum;
    float fCurScore;

    public void SetData(TFPlayer _player)
    {
        nScoreSum = _player.caVarAttr.GetStatSum();
        fCurScore = 0f;

        // The loop can use indexes because Unity destroys objects at the end of the frame, so
        // childCount does not shrink while it runs.
        for (int index = 0; index < grid.transform.childCount; ++index)
        {
            DestroyObject(grid.transform.GetChild(index).gameObject);
        }
        // Detaching the children removes the doomed rows from the grid at once, so Reposition lays
        // out only the new ones.
        grid.transform.DetachChildren();

        for (Constant.ESCORE_CATEGORY i = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK; i < Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_NUM; i++)
        {
            GameObject scoreCategoryObj = (GameObject)Instantiate(scoreCategoryPrefab, Vector3.zero, Quaternion.identity);
            scoreCategoryObj.name = string.Format("{0}_{1}", (int)i, i.ToString());
            scoreCategoryObj.transform.parent = grid.transform;
            scoreCategoryObj.transform.localPosition = Vector3.zero;
            scoreCategoryObj.transform.localScale = Vector3.one;

            scoreCategoryObj.GetComponent<PlayerScoreUICategory>().SetData(i, _player);
        }
        grid.Reposition();
    }

    void Update()
    {
        if(fCurScore < nScoreSum)
        {
            // The counter rises by half the sum per second, so it reaches the total in about 2
            // seconds. For a sum of 900, that is 450 per second. A sum of 0 or less never updates
            // the label.
            fCurScore += Time.deltaTime * nScoreSum / 2f ;
            fCurScore = Mathf.Clamp(fCurScore, 0f, nScoreSum);
			labelScore.text = Util.GetScoreString((int)fCurScore, 18);
        }
    }
}
