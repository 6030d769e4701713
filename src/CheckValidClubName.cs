/*
 * Shows ban-word and special-character errors for a club name in two labels, checking an empty
 * string at Start and the given text on each submit. When a check returns no error, its label
 * shows the matching string-table entry formatted with an empty argument instead.
 */
using UnityEngine;

public class CheckValidClubName : MonoBehaviour {

	public	UIInput		clubName;
	public	UILabel		banError;
	public	UILabel		specialCharError;

	private void OnInput( string text ) {
		string		_str;

		_str = clubName.text;
		CheckValidation( _str );

	}

	public void OnSubmit(string str) {
		CheckValidation( str );

	}

	private void CheckValidation( string str ) {
		string		_error;

		_error = Util.GetBanErrorString( str );
		if( !string.IsNullOrEmpty(_error) ) {
			banError.text = _error;
		}
		else {
			banError.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(31002), string.Empty);
		}

		_error = Util.GetSpecialCharacterErrorString( str );
		if( !string.IsNullOrEmpty(_error) ) {
			specialCharError.text = _error;
		}
		else {
			specialCharError.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(31001), string.Empty);
		}
	}


	private void Awake() {
		clubName.onSubmit = new UIInput.OnSubmit( OnSubmit );
	}

	private void Start() {
		CheckValidation(string.Empty);
	}
}
