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
        yield return "^OptionPopup|btn_option.prefab|slider.eventReceiver=MoOptionPopup";
        // Its sound sliders, which tell the popup of a move.
        yield return "^OptionPopup/bgm/slider{functionName=OnSliderChangeBGM}=UISlider";
        yield return "^OptionPopup/effectSound/slider{functionName=OnSliderChangeEffectSound}=UISlider";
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
        // The match's bar holds the energy label's placeholder, which the energy setter reads back.
        new[] { "Match", Anchor + "Match/mainbar/energy/energy{mText=0}=UILabel", Anchor + "Match=MoMatchScreenManager" },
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
        // button and the rows it adds from the row prefab; the board sets a piece (a check box, none checked) in each
        // starter's place. The check flag of each continent, country and city (one prefab) blinks on the one played now.
        new[] { "Tour", "^CheckTourFlagPrefab|CheckTourFlagPrefab|CheckTourFlag|checkTourFlagPrefab/blink=TweenAlpha", "^CheckTourFlagPrefab=MoCheckTourFlag",
                "^SmallPiece|_FieldBoard.PlayerPrefab{startsChecked=false}=UICheckbox,MoSmallPiece",
                Anchor + "Tour/!changePlayer|_changePlayerUi=MoTourChangePlayer", Anchor + "Tour/!friendUi/scrollFriend|scrollFriend=UIScrollBar",
                Anchor + "Tour/!friendUi/~_list|_grid/_Skip|_skipButton=MoTourFriendSkip", "^FriendRow|_friendPrefab=MoTourFriend",
                Anchor + "Tour/!friendUi/~_list|_grid=MoTourFriendStarPlayerGrid,F1CustomSortGrid", Anchor + "Tour=MoTourManager" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Trade", Anchor + "Trade=MoTradeUIController" }.Concat(TradePages()).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Shop" }.Concat(ShopTabs()).Concat(new[] { Anchor + "Shop=MoShopMenuManager,MoShopUIController", Anchor + "Shop/Pages=UIPanel,UIDraggablePanel",
            Anchor + "Shop/Pages/Grid=UIGrid,MoTabGridCenterOnChild" }).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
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
        new[] { "Prize", Anchor + "Prize=RankingFirstSelectManager,MoRankingManager", Anchor + "Prize/goSubMenuList_0/standings=MoLeagueStandings" }
            .Concat(SubMenu(Anchor + "Prize/selectRanking", "menuLeague=_RankingLeague", "menuCup=_RankingCup", "menuSuperLeague=_RankingSuperLeague")).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        // The full schedule, with its friendly match button (the schedule's calendar is not held here).
        new[] { "PvP", Anchor + "PvP=MoPvPManager", Anchor + "PvP/buttonFriendlyMatch{sceneName=FriendlyMatch}=MoGoScene" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
    };

    // The trade screen's pages (MoTradeUIController.goMenuList, hidden until picked, its sub-menu's entries): the
    // auction and trade markets, each with its search, offers, own bids and sales, and squad-to-sell tabs, all
    // of its market type; then the scouting agents and scouted players.
    static IEnumerable<string> TradePages()
    {
        // The lists' row prefab and "more" row live outside the grids the lists clear.
        yield return Anchor + "Trade/rowPrefab|prefab=Transform";
        yield return Anchor + "Trade/rowMore|goMore=Transform";
        // The rows of the own bids and own sales lists: each button sends its handler, with itself, to its row.
        yield return "^MyBuyRow|myBuyList.prefab|getPlayerBtn.target|bidBtn.target|getPointBtn.target=MoMarketMyAuctionBuyPlayer";
        yield return "^MyBuyRow/getPlayerBtn{functionName=OnGetPlayerBtnClicked}=UIImageButton,UIButtonMessage";
        yield return "^MyBuyRow/auctionPart/bidBtn{functionName=OnBidBtnClicked}=UIImageButton,UIButtonMessage";
        yield return "^MyBuyRow/auctionPart/getPointBtn{functionName=OnRedeemMoneyBtnClicked}=UIImageButton,UIButtonMessage";
        yield return "^MySellRow|mySellList.prefab|getPlayerBtn.target|getPointBtn.target|cancelBtn.target=MoMarketMyAuctionSellPlayer";
        yield return "^MySellRow/getPlayerBtn{functionName=OnGetPlayerBtnClicked}=UIImageButton,UIButtonMessage";
        yield return "^MySellRow/getPointBtn{functionName=OnGetPointBtnClicked}=UIImageButton,UIButtonMessage";
        yield return "^MySellRow/cancelBtn{functionName=OnGetPlayerBtnClicked}=UIImageButton,UIButtonMessage";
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
        yield return Anchor + "Trade/!goMenuList_2/scoutPlayers/!scoutPlayerBuyPopup=MoScoutPlayerBuyPopup";   // hidden until a row's buy button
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

    // The shop's tabs (ShopUIController.E_TAB_TYPE_DETAIL order), each in the tab bar (tabHome, tabJersey, ...; the package tab
    // shown only while a package is on sale) and its page of that kind's items; a page's list starts before its page (it
    // hooks the page's check), so the pages come before the shop.
    static IEnumerable<string> ShopTabs()
    {
        string[] tabs = { "HOME=Home", "JERSEY=Jersey", "EMBLEM=Emblem", "PLAYER_PACK=PlayerPack", "RECOVERY=Recovery", "MONEY=Money", "FP=FP", "PACKAGE=Package", "CASH=Cash" };
        yield return Anchor + "Shop/goTabs|tabRoot=Transform";
        for (int i = 0; i < tabs.Length; i++)
        {
            string[] t = tabs[i].Split('=');
            yield return Anchor + "Shop/Pages/Grid/" + t[1] + "|goContents_" + i + "{tabType=" + t[0] + "}=MoShopItemList,MoTabContent";
            yield return Anchor + "Shop/goTabs/tab" + t[1] + "|" + t[1] + ".tabCtrl" + (t[0] == "PACKAGE" ? "|objectPackageTab" : "") + "=MoTabCtrl";
        }
    }

    /// <summary>Registers every scene with the engine; a component type not in the build is left out of its scene.</summary>
    /// <summary>Prefabs whose root component no caller asks for by type (the prefab data held it): path, component.</summary>
    static readonly string[][] prefabs = new[]
    {
        new[] { "Prefabs/MoDailyLoginPopup", "DailyLoginPopup" },
        new[] { "Prefabs/Item/M_ExpBottlePopup", "PlayerExpBottlePopup" },
        new[] { "Prefabs/Item/M_PlayerExpTradePopup", "PlayerExpTradePopup" },
        new[] { "Prefabs/M_TutorialUI", "MoTutorialUI" },
        new[] { "Prefabs/M_CheatMessage", "CheatMessage" },
        new[] { "Prefabs/ReleasePopup/MoReleasePlayerPopup", "ReleasePlayerPopup" },
    }.Concat(Enumerable.Range(0, 13).Select(i => new[] { "Prefabs/M_TutorialUI/objData/objSceneButtons_" + i, "" }))   // the tutorial's 13 menu buttons, one a step
        // The new player's card: its info (a level below the card) with the reveal, which shows the nine info rows
        // (role, nation, flag, height, weight, foot sprite and label, age, name) at its end.
        .Concat(new[] { "UIRole", "UILabel", "UITexture", "UILabel", "UILabel", "UISprite", "UILabel", "UILabel", "UILabel" }
            .Select((c, i) => new[] { PlayerCard + "/objectInfos_" + i, c }))
        .Concat(new[] { new[] { PlayerCard + "/rotateEffect", "MoPlayerCardRotateEffect" }, new[] { "Prefabs/M_PlayerCardPopup", "MoPlayerCardPopup" } }).ToArray();
    const string PlayerCard = "Prefabs/M_PlayerCardPopup/card/playerInfo|M_PlayerCardPopup.playerInfo";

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
