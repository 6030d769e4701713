using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The scene table: each scene's objects and their components, as the scenes of the game held them.
/// Scene files are not written, so the engine stand-in builds each scene from this table; what the
/// scenes wired beyond these objects the stand-in supplies blank.
/// </summary>
public static class Scenes
{
    /// <summary>The first scene, the logo intro.</summary>
    public const string First = "PreLogin";

    // The NGUI root that every screen's UI hangs under; the game finds it and its anchor by name.
    const string Anchor = "UI Root (2D)/Camera/Anchor/";
    // The menu's options and gift buttons put their popups under the anchor.
    static readonly string[] uiRoot = { "UI Root (2D)=UIRoot,GameUiRoot", "UI Root (2D)/Camera=Camera,UICamera", "UI Root (2D)/Camera/Anchor|btn_option.parent|btn_gift.popupParent=UIAnchor,UIPanel" };

    // The main bar of a screen (at bar; the screen's fields of the bar's type hold it): its back button, which the
    // menu button takes over while the menu is open, and the menu button with the main menu, whose buttons
    // (named as tfdata/tutorial names them) go to the screens; beside them the gift box and the options button.
    static readonly string[] menuScenes = { "club=Club", "squad=TeamManage", "training=Training", "trade=Trade", "shop=Shop", "finance=Finance",
        "facility=Facility", "friend=Friend", "news=News", "achievement=Achievement", "prize=Prize", "main=Main" };
    static IEnumerable<string> MainBar(string bar)
    {
        yield return bar + "|MainBarSetter|mainbarSetter|mainbar|_MainBar=MoMainbarSetter,MoMainMenu";
        yield return bar + "/btnBack|backButtonListener|mainbarBackBtn=UIEventListener";
        yield return bar + "/btnMenu=UIImageButton,MoMainBarMenuBtn";
        yield return bar + "/energy/energy{mText=0}=UILabel";   // its placeholder, which the energy setter reads back
        yield return bar + "/!UnderConstruction=Transform";
        yield return bar + "/goMain=MoMainMenuTopUI";
        foreach (string[] b in menuScenes.Select(x => x.Split('=')))
            yield return bar + "/goMain/btn_" + b[0] + "{sceneName=" + b[1] + "}=MoGoScene";
        yield return bar + "/goMain/btn_tour=MoGoTour";
        yield return bar + "/goMain/btn_gift=MoGoGift";
        yield return bar + "/goMain/btn_option=MoCreateOptionPopup";
        yield return "^OptionPopup|btn_option.prefab=MoOptionPopup";
        // The drop-down list that the options, nationality and market filter popups make, springing to a picked row.
        yield return "^DropDownList|dropdownListPrefab{listGroup.strengthOnFocus=20}=MoDropDownList";
    }

    // A screen's sub-menu (MoSubMenuPopup at popup): its entries "name=kind" (MobileSubMenu), each touched by its name.
    static IEnumerable<string> SubMenu(string popup, params string[] entries)
    {
        yield return popup + "{" + string.Join(",", entries.Select((e, i) => "SubmenuS." + i + ".subMenu=" + e.Split('=')[1])) + "}=MoSubMenuPopup";
        for (int i = 0; i < entries.Length; i++)
            yield return popup + "/" + entries[i].Split('=')[0] + "|SubmenuS_" + i + ".menuBg=UIEventListener";
    }

    // The creation steps' panels beside "Intro", which its items find by name; the controller's fields hold them,
    // its steps (objectStep) one each, the names' panel first. The squad panel holds a card for each player the
    // wizard makes (3 stars, 3 strikers, up to 9 midfielders, 2 full backs, 3 centre backs, 2 keepers); the emblem
    // and kit lists lie in their draggable panels.
    static readonly string[] createUserPanels = new[]
    {
        Anchor + "1_Panel_InsertTeamName|objectStep_0/labelClubName|labelClubName=UILabel,UIInput",
        Anchor + "2_Panel_SelectPlayer|selectPlayerMgr|objectStep_1=MoCreateUserSelectPlayerManager",
        Anchor + "3_Panel_SelectEmblem|emblemManager|objectStep_2/dragPanel=UIPanel,UIDraggablePanel",
        Anchor + "3_Panel_SelectEmblem/dragPanel/gridEmblem|gridEmblem=UIGrid",
        Anchor + "3_Panel_SelectEmblem=MoCreateUserEmblemManager",
        Anchor + "4_Panel_SelectJersey|jerseyManager|objectStep_3/dragPanel=UIPanel,UIDraggablePanel",
        Anchor + "4_Panel_SelectJersey/dragPanel/gridJersey|gridJersey=UIGrid",
        Anchor + "4_Panel_SelectJersey=MoCreateUserJerseyManager",
    }.Concat(Enumerable.Range(0, 22).Select(i => Anchor + "2_Panel_SelectPlayer/objectMakedPlayerList_" + i + "=MoCreateuserMarkedPlayerItem")).ToArray();

