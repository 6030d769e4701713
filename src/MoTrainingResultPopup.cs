/*
 * Runs a training result popup in two stages: a gauge shows first, then a result panel fades,
 * slides and scales in with a sound that depends on the result level. SetData passes the result to
 * the panel and stores its level, so it must run before StartResultPopup, which reads that level
 * to choose the sound. The main bar's back button does nothing until StartResultPopup points it at
 * OnOkClicked. OnOkClicked then either returns to individual EXP training selection and destroys
 * the popup, or opens the training report.
 */
using UnityEngine;

public class MoTrainingResultPopup : MonoBehaviour
{
    [SerializeField]
    private TrainingResultPopup_Gauge gauge;

    [SerializeField]
    private MoTrainingResultPopup_Result result;

    private TrainingResult.E_LEVEL eLevel;

    private MoMainbarSetter mainbar;

    void Awake()
    {
        mainbar = FindObjectOfType(typeof(MoMainbarSetter)) as MoMainbarSetter;

        // The back button is given an empty handler so that pressing it during the gauge stage
        // does nothing.
        mainbar.backButtonListener.onClick = (go) =>
        {

        };

        gauge.gameObject.SetActive(true);
        result.gameObject.SetActive(false);

        MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Traning_Motion, false);
    }

    public void SetData(TrainingResultPopup.E_TYPE _eType, int _nTrainingId, TrainingResult _trainingResult, int _nBonusPercent)
    {
        result.SetData(_eType, _nTrainingId, _trainingResult, _nBonusPercent);
        eLevel = _trainingResult.eLevel;
    }

    void StartResultPopup()
    {
        // From this point on, the back button acts like the OK button.
        mainbar.backButtonListener.onClick = (go) =>
        {
            OnOkClicked();
        };

        result.gameObject.SetActive(true);
        // Snapping alpha to 0 with a zero-length tween, then tweening to 1 over 0.2 s, makes the
        // panel fade in from invisible on every call.
        result.gameObject.TweenAlphaBegin(0, 0);
        result.gameObject.TweenAlphaBegin(0.2f, 1);

        MoIndividualEXPTrainingSelectMgr individualMgr = FindObjectOfType(typeof(MoIndividualEXPTrainingSelectMgr)) as MoIndividualEXPTrainingSelectMgr;
      
        float targetYPos = 0.0f;
        // The panel sits at y 100 when an individual EXP training select manager is in the scene,
        // and at y 0 otherwise.
        if (individualMgr == null )
        {
            targetYPos = 0.0f;
        }
        else
        {
            targetYPos = 100.0f;
            Vector3 currPos = result.transform.localPosition;
            currPos.y = 100.0f;
            result.transform.localPosition = currPos;
        }
        

        // Snapping to z -100 and then tweening to z -1 over 0.5 s slides the panel forward into
        // place at the chosen height.
        TweenPosition.Begin(result.gameObject, 0, new Vector3(0, targetYPos, -100));
        TweenPosition.Begin(result.gameObject, 0.5f, new Vector3(0, targetYPos, -1));

        if (eLevel == TrainingResult.E_LEVEL.FANTASTIC)
        {
            MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Fantastic_Popup, false);
        }
        else if (eLevel == TrainingResult.E_LEVEL.VERY_GOOD)
        {
            MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_VeryGood_Popup, false);
        }
        else if (eLevel == TrainingResult.E_LEVEL.GOOD_JOB)
        {
            MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_GoodJob_Popup, false);
        }

        // This is a separate check, so only the four listed levels play a sound; any other level
        // value plays none.
        if (eLevel == TrainingResult.E_LEVEL.NORMAL)
        {
            MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Success_Popup, false);
        }
    }

    void EndGague()
    {
        gauge.gameObject.SetActive(false);
    }

    void OnOkClicked()
    {
        // Clicks are ignored until the result panel is showing.
        if (result.gameObject.activeSelf)
		{
			MoTrainingManager manager = transform.parent.GetComponent<MoTrainingManager>();
            if (manager != null)
            {
                if (manager.individualEXPUIController.expTrainingState == MoTrainingIndividualEXPUIController.IndividualEXPTrainingState.SelectTraining)
                {
                    manager.GoSelectIndividualEXPSelectRoom();
                    manager.individualEXPUIController.OnInitState();
                    // Only this branch destroys the popup; the report branch leaves it in place.
                    Destroy(gameObject);
                }
                else
                {
                    manager.GoTrainingReport();
                }
            }
        }
    }
}
