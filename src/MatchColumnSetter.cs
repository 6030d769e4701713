/*
 * Lays out the header row of the match player list for PvE or PvP. It moves eight labels to
 * per-mode x positions, gives the variable column its own string ID and tooltip, and switches the
 * background sprite.
 */
using UnityEngine;

public class MatchColumnSetter : MonoBehaviour {
    public UILabel labelPosition;
    public UILabel labelName;
    public UILabel labelStatus;
    public UILabel labelPS;
    public UILabel labelVariable;
    public UILabel labelStamina;
    public UILabel labelSkill;
    public UILabel labelRat;
    public UISprite spriteColumn;

    UILabel[] aLabel;
    float[] aPvPPositionX;
    float[] aPvEPositionX;

    void Awake() {
        // The label array and both position arrays are index-aligned at eight entries each.
        // SetColumn relies on this and on Awake having already run.
        aLabel = new UILabel[] { labelPosition, labelName, labelStatus, labelPS, labelVariable, labelStamina, labelSkill, labelRat};

        aPvPPositionX = new float[] { -181f, -130.5f, -82f, -46.5f, -21f, 7f, 37f, 62f };
        aPvEPositionX = new float[] { -181f, -128.5f, -76f, -41.5f, -17f, 8f, 37f, 63f };
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetColumn(bool _bPvE) {
        int nStringID = 0;
        if (_bPvE) {
            for (int i = 0; i < aLabel.Length; i++) {
                aLabel[i].transform.localPosition = new Vector3(aPvEPositionX[i], 1.5f, 0);
            }
            labelVariable.stringId = 70028;
            nStringID = 91000206;
            spriteColumn.spriteName = "match gage_play list_pve";
        } else {
            for (int i = 0; i < aLabel.Length; i++) {
                aLabel[i].transform.localPosition = new Vector3(aPvPPositionX[i], 1.5f, 0);
            }
            labelVariable.stringId = 91002000;
            nStringID = 91002002;
            spriteColumn.spriteName = "match gage_play list_pvp";
        }

        // Both branches set a non-zero ID, so the tooltip message is always sent;
        // DontRequireReceiver means no error is raised if no component handles it.
        if (nStringID != 0)
            labelVariable.SendMessage("SetTooltipStringID", nStringID, SendMessageOptions.DontRequireReceiver);
    }
}