    // The team screen (its save bar, which every view's field holds, comes before the manager): the exit popup's window
    // (shown on demand), the player list's
    // swap popup (shown on demand) and its six column pages with their tab bar, the formation view's tab bar and pages (pitch, formations, orders, autosub, roles) in its draggable panel; the pitch
    // holds the first player piece, which the view copies for each place, and the drag cursor its piece;
    // the orders page its six selectors (the last, marking, two boxes), before the page that holds them;
    // the autosub page grows its pieces on its pitch from a piece prefab.
    // The player list's rows lie in its layout, whose clipper shows those within the list's length (2400: 30 rows).
    const string Team = Anchor + "TeamManage/";
    static readonly string[] teamManage =
    {
        Team + "_ExitPopup/!_PopupWindow=MoOverlayedWindow",
        Team + "_PlayManageView/_PlayerTable/_PlayerLayout|_PlayerClipper{_extend=2400}=MoDragItemClipper",
        Team + "_PlayManageView/!_ChangePlayerPopup=MoChangePlayerPopup",
        Team + "_PlayManageView/Pages=UIPanel,UIDraggablePanel",
        Team + "_PlayManageView/Pages/Grid=UIGrid,MoTabGridCenterOnChild",
        Team + "_PlayManageView/Tabs/List0|List0.tabCtrl=MoTabCtrl,UIImageButton",
        Team + "_PlayManageView/Pages/Grid/List0|_PlayManageView._TabContentS_0=MoTabContent",
        Team + "_PlayManageView/Tabs/List1|List1.tabCtrl=MoTabCtrl,UIImageButton",
        Team + "_PlayManageView/Pages/Grid/List1|_PlayManageView._TabContentS_1=MoTabContent",
        Team + "_PlayManageView/Tabs/List2|List2.tabCtrl=MoTabCtrl,UIImageButton",
        Team + "_PlayManageView/Pages/Grid/List2|_PlayManageView._TabContentS_2=MoTabContent",
        Team + "_PlayManageView/Tabs/List3|List3.tabCtrl=MoTabCtrl,UIImageButton",
        Team + "_PlayManageView/Pages/Grid/List3|_PlayManageView._TabContentS_3=MoTabContent",
        Team + "_PlayManageView/Tabs/List4|List4.tabCtrl=MoTabCtrl,UIImageButton",
        Team + "_PlayManageView/Pages/Grid/List4|_PlayManageView._TabContentS_4=MoTabContent",
        Team + "_PlayManageView/Tabs/List5|List5.tabCtrl=MoTabCtrl,UIImageButton",
        Team + "_PlayManageView/Pages/Grid/List5|_PlayManageView._TabContentS_5=MoTabContent",
        Team + "_TeamFormationView/Tabs/Default|Default.tabCtrl=MoTabCtrl,UIImageButton",
        Team + "_TeamFormationView/Tabs/Formation|Formation.tabCtrl=MoTabCtrl,UIImageButton",
        Team + "_TeamFormationView/Tabs/Order|Order.tabCtrl=MoTabCtrl,UIImageButton",
        Team + "_TeamFormationView/Tabs/Autosub|Autosub.tabCtrl=MoTabCtrl,UIImageButton",
        Team + "_TeamFormationView/Tabs/Role|Role.tabCtrl=MoTabCtrl,UIImageButton",
        Team + "_TeamFormationView/Pages=UIPanel,UIDraggablePanel",
        Team + "_TeamFormationView/Pages/Grid=UIGrid,MoTabGridCenterOnChild",
        Team + "_TeamFormationView/Pages/Grid/Default|_TeamFormationView._TabContentS_0=MoTabContent,MoFormationDefaultView",
        Team + "_TeamFormationView/Pages/Grid/Default/_FieldBoard/PlayerParent_/Piece=MoFormationPlayerPiece",
        Team + "_TeamFormationView/Pages/Grid/Default/_cursor/_Parent/Piece=UISprite",
        Team + "_TeamFormationView/Pages/Grid/Formation|_TeamFormationView._TabContentS_1=MoTabContent,MoFormationFormationView",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_0=MoOrderSelectView",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_1=MoOrderSelectView",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_2=MoOrderSelectView",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_3=MoOrderSelectView",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_4=MoOrderSelectView",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_5=MoMarkingSelectView",
        Team + "_TeamFormationView/Pages/Grid/Order|_TeamFormationView._TabContentS_2=MoTabContent,MoFormationOrderView",
        Team + "_TeamFormationView/Pages/Grid/Autosub/_FieldBoard/PlayerParent_|_PieceLayout._Transform=Transform",
        Team + "_TeamFormationView/Pages/Grid/Autosub/_PieceLayout/_Prefab=MoAutosubPlayerPiece",
        Team + "_TeamFormationView/Pages/Grid/Autosub|_TeamFormationView._TabContentS_3=MoTabContent,MoFormationAutosubView",
        Team + "_TeamFormationView/Pages/Grid/Role|_TeamFormationView._TabContentS_4=MoTabContent,MoFormationRoleView",
    };

