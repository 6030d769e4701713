/*
 * Edits the user's options and saves them. OnEnable fills the two sliders, the screen buttons and
 * the language combo box from the option manager held by UserManager. Each control callback writes
 * its new value into that manager at once, so the edits are live before any save. OnClickSave
 * sends the options to the server only when the manager reports a change, then destroys the popup.
 * If the popup is disabled without a save, OnDisable asks the manager to reset the options.
 */
using UnityEngine;
using NetworkModule;

public class OptionPopup : MonoBehaviour
{
	public UISlider		bgmSlider;
	public UISlider		effectSoundSlider;
	
	public UIImageButton[] screenButtons;
	
	ComboBoxFlag		languageComboBox;
	
	/// <summary>
	/// Set only by OnClickSave; OnDisable reads it to decide whether the live edits are kept or
	/// reset.
	/// </summary>
	bool fChanged;		
	
	void Awake()
	{
		F1Logger.Logger.Log( "[OptionPopup::Awake] start." );
		
		// Init runs once here, while OnEnable rebinds the callback and the selection each time the
		// popup is shown.
		languageComboBox = transform.GetComponentInChildren<ComboBoxFlag>();
		if( languageComboBox == null )
		{
			Util.DisplayDialog( "OptionPopup::Awake", "languageComboBox is null" );
		}
		languageComboBox.Init();
	}
	
	void OnEnable()
	{
		F1Logger.Logger.Log( "[OptionPopup::OnEnable] start." );
		
		// Stored option values are 100 times the slider value: a stored 75 shows as 0.75.
		bgmSlider.sliderValue = GetOption( option.E_TYPE.BGM ) * 0.01f;
		effectSoundSlider.sliderValue = GetOption( option.E_TYPE.EFFECT_SOUND ) * 0.01f;
		
		UpdateScreenButton();
		
		languageComboBox.SetCallback( OnSelectionChangeLanguage );
		Singleton<StringTable>.UniqueInstance.SetOptionComboBox( languageComboBox, GetOption( option.E_TYPE.LANGUAGE ) );
		
		// Cleared after the controls are filled, so only a save made during this showing counts.
		fChanged = false;
	}
	
	void OnDisable()
	{
		if( !fChanged )
		{
			// The setters wrote straight into the option manager, so closing without saving asks
			// it to undo those edits.
			Singleton<UserManager>.UniqueInstance.optionManager.ResetOption();
		}
	}
	
	int	GetOption( option.E_TYPE _eType )
	{
		return Singleton<UserManager>.UniqueInstance.optionManager.GetOption( _eType );
	}
	
	void SetOption( option.E_TYPE _eType, int _nValue )
	{
		Singleton<UserManager>.UniqueInstance.optionManager.SetOption( _eType, _nValue );
	}
	
	void OnSliderChangeBGM( float _fStepValue )
	{
		F1Logger.Logger.Log( string.Format( "[OptionPopup::OnSliderChangeBGM] _fStepValue[{0}]", _fStepValue ) );
		
		// This is the inverse of the OnEnable scaling; the int cast truncates, so a slider value
		// of 0.756 is stored as 75.
		SetOption( option.E_TYPE.BGM, (int)( _fStepValue * 100 ) );
	}
	
	void OnSliderChangeEffectSound( float _fStepValue )
	{
		F1Logger.Logger.Log( string.Format( "[OptionPopup::OnSliderChangeEffectSound] _fStepValue[{0}]", _fStepValue ) );
		
		SetOption( option.E_TYPE.EFFECT_SOUND, (int)( _fStepValue * 100 ) );
	}
	
	void OnClickScreenButton()
	{
		// Toggles between 0 and 1, and any stored value other than 0 becomes 0.
		if( GetOption( option.E_TYPE.SCREEN ) == 0 )
		{
			SetOption( option.E_TYPE.SCREEN, 1 );
		}
		else
		{
			SetOption( option.E_TYPE.SCREEN, 0 );
		}
		
		UpdateScreenButton();
	}
	
	/// <summary>
	/// Disables the button for the current screen mode and enables the one after it. The index is
	/// SCREEN and SCREEN + 1, wrapping to the start of screenButtons past its last entry.
	/// </summary>
	void UpdateScreenButton()
	{
		F1Logger.Logger.Log( string.Format( "[OptionPopup::UpdateScreenButton] curScreenType[{0}]", GetOption( option.E_TYPE.SCREEN ) ) );
		
		screenButtons[GetOption( option.E_TYPE.SCREEN )].isEnabled = false;
		screenButtons[GetOption( option.E_TYPE.SCREEN )].GetComponentInChildren<UILabel>().color = FontManager.FontColor.white;
		screenButtons[GetOption( option.E_TYPE.SCREEN )].GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.Shadow;
		
		screenButtons[( GetOption( option.E_TYPE.SCREEN ) + 1 ) % screenButtons.Length].isEnabled = true;
		screenButtons[( GetOption( option.E_TYPE.SCREEN ) + 1 ) % screenButtons.Length].GetComponentInChildren<UILabel>().color = FontManager.FontColor.darkGray;
		screenButtons[( GetOption( option.E_TYPE.SCREEN ) + 1 ) % screenButtons.Length].GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.None;
	}
	
	void OnSelectionChangeLanguage( int _nValue )
	{
		F1Logger.Logger.Log( string.Format( "[OptionPopup::OnSelectionChangeLanguage] _nValue[{0}]", _nValue ) );
		
		SetOption( option.E_TYPE.LANGUAGE, _nValue );
	}

	void OnClockOk()
	{
		OnClickSave();
	}
	
	void OnClickSave()
	{
		// Set before Destroy, so the OnDisable that destruction triggers skips ResetOption.
		fChanged = true;
		
		if( Singleton<UserManager>.UniqueInstance.optionManager.IsChange() )
		{
			// The options are synced and sent as CI_UpdateOption only when the manager reports a
			// difference; otherwise the popup simply closes.
			Singleton<UserManager>.UniqueInstance.optionManager.SyncOption();
			
			OutPacket op = new OutPacket( Protocol.ECLIENTINTER.CI_UpdateOption );
			Singleton<UserManager>.UniqueInstance.optionManager.EncodeInto( op );
			MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( op, Protocol.EINTERCLIENT.NUM_IC );						
		}
		
		GameObject.Destroy( gameObject );
	}
}
