using System;
using System.Collections.Generic;
using System.IO;
using Assets.Plugins;
using Assets.Scripts.Engine;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts PrefsManager as a scene would, each test in a fresh persistent data folder. The
    /// engine's state is static, so these tests stay in one class and don't run in parallel.
    /// </summary>
    public class PrefsManagerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temporary folder, which Dispose deletes with its
        /// contents.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;

        public PrefsManagerTests()
        {
            Application.persistentDataPath = _folder;
            // Clears any button a previous test left pressed.
            GUILayout.PressedButton = null;
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Prefs and file are written before AddComponent, because the tests expect the manager to
        /// read both as it is added.
        /// </summary>
        private PrefsManager Start(string prefs = null, string file = null)
        {
            if (prefs != null)
            {
                CustomPlayerPrefs.SetString(PrefsManager.PREFS_KEY, prefs);
                CustomPlayerPrefs.Save();
            }
            if (file != null)
                File.WriteAllText(Path.Combine(_folder, "mainconfig.cfg"), file);
            return new GameObject("prefs").AddComponent<PrefsManager>();
        }

        [Fact]
        public void DefaultsWithNoPrefsAndNoFile()
        {
            var prefs = Start();

            Assert.Same(prefs, PrefsManager.Instance);
            Assert.False(prefs.ConfigFileUsed);
            Assert.Equal(PrefsManager.DEFAULT_SERVER_KEY, prefs.GameServer);
            // The patch server is one of the hosts 01 to 04, so only the pattern is checked.
            Assert.Matches(@"^https://0[1-4]\.static\.cdn\.example/uploads/game_patches/$", prefs.PatchServer);
            Assert.True(prefs.LogEnabled);
            Assert.True(prefs.GuestLoginDeviceAccount);
            Assert.Equal(PrefsManager.BESTHTTP_WEBSOCKET_TYPE, prefs.WebSocketType);
            Assert.Equal("00000000-0000-0000-0000-000000000000", prefs.InfinarioId);
            Assert.Empty(prefs.ConsumeGPPurchases);
            Assert.Null(prefs.EnableTestLiveServerUrl);
        }

        [Fact]
        public void FileBeatsPrefsAndFileOnlyKeysAreIgnoredFromPrefs()
        {
            // The file wins for devmode. The prefs still supply console_enabled. The game_server
            // value looks like a date, which checks that it survives as text. The other prefs
            // keys, and logger_level, are taken only from the file, so here they keep their
            // defaults.
            var prefs = Start(
                "{\"devmode\":true,\"console_enabled\":true,\"game_server\":\"prefs\",\"logger_level\":2," +
                "\"patch_server\":\"p\",\"asset_bundles_url\":\"a\",\"enable_local_asset_bundles_server\":true,\"leave_packs\":true}",
                "{\"devmode\":false,\"game_server\":\"2026-01-01T00:00:00\"}");

            Assert.True(prefs.ConfigFileUsed);
            Assert.False(prefs.DevMode);
            Assert.True(prefs.ConsoleEnabled);
            Assert.Equal("2026-01-01T00:00:00", prefs.GameServer);
            Assert.Equal(0, prefs.CurrentLoggerLevel);
            Assert.StartsWith("https://0", prefs.PatchServer);
            Assert.Equal("https://builds.cdn.example/builds/game/", prefs.AssetBundlesUrl);
            Assert.False(prefs.EnableLocalAssetBundlesServer);
            Assert.False(prefs.LeaveAnalyticPacks);
        }

        [Fact]
        public void FileOnlyKeysAreReadFromTheFile()
        {
            var prefs = Start(file:
                "{\"patch_server\":\"p\",\"asset_bundles_url\":\"a\",\"enable_local_asset_bundles_server\":true,\"leave_packs\":true}");

            Assert.Equal("p", prefs.PatchServer);
            Assert.Equal("a", prefs.AssetBundlesUrl);
            Assert.True(prefs.EnableLocalAssetBundlesServer);
            Assert.True(prefs.LeaveAnalyticPacks);
        }

        [Fact]
        public void FakeLoginTurnsOnAuthAndDevModeAndOffDeviceAccounts()
        {
            // The fake login also turns on fake auth, tutorial skipping and dev mode. It turns
            // device accounts off even when the file asks for them.
            var prefs = Start(file: "{\"fake_login\":\"tester\",\"fake_device_account\":true}");

            Assert.Equal("tester", prefs.FakeLogin);
            Assert.True(prefs.FakeAuth);
            Assert.True(prefs.SkipTutorial);
            Assert.True(prefs.DevMode);
            Assert.False(prefs.FakeDeviceAccount);
            Assert.False(prefs.GuestLoginDeviceAccount);
        }

        [Fact]
        public void RequestHeadersAreReplacedWhole()
        {
            var prefs = Start(
                "{\"request_headers\":{\"X-Old\":\"1\",\"X-Env\":\"dev\"}}",
                "{\"request_headers\":{\"X-Env\":\"qa\"}}");

            Assert.Equal(new Dictionary<string, string> { { "X-Env", "qa" } }, prefs.HeadersDictionary);
        }

        [Fact]
        public void ConsumeGpPurchasesTakesAnArrayAndKeepsTheListOtherwise()
        {
            // The file gives a string, not an array, so the list from prefs stays.
            var prefs = Start("{\"consume_gp_purchases\":[\"gems_100\",\"gold_50\"]}", "{\"consume_gp_purchases\":\"gems_100\"}");

            Assert.Equal(new[] { "gems_100", "gold_50" }, prefs.ConsumeGPPurchases);
        }

        [Fact]
        public void CanSkipUpdateEndsTrue()
        {
            Assert.True(Start(file: "{\"can_skip_update\":false}").CanSkipUpdate);
        }

        [Fact]
        public void AnEmptyFileLeavesConfigFileUsedFalse()
        {
            // An empty file counts as no file at all.
            var prefs = Start(file: string.Empty);

            Assert.False(prefs.ConfigFileUsed);
            Assert.Equal(PrefsManager.DEFAULT_SERVER_KEY, prefs.GameServer);
        }

        [Fact]
        public void ASecondStartReadsWhatTheFirstSaved()
        {
            // The first start saves its merged settings to prefs. Deleting the file makes the
            // second start read the prefs alone.
            Start(file: "{\"devmode\":true,\"emotes\":true,\"log_enabled\":false,\"game_server\":\"staging\"}");
            File.Delete(Path.Combine(_folder, "mainconfig.cfg"));

            var prefs = Start();

            Assert.True(prefs.DevMode);
            Assert.True(prefs.EmotesBlocked);
            Assert.False(prefs.LogEnabled);
            // game_server is not carried over by the save, so it falls back to the default.
            Assert.Equal(PrefsManager.DEFAULT_SERVER_KEY, prefs.GameServer);
        }

        [Fact]
        public void PressingDisableLogTurnsItOffAndSavesIt()
        {
            var prefs = Start();
            GUILayout.PressedButton = "Disable log";

            // Drives one GUI frame.
            prefs.gameObject.SendMessage("OnGUI");

            Assert.False(prefs.LogEnabled);
            // A fresh start must read the saved false back from prefs.
            Assert.False(Start().LogEnabled);
        }

        [Fact]
        public void WithTheSwitcherOffNoButtonIsDrawn()
        {
            var prefs = Start(file: "{\"log_switcher_enabled\":false}");
            GUILayout.PressedButton = "Disable log";

            prefs.gameObject.SendMessage("OnGUI");

            Assert.True(prefs.LogEnabled);
        }

        [Fact]
        public void ARegisteredPartIsDrawn()
        {
            var prefs = Start();
            var part = new CountingPart();
            prefs.AddGuiPart(part);

            prefs.gameObject.SendMessage("OnGUI");

            Assert.Equal(1, part.Frames);
        }

        private class CountingPart : IGuiPart
        {
            public int Frames;

            public void OnGUI()
            {
                Frames++;
            }
        }
    }
}