    // The finance screen: the tab bar (overview, income, then one tab per sponsor type) and the sponsor pages in
    // their draggable panel, each page held by its tab; the league ticket's price list (its spring strength).
    const string Finance = Anchor + "Finance/";
    static readonly string[] finance =
    {
        Finance + "goTabs/0=MoTabCtrl", Finance + "goTabs/1=MoTabCtrl",
        Finance + "goTabs/2|TvRights.tabCtrl=MoTabCtrl",
        Finance + "Pages=UIPanel,UIDraggablePanel",
        Finance + "Pages/Grid=UIGrid,MoTabGridCenterOnChild",
        Finance + "Pages/Grid/TvRights|sponsorControllers_0=MoTabContent,MoFinanceUISponsorController",
        Finance + "ticketUIs_0/dropdownList{listGroup.strengthOnFocus=20}=MoDropDownList",
    };

    // The match screen (MoMatchScreenManager, which its skip popup's manager field holds): the bottom bar (bottom/go) with
    // its skip (a tour stage's only), strategy and retry buttons; the skip menu (skipMenu/go) with its half and full skip
    // choices, and the skip popup whose window (goPopup) shows the choice's cost. The strategy screen (shown on demand)
    // with its sub-menu (player list, formation), the player list (its column tabs, the first checked, and the swap
    // popup, whose pitch and bench rows are made from their prefabs) and formation pitch as the team screen holds
    // them, and the save bar that sends a change.
    const string Match = Anchor + "Match/";
    // A match's title (MoMatchResultBrief's strings): league, cup, champions, friendly, world tour, the round's word.
    const string resultBrief = "{_LocalStringTable.0.globalId=40010,_LocalStringTable.1.globalId=40011,_LocalStringTable.2.globalId=40012,"
        + "_LocalStringTable.3.globalId=40015,_LocalStringTable.4.globalId=40013,_LocalStringTable.5.globalId=40023}";
    static readonly string[] match = new[]
    {
        Match + "bottom/go/btnSkip|bottom.skip=UIImageButton,UIButtonMessage",
        Match + "bottom/go/btnStrategy|bottom.strategy=UIImageButton,UIButtonMessage",
        Match + "bottom/go/btnRetry|bottom.retry=UIImageButton,UIButtonMessage",
        Match + "mainbar/energy/energy{mText=0}=UILabel",
        Match + "broadcasting/resultBrief" + resultBrief + "=MoMatchResultBrief",
        Match + "skipMenu/go/halfSkip|halfSkip=UIEventListener",
        Match + "skipMenu/go/fullSkip|fullSkip=UIEventListener",
        Match + "skipPopup/goPopup/skipLabel|skipPopup.skipLabel=UILabel",
        Match + "skipPopup/goPopup/cost|skipPopup.cost=UILabel",
        Match + "skipPopup/goPopup/costIcon|skipPopup.costIcon=UISprite",
        Match + "skipPopup=MoMatchSkipPopup",
        Match + "!strategy/strategyTop{_LocalStringTable.0.globalId=250107}=MoMatchStrategyTop",
        Match + "!strategy/SaveBar|saveBar|_SaveBar=MoSaveBar,MoMatchTeamInfoSaveBar",
        Match + "!strategy/playerListView/_PlayerTable/_PlayerLayout|_PlayerClipper{_extend=2400}=MoDragItemClipper",
        Match + "!strategy/playerListView/!_ChangePlayerPopup=MoChangePlayerPopup",
        "^ShortItem|_NonStartingPlayerList._PlayerPrefab{startsChecked=false}=MoPlayerShortItem,UICheckbox",
        "^PieceCheck|_FieldBoard.PlayerPrefab{startsChecked=false}=MoPlayerPieceCheck,UICheckbox",
        Match + "!strategy/playerListView/Pages=UIPanel,UIDraggablePanel",
        Match + "!strategy/playerListView/Pages/Grid=UIGrid,MoTabGridCenterOnChild",
        Match + "!strategy/formationView/Tabs/Default|Default.tabCtrl{startsChecked=true}=MoTabCtrl,UIImageButton",
        Match + "!strategy/formationView/Pages=UIPanel,UIDraggablePanel",
        Match + "!strategy/formationView/Pages/Grid=UIGrid,MoTabGridCenterOnChild",
        Match + "!strategy/formationView/Pages/Grid/Default|formationView._TabContentS_0|formationLineup=MoTabContent,MoFormationDefaultView",
        Match + "!strategy/formationView/Pages/Grid/Default/_FieldBoard/PlayerParent_/Piece=MoFormationPlayerPiece",
        Match + "!strategy/formationView/Pages/Grid/Default/_cursor/_Parent/Piece=UISprite",
    }.Concat(Enumerable.Range(0, 6).SelectMany(i => new[]
    {
        Match + "!strategy/playerListView/Tabs/List" + i + "|List" + i + ".tabCtrl" + (i == 0 ? "{startsChecked=true}" : "") + "=MoTabCtrl,UIImageButton",
        Match + "!strategy/playerListView/Pages/Grid/List" + i + "|playerListView._TabContentS_" + i + "=MoTabContent",
    })).Concat(SubMenu(Match + "!strategy/selectingUi", "menuPlayerList=_TrainingTeam", "menuFormation=_TrainingIndividual"))
    .Concat(new[] { Match + "!strategy/formationView=MoTeamFormationView", Match + "!strategy/playerListView=MoPlayerManageView", Match + "!strategy=MoMatchStartegy" }).ToArray();

