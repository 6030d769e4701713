using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The data the game reads at login, through the game's own loaders.</summary>
    public class ResourcesTests : EngineTest
    {
        /// <summary>Runs a loader that reports through an end callback; returns its error text.</summary>
        static string Load(Action<Action<string>> loader, string what)
        {
            string result = null;
            loader(error => result = error ?? string.Empty);
            RunUntil(() => result != null, 600, what);
            return result;
        }

        [Fact]
        public void LoginDataLoadsWithoutError()
        {
            Assert.Equal("[RESOURCES]", Config.dlcUri);
            Assert.Equal(string.Empty, Load(Singleton<DlcManager>.UniqueInstance.Initialize, "DlcManager.Initialize"));
            Assert.Equal(string.Empty, Load(Singleton<StringTable>.UniqueInstance.LoadString, "StringTable.LoadString"));
            Assert.True(Singleton<StringTable>.UniqueInstance.isLoaded);
            Assert.Equal(string.Empty, Load(Singleton<TFPermanentData>.UniqueInstance.LoadAll, "TFPermanentData.LoadAll"));
            Assert.Equal(string.Empty, Load(Singleton<F1SimulationEngine.SimPreparer>.UniqueInstance.LoadEventNodeParam, "SimPreparer.LoadEventNodeParam"));
        }
    }
}
