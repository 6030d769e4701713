using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A fresh engine for each test: no objects, no scenes, PlayerPrefs in a folder of its own.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string folder;

        protected EngineTest()
        {
            EngineHost.Reset();
            EngineHost.RealTime = false;
            folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            EngineHost.PersistentFolder = folder;
            SingletonManager.UniqueInstance.Reset();
        }

        /// <summary>Runs frames until done() holds; fails past maxFrames.</summary>
        protected static void RunUntil(Func<bool> done, int maxFrames = 3000, string what = "condition")
        {
            Assert.True(EngineHost.RunUntil(done, maxFrames), what + " not reached in " + maxFrames + " frames");
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            SingletonManager.UniqueInstance.Reset();
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
