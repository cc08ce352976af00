using System;
using System.IO;
using BCPlayer;
using GameServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the game through the Player, as a user does, with a fresh data folder.</summary>
    public static class Play
    {
        public static Session Start(ServerSettings settings = null, string dataPath = null)
        {
            // With no dataPath given, each session gets a new empty folder, so no saved login
            // carries over.
            return new Session(dataPath ?? Folder(), settings);
        }

        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so each call names a new folder.
        /// </summary>
        public static string Folder() { return Path.Combine(Path.GetTempPath(), "bc-test-" + Guid.NewGuid().ToString("N")); }

        /// <summary>Runs frames until the screen shows the text (or the path), failing after the given seconds.</summary>
        public static void Until(this Session session, Func<bool> condition, float seconds = 15f)
        {
            // The screen dump goes into the failure message to show what was shown when the wait
            // ran out.
            Assert.True(session.WaitUntil(condition, seconds), "Timed out; the screen was:\n" + session.Dump());
        }

        public static bool Shows(this Session session, string text) { return session.Dump().Contains(text); }
    }
}
