/*
 * Holds the game's debug and configuration switches in one persistent Unity singleton and fills
 * them at startup. LateAwake first sets hard-coded defaults. Load then lays two JSON sources over
 * them: the snapshot kept in CustomPlayerPrefs, followed by the optional mainconfig.cfg in the
 * persistent data folder, whose values win. Save writes only a small subset back to
 * CustomPlayerPrefs, so most settings come from the defaults and the config file on every launch.
 * OnGUI draws toggle buttons for the log and replay flags, then lets each registered IGuiPart draw
 * in turn.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Serialization;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Plugins
{
    public class PrefsManager : UnitySingleton<PrefsManager>
    {        
        public const string DEFAULT_SERVER_KEY = "live";
        public const string DEFAULT_WEBSOCKET_TYPE = "default";
        public const string BESTHTTP_WEBSOCKET_TYPE = "besthttp";

        public const string ASSET_BUNDLES_URL_KEY = "asset_bundles_url";
        public const string ENABLE_LOCAL_ASSET_BUNDLES_SERVER_KEY = "enable_local_asset_bundles_server";
        public const string PATCH_SERVER_KEY = "patch_server";
        public const string GAME_SERVER_KEY = "game_server";
        public const string GAME_SERVER_SWITCHER_KEY = "game_server_switcher_enabled";
        public const string LOG_SWITCHER_KEY = "log_switcher_enabled";
        public const string LOG_KEY = "log_enabled";
        public const string DEVMODE_KEY = "devmode";
        public const string REPLAY_SWITCHER_KEY = "replay_switcher_enabled";
        public const string REPLAY_KEY = "replay_enabled";
        public const string SKIP_TUTORIAL_KEY = "skip_tutorials";
        public const string LOBBY_SWITCHER_KEY = "lobby_switcher_enabled";
        public const string LOBBY_KEY = "lobby_enabled";
        public const string DYNAMIC_PLANET_KEY = "dynamic_key";
        public const string ENABLE_ADDITIONAL_LOGGING = "enable_additional_logging";
        public const string PREFS_KEY = "prefsmanager";
        public const string CONSOLE_KEY = "console_enabled";
        public const string WSA_SIMULATOR_ENABLED_KEY = "wsa_simulator_enabled";
        public const string LOGGER_LEVEL_KEY = "logger_level";
        public const string DISABLE_LOCK_KEY = "disable_lock";
        public const string EMOTE_BLOCK_KEY = "emotes";
        public const string ANALYTICS_PACS_KEY = "leave_packs";
        public const string CAN_SKIP_UPDATE_KEY = "can_skip_update";
        public const string ENABLE_OLD_FORMAT_KEY = "enable_old_format";
        public const string DISABLE_CONNECTION_CHECKERS_KEY = "disable_connection_checkers";
        public const string IGNORE_NEW_ACCOUNT_RESTRICTIONS_KEY = "ignore_new_account_restrictions";

        public const string FAKE_AUTH_KEY = "fake_auth";
        public const string FAKE_LOGIN_KEY = "fake_login";
        public const string FAKE_DEVICE_ACCOUNT = "fake_device_account";

        public const string INFINARIO_ID_KEY = "infinario_id";
        /// <summary>
        /// Fallback for InfinarioId whenever a parsed source lacks infinario_id; it is applied
        /// again on each of the two load passes.
        /// </summary>
        private const string LIVE_INFINARIO_APP_ID = "00000000-0000-0000-0000-000000000000";

        public const string SHOW_FPS_KEY = "show_fps";
        public const string ADVERT_USER_ID_KEY = "advert_user_id";

        public const string ENABLE_TEST_LIVE_SERVER_URL = "enable_test_live_url";

        /// <summary>
        /// Set by Load only when the config file was read and returned non-empty text; nothing in
        /// this class clears it.
        /// </summary>
        public bool ConfigFileUsed;

        /// <summary>
        /// LogEnabled and ReplayEnabled are fields rather than properties because GuiBoolSwitcher
        /// takes them by ref, which C# does not allow for properties.
        /// </summary>
        public bool LogEnabled;
        
        public bool ConsoleEnabled;
        public bool DevMode;
        public bool ReplayEnabled;
        public bool EmotesBlocked;
        public bool DynamicPlanet;

        public const string REQUEST_HEADERS_KEY = "request_headers";
        /// <summary>
        /// Replaced wholesale, not merged, whenever a parsed source contains request_headers, so
        /// headers from the config-file pass override those from the stored snapshot.
        /// </summary>
        public Dictionary<string, string> HeadersDictionary = new Dictionary<string, string>();

        private List<IGuiPart> _guiParts = new List<IGuiPart>();

        public string PatchServer { get; set; }

        public string GameServer { get; set; }
        public int CurrentLoggerLevel { get; set; }
        public bool GameServerSwitcherEnabled { get; set; }
        public bool AreNewAccountRestrictionsIgnored { get; set; }
        public bool LogSwitcherEnabled { get; set; }
        public bool CreateNewPackOnStartup { get; set; }
        public bool LobbySwitcherEnabled { get; set; }
        public bool ReplaySwitcherEnabled { get; set; }
        public bool CanSkipUpdate { get; set; }
        public bool SkipTutorial { get; set; }
        public bool WsaSimulatorEnabled { get; set; }
        public bool EnableOldFormat { get; set; }
        
        public bool LeaveAnalyticPacks { get; set; }
        public bool DisableLock { get; set; }

        public bool FakeDeviceAccount { get; set; }
        public bool FakeAuth { get; set; }
        public string FakeLogin { get; set; }
        public bool GuestLoginDeviceAccount { get; set; }

        public string InfinarioId { get; set; }

        public bool EnableLocalAssetBundlesServer { get; set; }

        public bool EnableAdditionalLogging { get; set; }

        public string AssetBundlesUrl { get; set; }
        public bool ShowFPS { get; set; }
        public bool DisableConnectionCheckers { get; set; }

        public string AdvertUserId { get; set; }
        public string EnableTestLiveServerUrl { get; set; }

        public const string STEAM_DLC_DEBUG_MODE = "steam_dlc_debug_mode";

        public bool SteamDLCDebugMode { get; set; }

        /// <summary>
        /// Starts empty and is replaced only when a source holds consume_gp_purchases as an array.
        /// </summary>
        public string[] ConsumeGPPurchases { get; private set; }

        public bool LogInfinarioEvents { get; private set; }

        public bool EnableGlobalAnalytics { get; private set; }
        public bool EnableFacebookAnalytics { get; private set; }
        public bool EnableAppsflyerAnalytics { get; private set; }
        public bool EnableInfinarioAnalytics { get; private set; }

        public string WebSocketType { get; private set; }

        public const string CONSUME_GP_PURCHASES = "consume_gp_purchases";
        public const string LOG_INFINARIO_EVENTS = "log_infinario_events";
        public const string ENABLE_GLOBAL_ANALYTICS = "enable_global_analytics";
        public const string ENABLE_FACEBOOK_ANALYTICS = "enable_facebook_analytics";
        public const string ENABLE_APPSFLYER_ANALYTICS = "enable_appsflyer_analytics";
        public const string ENABLE_INFINARIO_ANALYTICS = "enable_infinario_analytics";

        public const string CREATE_NEW_PACK_ON_STARTUP = "create_new_pack_on_startup";

        public bool IsVideoAdTestMode { get; private set; }

        public const string WEB_SOCKET_TYPE_KEY = "websocket_type";

        public const string VIDEO_AD_TEST_MODE = "video_ad_test_mode";

        /// <summary>
        /// Parts are drawn by OnGUI in registration order; there is no duplicate check, so a part
        /// added twice draws twice per frame.
        /// </summary>
        public void AddGuiPart(IGuiPart guiPart)
        {
            _guiParts.Add(guiPart);
        }
        
        /// <summary>
        /// Order matters here. Defaults come first, so any key absent from both sources keeps its
        /// default. Load then overrides them, and Save writes the merged subset back, which
        /// persists values that came from the file or from PostDeserialize.
        /// </summary>
        protected override void LateAwake()
        {
            base.LateAwake();
            DontDestroyAfterLogout();

            // Integer Random.Range excludes its upper bound, so the host number is 1 to 4. It is
            // chosen anew on each launch unless the config file sets patch_server.
            PatchServer = string.Format("https://0{0}.static.cdn.example/uploads/game_patches/", Random.Range(1, 5));
            GameServer = DEFAULT_SERVER_KEY;
            AssetBundlesUrl = "https://builds.cdn.example/builds/game/";
            EnableLocalAssetBundlesServer = false;
            DevMode = false;
            LogSwitcherEnabled = true;
            LogEnabled = true;
            ConsoleEnabled = false;
            LobbySwitcherEnabled = false;
            ReplaySwitcherEnabled = false;
            LeaveAnalyticPacks = false;
            EmotesBlocked = false;
            CreateNewPackOnStartup = false;
            ReplayEnabled = true;
            CurrentLoggerLevel = 0;
            DynamicPlanet = true;
            EnableOldFormat = false;
            WsaSimulatorEnabled = false;
            SkipTutorial = false;
            DisableLock = false;
            FakeDeviceAccount = false;
            GuestLoginDeviceAccount = true;
            CanSkipUpdate = false;
            EnableAdditionalLogging = false;
            AreNewAccountRestrictionsIgnored = false;
            FakeAuth = false;
            ShowFPS = false;
            AdvertUserId = string.Empty;
            EnableTestLiveServerUrl = null;
            SteamDLCDebugMode = false;
            ConsumeGPPurchases = new string[] { };
            LogInfinarioEvents = false;
            EnableGlobalAnalytics = true;
            EnableFacebookAnalytics = true;
            EnableAppsflyerAnalytics = true;
            EnableInfinarioAnalytics = true;
            DisableConnectionCheckers = false;
            WebSocketType = BESTHTTP_WEBSOCKET_TYPE;

            Load();
            // Saving right after loading copies file-sourced values into the stored snapshot. For
            // example, devmode true in the file stays on at later launches even after the file is
            // removed, because the snapshot pass reads it back.
            Save();

            // Assigned after Load, so any can_skip_update value from either source is overridden
            // to true.
            CanSkipUpdate = true;
            // Quality level index 0 is forced at every startup, whatever the loaded settings say.
            QualitySettings.SetQualityLevel(0);
        }

        private string FileName
        {
            // Rebuilt on each access from Application.persistentDataPath.
            get { return Application.persistentDataPath + "/mainconfig.cfg"; }
        }

        /// <summary>
        /// Runs two passes through Deserialize: the stored snapshot with fromRegistry true, then
        /// the config file with fromRegistry false. Blocks that reset a value when its key is
        /// missing (logger level, fake login and auth, infinario id, old-format and switcher flags)
        /// run again in the second pass, so for those the file decides even when it lacks the key.
        /// </summary>
        private void Load()
        {
            Deserialize(new JSONObject(CustomPlayerPrefs.GetString(PREFS_KEY, string.Empty)), true);

            // Stays "{}" when the file cannot be read; the second pass then only applies its
            // reset-when-missing defaults.
            var serialized = "{}";
            // ReSharper disable once EmptyGeneralCatchClause
            try
            {
                serialized = System.IO.File.ReadAllText(FileName);
                // An empty file does not count as used, although its text still replaces "{}" for
                // parsing.
                if (!string.IsNullOrEmpty(serialized))
                    ConfigFileUsed = true;
            }
            catch (Exception)
            {
            }

            Deserialize(new JSONObject(serialized), false);
        }

        /// <summary>
        /// Writes the serialized subset under PREFS_KEY and flushes CustomPlayerPrefs; it is called
        /// at startup and after each GUI toggle click.
        /// </summary>
        public void Save()
        {
            CustomPlayerPrefs.SetString(PREFS_KEY, Serialize());
            CustomPlayerPrefs.Save();
        }

        /// <summary>
        /// Only these eight values are written, so anything else loaded from the config file is not
        /// carried across launches by this snapshot. leave_packs is written here, but the registry
        /// pass of Deserialize does not read it.
        /// </summary>
        private string Serialize()
        {
            var result = new JSONObject();

            result.SetField(LOG_SWITCHER_KEY, LogSwitcherEnabled);
            result.SetField(LOBBY_SWITCHER_KEY, LobbySwitcherEnabled);
            result.SetField(LOG_KEY, LogEnabled);
            result.SetField(DEVMODE_KEY, DevMode);
            result.SetField(CONSOLE_KEY, ConsoleEnabled);
            result.SetField(EMOTE_BLOCK_KEY, EmotesBlocked);
            result.SetField(DYNAMIC_PLANET_KEY, DynamicPlanet);

            result.SetField(ANALYTICS_PACS_KEY, LeaveAnalyticPacks);

            return result.ToString(true);
        }
        
        /// <summary>
        /// A present key overwrites the current value. For most keys an absent key leaves the value
        /// unchanged, while a few blocks below reset it to a fixed default. With fromRegistry
        /// false, four extra keys are read: patch server, asset bundles URL, the local asset
        /// bundles server flag and leave_packs. Every pass ends with PostDeserialize.
        /// </summary>
        private void Deserialize(JSONObject serializedPrefs, bool fromRegistry)
        {
            if (!fromRegistry)
            {
                if (serializedPrefs.HasField(PATCH_SERVER_KEY))
                    PatchServer = serializedPrefs[PATCH_SERVER_KEY].str;

                if (serializedPrefs.HasField(ASSET_BUNDLES_URL_KEY))
                    AssetBundlesUrl = serializedPrefs[ASSET_BUNDLES_URL_KEY].str;

                if (serializedPrefs.HasField(ENABLE_LOCAL_ASSET_BUNDLES_SERVER_KEY))
                    EnableLocalAssetBundlesServer = serializedPrefs[ENABLE_LOCAL_ASSET_BUNDLES_SERVER_KEY].b;

                if (serializedPrefs.HasField(ANALYTICS_PACS_KEY))
                    LeaveAnalyticPacks = serializedPrefs[ANALYTICS_PACS_KEY].b;
            }

            // Read before game_server because the game-server fallback below depends on it.
            if (serializedPrefs.HasField(GAME_SERVER_SWITCHER_KEY))
                GameServerSwitcherEnabled = serializedPrefs[GAME_SERVER_SWITCHER_KEY].b;
            else
                GameServerSwitcherEnabled = false;

            if (serializedPrefs.HasField(ENABLE_OLD_FORMAT_KEY))
                EnableOldFormat = serializedPrefs[ENABLE_OLD_FORMAT_KEY].b;
            else
                EnableOldFormat = false;
            
            if (serializedPrefs.HasField(CREATE_NEW_PACK_ON_STARTUP))
                CreateNewPackOnStartup = serializedPrefs[CREATE_NEW_PACK_ON_STARTUP].b;
            else
                CreateNewPackOnStartup = false;

            if (serializedPrefs.HasField(IGNORE_NEW_ACCOUNT_RESTRICTIONS_KEY))
                AreNewAccountRestrictionsIgnored = serializedPrefs[IGNORE_NEW_ACCOUNT_RESTRICTIONS_KEY].b;
            else
                AreNewAccountRestrictionsIgnored = false;

            // With the switcher on and no game_server key, the value from the earlier pass or the
            // default is kept; with it off, the value falls back to DEFAULT_SERVER_KEY. For
            // example, a file holding only game_server_switcher_enabled true leaves GameServer as
            // it was, while an empty file resets it to "live".
            if (serializedPrefs.HasField(GAME_SERVER_KEY))
                GameServer = serializedPrefs[GAME_SERVER_KEY].str;
            else if (!GameServerSwitcherEnabled) 
                GameServer = DEFAULT_SERVER_KEY;

            if (serializedPrefs.HasField(WEB_SOCKET_TYPE_KEY))
            {
                WebSocketType = serializedPrefs[WEB_SOCKET_TYPE_KEY].str;
            }

            if (serializedPrefs.HasField(LOGGER_LEVEL_KEY))
                CurrentLoggerLevel = (int)serializedPrefs[LOGGER_LEVEL_KEY].n;
            else
                CurrentLoggerLevel = 0;

            if (serializedPrefs.HasField(LOG_SWITCHER_KEY))
                LogSwitcherEnabled = serializedPrefs[LOG_SWITCHER_KEY].b;

            if (serializedPrefs.HasField(LOG_KEY))
                LogEnabled = serializedPrefs[LOG_KEY].b;

            if (serializedPrefs.HasField(DEVMODE_KEY))
                DevMode = serializedPrefs[DEVMODE_KEY].b;

            if (serializedPrefs.HasField(CONSOLE_KEY))
                ConsoleEnabled = serializedPrefs[CONSOLE_KEY].b;

            if (serializedPrefs.HasField(SKIP_TUTORIAL_KEY))
                SkipTutorial = serializedPrefs[SKIP_TUTORIAL_KEY].b;

            if (serializedPrefs.HasField(DISABLE_LOCK_KEY))
                DisableLock = serializedPrefs[DISABLE_LOCK_KEY].b;

            if (serializedPrefs.HasField(LOBBY_SWITCHER_KEY))
                LobbySwitcherEnabled = serializedPrefs[LOBBY_SWITCHER_KEY].b;

            if (serializedPrefs.HasField(DISABLE_CONNECTION_CHECKERS_KEY))
                DisableConnectionCheckers = serializedPrefs[DISABLE_CONNECTION_CHECKERS_KEY].b;

            
            if (serializedPrefs.HasField(EMOTE_BLOCK_KEY))
                EmotesBlocked = serializedPrefs[EMOTE_BLOCK_KEY].b;

            if (serializedPrefs.HasField(WSA_SIMULATOR_ENABLED_KEY))
                WsaSimulatorEnabled = serializedPrefs[WSA_SIMULATOR_ENABLED_KEY].b;
           
            if (serializedPrefs.HasField(REPLAY_SWITCHER_KEY))
                ReplaySwitcherEnabled = serializedPrefs[REPLAY_SWITCHER_KEY].b;

            if (serializedPrefs.HasField(REPLAY_KEY))
                ReplayEnabled = serializedPrefs[REPLAY_KEY].b;

            if (serializedPrefs.HasField(FAKE_DEVICE_ACCOUNT))
                FakeDeviceAccount = serializedPrefs[FAKE_DEVICE_ACCOUNT].b;

            if (serializedPrefs.HasField(DYNAMIC_PLANET_KEY))
                DynamicPlanet = serializedPrefs[DYNAMIC_PLANET_KEY].b;

            if (serializedPrefs.HasField(ENABLE_ADDITIONAL_LOGGING))
                EnableAdditionalLogging = serializedPrefs[ENABLE_ADDITIONAL_LOGGING].b;

            if (serializedPrefs.HasField(CAN_SKIP_UPDATE_KEY))
                CanSkipUpdate = serializedPrefs[CAN_SKIP_UPDATE_KEY].b;
            

            if (serializedPrefs.HasField(INFINARIO_ID_KEY))
                InfinarioId = serializedPrefs[INFINARIO_ID_KEY].str;
            else
                InfinarioId = LIVE_INFINARIO_APP_ID;

            if (serializedPrefs.HasField(FAKE_LOGIN_KEY))
                FakeLogin = serializedPrefs[FAKE_LOGIN_KEY].str;
            else
                FakeLogin = string.Empty;
			
			// Same result as the if/else blocks above: an absent key means false.
			FakeAuth = serializedPrefs.HasField(FAKE_AUTH_KEY) && serializedPrefs[FAKE_AUTH_KEY].b;
            
            if (serializedPrefs.HasField(SHOW_FPS_KEY))
                ShowFPS = serializedPrefs[SHOW_FPS_KEY].b;
            
            if (serializedPrefs.HasField(ADVERT_USER_ID_KEY))
                AdvertUserId = serializedPrefs[ADVERT_USER_ID_KEY].str;

            if (serializedPrefs.HasField(REQUEST_HEADERS_KEY))
            {
                // Clear then Add, so the pass that has the key replaces all earlier headers;
                // Dictionary.Add throws if the source yields a repeated key.
                HeadersDictionary.Clear();
                foreach (var pair in serializedPrefs[REQUEST_HEADERS_KEY].ToDictionary())
                {
                    HeadersDictionary.Add(pair.Key, pair.Value);
                }
            }

            if (serializedPrefs.HasField(ENABLE_TEST_LIVE_SERVER_URL))
                EnableTestLiveServerUrl = serializedPrefs[ENABLE_TEST_LIVE_SERVER_URL].str;

            if (serializedPrefs.HasField(STEAM_DLC_DEBUG_MODE))
                SteamDLCDebugMode = serializedPrefs[STEAM_DLC_DEBUG_MODE].b;

            if (serializedPrefs.HasField(LOG_INFINARIO_EVENTS))
                LogInfinarioEvents = serializedPrefs[LOG_INFINARIO_EVENTS].b;
            
            if (serializedPrefs.HasField(ENABLE_GLOBAL_ANALYTICS))
                EnableGlobalAnalytics = serializedPrefs[ENABLE_GLOBAL_ANALYTICS].b;

            if (serializedPrefs.HasField(ENABLE_FACEBOOK_ANALYTICS))
                EnableFacebookAnalytics = serializedPrefs[ENABLE_FACEBOOK_ANALYTICS].b;

            if (serializedPrefs.HasField(ENABLE_APPSFLYER_ANALYTICS))
                EnableAppsflyerAnalytics = serializedPrefs[ENABLE_APPSFLYER_ANALYTICS].b;

            if (serializedPrefs.HasField(ENABLE_INFINARIO_ANALYTICS))
                EnableInfinarioAnalytics = serializedPrefs[ENABLE_INFINARIO_ANALYTICS].b;

            if (serializedPrefs.HasField(CONSUME_GP_PURCHASES))
            {
                var productIdsList = serializedPrefs[CONSUME_GP_PURCHASES];
                // A non-array value is ignored and the previous list is kept, while a present
                // array, even an empty one, replaces it.
                if (productIdsList != null && productIdsList.IsArray)
                {
                    ConsumeGPPurchases = new string[productIdsList.Count];
                    for (var i = 0; i < productIdsList.Count; i++)
                    {
                        // Each element is taken through its str member, in array order.
                        ConsumeGPPurchases[i] = productIdsList[i].str;
                    }
                }
            }

            if (serializedPrefs.HasField(VIDEO_AD_TEST_MODE))
            {
                IsVideoAdTestMode = serializedPrefs[VIDEO_AD_TEST_MODE].b;
            }

            // Runs after every pass, so a fake_login in either source applies its overrides. A
            // later pass without fake_login resets FakeLogin and FakeAuth but not the other flags
            // forced there.
            PostDeserialize();
        }

        /// <summary>
        /// A non-empty fake login forces the fake-auth path: auth on, device and guest device
        /// accounts off, tutorial skipped and dev mode on, overriding whatever the source said.
        /// </summary>
        private void PostDeserialize()
        {
            if (FakeLogin != string.Empty)
            {
                FakeAuth = true;
                FakeDeviceAccount = false;
                GuestLoginDeviceAccount = false;
                SkipTutorial = true;
                DevMode = true;
            }
        }

        /// <summary>
        /// Called by the engine each GUI frame: the debug switches, then each registered part.
        /// </summary>
        private void OnGUI()
        {
            GuiBoolSwitcher(LogSwitcherEnabled, "log", ref LogEnabled);
            GuiBoolSwitcher(ReplaySwitcherEnabled, "replay", ref ReplayEnabled);

            foreach (var guiPart in _guiParts)
            {
                guiPart.OnGUI();
            }
        }

        /// <summary>
        /// Draws nothing when enabled is false. Otherwise it draws one button whose label offers
        /// the opposite state, e.g. "Disable log" while value is true; a click flips value through
        /// the ref and calls Save at once.
        /// </summary>
        private void GuiBoolSwitcher(bool enabled, string name, ref bool value)
        {
            if (enabled)
                if (value)
                {
                    if (GUILayout.Button("Disable " + name))
                    {
                        value = false;
                        Save();
                    }
                }
                else
                {
                    if (GUILayout.Button("Enable " + name))
                    {
                        value = true;
                        Save();
                    }
                }
        }
    }
}