    // The full schedule (PvPScheduleManager on PvP_UI, where the calendar's days find its fold button): the month's
    // title, the calendar (AlignCalender, which its days and fold button find) that marks the match days, its fold
    // button, and the day list (2_Schedule, which the days find by name) with a page for each day of the month,
    // in its slider (Schedule_Slider, found by name) around the list's grid. The days and the list's rows hold these.
    const string PvP = Anchor + "PvP_UI/1_MySchedule/";
    static readonly string[] pvp = new[]
    {
        PvP + "1_Calender/Label_YearMonth|goLabelYearMonth|labelMyTitle/labelString{mText={0} {1}}=UILabel",
        PvP + "1_Calender/Label_YearMonth=PvPStringYearMonth",
        PvP + "1_Calender/AlignCalender|goMyScheduleCal|calendarManager|calMgr=Schedule_UI_Calender",
        PvP + "1_Calender/Button|goMyButton/Button_Hide|hideButton=CalenderHideButton",
        PvP + "2_Schedule|goMyScheduleList|createSchedule/Schedule_Slider|goSlider|draggablePanel|springPanel=UIPanel,UIDraggablePanel,SpringPanel",
        PvP + "2_Schedule/Schedule_Slider/Grid|goGrid|grid|gridSchedule=UIF1Grid",
    }.Concat(Enumerable.Range(0, 31).Select(i => PvP + "2_Schedule/dayScheduleList_" + i + "=PvPTodayItem"))
     .Concat(new[] { PvP + "2_Schedule=PvPCreateSchedule", Anchor + "PvP_UI=MoPvPManager,PvPScheduleManager",
        Anchor + "!TooltipPublic|goTooltip=TooltipManager" }).ToArray();   // the calendar icons' shared tooltip, shown on hover

