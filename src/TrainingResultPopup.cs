/*
 * Runs a training result popup in two stages. It opens with the gauge shown and the result panel
 * hidden. SetData passes the training data to the result panel and keeps the result level. The
 * gauge child later sends StartResultPopup and EndGague by message, which fade and slide the
 * result in and hide the gauge. While this popup is enabled it raises a flag on any TrainingMgr in
 * the scene. OK and cancel close it only once the result is showing.
 */
using UnityEngine;

/// <summary>
/// 훈련 결과 팝업 TrainingResultPopup
/// </summary>
public class TrainingResultPopup : MonoBehaviour
{
	public enum E_TYPE
	{
		TEAM = 0,
		INDIVIDUAL = 1,
		INDIVIDUAL_EXP = 2,
	}

	[SerializeField]
	private TrainingResultPopup_Gauge gauge = null;
	[SerializeField]
	private TrainingResultPopup_Result result = null;
	
	private TrainingResult.E_LEVEL eLevel;

	void Awake()
	{
		// The result panel stays hidden until the gauge animation sends StartResultPopup.
		gauge.gameObject.SetActive(true);
		result.gameObject.SetActive(false);

		MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Traning_Motion);
	}

	void OnEnable()
	{
		TrainingMgr trainingMgr = FindObjectOfType(typeof(TrainingMgr)) as TrainingMgr;
		if (trainingMgr != null) {
			// The manager's fShowTrainingResultPopup follows whether this popup is enabled;
			// OnDisable clears it again. Nothing happens if no TrainingMgr exists.
			trainingMgr.fShowTrainingResultPopup = true;
		}
	}
	void OnDisable()
	{
		TrainingMgr trainingMgr = FindObjectOfType(typeof(TrainingMgr)) as TrainingMgr;
		if (trainingMgr != null) {
			trainingMgr.fShowTrainingResultPopup = false;
		}
	}
	
	public void SetData(E_TYPE _eType, int _nTrainingId, TrainingResult _trainingResult, int _nBonusPercent)
	{
		result.SetData(_eType, _nTrainingId, _trainingResult, _nBonusPercent);
		// The level is kept because StartResultPopup, which runs later by message, picks its sound
		// from it. SetData therefore has to run before the gauge finishes.
		eLevel = _trainingResult.eLevel;
	}

	private void StartResultPopup()
	{
		result.gameObject.SetActive(true);
		// Tweens with zero duration snap alpha to 0 and z to -100 first; then alpha fades to 1
		// over 0.2 s and z moves to -1 over 0.5 s.
		result.gameObject.TweenAlphaBegin(0.0f, 0.0f);
		result.gameObject.TweenAlphaBegin(0.2f, 1.0f);
		TweenPosition.Begin(result.gameObject, 0.0f, new Vector3(0.0f, 0.0f, -100.0f));
		TweenPosition.Begin(result.gameObject, 0.5f, new Vector3(0.0f, 0.0f, -1.0f));
		if (eLevel == TrainingResult.E_LEVEL.FANTASTIC) {
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Fantastic_Popup);
		}
		else if (eLevel == TrainingResult.E_LEVEL.VERY_GOOD) {
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_VeryGood_Popup);
		}
		else if (eLevel == TrainingResult.E_LEVEL.GOOD_JOB) {
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_GoodJob_Popup);
		}
		// This is a separate if rather than an else-if. NORMAL matches none of the branches above,
		// so each level plays at most one sound.
		if (eLevel == TrainingResult.E_LEVEL.NORMAL) {
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.UI_Success_Popup); 
		}
	}

	private void EndGague()
	{
		gauge.gameObject.SetActive(false);
	}

	private void OnClickOk()
	{
		// Clicks are ignored while only the gauge is showing. Destroy is deferred to the end of
		// the frame, so the lookup below still runs. If the EXP training list manager exists, the
		// EXP training popup is reopened. Cancel does the same as OK.
		if (result.gameObject.activeSelf) {
			Destroy(gameObject);
			IndividualEXPTrainingListMgr individualEXPTrainingListMgr = FindObjectOfType(typeof(IndividualEXPTrainingListMgr)) as IndividualEXPTrainingListMgr;
			if (individualEXPTrainingListMgr != null) {
				Training_IndividualEXPTraining training_IndividualEXPTraining = FindObjectOfType(typeof(Training_IndividualEXPTraining)) as Training_IndividualEXPTraining;
				if (training_IndividualEXPTraining != null) {
					training_IndividualEXPTraining.OnOpenEXPTrainingPopup();
				}
			}
		}
	}

	private void OnClickCancel()
	{
		OnClickOk();
	}
}
