/*
 * Reads six order sliders and sends their step positions as one save packet, one byte per slider
 * in a fixed order: team mentality, focus passing, pressing, tackling, passing, marking.
 */
using UnityEngine;
using NetworkModule;

public class OrderSaveButton : MonoBehaviour {
	
	public UISlider					TeamMentalSlider;
	public UISlider					FocusPassingSlider;
	public UISlider					PressingSlider;
	public UISlider					TacklingSlider;
	public UISlider					PassingSlider;
	public UISlider					MarkingSlider;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnClick ()
	{
		OutPacket pOut = new OutPacket ( Protocol.ECLIENTINTER.CI_SaveFormationOrder );
		
		byte	TeamMentalData;
		
		// Turns the slider value into a zero-based step index and adds one to make a one-based
		// level. For a five-step slider at 0.5, this gives 50 / 25 = 2, so 3 is sent. The cast to
		// byte drops any fraction.
		TeamMentalData = (byte)( TeamMentalSlider.sliderValue * 100f / ( 100f / ( TeamMentalSlider.numberOfSteps - 1 ) ) );
		pOut.Encode1 ( TeamMentalData += 1 );
		TeamMentalData = (byte)( FocusPassingSlider.sliderValue * 100f / ( 100f / ( FocusPassingSlider.numberOfSteps - 1 ) ) );
		pOut.Encode1 ( TeamMentalData += 1 );
		TeamMentalData = (byte)( PressingSlider.sliderValue * 100f / ( 100f / ( PressingSlider.numberOfSteps - 1 ) ) );
		pOut.Encode1 ( TeamMentalData += 1 );
		TeamMentalData = (byte)( TacklingSlider.sliderValue * 100f / ( 100f / ( TacklingSlider.numberOfSteps - 1 ) ) );
		pOut.Encode1 ( TeamMentalData += 1 );
		TeamMentalData = (byte)( PassingSlider.sliderValue * 100f / ( 100f / ( PassingSlider.numberOfSteps - 1 ) ) );
		pOut.Encode1 ( TeamMentalData += 1 );
		TeamMentalData = (byte)( MarkingSlider.sliderValue * 100f / ( 100f / ( MarkingSlider.numberOfSteps - 1 ) ) );
		pOut.Encode1 ( TeamMentalData += 1 );
		
		// The packet goes through the shared network manager, with NUM_IC as the second argument.
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket ( pOut, Protocol.EINTERCLIENT.NUM_IC );
	}
}
