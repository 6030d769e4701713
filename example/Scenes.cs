using System;
using UnityEngine;

/// <summary>
/// The scene table: each scene's root components, as the scenes of the game held them.
/// Scene files are not written, so the engine stand-in builds each scene from this table.
/// </summary>
public static class Scenes
{
    /// <summary>The first scene, the logo intro.</summary>
    public const string First = "PreLogin";

    static readonly string[][] table =
    {
        new[] { First, "MoPreLogin" },
        new[] { "Login", "Login", "GameUiRoot" },
        new[] { "CreateUser", "MoCreateUserUIController" },
        new[] { "CreateUserGuestLogin", "MoCreateUserUIController_GuestLogin" },
        new[] { "Main", "MoMainMenu", "MoMainMenuTopUI", "MoMainScheduleController", "MoMainbarSetter", "MoSeasonResultPopupMgr", "LeagueWidget_UI_Controller", "News_UI_Controller" },
        new[] { "Match", "MoMatchScreenManager" },
        new[] { "TeamManage", "MoTeamManager" },
        new[] { "PVETeamManage", "MoTeamManager" },
        new[] { "Training", "MoTrainingManager" },
        new[] { "Tour", "MoTourManager" },
        new[] { "Trade", "MoTradeUIController" },
        new[] { "Shop", "MoShopMenuManager", "MoShopUIController" },
        new[] { "Finance", "MoFinanceUIController" },
        new[] { "Facility", "Facility_MainController" },
        new[] { "Club", "MoClubManager" },
        new[] { "Friend", "MoFriendUIController" },
        new[] { "FriendlyMatch", "MoFriendlyMatchUIController" },
        new[] { "Gift", "MoGiftUIController" },
        new[] { "News", "MoNewsManager" },
        new[] { "Achievement", "MoAchievementManager" },
        new[] { "Prize", "RankingFirstSelectManager", "MoRankingManager" },
        new[] { "PvP", "MoPvPManager" },
    };

    /// <summary>Registers every scene with the engine; a component type not in the build is left out of its scene.</summary>
    public static void Register()
    {
        var game = typeof(UILabel).Assembly;
        foreach (string[] row in table)
        {
            var types = new System.Collections.Generic.List<Type>();
            for (int i = 1; i < row.Length; i++)
            {
                Type t = game.GetType(row[i]);
                if (t != null)
                    types.Add(t);
                else
                    Console.Error.WriteLine("scene " + row[0] + ": " + row[i] + " is not in the build");
            }
            EngineHost.RegisterScene(row[0], types.ToArray());
        }
    }
}