    static readonly string[][] table =
    {
        new[] { First, "MoPreLogin=MoPreLogin" },
        new[] { "Login", Anchor + "Login=Login" },
        new[] { "CreateUser", Anchor + "Intro=MoCreateUserUIController" }.Concat(createUserPanels).ToArray(),
        new[] { "CreateUserGuestLogin", Anchor + "Intro=MoCreateUserUIController_GuestLogin", Anchor + "1_Panel_InsertTeamName/labelManagerName|labelManagerName=UILabel,UIInput",
            Anchor + "1_Panel_InsertTeamName/nationDropDown|nationDropDown=MoNationDropDownController" }.Concat(createUserPanels).ToArray(),
        // Main is its own main bar; its schedule's button opens the full schedule.
        new[] { "Main", Anchor + "Main=MoMainMenu,MoMainScheduleController,MoMainbarSetter,MoSeasonResultPopupMgr,LeagueWidget_UI_Controller,News_UI_Controller",
            Anchor + "EventUI=EventUIController", Anchor + "Main/btnSchedule{sceneName=PvP}=MoGoScene" }.Concat(MainBar(Anchor + "Main"))
            // The league widget's cards (league, cup, champions, tour: the digit in the name), each opening its screen.
            .Concat(Enumerable.Range(0, 4).Select(i => Anchor + "Main/rollingController/LeagueCard" + i + "=LeagueWidget_UI_ItemController"))
            // The top banner's eight banners (BannerNoticeManager.E_TYPE order; the league-made one counts down, the
            // next match's opens it), before their controller.
            .Concat(Enumerable.Range(0, 8).Select(i => Anchor + "Main/banner/bannerList_" + i + "=" + (i == 6 ? "Schedule_UI_Notice_LeagueMade" : i == 1 ? "Schedule_UI_Notice_Match" : "Transform")))
            .Concat(new[] { Anchor + "Main/banner/bannerList_1/objectMatchNotice/btnWatchMatch=GoMatch", Anchor + "Main/banner=Schedule_UI_Controller" }).ToArray(),
        new[] { "Match", Anchor + "Match|matchManager=MoMatchScreenManager" }.Concat(match).ToArray(),
        new[] { "TeamManage", Team + "SaveBar|_SaveBar=MoSaveBar,MoTeamInfoSaveBar", Anchor + "TeamManage=MoTeamManager" }.Concat(teamManage)
            .Concat(SubMenu(Team + "_SubMenuPopup", "menuPlayerList=_TeamManagePlayerList", "menuFormation=_TeamManageTeamFormation")).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "PVETeamManage", Anchor + "TeamManage=MoTeamManager" },
        // The training panels (rows before the manager's, whose fields they fill), each kind button's
        // trainingUIController the panel it sits under.
        new[] { "Training", Anchor + "Training|trainingManager/teamUIController|trainingUIController=MoTrainingTeamUIController",
                Anchor + "Training/individualUIController|trainingUIController=MoTrainingIndividualUIController",
                Anchor + "Training/individualEXPUIController=MoTrainingIndividualEXPUIController,IndividualEXPTrainingLogic", Anchor + "Training=MoTrainingManager" }
            .Concat(SubMenu(Anchor + "Training/popup", "menuTeamTraining=_TrainingTeam", "menuIndividualTraining=_TrainingIndividual", "menuExpTraining=TrainingIndividualEXP")).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        // The tour's change-player board, which its friend list opens; the list (its own sort grid) holds the skip
        // button and the rows it adds from the row prefab.
        new[] { "Tour", Anchor + "Tour/!changePlayer|_changePlayerUi=MoTourChangePlayer", Anchor + "Tour/!friendUi/scrollFriend|scrollFriend=UIScrollBar",
                Anchor + "Tour/!friendUi/~_list|_grid/_Skip|_skipButton=MoTourFriendSkip", "^FriendRow|_friendPrefab=MoTourFriend",
                Anchor + "Tour/!friendUi/~_list|_grid=MoTourFriendStarPlayerGrid,F1CustomSortGrid", Anchor + "Tour=MoTourManager" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Trade", Anchor + "Trade=MoTradeUIController" }.Concat(TradePages()).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        // The home page's list starts before its page (it hooks the page's check), so it comes first.
        new[] { "Shop", Anchor + "Shop/Pages/Grid/Home|goContents_0=MoShopItemList,MoTabContent", Anchor + "Shop=MoShopMenuManager,MoShopUIController",
                Anchor + "Shop/goTabs/0|Home.tabCtrl=MoTabCtrl", Anchor + "Shop/Pages=UIPanel,UIDraggablePanel", Anchor + "Shop/Pages/Grid=UIGrid,MoTabGridCenterOnChild" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Finance", Anchor + "Finance=MoFinanceUIController" }.Concat(finance).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Facility", Anchor + "Facility=Facility_MainController", Anchor + "Facility/ModifyPopup|objectModifyPopup/labelNameInputed=UILabel,UIInput",
            Anchor + "Facility/3_Panel_FacilityInfo/Panel_SpecialEffect|SpecialEffectSetter=Facility_SpecialEffectSetter", Anchor + "Facility/!Panel_BuyPopup{popupType=YOUTH}=TradeScout_BuyPopupSetter" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Club", Anchor + "Club=MoClubManager", "^ClubNamePopup|goChangeClubNamePrefab=ChangeClubName", "^ClubNamePopup/clubName=UILabel,UIInput",
                "^NationalityPopup|goChangeNationPrefab=MoChangeNationalityPopup" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Friend", Anchor + "Friend=MoFriendUIController", Anchor + "Friend/badgeStandby/labelStandby|labelStandby=UILabel",
            Anchor + "Friend/inviteUI/customDragPanel/itemRoot|inviteUI.grid=F1GridHelper", Anchor + "Friend/standbyUI/customDragPanel/itemRoot|standbyUI.grid=F1GridHelper", Anchor + "Friend/listUI/customDragPanel/itemRoot|listUI.grid=F1GridHelper", Anchor + "Friend/requestUI/customDragPanel/itemRoot|requestUI.grid=F1GridHelper" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "FriendlyMatch", Anchor + "FriendlyMatch=MoFriendlyMatchUIController", Anchor + "FriendlyMatch/dropdownList{listGroup.strengthOnFocus=20}=MoDropDownList" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Gift", Anchor + "Gift=MoGiftUIController" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "News", Anchor + "News|tabRoot=MoNewsManager", Anchor + "News/newsListTab|listPage.tabCtrl=MoTabCtrl,UIImageButton",
            Anchor + "News/contentTab|contentPage.tabCtrl=MoTabCtrl,UIImageButton", Anchor + "News/panel=UIDraggablePanel",
            Anchor + "News/panel/listPage=MoTabContent,MoNewsList", Anchor + "News/panel/contentPage=MoTabContent,MoNewsContent" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Achievement", Anchor + "Achievement=MoAchievementManager", Anchor + "Achievement/!AchievementUI|trophyController|pController=MoAchievementController",
            Anchor + "Achievement/!AchievementUI/goContents_5=MoAchievementItemList", Anchor + "Achievement/!TrophyUI|achievementController=MoTrophyController" }
            .Concat(SubMenu(Anchor + "Achievement/_SubMenuPopup", "menuTrophy=_TrainingTeam", "menuAchievement=_TrainingIndividual")).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Prize", Anchor + "Prize=RankingFirstSelectManager,MoRankingManager" }.Concat(PrizePages())
            .Concat(SubMenu(Anchor + "Prize/selectRanking", "menuLeague=_RankingLeague", "menuCup=_RankingCup", "menuSuperLeague=_RankingSuperLeague")).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        // The full schedule, with its friendly match button.
        new[] { "PvP", Anchor + "PvP_UI/buttonFriendlyMatch{sceneName=FriendlyMatch}=MoGoScene" }.Concat(pvp).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
    };

