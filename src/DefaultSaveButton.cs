/*
 * Saves squad edits, sending only the parts whose working data differs from the saved copy: the
 * formation, the six tactical orders and the tendency. Orders go to the server as one packet built
 * from six sliders. A loading effect starts on each click. OnDisable removes it, so it lasts until
 * this button's panel is deactivated.
 */
using UnityEngine;
using Protocol;
using NetworkModule;

public class DefaultSaveButton : MonoBehaviour
{	
	
	public UISlider TeamMentalSlider;
	public UISlider FocusPassingSlider;	
	public UISlider PressingSlider;
	public UISlider TacklingSlider;	
	public UISlider PassingSlider;
	public UISlider MarkingSlider;
	
	void OnDisable()
	{
		Util.DeleteLoadingEffect();		
	}
	
	/// <summary>
	/// Each slider is turned into a 1-based step number. Example with numberOfSteps 5 and
	/// sliderValue 0.5: 50 / (100 / 4) = 2, cast to byte, plus 1 gives 3. The six bytes are written
	/// in this slider order, and the receiver reads them in that order.
	/// </summary>
	public void SaveOrder()
	{
		OutPacket packet = new OutPacket(ECLIENTINTER.CI_SaveFormationOrder);     
		byte nTransOrder;
		nTransOrder = (byte)((this.TeamMentalSlider.sliderValue*100) / (100.0f / (TeamMentalSlider.numberOfSteps - 1)));
		packet.Encode1 (nTransOrder = (byte) (nTransOrder+1));
			
		nTransOrder =(byte)((this.FocusPassingSlider.sliderValue*100) / (100.0f / (FocusPassingSlider.numberOfSteps - 1)));
		packet.Encode1 (nTransOrder = (byte) (nTransOrder+1));
		
		nTransOrder =(byte)((this.PressingSlider.sliderValue*100) / (100.0f / (PressingSlider.numberOfSteps - 1)));
		packet.Encode1 (nTransOrder = (byte) (nTransOrder+1));
		
		nTransOrder =(byte)((this.TacklingSlider.sliderValue*100) / (100.0f / (TacklingSlider.numberOfSteps - 1)));
		packet.Encode1 (nTransOrder = (byte) (nTransOrder+1));
		
		nTransOrder =(byte)((this.PassingSlider.sliderValue*100) / (100.0f / (PassingSlider.numberOfSteps - 1)));
		packet.Encode1 (nTransOrder = (byte) (nTransOrder+1));
		
		nTransOrder =(byte)((this.MarkingSlider.sliderValue*100) / (100.0f / (MarkingSlider.numberOfSteps - 1)));
		packet.Encode1 (nTransOrder = (byte) (nTransOrder+1));
		
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket (packet, EINTERCLIENT.NUM_IC);
	}
	
	public void OnClick()
	{		
		TeamInfo pTeamInfo = Singleton< UserManager >.UniqueInstance.TeamInfo;
		bool bChanged = false;
		// If nothing changed, the SetActive(false) at the end disables this object, and OnDisable
		// removes this effect at once.
		Util.LoadingEffect(0);	
		// Position, autosub and autosub-order edits all live in the formation, so one commit
		// covers all three.
		if(pTeamInfo.IsEqualFormationPosition() == false || 
			pTeamInfo.IsEqualFormationAutosub() == false ||
			pTeamInfo.IsEqualFormationAutosubOrder() == false)
		{				
			pTeamInfo.CommitFormation();			
			bChanged = true;
		}
		if(pTeamInfo.IsEqualOrder() == false)
		{				
			SaveOrder();
			bChanged = true;							
		}
		if(pTeamInfo.IsEqualTendency() == false)
		{					
    		pTeamInfo.SaveTendency();
			bChanged = true;
		}			
		
		// The panel stays open, still showing the loading effect, while a save is in progress. It
		// is hidden when there was nothing to save.
		transform.parent.gameObject.SetActive(bChanged);	
	}
}
