/*
 * Shows one player's row in a squad list and the drag-to-swap gesture that starts from it. The
 * common part (position, jersey number, name) is filled once per player, and one of six category
 * panels is shown at a time. Each category is filled only the first time it is shown for the
 * current player. SetPlayerInfo stores a player and clears the per-category flags, and
 * SyncPlayerInfo then paints the UI, so it must be called first. A status update for the same
 * serial reloads the player from the team data and repaints the open category. Holding a press for
 * 0.4 s adds a MoSquadPlayerSwitcher, which handles the drag, and blocks the click that follows.
 */
using System;
using System.Collections;
using UnityEngine;

public class MoSquadPlayer : MonoBehaviour
{
    #region Fields       
		#region Serializable
		[SerializeField]
		private CommonSetter _CommonSetter;
		[SerializeField]
		private PlayerSetter _PlayerSetter;
		[SerializeField]
		private StatiticsSetter _StatisticsSetter;
		[SerializeField]
		private AbilitySetter _AttackSetter;
		[SerializeField]
		private AbilitySetter _DefenseSetter;
		[SerializeField]
		private AbilitySetter _PnmSetter;
		[SerializeField]
		private EtcSetter _EtcSetter;
		[SerializeField]
		private GameObject _Root;
		[SerializeField]
		private GameObject _Common;
		[SerializeField]
		private GameObject[] _Categories;
		[SerializeField]
		private Transform _LockedRoot;

        [SerializeField]
        private Collider _positionCollider;
        [SerializeField]
        private UISprite _Hilight;
        #endregion
        public Action<long> OnPositionClick;
        public Func<long, long, bool> OnPreSwitchPosition;
        public Action<long, long> OnSwitchPosition;
        public Action<long> OnNameClick;
        public Action<MoSquadPlayer, PlayerInfo> OnPostSetPlayerInfo;
        /// <summary>
        /// When false, a long press never creates a switcher, while clicks still raise OnNameClick.
        /// </summary>
        public bool switchEventEnabled = true;
        private long _PlayerSerial;
		private PlayerInfo _PlayerInfo;
		/// <summary>
		/// One "already filled" flag per category index; an index outside 0..5 passed to
		/// SyncPlayerInfo throws IndexOutOfRangeException here.
		/// </summary>
		private bool[] _SyncPlayerInfoS = new bool[6];
		private bool _SyncCommon = false;
        /// <summary>
        /// Set once a long press has turned into a switcher, so the click sent on release does not
        /// also raise OnNameClick; OnClick consumes it.
        /// </summary>
        private bool _blockClickEventOnce = false;
        /// <summary>
        /// Last requested category; -1 means none yet, and OnEnable and _OnUpdatePlayer only resync
        /// when it is not -1.
        /// </summary>
        private int _index = -1;
        #endregion
        #region Properties
        public GameObject Root        
		{
			get { return _Root; }
		}

        public long PlayerSerial
		{
			get { return _PlayerSerial; }
		}
        
		public PlayerInfo PlayerInfo
		{
			get { return _PlayerInfo; }
		}
		
		public MoPlayerStatus statusUi
		{
			get { return _PlayerSetter.Status; }
		}

        public bool positionButtonEnabled
        {
            set
            {
                // Turning off the collider stops the position button receiving clicks; UpdateImage
                // refreshes its sprite for the new state.
                _positionCollider.enabled = value;
                _CommonSetter.Position.UpdateImage();
            }
        }

        public bool conditionButtonEnabled
        {
            set
            {
                _PlayerSetter.ConditionButtonEnabled = value;
            }
        }

        public bool staminaButtonEnabled
        {
            set
            {
                // Unlike PlayerSetter.StaminaButtonEnabled, this also switches the button's target
                // widget on or off.
                UIImageButton button = _PlayerSetter.StaminaButton;
                button.gameObject.SetActive(value);
                button.UpdateImage();
                button.target.enabled = value;
            }
        }

        public bool psLevelUpButtonEnabled
        {
            set
            {
                _PlayerSetter.PsLelvelUpButtonEnabled = value;
            }
        }

