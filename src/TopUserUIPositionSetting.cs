/*
 * Places the top bar's energy, gift, option and daily-login widgets once in Awake. It chooses one
 * of two fixed layouts by comparing server time with a fixed cutoff.
 */
using UnityEngine;

public class TopUserUIPositionSetting : MonoBehaviour {

	public Transform spriteEnergy;
	public UILabel labelEnergy;
	public Transform energySlider;
	public Transform labelEnergyCooltime;
	public Transform energyButton;

	public Transform giftButton;
	public Transform optionButton;
	public Transform giftCount;

	public GameObject dailyButton;
	
	void Awake()
	{

		System.DateTime nowTime = ServerTimer.ServerNow; 
		System.DateTime dateTime = new System.DateTime(2014,12,1); 
		
		// Before the cutoff the daily button is hidden, and the energy label is right-aligned
		// beside the slider.
		if(nowTime < dateTime) {
			spriteEnergy.localPosition = new Vector3(-83.5f, 92, 0);
			
			labelEnergy.pivot = UIWidget.Pivot.Right;
			labelEnergy.transform.localPosition = new Vector3(-48, 90, -1);
			
			energySlider.localPosition = new Vector3(-46.5f, 90, 0);
			
			labelEnergyCooltime.localPosition = new Vector3(1.5f, 91, -1);
			
			energyButton.localPosition = new Vector3(60, 91, 0);
			
			giftButton.localPosition = new Vector3(94, 10, 0);
			optionButton.localPosition = new Vector3(131, 9, 0);
			
			giftCount.localPosition = new Vector3(105, 20, 0);
			dailyButton.transform.localPosition = new Vector3(136, 10, 0);
			dailyButton.SetActive(false);
		}
		else {
			// After the cutoff the daily button is shown at x 136 and the other widgets move left
			// to make room, for example gift from 94 to 72 and option from 131 to 103. The energy
			// label is centred under the sprite, which moves up from y 92 to 101.
			spriteEnergy.localPosition = new Vector3(-83.5f, 101, 0);
			
			labelEnergy.pivot = UIWidget.Pivot.Center;
			labelEnergy.transform.localPosition = new Vector3(-83, 79, -1);
			
			energySlider.localPosition = new Vector3(-64, 90, 0);
			
			labelEnergyCooltime.localPosition = new Vector3(-16, 91, -1);
			
			energyButton.localPosition = new Vector3(42, 91, 0);
			
			
			giftButton.localPosition = new Vector3(72, 10, 0);
			optionButton.localPosition = new Vector3(103, 9, 0);
			
			giftCount.localPosition = new Vector3(83, 20, 0);
			dailyButton.transform.localPosition = new Vector3(136, 10, 0);
			dailyButton.SetActive(true);
		}
		
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