    // The ranking's pages under its sub-menu's root (goSubMenuList_N, one shown at a time: league, cup, champions),
    // each a tab bar over its tab pages in a draggable panel, the first checked: the league's standings; the cup's
    // knockout bracket (quarter-finals, semi-finals, final; each tie's legs touched for their record); the
    // champions league's two groups of four and its semi-finals and final; on each, the competition's best players
    // (scorers, assists, ratings). The bracket and best-player pages show their no-match notice when empty.
    static IEnumerable<string> PrizePages()
    {
        string[] types = { "LEAGUETYPE_NORMAL", "LEAGUETYPE_CUP", "LEAGUETYPE_CHAMPIONS" };
        string[][] tabs = { new[] { "leagueStandings", "leagueBest" }, new[] { "cupKnockout", "cupBest" }, new[] { "champsGroups", "champsKnockout", "champsBest" } };
        for (int i = 0; i < 3; i++)
        {
            string page = Anchor + "Prize/subMenuRoot/page" + i;
            yield return page + "|goSubMenuList_" + i + "/Tabs|tabRoot=Transform";
            for (int t = 0; t < tabs[i].Length; t++)
                yield return page + "/Tabs/" + tabs[i][t] + "|" + tabs[i][t] + ".tabCtrl" + (t == 0 ? "{startsChecked=true}" : "") + "=MoTabCtrl,UIImageButton";
            yield return page + "/Pages=UIPanel,UIDraggablePanel";
            yield return page + "/Pages/Grid=UIGrid,MoTabGridCenterOnChild";
            string best = page + "/Pages/Grid/" + tabs[i].Last();
            string[] records = { "GOAL", "ASSISTS", "RP" };
            for (int r = 0; r < 3; r++)
                yield return best + "/" + records[r] + "|showObjectList_" + r + "{eType=BEST_PLAYER_RECORD_TYPE_" + records[r] + ",eLeagueType=" + types[i] + "}=MoBestPlayerList";
            yield return best + "/noMatchObject/noMatchLabel|noMatchLabel=UILabel";
            yield return best + "{leagueType=" + types[i] + ",isBestPlayerTab=true}=MoTabContent,MoRankingNoMatch";
        }
        yield return Anchor + "Prize/subMenuRoot/page0/Pages/Grid/leagueStandings=MoTabContent,MoLeagueStandings";
        // Knockout rounds by match type: cup quarter-finals 5, semi-finals 6, final 7; champions semi-finals 9, final 10.
        foreach (var (knockout, type, rounds) in new[] { ("page1/Pages/Grid/cupKnockout", "LEAGUETYPE_CUP", new[] { (5, 4), (6, 2), (7, 1) }),
            ("page2/Pages/Grid/champsKnockout", "LEAGUETYPE_CHAMPIONS", new[] { (9, 2), (10, 1) }) })
        {
            for (int r = 0; r < rounds.Length; r++)
                for (int t = 0; t < rounds[r].Item2; t++)
                    yield return Anchor + "Prize/subMenuRoot/" + knockout + "/knockoutRounds_" + r + "/knockoutData_" + t + "=MoKnockoutRoundData";
            for (int r = 0; r < rounds.Length; r++)
                yield return Anchor + "Prize/subMenuRoot/" + knockout + "/knockoutRounds_" + r + "{leagueType=" + type + ",matchType=" + rounds[r].Item1 + "}=MoKnockoutRound";
            yield return Anchor + "Prize/subMenuRoot/" + knockout + "/noMatchObject/noMatchLabel|noMatchLabel=UILabel";
            yield return Anchor + "Prize/subMenuRoot/" + knockout + "{leagueType=" + type + "}=MoTabContent,MoKnockout,MoRankingNoMatch";
        }
        for (int g = 0; g < 2; g++)
        {
            string group = Anchor + "Prize/subMenuRoot/page2/Pages/Grid/champsGroups/group" + g;
            for (int t = 0; t < 4; t++) yield return group + "/teams_" + t + "=MoSuperLeagueGroupTeam";
            yield return group + "{groupType=CHAMPS_USER_GROUP_" + "AB"[g] + "}=MoSuperLeagueGroup";
        }
        yield return Anchor + "Prize/subMenuRoot/page2/Pages/Grid/champsGroups=MoTabContent";
    }

