/*
 * The start panel of an agent row, showing the scout cooldown duration and cost. objectCost and
 * labelCost are matched by index in E_COST_TYPE order: 0 is cash, 1 is points, 2 is FP, and
 * objectCost[3] is the free marker. Only nonzero prices are shown, and the layout is then
 * repositioned so the visible entries line up.
 */
using UnityEngine;


public class ScoutAgent_SetterStart : MonoBehaviour {

    public enum E_COST_TYPE
    {
        CASH,
        POINT,
        FP,
        FREE,
    }

    [SerializeField] UILabel labelCoolTime;
    [SerializeField] GameObject[] objectCost;
    [SerializeField] UILabel[] labelCost;
    [SerializeField] HorizontalLayout layout;
    [SerializeField] UILabel[] labelStatic;
    [SerializeField] GameObject objectStartButton;

    public void UpdateUI(int nAgentID)
    {
        TFAgent agentData = Singleton<TFPermanentData>.UniqueInstance.GetAgent(nAgentID);

        labelCoolTime.text = agentData.GetScoutCoolTimeString();

        objectCost[0].SetActive(agentData.nPriceCash > 0);
        labelCost[0].text = agentData.nPriceCash.ToString("N0");

        objectCost[1].SetActive(agentData.nPricePoint > 0);
        labelCost[1].text = agentData.nPricePoint.ToString("N0");

        objectCost[2].SetActive(agentData.nPriceFP > 0);
        labelCost[2].text = agentData.nPriceFP.ToString("N0");

        // The free marker has no label and shows whenever IsFreeAgent is true.
        objectCost[3].SetActive(agentData.IsFreeAgent());

        // Runs after all SetActive calls so hidden cost entries leave no gaps.
        layout.Reposition();
    }

    public void SetTextColorByBG(Color color)
    {
        for (int i = 0; i < labelStatic.Length; i++)
        {
            labelStatic[i].color = color;
        }
    }

    /// <summary>
    /// The parent hides the button while the reset effect plays and shows it again afterwards.
    /// </summary>
    public void SetActiveStartButton(bool fActive)
    {
        objectStartButton.SetActive(fActive);
    }
}
