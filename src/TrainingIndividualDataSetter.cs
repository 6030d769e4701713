/*
 * Shows one individual-training entry and handles its purchase button. SetData fills the labels
 * from a TFIndividualTraining record and shows an event marker if the event manager reports the
 * training as active. MultiplePrice rescales the shown cost for a repeat count. OnSendTraining
 * reads the cost back from the label text, checks the user's points and manager level, and then
 * sends SendIndividualTraining up the hierarchy.
 */
using UnityEngine;

public class TrainingIndividualDataSetter : MonoBehaviour
{
    public UILabel ExpLabel;
    public UILabel PCountLabel;
    public UILabel MinuteLabel;
    public UILabel TrainingNameLabel;

    public TFIndividualTraining individualTraining;

    public GameObject objectEvent;	// !!!: 이벤트

	// Use this for initialization
	void Start ()
    {

	}

    // Update is called once per frame
    void Update()
    {
    }

    public void MultiplePrice(int nCount)
    {
        // Counts above 3 leave the label unchanged. The cost is nCount × nLP × factor: with nLP
        // 10, a count of 1 gives 10, 2 gives 2 × 10 × 1.5 = 30, and 3 gives 3 × 10 × 2 = 60.
        if (nCount > 3)
        {
            return;
        }

        if (individualTraining.nLP != 0)
        {
            float per = 1f;
            if (nCount == 2)
            {
                per = 1.5f;
            }
            else if (nCount == 3)
            {
                per = 2f;
            }
            PCountLabel.text = "-" + ((int)(nCount * individualTraining.nLP * per)).ToString();
        }
        else
        {
            PCountLabel.text = "0";
        }
    }

    public void SetData(TFIndividualTraining training)
    {
        individualTraining = training;
        ExpLabel.text = "" + training.nSkillExp;
        // A positive cost is shown with a leading minus; otherwise the label shows "0".
        PCountLabel.text = (training.nLP > 0) ? "-" + training.nLP : "0";
        MinuteLabel.text = "" + training.nRetryTime;
        TrainingNameLabel.stringId = training.nNameStringID;

        // !!!: 이벤트
        bool IsActive = Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.IndividualTraining, training.nTrainingID);
        objectEvent.SetActive(IsActive);
    }

    public void OnSendTraining()
    {
        // The price is parsed from the label, so what is checked is the amount currently
        // displayed. Abs removes the minus, turning "-30" into 30. Text that is not an integer
        // makes Convert.ToInt32 throw a FormatException.
        int price = System.Math.Abs(System.Convert.ToInt32(PCountLabel.text));
        UserInfo userInfo = (UserInfo)Singleton<UserManager>.UniqueInstance.UserInfo;
        if (price > Singleton<UserManager>.UniqueInstance.UserInfo.Point)
        {
            // With too few points, an OK/Cancel box offers OnGotoShopPage, which opens the shop on
            // its money tab.
            Util.AddMessageBoxWithImg(91003002, "point6", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage, null);
        }
        else if (userInfo.ManagerLevel < individualTraining.nLimitManagerLevel)
        {
            Util.AddMessageBox(210067, MessageBox.TYPE.OK, null, null, null);
        }
        else
        {
            // The message goes to the fifth ancestor, so this entry must sit exactly that deep
            // below the object that handles SendIndividualTraining.
            transform.parent.parent.parent.parent.parent.gameObject.SendMessage("SendIndividualTraining", individualTraining.nTrainingID);
        }
    }

    void OnGotoShopPage()
    {
        Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.MONEY;
        UtilObject.UniqueInstance.CheckChangeInformation("Shop");
    }
}
