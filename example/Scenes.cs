using System;
using System.Collections.Generic;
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
    static readonly string[] uiRoot = { "UI Root (2D)=UIRoot,GameUiRoot", "UI Root (2D)/Camera=Camera,UICamera", "UI Root (2D)/Camera/Anchor=UIAnchor,UIPanel" };

    static readonly string[][] table =
    {
        new[] { First, "MoPreLogin=MoPreLogin" },
        new[] { "Login", Anchor + "Login=Login" },
        new[] { "CreateUser", Anchor + "Intro=MoCreateUserUIController", Anchor + "Intro/labelClubName=UILabel,UIInput" },
        new[] { "CreateUserGuestLogin", Anchor + "Intro=MoCreateUserUIController_GuestLogin", Anchor + "Intro/labelClubName=UILabel,UIInput", Anchor + "Intro/labelManagerName=UILabel,UIInput" },
        new[] { "Main", Anchor + "Main=MoMainMenu,MoMainMenuTopUI,MoMainScheduleController,MoMainbarSetter,MoSeasonResultPopupMgr,LeagueWidget_UI_Controller,News_UI_Controller" },
        new[] { "Match", Anchor + "Match=MoMatchScreenManager" },
        new[] { "TeamManage", Anchor + "TeamManage=MoTeamManager" },
        new[] { "PVETeamManage", Anchor + "TeamManage=MoTeamManager" },
        new[] { "Training", Anchor + "Training=MoTrainingManager" },
        new[] { "Tour", Anchor + "Tour=MoTourManager" },
        new[] { "Trade", Anchor + "Trade=MoTradeUIController" },
        new[] { "Shop", Anchor + "Shop=MoShopMenuManager,MoShopUIController" },
        new[] { "Finance", Anchor + "Finance=MoFinanceUIController" },
        new[] { "Facility", Anchor + "Facility=Facility_MainController" },
        new[] { "Club", Anchor + "Club=MoClubManager" },
        new[] { "Friend", Anchor + "Friend=MoFriendUIController" },
        new[] { "FriendlyMatch", Anchor + "FriendlyMatch=MoFriendlyMatchUIController" },
        new[] { "Gift", Anchor + "Gift=MoGiftUIController" },
        new[] { "News", Anchor + "News=MoNewsManager" },
        new[] { "Achievement", Anchor + "Achievement=MoAchievementManager" },
        new[] { "Prize", Anchor + "Prize=RankingFirstSelectManager,MoRankingManager" },
        new[] { "PvP", Anchor + "PvP=MoPvPManager" },
    };

    /// <summary>Registers every scene with the engine; a component type not in the build is left out of its scene.</summary>
    public static void Register()
    {
        var game = typeof(UILabel).Assembly;
        var engine = typeof(GameObject).Assembly;
        foreach (string[] row in table)
        {
            var paths = new List<string>();
            var components = new List<Type[]>();
            var objects = new List<string>(row[0] == First ? new string[0] : uiRoot);
            for (int i = 1; i < row.Length; i++)
                objects.Add(row[i]);
            foreach (string entry in objects)
            {
                string[] pathAndTypes = entry.Split('=');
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