        public bool locked
        {
            get
            {
                // The lock state has no field of its own; it is whatever the lock overlay's active
                // flag says.
                return _LockedRoot.gameObject.activeSelf;
            }

            set
            {
                _LockedRoot.gameObject.SetActive(value);
            }
        }

        public bool jerseyNumberButtonEnabled
        {
            set
            {
                // The jersey number button is optional in the prefab. Set this after the first
                // SyncPlayerInfo, because CommonSetter.SetPlayerInfo hides the button again.
                if (_CommonSetter.objNoButton != null)
                {
                    _CommonSetter.objNoButton.SetActive(value);
                }
            }
        }

        public bool IsHilightOn
        {
            get
            {
                return _Hilight.gameObject.activeSelf;
            }

            set
            {
                _Hilight.gameObject.SetActive(value);
            }
        }
		#endregion
		#region Methods
        #region Private~
        /// <summary>
        /// The status widget reports updates by serial, so _OnUpdatePlayer filters them against
        /// this row's player.
        /// </summary>
        void Start()
        {
            var positionController = _CommonSetter.Position.GetComponent<UIEventListener>();
            positionController.onClick = _OnPositionClick;
            _PlayerSetter.Status.OnUpdatePlayer = _OnUpdatePlayer;
        }        

        /// <summary>
        /// SyncPlayerInfo returns early while the object is inactive, so a category requested while
        /// hidden is kept in _index and painted here.
        /// </summary>
        void OnEnable()
        {
            if (_PlayerInfo == null)
            {
                return;
            }

            if (_index != -1)
            {
                SyncPlayerInfo(_index);
            }
        }
        #endregion
		
		#region Public~
        /// <summary>
        /// Only stores the player and clears the sync flags; no widget changes until the next
        /// SyncPlayerInfo. A null argument throws on the serial read, and _index is left as it was.
        /// </summary>
        public void SetPlayerInfo(PlayerInfo _playerInfo)
		{            
			_PlayerInfo = _playerInfo;
            _PlayerSerial = _playerInfo.nPlayerSrl;

            for (int i = 0; i < _SyncPlayerInfoS.Length; ++i)
            {
                _SyncPlayerInfoS[i] = false;
            }

            _SyncCommon = false;
        }

        /// <summary>
        /// Repaints just the position widgets and penalty mark, then raises OnPostSetPlayerInfo.
        /// </summary>
        public void UpdatePosition(Position _pos, Position _preferPos)
        {
            _CommonSetter.UpdatePosition(_pos, _preferPos);
            _OnPostSetPlayerInfo();
        }

        public void CheckPosition(bool _isCheck)
        {
            _CommonSetter.CheckPosition(_isCheck);
            _OnPostSetPlayerInfo();
        }

		/// <summary>
		/// _index is stored before the active check so OnEnable can replay it. Example:
		/// SyncPlayerInfo(2) on a new player fills the common part, shows category 2, hides the
		/// others and fills the attack panel. A second SyncPlayerInfo(2) only toggles visibility
		/// and returns without raising OnPostSetPlayerInfo.
		/// </summary>
		public void SyncPlayerInfo(int _index)
		{
            this._index = _index;
         
			if (!gameObject.activeSelf)
			{
				return;
			}

			if (!_SyncCommon)
			{
				_Common.gameObject.SetActive(true);
				_CommonSetter.SetPlayerInfo(_PlayerInfo);
				_SyncCommon = true;
			}

            for (int c = 0; c < _Categories.Length; ++c)
			{
				_Categories[c].SetActive(c == _index);
			}


			// The early return also skips OnPostSetPlayerInfo, so listeners hear only about panels
			// that were actually filled.
			if (_SyncPlayerInfoS[_index])
			{
				return;
			}

			_SyncPlayerInfoS[_index] = true;

			switch (_index)
			{
			case 0:
				_PlayerSetter.SetPlayerInfo(_PlayerInfo);
				break;
			case 1:
				_StatisticsSetter.SetPlayerInfo(_PlayerInfo);
				break;
			case 2:
				_AttackSetter.SetPlayerInfoAsAttack(_PlayerInfo);
				break;
			case 3:
				_DefenseSetter.SetPlayerInfoAsDefense(_PlayerInfo);
				break;
			case 4:
				_PnmSetter.SetPlayerInfoAsPnm(_PlayerInfo);
				break;
			case 5:
				_EtcSetter.SetPlayerInfo(_PlayerInfo);
				break;
			}
			
            _OnPostSetPlayerInfo();
		}

