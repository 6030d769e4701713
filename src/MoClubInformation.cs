/*
 * Shows the user's club summary: emblem and both jerseys, creation date, name, nationality and
 * flag, fan count and squad size. Set reads all of it from the user and team singletons each time
 * it runs. OnDestroy releases the three textures that Set built. Two handlers open the rename and
 * nationality popups, and each refuses while an active copy exists.
 */
using UnityEngine;

public class MoClubInformation:MonoBehaviour {
	public UILabel labelClubCreation;
	public UILabel labelClubName;
	public UILabel labelClubNation;
	public UITexture flag;
	public UILabel labelNumOfFan;
	public UILabel labelNumOfPlayer;
	public HorizontalLayout layoutClubName;
	public HorizontalLayout layoutNational;
	public UITexture emblem;
	public UITexture homeJersey;
	public UITexture awayJersey;

	public GameObject goChangeClubNamePrefab;
	public GameObject goChangeNationPrefab;

	#region public
	public void Set () {
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

		// Each texture is hidden before it is rebuilt; the three Build calls pair with the Destroy
		// calls in OnDestroy.
		emblem.gameObject.SetActive (false);
		homeJersey.gameObject.SetActive (false);
		awayJersey.gameObject.SetActive (false);

		LargeEmblemUi.Build (emblem, userInfo.TeamEmblem);
		LargeJerseyUi.Build (homeJersey, userInfo.nHomeJersey);
		LargeJerseyUi.Build (awayJersey, userInfo.nAwayJersey);

		// 클럽 정보
		labelClubCreation.text = userInfo.dtRegTime.ToString ("yyyy.MM.dd");

		UpdateClubName ();
		UpdateNational ();

		// 클럽 팬 수
		labelNumOfFan.text = userInfo.nFanTotalCount.ToString ("N0");
		labelNumOfPlayer.text = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList.Count.ToString ();
	}

	void OnDestroy () {
		LargeEmblemUi.Destroy (emblem);
		LargeJerseyUi.Destroy (homeJersey);
		LargeJerseyUi.Destroy (awayJersey);
	}

	/// <summary>
	/// Turns the flag object on and puts the given texture on its material.
	/// </summary>
	void SetTextureFlag ( Texture _texture ) {
		flag.gameObject.SetActive ( true );
		flag.material.mainTexture = _texture;
	}

	private void UpdateClubName () {
		labelClubName.text = Singleton<UserManager>.UniqueInstance.UserInfo.StrTeamName;
		layoutClubName.Reposition ();
	}

	void UpdateNational() {
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

		// 나라 정보, 아무 때나 바뀔 수 있다. 최신을 받자.
		TFCountry country = Singleton<TFPermanentData>.UniqueInstance.GetCountry (userInfo.Nationality );
		// For an unknown nationality the label keeps its previous text.
		if ( country != null ) {
			labelClubNation.text = country.sCountryName;
		}
		// Hidden before MoFlagUi builds the flag for the current nationality.
		flag.gameObject.SetActive (false);

		MoFlagUi.Build ( flag, userInfo.Nationality );
		layoutNational.Reposition ();
	}

	void OnChangeClubNamePopup() {

		if ( goChangeClubNamePrefab == null ) {
			F1Logger.Logger.LogWarning("ClubInformation.cs - OnChangeClubNamePopup, Prefab is NULL!");
			return;
		}

		// FindObjectOfType only finds active objects, so only an open rename popup blocks a new
		// one.
		ChangeClubName ccn = UnityEngine.Object.FindObjectOfType(typeof(ChangeClubName)) as ChangeClubName;
		if ( ccn != null ) {
			F1Logger.Logger.LogWarning("ChangeClubNamePopup is Duplicate!");
			return;
		}

		GameObject go = (GameObject)GameObject.Instantiate (goChangeClubNamePrefab);
		// Needs an object named Anchor in the scene; otherwise Find returns null and reading its
		// transform throws.
		go.transform.parent = GameObject.Find("Anchor").transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0f, 0f, -100f);
	}

	void OnChangeNationPopup() {

		if ( goChangeNationPrefab == null ) {
			F1Logger.Logger.LogWarning("ClubInformation.cs - OnChangeNationPopup, Prefab is NULL!");
			return;
		}

		ChangeNationalityPopup ccn = UnityEngine.Object.FindObjectOfType(typeof(ChangeNationalityPopup)) as ChangeNationalityPopup;
		if ( ccn != null ) {
			F1Logger.Logger.LogWarning("ChangeClubNamePopup is Duplicate!");
			return;
		}

		GameObject go = (GameObject)GameObject.Instantiate (goChangeNationPrefab);
		go.transform.parent = GameObject.Find("Anchor").transform;
		go.transform.localScale = Vector3.one;
		// Placed at z -500, where the rename popup uses -100.
		go.transform.localPosition = new Vector3(0f, 0f, -500f);
	}
	#endregion
}
