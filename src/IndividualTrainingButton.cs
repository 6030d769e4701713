/*
 * Opens the building popup only when the manager's bUnLock entry at iNum is true, then copies this
 * button's name label into the popup's title.
 */
using UnityEngine;

public class IndividualTrainingButton : MonoBehaviour 
{
	public UILabel strIndividualName;
	public GameObject goPopup;
	public IndividualMgr indiMgr;

	public int iNum;

	public string strPopupSpriteName;

	void Start () 
	{
	}


	void Update () {
	
	}
	public void OnClick()
	{
		if (indiMgr.bUnLock[iNum])
		{
			goPopup.SetActive(true);
			goPopup.transform.GetComponent<IndividualPopup>().labelBuildingName.text = strIndividualName.text;
		}
	}
}