        /// <summary>
        /// Clears the player and hides every category, but leaves the sync flags and _index as they
        /// are. OnEnable then does nothing until a new SetPlayerInfo, because _PlayerInfo is null.
        /// </summary>
        public void Reset()
        {
            _PlayerSerial = 0;
            _PlayerInfo = null;
            for (int c = 0; c < _Categories.Length; ++c)
            {
                _Categories[c].SetActive(false);
            }
        }
        #endregion

        #region Event Handler
        void _OnPostSetPlayerInfo()
        {
            if (OnPostSetPlayerInfo != null)
            {
                OnPostSetPlayerInfo(this,_PlayerInfo);
            }
        }

        void _OnPositionClick(GameObject _go)
		{
			if (OnPositionClick != null)
			{
				OnPositionClick(_PlayerSerial);
			}
		}

        /// <summary>
        /// Ignores updates for other serials. Otherwise it reloads the player from TeamInfo.
        /// SetPlayerInfo clears the flags, so the common part and the open category are repainted
        /// with the fresh data.
        /// </summary>
        void _OnUpdatePlayer(long playerSerial)
        {
            if (playerSerial != _PlayerSerial)
            {
                return;
            }

            PlayerInfo info = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(playerSerial);
            int syncingIndex = _index;
            SetPlayerInfo(info);
            _index = syncingIndex;

            if (!gameObject.activeSelf)
            {
                return;
            }

            if (_index != -1)
            {
                SyncPlayerInfo(_index);
            }
        }

        /// <summary>
        /// Opens the jersey number popup only if the serial is still in TeamInfo. The popup gets
        /// _OnUpdatePlayer so this row can refresh afterwards.
        /// </summary>
        void _OnJerseyNumberClick()
        {
            PlayerInfo playerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(PlayerSerial);
            if (playerInfo != null)
            {
                GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/M_JerseyNumberPopup"));
                JerseyNumberPopup popup = obj.GetComponent<JerseyNumberPopup>();
                popup.SetData(PlayerSerial, _OnUpdatePlayer);
            }
        }

