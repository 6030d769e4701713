using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start: the first scene through the example's scene table up to the login screen.</summary>
    public class StartTests : EngineTest
    {
        [Fact]
        public void IntroSceneLoadsLoginAndLoginStartShowsTheVersion()
        {
            string errors = "";
            Application.RegisterLogCallback((text, trace, type) =>
            {
                if (type == LogType.Exception) errors += text + "\n";
            });
            Scenes.Register();
            EngineHost.LoadScene(Scenes.First);
            Assert.Equal(Scenes.First, Application.loadedLevelName);

            RunUntil(() => Application.loadedLevelName == "Login", 600, "Login scene");
            EngineHost.RunFrames(5);

            Assert.Equal("", errors);
            Assert.Contains("\"" + Config.strVersion + "\"", Program.ShowScreen());
            Assert.NotNull(Object.FindObjectOfType(typeof(DailyLoginManager)));
        }
    }
}