    // The trade screen's pages (MoTradeUIController.goMenuList, hidden until picked, its sub-menu's entries): the
    // auction and trade markets, each with its search, offers, own bids and sales, and squad-to-sell tabs, all
    // of its market type; then the scouting agents and scouted players.
    static IEnumerable<string> TradePages()
    {
        // The lists' row prefab and "more" row live outside the grids the lists clear.
        yield return Anchor + "Trade/rowPrefab|prefab=Transform";
        yield return Anchor + "Trade/rowMore|goMore=Transform";
        foreach (string row in SubMenu(Anchor + "Trade/selectMenuPopup", "menuAuction=_1", "menuTrade=_2", "menuScout=_3", "menuTradeIn=_4"))
            yield return row;
        for (int i = 0; i < 2; i++)
        {
            string p = Anchor + "Trade/!goMenuList_" + i;
            string market = "{marketType=" + (i == 0 ? "AUCTION" : "TRADE") + "}";
            yield return p + "=MoMarketUIController";
            yield return p + "/search=MoMarketUIBidSearch";
            yield return p + "/search/searchPlayerList" + (i == 0 ? "|searchPlayerList" : "") + market + "=MarketSearchPlayerList,UIGrid";
            if (i == 0) yield return p + "/search/filterPopupObject=MoMarketUIFilterSearchPopup";
            if (i == 0) yield return p + "/search/filterPopupObject/labelComboBox_5=UILabel";
            if (i == 0) yield return p + "/search/filterPopupObject/labelComboBox_6=UILabel";
            yield return p + "/buy=MoMarketBuy";
            yield return p + "/buy/marketBid" + market + "=MoMarketBid";
            yield return p + "/buy/marketBid/bidPlayerList" + market + "=MoMarketBidPlayerList,UIGrid";
            yield return p + "/myBuyList" + market + "=MoMarketMyAuctionBuyPlayerList,UIGrid";
            yield return p + "/mySellList" + market + "=MoMarketMyAuctionSellPlayerList,UIGrid";
            yield return p + "/sell=MoMarketSell";
            yield return p + "/sell/sellPlayerList" + market + "=MoMarketSellPlayerList,UIGrid";
        }
        yield return Anchor + "Trade/!goMenuList_2/agents=MoScoutAgentUIController";
        // The cost popup shows each price on a row of its own (the label's parent), hidden at 0.
        foreach (string cost in new[] { "Cash", "Point", "FP" })
            yield return Anchor + "Trade/!goMenuList_2/agents/costUsePopup/row" + cost + "/label" + cost + "|label" + cost + "=UILabel";
        yield return Anchor + "Trade/!goMenuList_2/scoutPlayers=MoScoutPlayerUIController";
        // The trade-in page: its controller, the squad list it reports to (rows made from playerPrefab),
        // three input slots, the output slot and the hidden confirm popup.
        string r = Anchor + "Trade/!goMenuList_3|controller";
        yield return r + "/reciever=TradeRecycle_PlayerList";
        yield return r + "/reciever/playerPrefab=MoRecyclePlayer";
        for (int i = 0; i < 3; i++) yield return r + "/inputSlotS_" + i + "=MoRecycleInputSlot";
        yield return r + "/outputSlot=MoRecycleOutputSlot";
        yield return r + "/!recyclePopup=MoRecycleConfirmPopup";
        yield return r + "=TradeRecycle_Controller";
    }