        /// <summary>
        /// Three outcomes: stamina of 100 or more shows message 10204. Otherwise, no health packs
        /// shows message 10205, whose OK goes to the shop. Otherwise the health drink popup opens.
        /// Example: stamina 100 gives the first message whatever the pack count.
        /// </summary>
        void _OnStaminaClick()
        {
            PlayerInfo playerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(PlayerSerial);
            if (playerInfo != null)
            {
                if (playerInfo.nStamina >= 100)
                {
                    Util.AddMessageBox(10204, MessageBox.TYPE.OK, null, null, null);
                }
                else if (Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.HEALTH_PACK) == 0)
                {
                    Util.AddMessageBoxWithImg(10205, "Health_Drink", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage, null);
                }
                else
                {
                    GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Popup/M_HealthDrinkUsePopup"));
                    HealthDrinkUsePopup popup = obj.GetComponent<HealthDrinkUsePopup>();
                    popup.SetData(PlayerSerial, _OnUpdatePlayer);
                }
            }
        }

        void _OnPsLevelUpClick()
        {
            MoFullMaskPopup<MoPlayerInfoPopup>.instance.AttributeTab().Show(PlayerSerial, false);
        }

        /// <summary>
        /// Preselects the recovery tab, so the shop opens on it after the switch to "Shop".
        /// </summary>
        void OnGotoShopPage()
        {            
            Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.RECOVERY;
            UtilObject.UniqueInstance.CheckChangeInformation("Shop");
        }

		#endregion

        #region Selecting
        /// <summary>
        /// NGUI press and release on this row. Press starts the hold timer; a release before 0.4 s
        /// cancels it, so the press stays a plain click.
        /// </summary>
        void OnPress(bool _isDown)
        {
            if (_isDown)
            {
                _BeginSelecting();
            }
            else
            {
                _EndSelecting();
            }
        }

        /// <summary>
        /// Any drag before the hold completes cancels the timer, so scrolling the list never turns
        /// into a swap.
        /// </summary>
        void OnDrag(Vector2 _delta)
        {
            _EndSelecting();
        }

        void OnClick()
        {
            if (!_blockClickEventOnce && OnNameClick != null)
            {
                OnNameClick(PlayerSerial);
            }

            _blockClickEventOnce = false;
        }

        void _BeginSelecting()
        {
            // With no OnSwitchPosition listener there is nothing to report a swap to, so no
            // switcher is created.
            if (!switchEventEnabled || OnSwitchPosition == null)
            {
                return;
            }

            // Started by name so that StopCoroutine with the same name in _EndSelecting can cancel
            // it.
            StartCoroutine("_LazySelect");
        }

        void _EndSelecting()
        {
            if (OnSwitchPosition == null)
            {
                return;
            }

            StopCoroutine("_LazySelect");
        }

        void _OnSelect()
        {
            _Hilight.gameObject.SetActive(false);
        }

        /// <summary>
        /// After 0.4 s of holding, adds the switcher to this object. Its Awake runs during
        /// AddComponent and takes over the drag. The delegates are copied in afterwards, so they
        /// are set before any later drag or release reaches it.
        /// </summary>
        IEnumerator _LazySelect()
        {
            // A new press starts unblocked, so it only blocks its click if it actually reaches the
            // switcher.
            _blockClickEventOnce = false;

            yield return new WaitForSeconds(0.4f);

            MoSquadPlayerSwitcher switcher = gameObject.AddComponent<MoSquadPlayerSwitcher>();
            switcher.SwitchPositionDelegate = OnSwitchPosition;
            switcher.PreSwitchPositionDelegate = OnPreSwitchPosition;

            _blockClickEventOnce = true;
        }
        #endregion
		#endregion
		#region CommonUI
		/// <summary>
		/// Widgets visible in every category: position button, position name, jersey number and
		/// name.
		/// </summary>
		[Serializable]
		public class CommonSetter
		{
			public UIImageButton Position;
			public UILabel PositionName;
			public UILabel Number;
			public UILabel Name;
			public GameObject objNoButton;

            public RolePenaltyMark rolePenaltyMark;

			/// <summary>
			/// Name is shortened with "..." to fit the label. The jersey number button is hidden on
			/// every fill.
			/// </summary>
			public void SetPlayerInfo(PlayerInfo _playerInfo)
			{                
				UpdatePosition(_playerInfo.Position, _playerInfo.GetPreferPosition());
				Number.text = _playerInfo.nJerseyNumber.ToString();
				Util.ShortenLabelText(Name, _playerInfo.caConstAttr.sLastName, "...");
                
                if (objNoButton != null)
                {
                    objNoButton.SetActive(false);
                }
			}

            public void UpdatePosition(Position _position, Position preferPos)
			{
                string position = PlayerFieldPosition.PositionName(_position);
				// Normal, pressed and hover all share the position sprite, so the button looks the
				// same when touched; only the disabled state differs.
				Position.normalSprite = Position.pressedSprite = Position.hoverSprite = SpriteNameMap.PositionButton(_position);
                Position.disabledSprite = SpriteNameMap.PieceBox(_position);
				Position.UpdateImage();

                rolePenaltyMark.Show(preferPos, _position);
                                
                PositionName.text = position;
			}

            public void CheckPosition(bool _isCheck)
            {
                UICheckbox checkbox = Position.GetComponent<UICheckbox>();
                checkbox.isChecked = _isCheck;
            }
        }
        #endregion

		#region Player
		[Serializable]
		public class PlayerSetter
		{
			public MoRole Roles;
			public UILabel LevelLabel;
			public GradeStar GradeStar;
			public UISlider Stamina;
			public UIImageButton StaminaButton;
			public UILabel StaminaLabel;
			public MoCondition Condition;
			public MoPlayerStatus Status;
			public MoSkillUi skillUi;
            public UILabel SkillLevelLabel;
            public UIButton LevelUpButton;

            public bool ConditionButtonEnabled
            {
                set
                {
                    Condition.buttonEnable = value;
                }
            }

            public bool StaminaButtonEnabled
            {
                set
                {                    
                    StaminaButton.gameObject.SetActive(value);
                    StaminaButton.UpdateImage();
                }
            }

            public bool PsLelvelUpButtonEnabled
            {
                set
                {
                    LevelUpButton.isEnabled = value;
                }
            }

            /// <summary>
            /// Card byte rule: 0 is no card, 3 is red, and any other positive value is yellow.
            /// Example: 1 and 2 are yellow, and 3 is only red.
            /// </summary>
            private static bool isYellowCard(byte _card)
            {
                return _card > 0 && _card != 3;
            }

            private static bool isRedCard(byte _card)
            {
                return _card == 3;
            }
			
			/// <summary>
			/// Fills the main player panel: role, level, level-up or grade star, condition,
			/// stamina, status and skill.
			/// </summary>
			public void SetPlayerInfo(PlayerInfo _playerInfo)
			{
				Roles.SetPosition((Position) _playerInfo.caConstAttr.nPreferPosition1);

				LevelLabel.text = _playerInfo.GetPlayerLevel().ToString();

                // Checks categories 0 to 2. A category counts only with up points left and a score
                // sum under 600, and then IsScorePlusAble decides. Example: category 0 qualifies
                // but is not plusable (false), category 1 qualifies and is plusable, so the result
                // is true and the loop stops.
                bool levelUpCommand = false;
                for (int i = 0; i < 3; ++i) {
                    if (_playerInfo.UpPoint[i] > 0 && _playerInfo.caVarAttr.GetCategoryScoreSum((Constant.ESCORE_CATEGORY) i) < 600) {
                        levelUpCommand = _playerInfo.IsScorePlusAble((Constant.ESCORE_CATEGORY) i);
                    }

                    if (levelUpCommand) {
                        break;
                    }
                }

                int potential = _playerInfo.caVarAttr.GetStatSum();
				GradeStar.SetGrade(potential);

				// The level-up button replaces the grade star only in the TeamManage or Training
				// scene, when a category can be raised and psLevelUpButtonEnabled left the button
				// enabled. Otherwise the star shows.
				bool applyableScene = Application.loadedLevelName == "TeamManage" || Application.loadedLevelName == "Training";
                if (applyableScene == true && levelUpCommand == true && LevelUpButton.isEnabled == true) {
                    LevelUpButton.gameObject.SetActive(true);
                    GradeStar.Visible = false;
                }
                else {
                    LevelUpButton.gameObject.SetActive(false);
                    GradeStar.Visible = true;
                }

				Condition.condition = _playerInfo.bCondition;
				Condition.playerSerial = _playerInfo.nPlayerSrl;
				
				// Example: nStamina 75 gives slider value 0.75 and label "75%".
				float stamina = _playerInfo.nStamina;
				stamina /= 100f;
				Stamina.sliderValue = stamina;
                StaminaLabel.text = string.Format("{0}%", Mathf.RoundToInt(stamina*100));
				
				Status.SetData(_playerInfo, true, 2);
				int skillId = _playerInfo.nSkillID;

                // A skill id of 0 means no skill. Otherwise the level label shows the id modulo
                // 100, right-aligned to two characters; 1203 gives "Lv. 3".
                if (skillId == 0)
                {
                    skillUi.Reset();
                    SkillLevelLabel.gameObject.SetActive(false);
                }
                else
                {
                    skillUi.gameObject.SetActive(true);                  
                    SkillLevelLabel.gameObject.SetActive(true);
                    
					skillUi.id = skillId;
                    SkillLevelLabel.text = string.Format("Lv.{0,2}", (skillId % 100));
                }
			} 
		}
		#endregion
		#region Mp~AssistDefaultValue
		[Serializable]
		public class StatiticsSetter
		{
			public UILabel Mp;
			public UILabel G;
			public UILabel A;
			public UILabel Yc;
			public UILabel Rc;
			public UILabel Mom;
			public UILabel Formation;
			
			/// <summary>
			/// Shows league totals for appearances, cards, goals, assists and man-of-the-match.
			/// </summary>
			public void SetPlayerInfo(PlayerInfo _info)
			{
				Mp.text = _info.leagueStatLeague.nTotalAppearances.ToString();
				Yc.text = _info.leagueStatLeague.nTotalYellowCard.ToString();
				Rc.text = _info.leagueStatLeague.nTotalRedCard.ToString();
				G.text = _info.leagueStatLeague.nTotalGoal.ToString();
				A.text = _info.leagueStatLeague.nTotalAssist.ToString();
				Mom.text = _info.leagueStatLeague.nTotalMOM.ToString();

				Formation.text = "0-0-0-0-0";
			}
		}
		#endregion

		#region Ability
		[Serializable]
		public class AbilitySetter
		{
			public UILabel Level;
			public UISprite Exp;
			public UILabel ExpLabel;
			public UILabel[] AttributeS;

			/// <summary>
			/// AttributeS needs one more label than values; the extra label shows the rounded mean.
			/// Example: 60, 70, 80, 65, 75, 90 sum to 440, the mean is 73.33 and the label reads
			/// 73. Each label is coloured by its score.
			/// </summary>
			private void _SetAttributeS(params int[] _attributeS)
			{
				int sum = 0;
				int attribute = 0;
			
				for (int i = 0; i < _attributeS.Length; ++i)
				{
					attribute = _attributeS[i];
					Util.SetScoreLabelColor(1, ref AttributeS[i], attribute);
					AttributeS[i].text = attribute.ToString();

					sum += attribute;
				}

				float total = (float)sum / (float)_attributeS.Length;
				int ratedTotal = Mathf.RoundToInt(total);
				Util.SetScoreLabelColor(1, ref AttributeS[_attributeS.Length], ratedTotal);
				AttributeS[_attributeS.Length].text = ratedTotal.ToString();
			}

			private void _SetLevel(PlayerInfo _info, Constant.ESCORE_CATEGORY _category)
			{
				Level.text = _info.Level[(int) _category].ToString();
			}

			/// <summary>
			/// Fills the bar with progress between this level's base exp and the next level's.
			/// Example: base 1000, next 1500, exp 1250 gives 250 / 500 = 0.5 and "50%". With no
			/// next level the bar is full.
			/// </summary>
			private void _SetExp(PlayerInfo _info, Constant.ESCORE_CATEGORY _category)
			{
				float amount = 0f;
				int idx = (int) _category;
				ushort currentLevel = (ushort)_info.Level[idx];
				
				TFPermanentData permanentData = Singleton<TFPermanentData>.UniqueInstance;
				TFPlayerLevel currentLevelInfo = permanentData.GetPlayerLevelInfo(currentLevel);
				TFPlayerLevel nextLevelInfo = permanentData.GetPlayerLevelInfo((ushort) (currentLevel + 1));

				if (nextLevelInfo == null)
				{
					amount = 1f;
				}
				else
				{
					//To Display EXP.
					float currentExp = _info.Exp[idx];

					float currentBase = currentLevelInfo.Exp(_category);
					float nextBase = nextLevelInfo.Exp(_category);
					amount = currentExp - currentBase;

					// When exp is at or below the base, the difference is not divided, so exactly
					// the base leaves the bar at 0.
					if (amount > float.Epsilon)
					{
						amount /= nextBase - currentBase;
					}
				}
				
				Exp.fillAmount = amount;
				Exp.MarkAsChanged();
				
				int expRate = Mathf.RoundToInt(amount * 100f);
				// The label is capped at 99, so a full bar at the top level reads "99%", never
				// "100%".
				expRate = Mathf.Min(expRate, 99);
				ExpLabel.text = String.Format("{0}%", expRate);
			}
			
			public void SetPlayerInfoAsAttack(PlayerInfo _info)
			{
				Constant.ESCORE_CATEGORY category = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK;

				_SetLevel(_info, category);
				_SetExp(_info, category);
				
				F1SimulationEngine.TFPlayerVarAttr varAttr = _info.caVarAttr.Clone();
				
				// Six scores are passed, so AttributeS must hold seven labels, with index 6
				// showing the average; the defense and pnm variants follow the same rule.
				_SetAttributeS(
					varAttr.GetScore(Constant.PVAIDX.PVA_BEGIN),
					varAttr.GetScore(Constant.PVAIDX.PVA_DRIBBLE),
					varAttr.GetScore(Constant.PVAIDX.PVA_CROSS),
					varAttr.GetScore(Constant.PVAIDX.PVA_SHOOTDISTANCE),
					varAttr.GetScore(Constant.PVAIDX.PVA_SHOOTACCURACY),
					varAttr.GetScore(Constant.PVAIDX.PVA_TECHNIQUE));
			}

			public void SetPlayerInfoAsDefense(PlayerInfo _info)
			{
				Constant.ESCORE_CATEGORY category = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE;

				_SetLevel(_info, category);
				_SetExp(_info, category);
				
				F1SimulationEngine.TFPlayerVarAttr varAttr = _info.caVarAttr.Clone();
				
				_SetAttributeS(
					varAttr.GetScore(Constant.PVAIDX.PVA_TACKLE),
					varAttr.GetScore(Constant.PVAIDX.PVA_MARKING),
					varAttr.GetScore(Constant.PVAIDX.PVA_POSITIONING),
					varAttr.GetScore(Constant.PVAIDX.PVA_HEADING),
					varAttr.GetScore(Constant.PVAIDX.PVA_JUMP),
					varAttr.GetScore(Constant.PVAIDX.PVA_HANDLING));
			}

			public void SetPlayerInfoAsPnm(PlayerInfo _info)
			{
				Constant.ESCORE_CATEGORY category = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM;

				_SetLevel(_info, category);
				_SetExp(_info, category);
				
				F1SimulationEngine.TFPlayerVarAttr varAttr = _info.caVarAttr.Clone();
				
				_SetAttributeS(
					varAttr.GetScore(Constant.PVAIDX.PVA_FITNESS),
					varAttr.GetScore(Constant.PVAIDX.PVA_STRENGTH),
					varAttr.GetScore(Constant.PVAIDX.PVA_AGGRESSION),
					varAttr.GetScore(Constant.PVAIDX.PVA_SPEED),
					varAttr.GetScore(Constant.PVAIDX.PVA_OFFTHEBALL),
					varAttr.GetScore(Constant.PVAIDX.PVA_DECISION));
			}
		}
		#endregion		

		#region Etc
		[Serializable]
		public class EtcSetter
		{
        	public MoFlagUi Flag;
			public UILabel Age;
			public UILabel Nod;
			public UILabel ContractFee;

			public void SetPlayerInfo(PlayerInfo _info)
			{
				F1SimulationEngine.TFPlayerConstAttr constAttr  = _info.caConstAttr;
				Flag.id = constAttr.nNationality;
				Age.text = constAttr.Age.ToString();

				Nod.text = _info.nNumberOfDay.ToString();
				
				int originalAmount;
				int motherLandAble;
				int salaryCap;
				// "N0" formats with group separators and no decimals, per the current culture; for
				// example 1234567 becomes "1,234,567".
				int contractPrice = _info.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out originalAmount, out motherLandAble, out salaryCap);
				ContractFee.text = contractPrice.ToString("N0");
			}
		}
		#endregion
    }
