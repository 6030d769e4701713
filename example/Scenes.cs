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
    // The menu's options and gift buttons put their popups under the anchor. The shared tooltip (TooltipPublic, which a
    // tooltip's goTooltip holds and TooltipColumn finds under the anchor) with its kinds hidden until one is shown.
    static readonly string[] uiRoot = new[] { "UI Root (2D)=UIRoot,GameUiRoot", "UI Root (2D)/Camera=Camera,UICamera",
        "UI Root (2D)/Camera/Anchor|btn_option.parent|btn_gift.popupParent=UIAnchor,UIPanel", Anchor + "TooltipPublic|goTooltip=TooltipManager" }
        .Concat(new[] { "Base", "TitleContents", "PlayerBasicInfo", "Rating", "Role", "PlayerScore", "Skill", "Status", "National", "League",
            "FinanceEquip", "Finance", "Condition", "ContractFee", "ResetAttributePoint" }.Select(kind => Anchor + "TooltipPublic/!go" + kind + "=")).ToArray();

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

    // The team screen (its save bar, which every view's field holds, comes before the manager): the exit popup, its own
    // window (shown on demand) with its title, question and the save and discard buttons' labels; the player list's
    // swap popup (shown on demand: its pitch's and its list's piece prefabs, unchecked, and the list's layout holding its
    // bench and reserve separators) and its six column pages with their tab bar; the formation view's tab bar and pages (pitch, formations, orders, autosub, roles) in its draggable
    // panel; each bar the root of its tabs (checking one unchecks the others). The pitch holds the first player piece,
    // which the view copies for each place, and the drag cursor its piece; the formations page's list holds the note it
    // copies for each formation; the orders page its six selectors (the last, marking, two boxes: zonal and man, one radio
    // group under it, each with its check mark and telling it its choice), before the page that holds them; the autosub
    // page grows its pieces on its pitch from a piece prefab. The player list's rows (a row prefab) lie in its layout,
    // whose clipper shows those within the list's length (5600: 70 rows, the most players a club can have, 18 and 50
    // reserves, with their separators); its columns.
    const string Team = Anchor + "TeamManage/";
    // The strings of a LocalStringTableAdapter (its local string table: one global id an item).
    static string LocalStrings(IEnumerable<int> ids) =>
        "_LocalStringTable.Count=" + ids.Count() + string.Concat(ids.Select((id, i) => ",_LocalStringTable." + i + ".globalId=" + id));
    // An order selector's value labels, one a level: the status strings of its kind's orders in tfdata/order.txt
    // (order kind*10+level, string -(64000 + order)).
    static string OrderLevels(int kind, int levels) => "{" + LocalStrings(Enumerable.Range(1, levels).Select(l => -(64000 + kind * 10 + l))) + "}";
    // A player table whose rows show the player's place and name: its row prefab, its header's two columns' titles
    // and their row.
    static string[] PlaceAndNameTable(string table) => new[]
    {
        table + "/!_RowPrefab/Parent/Role=MoPlayerWidgetRole", table + "/!_RowPrefab/Parent/Name=MoPlayerWidgetName", table + "/!_RowPrefab=MoDiyPlayerRow,UIEventListener",
        table + "/_Header/_Layout/_Transform=HorizontalLayout", table + "/_Header{FieldWidthS.Count=2," + LocalStrings(new[] { 240160, 240161 }) + "}=MoTableHeader",
    };
    // A player list's table: its 45 column titles, its row prefab (held hidden) with its six setters (one a tab, its
    // categories: the row shows the checked tab's) and their seven labels to each ability (six attributes and their mean);
    // its status's injury mark, which sends OnInjuryClick to the status, and icon lie in its card and injury layout.
    static IEnumerable<string> PlayerColumns(string table) => new[] { table + "{" + LocalStrings(Enumerable.Range(240200, 45)) + "}=MoPlayerTable" }
        .Concat(new[] { "_PlayerSetter", "_StatisticsSetter", "_AttackSetter", "_DefenseSetter", "_PnmSetter", "_EtcSetter" }
            .Select((setter, i) => table + "/!_PlayerPrefab/" + setter + "|_Categories_" + i + "=")).Append(table + "/!_PlayerPrefab=MoSquadPlayer")
        .Append(table + "/_PlayerPrefab/_PlayerSetter/Status|injuryButton.target=MoPlayerStatus")
        .Append(table + "/_PlayerPrefab/_PlayerSetter/Status/cardAndInjuryLayout/injuryButton|Status.injuryButton{functionName=OnInjuryClick}=UIImageButton,UIButtonMessage")
        .Append(table + "/_PlayerPrefab/_PlayerSetter/Status/cardAndInjuryLayout/injuryIcon|Status.injuryIcon=UISprite")
        .Concat(new[] { "_AttackSetter", "_DefenseSetter", "_PnmSetter" }.SelectMany(setter => Enumerable.Range(0, 7).Select(i => table + "/_PlayerPrefab/" + setter + "/AttributeS_" + i + "=UILabel")));
    static readonly string[] teamManage = new[]
    {
        Team + "!_ExitPopup|_PopupWindow=MoTeamManageExitPopup,MoOverlayedWindow",
        Team + "!_ExitPopup/_TitleLabelAnchoredCenter{mStringId=240170}=UILabel", Team + "!_ExitPopup/Message{mStringId=240171}=UILabel",
        Team + "!_ExitPopup/_ButtonS/Commit/Label{mStringId=240172}=UILabel", Team + "!_ExitPopup/_ButtonS/Revert/Label{mStringId=240173}=UILabel",
        Team + "_PlayManageView/_PlayerTable/_PlayerLayout|_PlayerClipper{_extend=5600}=MoDragItemClipper",
    }.Concat(PlayerColumns(Team + "_PlayManageView/_PlayerTable")).Concat(new[]
    {
        Team + "_PlayManageView/!_ChangePlayerPopup/_FieldBoard/!PlayerPrefab{startsChecked=false}=MoPlayerPieceCheck,UICheckbox",
        Team + "_PlayManageView/!_ChangePlayerPopup/_NonStartingPlayerList/!_PlayerPrefab{startsChecked=false}=MoPlayerPieceCheck,UICheckbox",
        Team + "_PlayManageView/!_ChangePlayerPopup/_NonStartingPlayerList/_Layout/!_SubSperator|_SubSperator=Transform",
        Team + "_PlayManageView/!_ChangePlayerPopup/_NonStartingPlayerList/_Layout/!_ReserveSeparator|_ReserveSeparator=Transform",
        Team + "_PlayManageView/!_ChangePlayerPopup/_NonStartingPlayerList/_Layout=UIGrid",
        Team + "_PlayManageView/!_ChangePlayerPopup=MoChangePlayerPopup",
        Team + "_PlayManageView/Pages=UIPanel,UIDraggablePanel",
        Team + "_PlayManageView/Pages/Grid=UIGrid,MoTabGridCenterOnChild",
        Team + "_PlayManageView/Tabs" + string.Concat(Enumerable.Range(0, 6).Select(i => "|List" + i + ".tabRoot")) + "=Transform",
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
        Team + "_TeamFormationView/Tabs|Default.tabRoot|Formation.tabRoot|Order.tabRoot|Autosub.tabRoot|Role.tabRoot=Transform",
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
        Team + "_TeamFormationView/Pages/Grid/Default/_PlayerHint/foot{" + LocalStrings(new[] { 240162, 240163, 240164 }) + "}=MoFormationDefaultPlayerFoot",
        Team + "_TeamFormationView/Pages/Grid/Formation/_FormationNoteLayout/Note=MoFormationNote,UIPanel",
        Team + "_TeamFormationView/Pages/Grid/Formation/_FormationNoteLayout=UIGrid",
        Team + "_TeamFormationView/Pages/Grid/Formation|_TeamFormationView._TabContentS_1=MoTabContent,MoFormationFormationView",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_0" + OrderLevels(1, 5) + "=MoOrderSelectView",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_1" + OrderLevels(2, 5) + "=MoOrderSelectView",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_2" + OrderLevels(3, 4) + "=MoOrderSelectView",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_3" + OrderLevels(4, 4) + "=MoOrderSelectView",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_4" + OrderLevels(5, 3) + "=MoOrderSelectView",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_5/_CheckBoxS_0/checkSprite{mSpriteName=p_check}=UISprite", Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_5/_CheckBoxS_1/checkSprite{mSpriteName=p_check}=UISprite",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_5/_CheckBoxS_0{option=true,functionName=_OnCheckZonal}=UICheckbox,UIButtonMessage",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_5/_CheckBoxS_1{option=true,functionName=_OnCheckManOnMan}=UICheckbox,UIButtonMessage",
        Team + "_TeamFormationView/Pages/Grid/Order/_OderSlectComponentS_5|_CheckBoxS_0.target|_CheckBoxS_1.target=MoMarkingSelectView",
        Team + "_TeamFormationView/Pages/Grid/Order|_TeamFormationView._TabContentS_2=MoTabContent,MoFormationOrderView",
        Team + "_TeamFormationView/Pages/Grid/Autosub/_FieldBoard/PlayerParent_|_PieceLayout._Transform=Transform",
        Team + "_TeamFormationView/Pages/Grid/Autosub/_PieceLayout/_Prefab=MoAutosubPlayerPiece",
        Team + "_TeamFormationView/Pages/Grid/Autosub|_TeamFormationView._TabContentS_3=MoTabContent,MoFormationAutosubView",
        Team + "_TeamFormationView/Pages/Grid/Role|_TeamFormationView._TabContentS_4=MoTabContent,MoFormationRoleView",
    }).ToArray();

    // The roles page: its ten role buttons (captain, free kicks left and right, corners left and right, five penalty
    // takers), each showing its player's name; the player list it opens, titled by the role. Its and the autosub page's
    // player tables show each player's place and name.
    const string Roles = Team + "_TeamFormationView/Pages/Grid/Role/";
    static readonly string[] teamRoles = Enumerable.Range(0, 10).Select(i => Roles + "_RoleList/RoleItemS_" + i + "/_Player/Parent/Name=MoPlayerWidgetName")
        .Concat(Enumerable.Range(0, 10).Select(i => Roles + "_RoleList/RoleItemS_" + i + "=MoFormationRoleItem")).Concat(new[]
    {
        Roles + "_SelectPlayerList/_TitleBarStringS{" + LocalStrings(Enumerable.Range(240150, 10)) + "}=LocalStringTableAdapter",
    }).Concat(PlaceAndNameTable(Roles + "_SelectPlayerList/_PlayerTable")).Concat(PlaceAndNameTable(Team + "_TeamFormationView/Pages/Grid/Autosub/_PlayerTable")).ToArray();

    // The finance screen: the tab bar (overview, income, then one tab per sponsor type in FinanceSponsorInfo.E_TYPE
    // order) and their pages in the draggable panel, each page held by its tab: the overview's sponsor cards
    // (goOverviewInfo, each opening its type's tab), the income page's seven kinds (FinanceIncome.E_TYPE), each sponsor
    // page of its type; the league ticket with its price list (its spring strength). A card's sponsor, time left and
    // reward lie in its objectSponsor, shown while the type has a sponsor.
    const string Finance = Anchor + "Finance/";
    static IEnumerable<string> FinancePages()
    {
        string[] sponsors = { "TvRights=TV_RIGHT", "MainSponsor=MAIN_SPONSOR", "Equipment=EQUIPMENT_SPONSOR" };
        yield return Finance + "goTabs|tabRoot=Transform";
        yield return Finance + "goTabs/tabOverview|Overview.tabCtrl=MoTabCtrl";
        yield return Finance + "goTabs/tabIncome|Income.tabCtrl=MoTabCtrl";
        foreach (string[] t in sponsors.Select(x => x.Split('=')))
            yield return Finance + "goTabs/tab" + t[0] + "|" + t[0] + ".tabCtrl|card" + t[0] + ".goCtrl=MoTabCtrl";
        yield return Finance + "Pages=UIPanel,UIDraggablePanel";
        yield return Finance + "Pages/Grid=UIGrid,MoTabGridCenterOnChild";
        yield return Finance + "Pages/Grid/Overview=MoTabContent";
        foreach (string[] t in sponsors.Select(x => x.Split('=')))
        {
            string card = Finance + "Pages/Grid/Overview/goOverviewInfo|goOverviewInfo/card" + t[0];
            yield return card + "{financeType=" + t[1] + "}=MoFinanceUIOverviewInfo";
            foreach (string[] w in new[] { "labelSponsorName=UILabel", "labelLeft=UILabel", "point/spritePoint=UISprite", "point/labelPoint=UILabel" }.Select(x => x.Split('=')))
                yield return card + "/objectSponsor/" + w[0] + "|card" + t[0] + "." + w[0].Split('/').Last() + "=" + w[1];
        }
        yield return Finance + "Pages/Grid/Income=MoTabContent";
        foreach (string kind in new[] { "TV_RIGHT", "MAIN_SPONSOR", "EQUIPMENT_SPONSOR", "EXCHANGE_POINT", "TRANSFER", "TICKET_PRIZE", "GAME_PRIZE" })
            yield return Finance + "Pages/Grid/Income/" + kind + "{incomeType=" + kind + "}=MoFinanceUIOverviewIncome";
        for (int i = 0; i < sponsors.Length; i++)
        {
            string[] t = sponsors[i].Split('=');
            yield return Finance + "Pages/Grid/" + t[0] + "|sponsorControllers_" + i + "{type=" + t[1] + "}=MoTabContent,MoFinanceUISponsorController";
        }
        yield return Finance + "ticketUIs_0/dropdownList{listGroup.strengthOnFocus=20}=MoDropDownList";
    }

    // The training panels' parts, each its own root object (go) that the panel shows and hides: the kind buttons, each
    // holding its kind (team: attack, defence, physical, overall; individual: coach, technique, lab), the drills or the
    // players' steps, the report; the team report's and the EXP rooms' player rows with their three level columns
    // (attack, defence, physical) and the individual report's rows, which show the session's skill gain (expanded); the
    // result popup, whose gauge's animation opens the result and then hides the gauge, with the EXP room's player and
    // his three levels.
    const string Training = Anchor + "Training/";
    static readonly string[] training = Enumerable.Range(0, 4).Select(i => Training + "teamUIController/mainTypeCtrler|mainTypeCtrler.go/mainTypeList_" + i + "{trainingType=" + (i + 1) + "}=MoTrainingMainType")
        .Concat(Enumerable.Range(0, 3).Select(i => Training + "individualUIController/mainTypeCtrler|mainTypeCtrler.go/mainTypeList_" + i + "{trainingType=" + (i + 1) + "}=MoTrainingIndividualMainType"))
        .Concat(new[] { "teamUIController/subTypeCtrler|subTypeCtrler.go", "teamUIController/reportCtrler|reportCtrler.go",
            "individualUIController/rightPartCtrler|rightPartCtrler.go", "individualUIController/reportCtrler|reportCtrler.go" }.Select(p => Training + p + "=Transform"))
        .Concat(new[] { "^TeamReportRow|reportPlayerPrefab{trainingLevels.1.levelType=1,trainingLevels.2.levelType=2}=MoTrainingTeamReportItem" })
        .Concat(Enumerable.Range(0, 3).Select(i => "^TeamReportRow/trainingLevels_" + i + "=Transform"))
        .Concat(new[] { "^ExpPlayerRow|PlayerPrefab{PlayerData.1.levelType=1,PlayerData.2.levelType=2}=MoIndividualEXPTrainingPlayerInfo" })
        .Concat(Enumerable.Range(0, 3).Select(i => "^ExpPlayerRow/PlayerData_" + i + "=Transform"))
        .Concat(new[] { "^IndividualReportRow|reportItemPrefab{UseExpandedSkill=true}=MoTrainingPlayerInfo" })
        .Concat(new[] { "^TrainingResultPopup|trainingResultPopupPrefab=MoTrainingResultPopup",
            "^TrainingResultPopup/result/resultInfo{level.1.levelType=1,level.2.levelType=2}=MoIndividualEXPTrainingResultInfo",
            "^TrainingResultPopup/result/resultInfo/status=MoPlayerStatus" })
        .Concat(Enumerable.Range(0, 3).Select(i => "^TrainingResultPopup/result/resultInfo/level_" + i + "=Transform"))
        .Concat(new[] {
            "^TrainingResultPopup/gauge{events=StartResultPopup@1.5 EndAnimation@1.5}=TrainingResultPopup_Gauge,Animation" }).ToArray();

    // The match screen (MoMatchScreenManager, which its skip popup's manager field holds): the bottom bar (bottom/go) with
    // its skip (a tour stage's only), strategy and retry buttons; the skip menu (skipMenu/go) with its half and full skip
    // choices, and the skip popup whose window (goPopup) shows the choice's cost. The strategy screen (shown on demand)
    // with its sub-menu (player list, formation), the player list (its column tabs, the first checked, their bar the
    // root of its tabs; its columns; and the swap popup, whose pitch and bench rows are made from their prefabs) and
    // formation pitch as the team screen holds them, the save bar that sends a change, and the exit popup (shown on
    // demand) that, as the team screen's, asks to save or discard a change unsaved when back leaves the list or pitch.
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
        Match + "!strategy/!exitPopup|_PopupWindow=MoMatchStartegyExitPopup,MoOverlayedWindow",
        Match + "!strategy/!exitPopup/_TitleLabelAnchoredCenter{mStringId=240170}=UILabel", Match + "!strategy/!exitPopup/Message{mStringId=240171}=UILabel",
        Match + "!strategy/!exitPopup/_ButtonS/Commit/Label{mStringId=240172}=UILabel", Match + "!strategy/!exitPopup/_ButtonS/Revert/Label{mStringId=240173}=UILabel",
        Match + "!strategy/playerListView/_PlayerTable/_PlayerLayout|_PlayerClipper{_extend=2400}=MoDragItemClipper",
        Match + "!strategy/playerListView/!_ChangePlayerPopup/_NonStartingPlayerList/_Layout/!_SubSperator|_SubSperator=Transform",
        Match + "!strategy/playerListView/!_ChangePlayerPopup/_NonStartingPlayerList/_Layout/!_ReserveSeparator|_ReserveSeparator=Transform",
        Match + "!strategy/playerListView/!_ChangePlayerPopup/_NonStartingPlayerList/_Layout=UIGrid",
        Match + "!strategy/playerListView/!_ChangePlayerPopup=MoChangePlayerPopup",
        Match + "!strategy/playerListView/Tabs" + string.Concat(Enumerable.Range(0, 6).Select(i => "|List" + i + ".tabRoot")) + "=Transform",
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
    })).Concat(PlayerColumns(Match + "!strategy/playerListView/_PlayerTable")).Concat(SubMenu(Match + "!strategy/selectingUi", "menuPlayerList=_TrainingTeam", "menuFormation=_TrainingIndividual"))
    .Concat(new[] { Match + "!strategy/formationView=MoTeamFormationView", Match + "!strategy/playerListView=MoPlayerManageView", Match + "!strategy=MoMatchStartegy" }).ToArray();

    // The full schedule (PvPScheduleManager on PvP_UI, where the calendar's days find its fold button): the month's
    // title, the calendar (AlignCalender, which its days and fold button find) that marks the match days, its fold
    // button, and the day list (2_Schedule, which the days find by name) with a page for each day of the month,
    // in its slider (Schedule_Slider, found by name) around the list's grid. The days and the list's rows hold these.
    // The record popup that a played match's score opens (Util.CreateMatchResultPopup makes it when the anchor holds
    // none; a blank anchor would hold a blank one, too deep for its players' places), hidden until shown.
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
     .Concat(new[] { PvP + "2_Schedule=PvPCreateSchedule", Anchor + "PvP_UI=MoPvPManager,PvPScheduleManager", Anchor + "!MatchResultPopup/0_MatchResult=MatchResultPopupMgr" }).ToArray();

    static readonly string[][] table =
    {
        new[] { First, "MoPreLogin=MoPreLogin" },
        new[] { "Login", Anchor + "Login=Login" },
        new[] { "CreateUser", Anchor + "Intro=MoCreateUserUIController" }.Concat(createUserPanels).ToArray(),
        new[] { "CreateUserGuestLogin", Anchor + "Intro=MoCreateUserUIController_GuestLogin", Anchor + "1_Panel_InsertTeamName/labelManagerName|labelManagerName=UILabel,UIInput",
            Anchor + "1_Panel_InsertTeamName/nationDropDown|nationDropDown=MoNationDropDownController" }.Concat(createUserPanels).ToArray(),
        // Main is its own main bar; its schedule's grid, which holds its rows, is the helper that clears them; its schedule's button opens the full schedule.
        new[] { "Main", Anchor + "Main=MoMainMenu,MoMainScheduleController,MoMainbarSetter,MoSeasonResultPopupMgr,LeagueWidget_UI_Controller,News_UI_Controller", Anchor + "Main/grid|gridHelper=UIGrid,F1GridHelper",
            Anchor + "EventUI=EventUIController", Anchor + "Main/btnSchedule{sceneName=PvP}=MoGoScene" }.Concat(MainBar(Anchor + "Main"))
            // The league widget's cards (league, cup, champions, tour: the digit in the name), each opening its screen.
            .Concat(Enumerable.Range(0, 4).Select(i => Anchor + "Main/rollingController/LeagueCard" + i + "=LeagueWidget_UI_ItemController"))
            // The top banner's eight banners (BannerNoticeManager.E_TYPE order; the league-made one counts down, the
            // next match's opens it, its two clubs' emblems and flags drawn by sprites, the admin one shows a notice), before their controller.
            .Concat(Enumerable.Range(0, 8).Select(i => Anchor + "Main/banner/bannerList_" + i + "=" + (i == 6 ? "Schedule_UI_Notice_LeagueMade" : i == 1 ? "Schedule_UI_Notice_Match" : i == 2 ? "Schedule_UI_Notice_Admin" : "Transform")))
            .Concat(new[] { "home", "away" }.Select(s => Anchor + "Main/banner/bannerList_1/" + s + "UserInfo{textureEmblem=null,textureFlag=null}=Schedule_UI_Notice_Match_UserInfo"))
            .Concat(new[] { Anchor + "Main/banner/bannerList_1/objectMatchNotice/btnWatchMatch=GoMatch", Anchor + "Main/banner=Schedule_UI_Controller" }).ToArray(),
        new[] { "Match", Anchor + "Match|matchManager=MoMatchScreenManager" }.Concat(match).ToArray(),
        new[] { "TeamManage", Team + "SaveBar|_SaveBar=MoSaveBar,MoTeamInfoSaveBar", Anchor + "TeamManage=MoTeamManager" }.Concat(teamManage).Concat(teamRoles)
            .Concat(SubMenu(Team + "_SubMenuPopup", "menuPlayerList=_TeamManagePlayerList", "menuFormation=_TeamManageTeamFormation")).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "PVETeamManage", Anchor + "TeamManage=MoTeamManager" },
        // The training panels (rows before the manager's, whose fields they fill), each kind button's
        // trainingUIController the panel it sits under.
        new[] { "Training", Anchor + "Training|trainingManager/teamUIController|trainingUIController=MoTrainingTeamUIController",
                Anchor + "Training/individualUIController|trainingUIController=MoTrainingIndividualUIController",
                Anchor + "Training/individualEXPUIController=MoTrainingIndividualEXPUIController,IndividualEXPTrainingLogic", Anchor + "Training=MoTrainingManager" }
            .Concat(training)
            .Concat(SubMenu(Anchor + "Training/popup", "menuTeamTraining=_TrainingTeam", "menuIndividualTraining=_TrainingIndividual", "menuExpTraining=TrainingIndividualEXP")).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        // The tour's change-player board, which its friend list opens; the list (its own sort grid) holds the skip
        // button and the rows it adds from the row prefab; the board sets a piece (a check box, none checked) in each
        // starter's place. The check flag of each continent, country and city (one prefab) blinks on the one played now. A
        // country's and a city's row: its entrance is the button that a locked row disables.
        new[] { "Tour", "^CheckTourFlagPrefab|CheckTourFlagPrefab|CheckTourFlag|checkTourFlagPrefab/blink=TweenAlpha", "^CheckTourFlagPrefab=MoCheckTourFlag",
                "^TourCountry|CountryPrefab=MoTourCountry", "^TourCountry/entranceListener|TourCountry.entranceButton=UIEventListener,UIImageButton",
                "^TourCity|cityPrefab=MoTourCity", "^TourCity/entranceListener|TourCity.entranceButton=UIEventListener,UIImageButton",
                "^SmallPiece|_FieldBoard.PlayerPrefab{startsChecked=false}=UICheckbox,MoSmallPiece",
                Anchor + "Tour/!changePlayer|_changePlayerUi=MoTourChangePlayer", Anchor + "Tour/!friendUi/scrollFriend|scrollFriend=UIScrollBar",
                Anchor + "Tour/!friendUi/~_list|_grid/_Skip|_skipButton=MoTourFriendSkip", "^FriendRow|_friendPrefab=MoTourFriend",
                Anchor + "Tour/!friendUi/~_list|_grid=MoTourFriendStarPlayerGrid,F1CustomSortGrid", Anchor + "Tour=MoTourManager" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Trade", Anchor + "Trade=MoTradeUIController" }.Concat(TradePages()).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Shop" }.Concat(ShopTabs()).Concat(new[] { Anchor + "Shop=MoShopMenuManager,MoShopUIController", Anchor + "Shop/Pages=UIPanel,UIDraggablePanel",
            Anchor + "Shop/Pages/Grid=UIGrid,MoTabGridCenterOnChild" }).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Finance", Anchor + "Finance=MoFinanceUIController" }.Concat(FinancePages()).Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        // The facility screen: the special-effect panel (a built youth academy's or fitness centre's), hidden until that
        // kind's levels show it, and the youth's buy popup.
        new[] { "Facility", Anchor + "Facility=Facility_MainController", Anchor + "Facility/ModifyPopup|objectModifyPopup/labelNameInputed=UILabel,UIInput",
            Anchor + "Facility/3_Panel_FacilityInfo/!Panel_SpecialEffect|SpecialEffectSetter=Facility_SpecialEffectSetter", Anchor + "Facility/!Panel_BuyPopup{popupType=YOUTH}=TradeScout_BuyPopupSetter" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        // The club screen's emblem and kit slots, each opening the picker of its kind; the picker's row, whose label and
        // its background (home, away, equipped) sit in the cover that marks the pick.
        new[] { "Club", Anchor + "Club|clubManager=MoClubManager", "^ClubNamePopup|goChangeClubNamePrefab=ChangeClubName", "^ClubNamePopup/clubName=UILabel,UIInput",
                "^ClubEquipItem|equipTbl.prefab=MoClubEquipItem", "^ClubEquipItem/goCover/labelJersey|labelJersey=UILabel", "^ClubEquipItem/goCover/textBg|textBg=UISprite",
                "^NationalityPopup|goChangeNationPrefab=MoChangeNationalityPopup", Anchor + "Club/goContents/myEmblem{eType=CLUB_EMBLEM}=MoClubMyEquipment",
                Anchor + "Club/goContents/myHome{eType=CLUB_HOME}=MoClubMyEquipment", Anchor + "Club/goContents/myAway{eType=CLUB_AWAY}=MoClubMyEquipment" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Friend", Anchor + "Friend=MoFriendUIController", Anchor + "Friend/badgeStandby/labelStandby|labelStandby=UILabel",
            Anchor + "Friend/inviteUI/customDragPanel/itemRoot|inviteUI.grid=F1GridHelper", Anchor + "Friend/standbyUI/customDragPanel/itemRoot|standbyUI.grid=F1GridHelper", Anchor + "Friend/listUI/customDragPanel/itemRoot|listUI.grid=F1GridHelper", Anchor + "Friend/requestUI/customDragPanel/itemRoot|requestUI.grid=F1GridHelper",
            // Each tab's text when it is empty.
            Anchor + "Friend/inviteUI{emptyStringId=170023}=MoFriendInviteUI", Anchor + "Friend/standbyUI{emptyStringId=170024}=MoFriendStandbyUI",
            Anchor + "Friend/listUI{emptyStringId=170025}=MoFriendListUI", Anchor + "Friend/requestUI{emptyStringId=170026}=MoFriendRequestUI",
            // The tabs' row, whose gift button sends the row OnBtnGiftClicked.
            "^itemPrefab|itemPrefab|btnGift.target=MoFriendListItem", "^itemPrefab/_list/btnGift{functionName=OnBtnGiftClicked}=UIImageButton,UIButtonMessage" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "FriendlyMatch", Anchor + "FriendlyMatch=MoFriendlyMatchUIController", Anchor + "FriendlyMatch/dropdownList{listGroup.strengthOnFocus=20}=MoDropDownList" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "Gift", Anchor + "Gift=MoGiftUIController" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
        new[] { "News", Anchor + "News|tabRoot=MoNewsManager", Anchor + "News/newsListTab|listPage.tabCtrl=MoTabCtrl,UIImageButton",
            Anchor + "News/contentTab|contentPage.tabCtrl=MoTabCtrl,UIImageButton", Anchor + "News/panel=UIDraggablePanel",
            Anchor + "News/panel/listPage=MoTabContent,MoNewsList", Anchor + "News/panel/contentPage=MoTabContent,MoNewsContent",
            // The content page's header strings: the date's format, the days-ago part, then the categories 1 to 5.
            Anchor + "News/panel/contentPage/headerStringTable{" + string.Join(",", new[] { 68000, 68001, 68011, 68012, 68013, 68014, 68015 }.Select((id, i) => "_LocalStringTable." + i + ".globalId=" + id)) + "}=LocalStringTableAdapter" }.Concat(MainBar(Anchor + "Mainbar")).ToArray(),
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
    // champions league's two groups of four and its semi-finals and final; on each, the competition's awards (its
    // prizes, and its rules button, which opens the scene's one rules popup) and best players (scorers, assists,
    // ratings). The bracket and best-player pages show their no-match notice when empty. A tab bar is the tab root
    // of its own tabs only, not of a profile popup's squad tabs (which would uncheck the page's).
    static IEnumerable<string> PrizePages()
    {
        string[] types = { "LEAGUETYPE_NORMAL", "LEAGUETYPE_CUP", "LEAGUETYPE_CHAMPIONS" };
        string[][] tabs = { new[] { "leagueStandings", "leagueAwards", "leagueBest" }, new[] { "cupKnockout", "cupAwards", "cupBest" }, new[] { "champsGroups", "champsKnockout", "champsAwards", "champsBest" } };
        // The awards' place and stage prizes (the league's one a match), as the rule setters count them.
        int[] grades = { 8, 3, 3 }, steps = { 1, 7, 5 };
        for (int i = 0; i < 3; i++)
        {
            string page = Anchor + "Prize/subMenuRoot/page" + i;
            yield return page + "|goSubMenuList_" + i + "/Tabs" + string.Concat(tabs[i].Select(t => "|" + t + ".tabRoot")) + "=Transform";
            for (int t = 0; t < tabs[i].Length; t++)
                yield return page + "/Tabs/" + tabs[i][t] + "|" + tabs[i][t] + ".tabCtrl" + (t == 0 ? "{startsChecked=true}" : "") + "=MoTabCtrl,UIImageButton";
            yield return page + "/Pages=UIPanel,UIDraggablePanel";
            yield return page + "/Pages/Grid=UIGrid,MoTabGridCenterOnChild";
            string best = page + "/Pages/Grid/" + tabs[i].Last();
            string[] records = { "GOAL", "ASSISTS", "RP" };
            for (int r = 0; r < 3; r++)
            {
                yield return best + "/" + records[r] + "|" + tabs[i].Last() + ".showObjectList_" + r + "{eType=BEST_PLAYER_RECORD_TYPE_" + records[r] + ",eLeagueType=" + types[i] + "}=MoBestPlayerList";
                // A row's player and team names are its buttons, each touched on its own object.
                for (int k = 0; k < 5; k++)
                    foreach (string button in new[] { "player", "team" })
                        yield return best + "/" + records[r] + "/bestPlayerList_" + k + "/" + button + "|" + button + ".eventListener=UIEventListener";
            }
            yield return best + "/noMatchObject/noMatchLabel|" + tabs[i].Last() + ".noMatchLabel=UILabel";
            yield return best + "{leagueType=" + types[i] + ",isBestPlayerTab=true}=MoTabContent,MoRankingNoMatch";
            string awards = page + "/Pages/Grid/" + tabs[i][tabs[i].Length - 2];
            for (int g = 0; g < grades[i]; g++) yield return awards + "/gradePrizeLabels_" + g + "=UILabel";
            for (int g = 0; g < steps[i]; g++) yield return awards + "/stepPrizeLabels_" + g + "=UILabel";
            yield return awards + "/btnRules{functionName=OnShowRulesPopup}=UIImageButton,UIButtonMessage";
            yield return awards + "|btnRules.target{leagueType=" + types[i] + "}=MoTabContent,MoRankingAwards";
        }
        // The rules popup, which each awards page's rules button opens with its competition's title and text.
        yield return Anchor + "Prize/!rulesPopup|rulesPopup|btnCloseRules.target=MoRulesPopup";
        yield return Anchor + "Prize/!rulesPopup/btnCloseRules{functionName=OnClose}=UIImageButton,UIButtonMessage";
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
            yield return Anchor + "Prize/subMenuRoot/" + knockout + "/noMatchObject/noMatchLabel|" + knockout.Split('/').Last() + ".noMatchLabel=UILabel";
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
        // The foot sprites' atlas (an asset that the foot sprite of each market row and popup holds): the right, left and
        // both feet, each also big.
        yield return "^FootAtlas|playerFoot.mAtlas{sprites.Count=6," + string.Join(",", new[] { "foot_right", "foot_left", "foot" }
            .SelectMany(n => new[] { n, n + "_big" }).Select((n, i) => "sprites." + i + ".name=" + n)) + "}=UIAtlas";
        // The rows of the own bids and own sales lists: each button sends its handler, with itself, to its row; an outbid
        // row's own price sits in its second line.
        yield return "^MyBuyRow|myBuyList.prefab|getPlayerBtn.target|bidBtn.target|getPointBtn.target=MoMarketMyAuctionBuyPlayer";
        yield return "^MyBuyRow/auctionPart/go2ndLine/mypriceOn2nd|auctionPart.mypriceOn2nd=UILabel";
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
            // The search bar: the name input (three letters or more search by name) and, where the filter is, its button.
            yield return p + "/search|inputPlayerName.eventReceiver=MoMarketUIBidSearch";
            yield return p + "/search/barObject/inputPlayerName{functionName=OnSubmitPlayerName}=UILabel,UIInput";
            if (i == 0) yield return p + "/search/barObject/btnFilter=UIImageButton,UIButtonActivate";
            yield return p + "/search/searchPlayerList" + (i == 0 ? "|searchPlayerList" : "") + market + "=MarketSearchPlayerList,UIGrid";
            if (i == 0) yield return p + "/search/filterPopupObject|btnFilter.target=MoMarketUIFilterSearchPopup";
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
            yield return Anchor + "Trade/!goMenuList_2/agents/costUsePopup/row" + cost + "/label" + cost + "|costUsePopup.label" + cost + "=UILabel";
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

    // Objects inside prefabs (path under the prefab's, component), in the scene rows' form. The skill popup: its rows
    // report four parents up, to the controller (the list lies in its panel's draggable panel). The EXP bottle and
    // EXP trade popups (their parts' popup fields hold them): their steps (the first shown), the steps' player lists,
    // whose grids (in their draggable panels) carry the popup's own names (bottleTargets, tradeSources, tradeTargets),
    // the result, and the buttons, named apart from the main bar's (bottleBack.., tradeBack..), each sending its handler to
    // the bottle popup or the trade's common UI; the trade's step titles and descriptions, in the step selection that the
    // confirm and result steps hide, as they hide the button row (the confirm step holds its own, confirmBack..).
    static IEnumerable<string> PrefabParts()
    {
        const string k = "Prefabs/Popup/M_SkillInsertPopup", b = "Prefabs/Item/M_ExpBottlePopup", t = "Prefabs/Item/M_PlayerExpTradePopup";
        return new[]
        {
            k + "=MoSkillInsertPopup", k + "/controller=PlayerInformation_InsertSkillPopupController",
            k + "/controller/skillPanel|skillPanel/SkillDraggablePanel|SkillDraggablePanel/SkillListGrid|SkillListGrid=UIGrid",
            b + "/commonUI=PlayerExpBottleCommonUI",
            b + "/stepUI_0=MoPlayerExpBottleStep1UI", b + "/stepUI_0/targetPlayerList/dragPanel/bottleTargets|targetPlayerList.grid=F1GridHelper",
            b + "/!stepUI_1=MoPlayerExpBottleStep2UI", b + "/!stepUI_2/goResult|goResult=PlayerExpBottleResultPlayer",
            b + "/bottleBack|btnBack{functionName=OnBackClicked}=UIImageButton,UIButtonMessage", b + "/bottleNext|btnNext{functionName=OnNextClicked}=UIImageButton,UIButtonMessage",
            b + "/!bottleOK|btnOK{functionName=OnOKClicked}=UIImageButton,UIButtonMessage",
            t + "/commonUI|tradeBack.target|tradeNext.target|tradeOK.target|confirmBack.target|confirmNext.target|confirmOK.target{" + string.Join(",", Enumerable.Range(0, 4).Select(i => "stepTitleStringIds." + i + "=" + (91011001 + i) + ",stepDescStringIds." + i + "=" + (91011011 + i))) + "}=MoPlayerExpTradeCommonUI",
            t + "/commonUI/goStepSelect/labelStepTitle|labelStepTitle=UILabel", t + "/commonUI/goStepSelect/labelStepDesc|labelStepDesc=UILabel",
            t + "/commonUI/buttonLayout/tradeBack|btnBack{functionName=OnBackClicked}=UIImageButton,UIButtonMessage",
            t + "/commonUI/buttonLayout/tradeNext|btnNext{functionName=OnNextClicked}=UIImageButton,UIButtonMessage",
            t + "/commonUI/buttonLayout/!tradeOK|btnOK{functionName=OnOKClicked}=UIImageButton,UIButtonMessage",
            t + "/stepUI_0=MoPlayerExpTradeStep1UI", t + "/stepUI_0/sourcePlayerList/dragPanel/tradeSources|sourcePlayerList.grid=F1GridHelper",
            t + "/!stepUI_1=MoPlayerExpTradeStep2UI",
            t + "/!stepUI_2=MoPlayerExpTradeStep3UI", t + "/!stepUI_2/targetPlayerList/dragPanel/tradeTargets|targetPlayerList.grid=F1GridHelper",
            t + "/!stepUI_3=MoPlayerExpTradeStep4UI",
            t + "/!stepUI_4=MoPlayerExpTradeStep5UI", t + "/!stepUI_4/goConfirm|goConfirm.go=", t + "/!stepUI_4/goResult|goResult.go=",
            t + "/!stepUI_4/confirmBack|stepUI_4.btnBack{functionName=OnBackClicked}=UIImageButton,UIButtonMessage",
            t + "/!stepUI_4/confirmNext|stepUI_4.btnNext{functionName=OnNextClicked}=UIImageButton,UIButtonMessage",
            t + "/!stepUI_4/!confirmOK|stepUI_4.btnOK{functionName=OnOKClicked}=UIImageButton,UIButtonMessage",
        };
    }

    // The new player's card (a prefab): its info (a level below the card) with the reveal, which shows the nine info rows
    // (role, nation, flag, height, weight, foot sprite and label, age, name) at its end.
    const string PlayerCard = "Prefabs/M_PlayerCardPopup/card/playerInfo|M_PlayerCardPopup.playerInfo";
    static readonly string[] PlayerCardPopup = new[] { "UIRole", "UILabel", "UITexture", "UILabel", "UILabel", "UISprite", "UILabel", "UILabel", "UILabel" }
        .Select((c, i) => PlayerCard + "/objectInfos_" + i + "=" + c)
        .Concat(new[] { PlayerCard + "/rotateEffect=MoPlayerCardRotateEffect", "Prefabs/M_PlayerCardPopup=MoPlayerCardPopup" }).ToArray();

    // A squad row's jersey number popup: its tens' and ones' reels, each a vertical grid of its ten digits that rolls
    // itself (the items' parent) a digit's height a step.
    const string Jersey = "Prefabs/Popup/M_JerseyNumberPopup";
    static readonly string[] JerseyNumberPopup = new[] { "10", "1" }.SelectMany(reel => new[]
    {
        Jersey + "/rollingController" + reel + "|rollingController" + reel + ".objectItemParent{arrangement=Vertical,height=60,cellHeight=60}=RollingObject_UI_Controller,UIGrid",
    }.Concat(Enumerable.Range(0, 10).Select(d => Jersey + "/rollingController" + reel + "/transformItems_" + d + "{mText=" + d + "}=UILabel")))
        .Prepend(Jersey + "=JerseyNumberPopup").ToArray();

    // The manager's level-up popup: its reward rows (cash, points, energy refilled, more energy), each value's label in
    // its row, so a row the level does not give hides its value.
    const string LevelUp = "Prefabs/Popup/M_ManagerLevelUpPopupUI";
    static readonly string[] ManagerLevelUpPopup = new[] { LevelUp + "=MoManagerLevelUpPopupUI,ManagerLevelUpPopupUI", LevelUp + "/objectRewards_2=" }
        .Concat(new[] { 0, 1, 3 }.Select(i => LevelUp + "/objectRewards_" + i + "/labelRewards_" + i + "|labelRewards_" + i + "=UILabel")).ToArray();

    // The gift popup of a friend's row or profile: the gifts to choose from (catalogue items).
    static readonly string[] FriendGiftPopup =
    {
        "Prefabs/Popup/M_FriendGiftPopup=MoFriendGiftPopup",
        "Prefabs/Popup/M_FriendGiftPopup/friendGifts_0{itemId=40002}=MoFriendGift",
        "Prefabs/Popup/M_FriendGiftPopup/friendGifts_1{itemId=60002}=MoFriendGift",
    };

    // Another manager's profile: its tab buttons (tabButtonS_0..3, checking one unchecks the others) over its pages in
    // a draggable panel, the overview first, the squad, star and schedule pages loading their sub-scenes; the friend
    // buttons below, whose friendly-match button goes to FriendlyMatch.
    const string ManagerInfo = "Prefabs/Popup/M_ManagerInfoPopup";
    static readonly string[] ManagerInfoPopup = new[]
    {
        ManagerInfo + string.Concat(Enumerable.Range(0, 4).Select(i => "|tabButtonS_" + i + ".tabRoot")) + "=MoManagerInfoPopup",
        ManagerInfo + "/Pages=UIPanel,UIDraggablePanel",
        ManagerInfo + "/Pages/Grid=UIGrid,MoTabGridCenterOnChild",
        ManagerInfo + "/Pages/Grid/Overview|firstTabContent|overview=MoTabContent,MoManagerInfoOverview",
        ManagerInfo + "/tabButtonS_0|Overview.tabCtrl{startsChecked=true}=MoTabCtrl,UIImageButton",
        ManagerInfo + "/bottomButtons/goFriendlyMatch{sceneName=FriendlyMatch}=MoGoScene",
    }.Concat(new[] { "Squad", "Star", "Schedule" }.SelectMany((page, i) => new[]
    {
        ManagerInfo + "/Pages/Grid/" + page + "|loadedTabS_" + i + "{sceneName=ManagerInfo" + page + ",targetRootName=ManagerInfo" + page + "}=MoTabContent,MoSceneAttacher",
        ManagerInfo + "/tabButtonS_" + (i + 1) + "|" + page + ".tabCtrl=MoTabCtrl,UIImageButton",
    })).ToArray();

    // The player popup: the tab bar in the order the popup's tab calls count them, each tab held by its page, and the
    // pages in their draggable panel: the profile first, then the attachers of the sub-scenes above.
    const string InfoPopup = "Prefabs/Popup/M_PlayerInfoPopup";
    static readonly string[] infoTabs = { "Profile", "Attribute", "Skill", "Statistics", "Contract" };
    static IEnumerable<string> InfoPopupRows()
    {
        yield return InfoPopup + "/Tabs|" + string.Join("|", infoTabs.Select((t, i) => i + "_" + t + ".tabRoot")) + "=Transform";
        for (int i = 0; i < infoTabs.Length; i++)
            yield return InfoPopup + "/Tabs/" + i + "_" + infoTabs[i] + "|" + (i == 0 ? "profile" : "loadedTabS_" + (i - 1)) + ".tabCtrl" + (i == 0 ? "{startsChecked=true}" : "") + "=MoTabCtrl,UIImageButton";
        yield return InfoPopup + "/Pages=UIPanel,UIDraggablePanel";
        yield return InfoPopup + "/Pages/Grid=UIGrid,MoTabGridCenterOnChild";
        // The profile's strings: height, weight, and the foot (right, left, both).
        yield return InfoPopup + "/Pages/Grid/profile|M_PlayerInfoPopup.profile|M_PlayerInfoPopup.firstTabContent{"
            + string.Join(",", new[] { 200040, 200041, 200042, 200043, 200047 }.Select((id, i) => "_LocalStringTable." + i + ".globalId=" + id)) + "}=MoTabContent,MoPlayerProfile";
        for (int i = 1; i < infoTabs.Length; i++)
            yield return InfoPopup + "/Pages/Grid/loadedTabS_" + (i - 1) + "|M_PlayerInfoPopup.loadedTabS_" + (i - 1) + "{sceneName=PlayerInfo" + infoTabs[i] + ",targetRootName=PlayerInfo" + infoTabs[i] + "}=MoTabContent,MoSceneAttacher";
        yield return InfoPopup + "=MoPlayerInfoPopup";
    }

    /// <summary>Prefabs by path (Resources.Load), in scene-row form: the root's row names the component that no caller asks
    /// for by type (the prefab data held it); a row "path/child..." is an object inside the prefab.</summary>
    static readonly string[] prefabs = new[]
    {
        "Prefabs/MoDailyLoginPopup=DailyLoginPopup",
        "Prefabs/Item/M_ExpBottlePopup|popup|bottleBack.target|bottleNext.target|bottleOK.target=PlayerExpBottlePopup",
        "Prefabs/Item/M_PlayerExpTradePopup|popup=PlayerExpTradePopup",
        "Prefabs/M_TutorialUI=MoTutorialUI",
        "Prefabs/M_CheatMessage=CheatMessage",
        "Prefabs/ReleasePopup/MoReleasePlayerPopup=ReleasePlayerPopup",
        "Prefabs/ReleasePopup/MoMessageBoxNotEnoughPlayerSlot=MessageBoxNotEnoughPlayerSlot",
        "Prefabs/PvP_Prefab/2_CenterView/Image Button=GoMatch",   // the full schedule's live match: watched from its row
        // A played match's score in the full schedule: its button asks for the match's record.
        "Prefabs/PvP_Prefab/2_CenterInfo|imgScoreButton.target=ScheduleScore",
        "Prefabs/PvP_Prefab/2_CenterInfo/imgScoreButton{functionName=SendRequestMatchRecord}=UIImageButton,UIButtonMessage",
        // The record popup's highlight cards: the match screen's player lists, which they find there by name, held aside
        // inactive (a blank one would start a match of its own).
        "Prefabs/Highligit_HomeCard=HighlightOrganizer", "Prefabs/Highligit_HomeCard/!matchLists|pveControllerHome|pveControllerAway=",
        "Prefabs/Highligit_AwayCard=HighlightOrganizer", "Prefabs/Highligit_AwayCard/!matchLists|pveControllerHome|pveControllerAway=",
        "Prefabs/PvP_Prefab/CalenderDay/~Panel_LeagueImg=CalenderDayLeagueImg",   // a calendar day's competition icons
        "Prefabs/Popup/M_MatchResultPopup/hilight/resultBrief" + resultBrief + "=MoMatchResultBrief",   // a played match's result: its title
        // The market's popups: each closes itself (its target) by the button its CloseButton makes ("CloseButton(Clone)").
        "Prefabs/Popup/M_MarketBiddingPopup|target{eType=DESTROY}=MoMarketUIBiddingPopup,CloseButton",
        "Prefabs/Popup/M_MarketSellPopup|target{eType=DESTROY}=MoMarketUISellPopup,CloseButton",
        "Prefabs/Popup/M_MarketGetPlayerPopup|target{eType=DESTROY}=MoMarketUIGetPlayerPopup,CloseButton",
        "Prefabs/Popup/M_MarketGetPointPopup|target{eType=DESTROY}=MoMarketUIGetPointPopup,CloseButton",
        // The treatment pack, health drink and condition drink popups, and Main's season result, close the same way.
        "Prefabs/Popup/M_TreatmentPackUsePopup|target{eType=DESTROY}=TreatmentPackUsePopup,CloseButton",
        "Prefabs/Popup/M_HealthDrinkUsePopup|target{eType=DESTROY}=HealthDrinkUsePopup,CloseButton",
        "Prefabs/Popup/M_ConditionUsePopup|target{eType=DESTROY}=ConditionUsePopup,CloseButton",
        "Prefabs/Main/SeasonResultPopup|target{eType=DESTROY}=MoSeasonResultPopup,CloseButton",
    }.Concat(Enumerable.Range(0, 13).Select(i => "Prefabs/M_TutorialUI/objData/objSceneButtons_" + i + "=")).ToArray()   // the tutorial's 13 menu buttons, one a step
        .Concat(FriendGiftPopup).Concat(ManagerInfoPopup).Concat(PlayerCardPopup).Concat(JerseyNumberPopup).Concat(ManagerLevelUpPopup).Concat(PrefabParts()).Concat(InfoPopupRows()).ToArray();

    // Sub-scenes that MoSceneAttachers load into their screens (additive, under no UI root of their own): the player popup's tabs
    // (attributes, skills, statistics, contract), each one root named as its attacher finds it (the skill tab's add button
    // opens the skill popup, it holds no list of its own; the statistics tab's two sub-tabs, the new season's checked and
    // the total's, lie in its root, hidden until the tab is shown with its player; the contract tab's release box waits
    // hidden); another manager's squad: under its root, shown once the squad has come, the player table (its 45 column
    // titles, as the squad screen's; its two separators, first team and reserves, without the viewer's reserve-slot row;
    // its layout's clipper shows 30 rows) and the table's column tabs, the first checked.
    const string Sched = "ManagerInfoSchedule/!schedule";
    static readonly string[][] subScenes =
    {
        new[] { "PlayerInfoAttribute", "PlayerInfoAttribute=MoPlayerInfoAttribute" },
        new[] { "PlayerInfoSkill", "PlayerInfoSkill/SkillInsertButton{pInsertController=null}=PlayerInformation_SpecSkillInsertButton", "PlayerInfoSkill=MoPlayerInfoSkill" },
        new[] { "PlayerInfoStatistics", "PlayerInfoStatistics/!root|tabNewSeason.tabRoot|tabTotal.tabRoot=Transform",
            "PlayerInfoStatistics/!root/tabNewSeason|subTabS_0.tab{startsChecked=true}=MoTabCtrl,UIImageButton", "PlayerInfoStatistics/!root/tabTotal|subTabS_1.tab=MoTabCtrl,UIImageButton",
            "PlayerInfoStatistics/subTabS_0=", "PlayerInfoStatistics/subTabS_1=", "PlayerInfoStatistics=MoPlayerInfoStatistics" },
        new[] { "PlayerInfoContract", "PlayerInfoContract/contract/!objectReleasePopup=Transform", "PlayerInfoContract=MoPlayerInfoContract" },
        new[] { "ManagerInfoSquad", "ManagerInfoSquad/!root/playerTable|playerTable/_PlayerLayout|playerTable._PlayerClipper{_extend=5600}=MoDragItemClipper",
            "ManagerInfoSquad/!root/playerTable{_PlayerSeparatorS.Count=2," + LocalStrings(Enumerable.Range(240200, 45)) + "}=MoPlayerTable",
            "ManagerInfoSquad/!root/tabs/tab0|tabS_0.tabCtrl{startsChecked=true}=MoTabCtrl,UIImageButton", "ManagerInfoSquad=MoManagerInfoPlayerList" },
        new[] { "ManagerInfoSchedule", Sched + "|scheduleManager=MoPvPScheduleManager", Sched + "/calendar|calendarDays|calenderMgr|calendarManager=MoCalenderDayMgr",
            Sched + "/calendar/background{mSpriteName=calendar_bg,mAtlas.sprites.Count=1,mAtlas.sprites.0.name=calendar_bg}=UISprite", Sched + "/calendar/hideButton|hideButton=MoCalenderHideButton" }
            .Concat(Enumerable.Range(0, 31).Select(i => Sched + "/calendar/" + (i + 1).ToString("D2") + "|dayButtonS_" + i + "=MoCalenderDayButton"))
            .Concat(new[] { Sched + "/list|scheduleList|schedule|scheduleCreator=MoPvPCreateSchedule", "ManagerInfoSchedule=MoManagerInfoSchedule" }).ToArray(),
    };

    /// <summary>Registers every scene and prefab with the engine; a component type not in the build is left out of its scene.</summary>
    public static void Register()
    {
        foreach (string row in prefabs)
        {
            int eq = row.LastIndexOf('=');
            EngineHost.RegisterPrefab(row.Substring(0, eq), Types(row.Substring(eq + 1), row));
        }
        foreach (string[] row in table.Concat(subScenes))
        {
            var paths = new List<string>();
            var components = new List<Type[]>();
            var objects = new List<string>(row[0] == First || subScenes.Contains(row) ? new string[0] : uiRoot);
            for (int i = 1; i < row.Length; i++)
                objects.Add(row[i]);
            foreach (string entry in objects)
            {
                int eq = entry.LastIndexOf('=');
                string[] pathAndTypes = { entry.Substring(0, eq), entry.Substring(eq + 1) };
                paths.Add(pathAndTypes[0]);
                components.Add(Types(pathAndTypes[1], "scene " + row[0]));
            }
            EngineHost.RegisterScene(row[0], paths.ToArray(), components.ToArray());
        }
    }

    static Type[] Types(string names, string where)
    {
        var types = new List<Type>();
        foreach (string name in names.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            Type t = typeof(UILabel).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);
            if (t != null)
                types.Add(t);
            else
                Console.Error.WriteLine(where + ": " + name + " is not in the build");
        }
        return types.ToArray();
    }
}
