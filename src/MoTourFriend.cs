/*
 * Shows one friend in the tour friend list: flag, emblem, manager name, team score and level, the
 * friend's star player with stats and optional skill, a profile picture and a cooldown countdown.
 * SetFriendInfo fills the labels and starts the timer, and sets Disabled while the cooldown runs.
 * Update then ticks the timer each frame until it ends, which returns the row to Normal and pauses
 * it. The picture is fetched one frame after the contents are set, trying cached textures, then
 * cached URLs, then a Facebook Graph request. Clicks reach the select action only when the row is
 * not Disabled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using F1SimulationEngine;

public class MoTourFriend : TextureDownloadListItem {
	public enum Status {
		Unknown, Normal, Pressed, Disabled
	}

	[Serializable]
	public class StarPlayer {
		public UISprite PositionSprite;

		public UILabel PositionLabel;

		public UILabel NameLabel;

		public UILabel LevelLabel;

		public UILabel PsLabel;

		public UILabel AttackLabel;

		public UILabel DefenceLabel;

		public UILabel PnmLabel;

		public MoSkillUi Skill;

		public UILabel SkillLevelLabel;

		public UILabel SkillNameLabel;

		public Position Position {
			set {
				PositionLabel.text = PlayerFieldPosition.PositionName(value);
				PositionSprite.spriteName = "pre position_" + SpriteNameMap.PieceBox(value);
			}
		}

		public void SetName(string firstName, string lastName) {
			// Only lastName reaches the label; firstName is not used.
			NameLabel.ShortenText(lastName, "...");
		}

		public int Level {
			set {
				LevelLabel.text = _PrependLv(value);
			}
		}

		public int Ps {
			set {
				PsLabel.text = value.ToString();
				Util.SetScoreLabelColor(Util.ScoreGrade.PpScore, ref PsLabel, value);
			}
		}

		public int AttackLevel {
			set {
				AttackLabel.text = value.ToString();
				Util.SetScoreLabelColor(Util.ScoreGrade.SubStatScore, ref AttackLabel, value);
			}
		}

		public int DefenceLevel {
			set {
				DefenceLabel.text = value.ToString();
				Util.SetScoreLabelColor(Util.ScoreGrade.SubStatScore, ref DefenceLabel, value);
			}
		}

		public int PnmLevel {
			set {
				PnmLabel.text = value.ToString();
				Util.SetScoreLabelColor(Util.ScoreGrade.SubStatScore, ref PnmLabel, value);
			}
		}

		public uint SkillLevel {
			set {
				SkillLevelLabel.text = _PrependLv((int)value);
			}
		}

		public string SkillName {
			set {
				SkillNameLabel.text = value;
			}
		}

		public bool IsSkillActive {
			get {
				// Skill visibility is kept on the skill widget's parent object, so hiding it also
				// hides whatever shares that parent.
				return Skill.transform.parent.gameObject.activeSelf;
			}
			set {
				Skill.transform.parent.gameObject.SetActive(value);
			}
		}

		private static string _PrependLv(int _level) {
			// N0 adds digit grouping with no decimals, e.g. 1200 gives Lv.1,200 under an English
			// culture.
			return string.Format("Lv.{0:N0}", _level);
		}
	}

	[Serializable]
	public class CoolTimer {
		public GameObject Root;

		public UILabel Ticker;

		private long EndTime;

		public bool isOver {
			get;
			internal set;
		}

		public void Init(long endTime) {
			EndTime = endTime;
			Tick(ServerTimer.Now.ToUniversalTime());
		}

		public void Tick(DateTime now) {
			DateTime endTime = Util.ToCSharpTime(EndTime);
			TimeSpan residual = endTime - now;

			// An end time of 0 means no cooldown. Otherwise 3,909 seconds left shows 01:05:09,
			// built from the hour, minute and second parts.
			isOver = EndTime == 0 || residual.TotalSeconds < 0;
			Root.SetActive(!isOver);
			if (!isOver) {
				Ticker.text = string.Format("{0}:{1}:{2}", 
					residual.Hours.ToString("D2"),
					residual.Minutes.ToString("D2"),
					residual.Seconds.ToString("D2"));
			}
		}
	}

	[SerializeField] private MoFlagUi _Flag;
	[SerializeField] private UILabel _ManagerLabel;
	[SerializeField] private UILabel _TeamScoreLabel;
	[SerializeField] private UILabel _TeamLevelLabel;
	[SerializeField] private MediumEmblemUi _Emblem;
	[SerializeField] private StarPlayer _StarPlayer;
	[SerializeField] private UISprite _Cover;
	[SerializeField] private CoolTimer _CoolTimer;
	[SerializeField] private UITexture _texPicture;

	private bool bStartPhoto = false;
	private bool bNowUrlDown = false;

	private Action<MoTourFriend> FriendSelectAction;
	/// <summary>
	/// Stops cooldown ticking; set when the row is picked or when its cooldown finishes.
	/// </summary>
	private bool isPaused;
	private FriendInfo _friendInfo;

	/// <summary>
	/// Facebook id of the picture being fetched; the download callbacks cache under it.
	/// </summary>
	string strID = "0";

	private Status _status = Status.Normal;

	public int friendCsn {
		get { return _friendInfo.m_nCSN; }
	}

	public StarPlayerInfo starPlayerInfo {
		get { return _friendInfo.m_starPlayer; }
	}

	public long pveFriendCooltime {
		get { return _friendInfo.m_nPVEFriendPlayerCool;}
	}

	public Status status {
		get {
			return _status;
		}
		internal set {
			// Redraws the cover only on a real change.
			if (_status == value) {
				return;
			}
			_status = value;
			_DisplayStatus();
		}
	}

	public void SetFriendInfo(FriendInfo _info, Action<MoTourFriend> _friendSelectAction)
    {
		FriendSelectAction = _friendSelectAction;

		_friendInfo = _info;
		_UpdateContents(_info);
		_CoolTimer.Init(_info.m_nPVEFriendPlayerCool);
        // A running cooldown disables the row so it ignores clicks.
        status = _CoolTimer.isOver ? Status.Normal : Status.Disabled;
    }

	public void Pause() {
		isPaused = true;
	}

	public void Resume() {
		if (status == Status.Disabled && isPaused) {
		}
		isPaused = false;
	}

	void OnEnable() {
		if (status == Status.Disabled && !isPaused) {
		}
	}

	void Update() {
		if (!isPaused) {
			_UpdateCoolTime();
		}

		if(bStartPhoto)
		{
			// Runs once per _UpdateContents call, on the next frame, and only while no texture is
			// shown.
			if(_texPicture.mainTexture == null)
				UpdateFace(_friendInfo.m_strFacebookID);

			bStartPhoto = false;
		}
	}

	private void _UpdateCoolTime() {
		DateTime now = ServerTimer.Now.ToUniversalTime();
		_CoolTimer.Tick(now);
		if (_CoolTimer.isOver) {
			status = Status.Normal;
			// Pausing after the cooldown ends stops further ticks, since Normal holds until new
			// info is set.
			isPaused = true;
		}
	}

	private void _UpdateContents(FriendInfo _info) {
		_Flag.id = _info.Nationality;
		_Emblem.id = _info.TeamEmblem;
		TFPermanentData data = Singleton<TFPermanentData>.UniqueInstance;
		StarPlayerInfo starPlayerData = _info.m_starPlayer;
		TFPlayer starPlayer = data.GetPlayerInfo(starPlayerData.m_nPlayerId);
		
		// The picture stays hidden until a texture is found or downloaded.
		_texPicture.gameObject.SetActive(false);
		bStartPhoto = true;

		_ManagerLabel.text = _info.StrManagerName	;
		_TeamScoreLabel.text = _info.TeamStatForDisplay.ToString();
		_TeamLevelLabel.text = _info.m_nManagerLevel.ToString();

		TFPlayerConstAttr attr = starPlayer.caConstAttr;
		_StarPlayer.Position = (Position)attr.nPreferPosition1;
		_StarPlayer.SetName(attr.sFirstName, attr.sLastName);
		_StarPlayer.Level = starPlayerData.m_nLevel[0];
		_StarPlayer.Ps = starPlayerData.m_nStats;
		_StarPlayer.AttackLevel = starPlayerData.m_nAtkSum;
		_StarPlayer.DefenceLevel = starPlayerData.m_nDefSum;
		_StarPlayer.PnmLevel = starPlayerData.m_nPMSum;

		int skillLevelId = (int)starPlayerData.m_nSkillID;
		if (skillLevelId != 0) {
			TFSkillLevel skill = data.GetSkillLevelInfo(skillLevelId);
			_StarPlayer.IsSkillActive = true;
			// The skill level is the last two decimal digits of the id, e.g. 30405 gives level 5.
			_StarPlayer.SkillLevel = (uint)skillLevelId % 100;
			_StarPlayer.SkillName = Singleton<StringTable>.UniqueInstance.GetString(skill.nNameStringID);
			_StarPlayer.Skill.id = skillLevelId;
		} else {
			_StarPlayer.IsSkillActive = false;
		}
	}

	private void OnClick() {
		if (_status == Status.Disabled) {
			return;
		}
		FriendSelectAction.Invoke(this);
	}

	private void OnPress(bool pressed) {
		if (_status == Status.Disabled) {
			return;
		}
		// Press shows the pressed cover and release restores Normal.
		status = pressed ? Status.Pressed : Status.Normal;
	}

	private void UpdateFace(string strFacebookID)
	{
		if(FB.IsLoggedIn)
		{
			if(_texPicture.gameObject.activeSelf)
				return;

			// Null, empty and "0" ids have no picture to fetch.
			if(strFacebookID == null || strFacebookID == "0" || strFacebookID == string.Empty)
				return;

			strID = strFacebookID;

			Texture textFb = new Texture();
			// Assigning a texture here keeps Update's null check false from now on, even while the
			// request is pending.
			_texPicture.mainTexture = textFb;
			if(MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.TryGetValue(strFacebookID, out textFb))
			{
				_texPicture.mainTexture = textFb;
				_texPicture.gameObject.SetActive(true);
				isDownload = true;
			}
			else
			{
				string strUrl = string.Empty;
				if(!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.TryGetValue(strFacebookID, out strUrl) )
				{
					string picURL = MonoSingleton<FacebookController>.UniqueInstance.GetPictureURL(strFacebookID, 128, 128, null);
					// Only one URL request per row runs at a time.
					if(bNowUrlDown)
						return;
				
					bNowUrlDown = true;
					FB.API(picURL, Facebook.HttpMethod.GET, GetPictureCallback);
				}
				else
				{
					StartCoroutine("OnPhotoDownStart", strUrl);
				}
			}
		}
	}

	/// <summary>
	/// Reads the picture URL from the Graph response, caches it under strID and starts the
	/// download; with no url key the row gets an empty texture and counts as downloaded.
	/// </summary>
	private void GetPictureCallback(FBResult result)
	{
		if(result.Error != null) 
			return;
		
		bNowUrlDown = false;
		
		Dictionary<string, object> dict = MonoSingleton<FacebookController>.UniqueInstance.DeserializePhoto(result.Text);
		object urlH = null;

		string strUrl = string.Empty;
		if(dict.TryGetValue("url", out urlH) )
		{
			strUrl = (String)urlH;

			if(!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.ContainsKey(strID))
				MonoSingleton<FacebookController>.UniqueInstance.dictPhotoUrlPool.Add(strID, strUrl);

			StartCoroutine("OnPhotoDownStart", strUrl);
		}
		else
		{
			_texPicture.mainTexture = new Texture();
			isDownload = true;
		}
	}

	private IEnumerator OnPhotoDownStart(string url)
	{
		// Waits for the download, caches the texture under strID if absent, shows it and frees the
		// request.
		WWW textureDownload = new WWW(url);
		
		yield return textureDownload;
		
		Texture2D textFb2 = textureDownload.textureNonReadable;
		
		if(!MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.ContainsKey(strID))
			MonoSingleton<FacebookController>.UniqueInstance.dictPhotoPool.Add(strID, textFb2);

		_texPicture.gameObject.SetActive(true);

		_texPicture.mainTexture = textFb2;

		isDownload = true;
		textureDownload.Dispose();

	}

	private void _DisplayStatus() {
		// Unknown and Normal hide the cover; Pressed and Disabled show it with different sprites.
		switch(_status) {
			case Status.Unknown: {
				_Cover.gameObject.SetActive(false);
				break;
			}
			case Status.Normal: {
				_Cover.gameObject.SetActive(false);
				break;
			}
			case Status.Pressed: {
				_Cover.spriteName = "list_c";
				_Cover.gameObject.SetActive(true);
				break;
			}
			case Status.Disabled: {
				_Cover.spriteName = "black_bg1";
				_Cover.gameObject.SetActive(true);
				break;
			}
		}
	}
}