    /// <summary>Registers every scene with the engine; a component type not in the build is left out of its scene.</summary>
    /// <summary>
    /// Prefabs whose root component no caller asks for by type (the prefab data held it): path, component. A
    /// path inside a prefab may end in {field=value,...} and name a "~Name" that holds only what code adds, as rows do.
    /// </summary>
    static readonly string[][] prefabs = new[]
    {
        new[] { "Prefabs/MoDailyLoginPopup", "DailyLoginPopup" },
        new[] { "Prefabs/Item/M_ExpBottlePopup", "PlayerExpBottlePopup" },
        new[] { "Prefabs/Item/M_PlayerExpTradePopup", "PlayerExpTradePopup" },
        new[] { "Prefabs/M_TutorialUI", "MoTutorialUI" },
        new[] { "Prefabs/M_CheatMessage", "CheatMessage" },
        new[] { "Prefabs/ReleasePopup/MoReleasePlayerPopup", "ReleasePlayerPopup" },
        new[] { "Prefabs/PvP_Prefab/2_CenterView/Image Button", "GoMatch" },   // the full schedule's live match: watched from its row
        new[] { "Prefabs/PvP_Prefab/CalenderDay/~Panel_LeagueImg", "CalenderDayLeagueImg" },   // a calendar day's competition icons
        new[] { "Prefabs/Popup/M_MatchResultPopup/hilight/resultBrief" + resultBrief, "MoMatchResultBrief" },   // a played match's result: its title
    }.Concat(Enumerable.Range(0, 13).Select(i => new[] { "Prefabs/M_TutorialUI/objData/objSceneButtons_" + i, "" })).ToArray();   // the tutorial's 13 menu buttons, one a step

    public static void Register()
    {
        var game = typeof(UILabel).Assembly;
        var engine = typeof(GameObject).Assembly;
        foreach (string[] row in prefabs)
            EngineHost.RegisterPrefab(row[0], row[1] == "" ? new Type[0] : new[] { game.GetType(row[1]) });
        foreach (string[] row in table)
        {
            var paths = new List<string>();
            var components = new List<Type[]>();
            var objects = new List<string>(row[0] == First ? new string[0] : uiRoot);
            for (int i = 1; i < row.Length; i++)
                objects.Add(row[i]);
            foreach (string entry in objects)
            {
                int eq = entry.LastIndexOf('=');
                string[] pathAndTypes = { entry.Substring(0, eq), entry.Substring(eq + 1) };
                var types = new List<Type>();
                foreach (string name in pathAndTypes[1].Split(','))
                {
                    Type t = game.GetType(name) ?? engine.GetType("UnityEngine." + name);
                    if (t != null)
                        types.Add(t);
                    else
                        Console.Error.WriteLine("scene " + row[0] + ": " + name + " is not in the build");
                }
                paths.Add(pathAndTypes[0]);
                components.Add(types.ToArray());
            }
            EngineHost.RegisterScene(row[0], paths.ToArray(), components.ToArray());
        }
    }
}
