/*
 * Shows one score category: its name, a gauge and a counter that count up over about 2 seconds,
 * and a grid of per-score PlayerScoreUIDetail items. SetData rebuilds the item grid for the
 * category. Update then animates the gauge.
 */
using UnityEngine;

public class PlayerScoreUICategory : MonoBehaviour
{
    [SerializeField] private UIGrid grid;
    [SerializeField] private GameObject scoreDetailPrefab;
    [SerializeField] private UILabel labelName;
    [SerializeField] private UISprite spriteGauge;
    [SerializeField] private UILabel labelScore;

    int nScoreSum;
    float fCurScore;

    public void SetData(Constant.ESCORE_CATEGORY _eType, TFPlayer _player)
    {
        // Indexed by category value, so there must be one string ID for each category.
        int[] nameStringIds = {70000020, 70000032, 70000042};
        labelName.stringId = nameStringIds[(int)_eType];
        nScoreSum = _player.caVarAttr.GetCategoryScoreSum(_eType);
        fCurScore = 0f;
        spriteGauge.fillAmount = 0f;

        // Old items are destroyed (deferred to the end of the frame) and detached, so the grid
        // lays out only the new items.
        for (int index = 0; index < grid.transform.childCount; ++index)
        {
            DestroyObject(grid.transform.GetChild(index).gameObject);
        }
        grid.transform.DetachChildren();

        // Each category owns an equal, consecutive block of PVAIDX values, so the block size is
        // the total score count divided by the category count.
        for (int index = 0; index < (int)Constant.PVAIDX.PLAYER_SCORE_NUM / (int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_NUM; ++index)
        {
			GameObject scoreDetailObj = (GameObject)Instantiate(scoreDetailPrefab, Vector3.zero, Quaternion.identity);
            scoreDetailObj.name = string.Format("{0}_item", index);
            scoreDetailObj.transform.parent = grid.transform;
            scoreDetailObj.transform.localPosition = Vector3.zero;
            scoreDetailObj.transform.localScale = Vector3.one;

            // The score index is the position within the block plus the block start. With six
            // scores per category, category 2's item 2 maps to 2 + 6 * 2 = 14.
            scoreDetailObj.GetComponent<PlayerScoreUIDetail>().SetData((Constant.PVAIDX)(index + ((int)Constant.PVAIDX.PLAYER_SCORE_NUM / (int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_NUM) * (int)_eType), _player);
        }

        grid.Reposition();

        // The label stays empty until the first gauge update writes the counter.
        labelScore.text = string.Empty;
    }

    void Update()
    {
        UpdateGauge();
    }

    void UpdateGauge()
    {
        if (fCurScore < nScoreSum)
        {
            // Rises by half the sum per second, reaching it in about 2 seconds.
            fCurScore += Time.deltaTime / 2f * nScoreSum;
            fCurScore = Mathf.Clamp(fCurScore, 0f, nScoreSum);
            // The gauge is full at a score of 600. A sum of 300 fills half of it.
            spriteGauge.fillAmount = fCurScore / 600f;
			labelScore.text = Util.GetScoreString((int)fCurScore, 6);
        }
    }
}
