/*
 * Loads the game's remote configuration and exposes it as typed sections. Init first works out a
 * download URL from bundled text resources. A coroutine then fetches the JSON with a five-second
 * limit and compares its json_version against the best local copy, which is chosen between the
 * bundled resource and the copy in persistent storage. The winning document's platform section is
 * split into build, app, alien and item sections, each parsed by its own nested data class, and a
 * newer remote file is also written to disk for later runs. Listeners hear of completion through
 * the base class's load-finished event, including when a saved or default config is used after a
 * failed download.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Net;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
		/// <summary>
		/// Extends ConfigManager; the Instance accessor below swaps this subclass in on the base
		/// manager's GameObject, so callers reach it through Ben10ConfigManager.Instance.
		/// </summary>
		public class Ben10ConfigManager : ConfigManager
		{
				#region Essential

				/// <summary>
				/// Top-level keys of the config JSON, one subtree per platform; ParseObject picks
				/// one of them through JSON_SECTION.
				/// </summary>
				protected const string ANDROID_JSON_SECTION = "android";
				protected const string IOS_JSON_SECTION = "ios";
				/// <summary>
				/// Key holding the document version as a string; only documents that carry it are
				/// compared or cached.
				/// </summary>
				protected const string VERSION_SECTION = "json_version";
				/// <summary>
				/// Base name for both the bundled resource and the persisted copy; GetPath adds
				/// CONFIG_FILE_EXTENSION for the disk file.
				/// </summary>
				protected const string CONFIG_FILE_NAME = "config";
				protected const string CONFIG_FILE_ALT_NAME = "config_alt";
				protected const string CONFIG_FILE_EXTENSION = ".json";
				protected const string CONFIG_BASE_URL = "http://www.baseurl.com/";

				protected const string CONFIG_URL = "http://www.baseurl.com/config.json";
				protected const string CONFIG_ALT_URL = "http://www.baseurl.com/config_alt.json";

				/// <summary>
				/// Platform key read by ParseObject; it is static, and Init sets it to the Android
				/// section on every run.
				/// </summary>
				static string JSON_SECTION;
				/// <summary>
				/// Set by ShowUpdateDialog; when true, RetrieveRemoteData skips the load-finished
				/// notification.
				/// </summary>
				protected bool updateDialogShowed;
				/// <summary>
				/// Set only after a download that finished without error; the timeout and error
				/// fallbacks in RetrieveRemoteData return before reaching it.
				/// </summary>
				public bool configLoadedFlag;

				public Ben10ConfigManager ()
				{
				}

				public string LocalData { get; protected set; }

				public string RemoteData { get; protected set; }

				/// <summary>
				/// Init resets CurrentBuildConfig and AppConfig to null, and they stay null until
				/// ParseObject or InitDefaultConfig runs; an unversioned download with no versioned
				/// saved copy leaves them null.
				/// </summary>
				public Ben10ConfigManager.CurrentBuildConfigData CurrentBuildConfig { get; protected set; }

				public Ben10ConfigManager.AppConfigData AppConfig { get; protected set; }

				public Ben10ConfigManager.AliensConfigData AliensConfig { get; protected set; }

				public Ben10ConfigManager.ItemsConfigData ItemsConfig { get; protected set; }

				public bool IsAmazon { get; protected set; }

				public bool IsGooglePlay { get; protected set; }

				public bool IsIOS { get; protected set; }

				/// <summary>
				/// First comma-separated field of the bundled ConfigType resource; GetConfigUrl
				/// uses it to pick a URL line.
				/// </summary>
				public string CompilationType { get; protected set; }

				/// <summary>
				/// Order matters: CurrentFilePath must be set before the download coroutine reaches
				/// GetPath, and the URL lookup must finish before the download starts.
				/// </summary>
				public override void Init(bool forceInit = false)
				{
						base.Init(forceInit);

						// GetPath and the disk helpers read this static path; before Init runs it
						// is null.
						CurrentFilePath = Application.persistentDataPath + "/";
						JSON_SECTION = ANDROID_JSON_SECTION;
						CurrentBuildConfig = null;
						AppConfig = null;

						updateDialogShowed = false;

						// Two chained coroutines. The callback receives either the
						// compilation-type URL, once a probe request to it succeeded, or the
						// Default URL, and only then is RetrieveRemoteData started.
						StartCoroutine(GetConfigUrl(url =>  
						{
								StartCoroutine(RetrieveRemoteData(url));
						}));
				}

				public void OnApplicationPause(bool didPause)
				{
						if (!didPause && !configLoadedFlag) {
						}
				}

				#endregion
				#region singleton

				/// <summary>
				/// Resolves through the base singleton. If the base instance is a plain
				/// ConfigManager, a Ben10ConfigManager is added to the same GameObject, the older
				/// managers are disabled, and the object is renamed, for example to "(s)
				/// Eltanix.Ben10ConfigManager", since typeof prints the full type name.
				/// </summary>
				public static Ben10ConfigManager Instance {
						get {
								if (_instance == null || !(_instance is Ben10ConfigManager)) {
										ConfigManager newInstance = ConfigManager.Instance;

										if (!(newInstance is Ben10ConfigManager)) {
												GameObject go = newInstance.gameObject;

												Ben10ConfigManager myInstance = go.AddComponent<Ben10ConfigManager>();

												RestoreFromPreviousInstance(myInstance);
												_instance = myInstance;
												_instance.gameObject.name = "(s) " + typeof(Ben10ConfigManager);
										} else {
												_instance = newInstance;
										}
								}
			
								return (Ben10ConfigManager)_instance;
						}
				}

				/// <summary>
				/// Disables every other ConfigManager in the scene and, if any of them was already
				/// initialized, initializes the replacement so it does not start behind. The new
				/// manager is excluded by Equals, so it stays enabled, and its IsInitialized check
				/// is repeated for each manager found.
				/// </summary>
				protected static void RestoreFromPreviousInstance(Ben10ConfigManager managerToRestore)
				{
						if (managerToRestore != null) {
								ConfigManager[] managers = FindObjectsOfType<ConfigManager>() as ConfigManager[];
				
								if (managers != null && managers.Length > 0) {
										foreach (ConfigManager manager in managers) {
												if (manager != null && !manager.Equals(managerToRestore)) {
														if (manager.IsInitialized && !managerToRestore.IsInitialized) {
																managerToRestore.Init();
														}

														manager.enabled = false;
												}
										}
								}
						}
				}

				#endregion

				protected override void RaiseOnLocalDataLoaded(bool success)
				{
						base.RaiseOnLocalDataLoaded(success);
				}

				public override void LoadLocalData()
				{
						base.LoadLocalData();
				}

				public override void LoadRemoteData()
				{
						base.LoadRemoteData();
				}

				/// <summary>
				/// Reads Files/ConfigFile, whose lines are a name, a space and a base URL. The line
				/// named Default gives the fallback, and a line whose name equals CompilationType
				/// gives the preferred URL, which is handed back only if a request to it completes
				/// without error. Each chosen base gets config.json appended, so a line "Default
				/// &lt;base&gt;" yields &lt;base&gt;config.json.
				/// </summary>
				protected IEnumerator GetConfigUrl(Action<string> callback)
				{
						String[] configs = new String[0];
						// Stays empty when the resource is missing or has no Default line, and
						// that empty string is then passed to the callback.
						String base_URL = string.Empty;
						TextAsset configFileAsset = Resources.Load<TextAsset> ("Files/ConfigFile");
						
						if (configFileAsset != null) {
								configs = configFileAsset.text.Split ('\n');
								foreach (String config in configs) {
										String[] words = config.Split (' ');
										if (words [0].Equals ("Default")) {
												base_URL = words [1] + "config.json";
												break;
										}
								}
						}

						TextAsset configTypeAsset = Resources.Load<TextAsset> ("Files/ConfigType");
						
						if (configTypeAsset != null) {
								// ConfigType holds the compilation type and then an optional
								// platform, separated by a comma.
								String[] wordsType = configTypeAsset.text.Split (',');
								this.CompilationType = wordsType [0];
								string platform = wordsType.Length > 1 ? wordsType [1] : string.Empty;

								SetPlatform (platform);
			
								if (configFileAsset != null) {
										// If CompilationType is empty or no line matches it, url
										// stays empty and the probe request is made with the empty
										// string.
										String url = string.Empty;
										foreach (String config in configs) {
												if (!CompilationType.Equals (string.Empty)) {
														String[] words = config.Split (' ');
														if (words [0].Equals (CompilationType)) {
																url = words [1] + "config.json";
																break;
														}
												}
										}
										// Probe request: only its error is checked and the body is
										// discarded, because RetrieveRemoteData downloads the file
										// again from the returned URL.
										WWW www = new WWW(url);
										yield return www;
										if (!String.IsNullOrEmpty (www.error)) {
												Debug.LogWarning ("[Ben10ConfigManager] URL Connection problem: " + www.error);
												callback (base_URL);
										} else {
												Debug.LogWarning ("[Ben10ConfigManager] URL Connection approved");
												callback (url);
										}
								} else {
										callback (base_URL);
								}
						} else {
								callback (base_URL);
						}
				}

				/// <summary>
				/// Fallback for when neither a download nor a saved copy is available. Only the
				/// build and app sections are created, so AliensConfig and ItemsConfig keep
				/// whatever they already held.
				/// </summary>
				protected void InitDefaultConfig ()
				{
						this.CurrentBuildConfig = new Ben10ConfigManager.CurrentBuildConfigData ();
						this.AppConfig = new Ben10ConfigManager.AppConfigData ();
				}

				/// <summary>
				/// Downloads the config and decides which document to parse. A failed or timed-out
				/// download uses the local candidate, or defaults if there is none. A versioned
				/// response is cached and used when it is newer than the local one. An unusable
				/// response falls back to a versioned local copy. Completion is signalled through
				/// NotifyConfigLoaded in each case.
				/// </summary>
				protected IEnumerator RetrieveRemoteData(string fileUrl)
				{
						// The local candidate is read before the request is made, so it is ready
						// for every fallback below.
						Dictionary<string, object> savedObject = CheckResourcesAndSD ();
			
						Debug.LogWarning ("[Ben10ConfigManager] Reading url: " + fileUrl);
						WWW www = new WWW (fileUrl);
			
						// Polls each frame and adds up Time.deltaTime; after 5 seconds it stops
						// waiting, and the unfinished request is then handled like an error.
						float elapsedTime = 0.0f;
			
						while (!www.isDone) {
								elapsedTime += Time.deltaTime;
					
								if (elapsedTime >= 5.0f) {
										break;
								}
								yield return null;
						}
			
						// Both fallbacks notify and exit right away, so configLoadedFlag stays
						// false and no update dialog is considered.
						if (!(www.isDone) || !String.IsNullOrEmpty (www.error)) {
								if (savedObject != null) {
										Debug.LogError (string.Format ("[Ben10ConfigManager] Url connection problem. Reading file from disk. \n{0}", www.error));
										ParseObject (savedObject);
										NotifyConfigLoaded ();
										yield break;
								} else {
										Debug.LogError (string.Format ("[Ben10ConfigManager] Url connection problem. Not file in disk. Creating default...\n{0}", www.error));
										InitDefaultConfig ();
										NotifyConfigLoaded ();
										yield break;
								}
						}
			
						string response = www.text;
			
						Debug.Log (elapsedTime + " : " + response);
			
						Dictionary<string, object> responseObject = null;
			
						// Malformed JSON is logged and treated like a missing response, which
						// sends the flow to the else branch below.
						try {
								responseObject = MiniJSON.Json.Deserialize (response) as Dictionary<string, object>;
						} catch (Exception e) {
								SerializingException (e);
								responseObject = null;	
						}
			
						if (responseObject != null && responseObject.ContainsKey (VERSION_SECTION)) {
								if (savedObject != null && savedObject.ContainsKey (VERSION_SECTION)) {
										// Versions are compared as integers, and a value that
										// fails TryParse counts as 0. For example, remote "12"
										// against saved "11" saves and uses the remote file, while
										// equal versions keep the saved one.
										int responseJsonVersion = 0;
										Int32.TryParse ((string)responseObject [VERSION_SECTION], out responseJsonVersion);
					
										int savedJsonVersion = 0;
										Int32.TryParse ((string)savedObject [VERSION_SECTION], out savedJsonVersion);
					
										if (responseJsonVersion > savedJsonVersion) {
												Debug.LogWarning ("[Ben10ConfigManager] New configuration file. Saving to disk");
												// SaveFileToDisk downloads fileUrl again with a
												// blocking call instead of writing the response
												// already in hand; a failed save is only logged, and
												// the response is still parsed.
												SaveFileToDisk (fileUrl, CONFIG_FILE_NAME);
												ParseObject (responseObject);
										} else {
												Debug.LogWarning ("[Ben10ConfigManager] Configuration file already downloaded. Not saving to disk");
												ParseObject (savedObject);
										}
								} else {
										// With no versioned local copy, the remote document is
										// cached and used.
										Debug.LogWarning ("[Ben10ConfigManager] Creating local configuration file");
										SaveFileToDisk (fileUrl, CONFIG_FILE_NAME);
										ParseObject (responseObject);
								}
			
						} else {
								// When the remote text is unparseable or has no version, the saved
								// copy is used if it is versioned; otherwise nothing is parsed and
								// the section properties keep their current values.
								if (savedObject != null && savedObject.ContainsKey (VERSION_SECTION)) {
										Debug.LogWarning ("[Ben10ConfigManager] Remote configuration file is empty or doesn't have a version number.");
										ParseObject (savedObject);
								}
						}

						configLoadedFlag = true;

						// MustShowUpdateDialog returns false, so updateDialogShowed stays false
						// here and the notification below runs.
						ShowUpdateDialog ();
			
						if (!updateDialogShowed) {
								NotifyConfigLoaded ();
						}
			
						yield return null;
				}

				/// <summary>
				/// Looks up the JSON_SECTION subtree and rebuilds all four section properties from
				/// it. Each node is serialized back to a string because the data classes' ParseJson
				/// takes text, and a missing node yields a fresh instance with its field defaults.
				/// If the document or section is missing, only an error is logged and the
				/// properties are left as they were.
				/// </summary>
				public void ParseObject (Dictionary<string, object> objectToParse)
				{
						object sectionObject;
			
			
						if (objectToParse != null && objectToParse.TryGetValue(JSON_SECTION, out sectionObject)) {
								Debug.Log("[Ben10ConfigManager] ResponseObject: " + objectToParse);
								Debug.Log("[Ben10ConfigManager] Casting");
								Dictionary<string, object> card_back = (Dictionary<string, object>)sectionObject;
								
								Debug.Log("[Ben10ConfigManager] SectionObject: " + card_back);
								
								Debug.Log("[Ben10ConfigManager] SectionObjectKeys: ");
								foreach (string key in card_back.Keys) {
										Debug.Log("[Ben10ConfigManager] SectionObject_Key: " + key);
								}

								if (sectionObject != null) {
										// The empty-string initial value is overwritten by
										// TryGetValue, which sets it to null when the key is
										// absent.
										object jsonCurrentBuild = string.Empty;

										if (card_back.TryGetValue(CurrentBuildConfigData.JSON_NODE_NAME, out jsonCurrentBuild)) {
												this.CurrentBuildConfig = new CurrentBuildConfigData ();
												this.CurrentBuildConfig.ParseJson (MiniJSON.Json.Serialize(jsonCurrentBuild));
												Debug.Log ("[Ben10ConfigManager] CurrentBuild: " + this.CurrentBuildConfig.ToString () + " -- " + this.CurrentBuildConfig.IsLastestBuild ());
										} else {
												this.CurrentBuildConfig = new CurrentBuildConfigData ();
										}

										object jsonAppConfig = string.Empty;
										
										if (card_back.TryGetValue (AppConfigData.JSON_NODE_NAME, out jsonAppConfig)) {
												this.AppConfig = new AppConfigData ();
												this.AppConfig.ParseJson (MiniJSON.Json.Serialize (jsonAppConfig));
												Debug.Log ("[Ben10ConfigManager] AppConfig: " + this.AppConfig.ToString ());
										} else {
												this.AppConfig = new AppConfigData ();
										}

										object jsonAliensConfig = string.Empty;
										
										if (card_back.TryGetValue (AliensConfigData.JSON_NODE_NAME, out jsonAliensConfig)) {
												this.AliensConfig = new AliensConfigData ();
												this.AliensConfig.ParseJson (MiniJSON.Json.Serialize (jsonAliensConfig));
												Debug.Log ("[Ben10ConfigManager] AliensConfig: " + this.AliensConfig.ToString ());
										} else {
												this.AliensConfig = new AliensConfigData ();
										}

										object jsonItemsConfig = string.Empty;
										
										if (card_back.TryGetValue (ItemsConfigData.JSON_NODE_NAME, out jsonItemsConfig)) {
												this.ItemsConfig = new ItemsConfigData ();
												this.ItemsConfig.ParseJson (MiniJSON.Json.Serialize (jsonItemsConfig));
												Debug.Log ("[Ben10ConfigManager] ItemsConfig: " + this.ItemsConfig.ToString ());
										} else {
												this.ItemsConfig = new ItemsConfigData ();
										}
								}
						} else {
								Debug.LogError ("[Ben10ConfigManager] ResponseObject null or there is no Json section : " + JSON_SECTION);
						}
				}
				
				/// <summary>
				/// Hard-coded to false, so ShowUpdateDialog never opens the popup.
				/// </summary>
				public bool MustShowUpdateDialog()
				{
						return false;
				}
				
				/// <summary>
				/// Returns whether the popup was shown and records it in updateDialogShowed, which
				/// stops RetrieveRemoteData from sending the load notification.
				/// </summary>
				public bool ShowUpdateDialog()
				{
						bool dialogIsShowed = false;
						if (MustShowUpdateDialog()) {
								dialogIsShowed = true;
								Ben10GameManager.Instance.PopUpManager.Show(39, false);
								Debug.Log("[Ben10ConfigManager] Showing Update Dialog");
								updateDialogShowed = true;
						}
						return dialogIsShowed;
				}

				public void SerializingException (Exception e)
				{
						Debug.LogError (string.Format ("[Ben10ConfigManager] Exception parsing config json: " + e.ToString ()));
				}
				
				/// <summary>
				/// Fetches url with a blocking WebClient download straight into persistent storage
				/// as fileName plus .json; exceptions are logged and not rethrown.
				/// </summary>
				public static void SaveFileToDisk(string url, string fileName) {
						string filePath = GetPath(fileName, CONFIG_FILE_EXTENSION);
						WebClient client = new WebClient();
						try {
								client.DownloadFile(url, filePath);
						}
						catch (Exception ex)
						{
								Debug.LogException(ex);
						}
				}

				/// <summary>
				/// Chooses between the config bundled under Resources and the copy saved in
				/// persistent storage, and a parse failure in either counts as absent. When both
				/// carry json_version, the higher integer wins and a tie goes to disk, so resource
				/// "4" against disk "4" returns the disk copy. If the resource lacks a version,
				/// null is returned even when the disk copy is valid.
				/// </summary>
				protected Dictionary<string, object> CheckResourcesAndSD() {
						String resourcesFileContent = ReadFileFromResources(CONFIG_FILE_NAME);
						
						Dictionary<string, object> resourceObject = null;
						
						try
						{
								resourceObject = MiniJSON.Json.Deserialize(resourcesFileContent) as Dictionary<string, object>;
						}
						catch (Exception e)
						{
								SerializingException(e);
								resourceObject = null;
						}

						String diskFileContent = ReadFileFromDisk(CONFIG_FILE_NAME);
						
						Dictionary<string, object> diskObject = null;
						
						try
						{
								diskObject = MiniJSON.Json.Deserialize(diskFileContent) as Dictionary<string, object>;
						}
						catch (Exception e)
						{
								SerializingException(e);
								diskObject = null;
						}

						if (resourceObject != null && resourceObject.ContainsKey(VERSION_SECTION)) {
								if (diskObject != null && diskObject.ContainsKey(VERSION_SECTION)) {
										int resourceVersion = 0;
										Int32.TryParse((string)resourceObject[VERSION_SECTION], out resourceVersion);
										int diskVersion = 0;
										Int32.TryParse((string)diskObject[VERSION_SECTION], out diskVersion);
										if(resourceVersion > diskVersion) {
												Debug.LogWarning("[Ben10ConfigManager] Return Resources config");
												return resourceObject;
										} else {
												Debug.LogWarning("[Ben10ConfigManager] Return Disk config");
												return diskObject;
										}
								}
								Debug.LogWarning("[Ben10ConfigManager] No Disk json, returning Resources config");
								return resourceObject;
						}
						Debug.LogError("[Ben10ConfigManager] Return null for config...this is a problem dude");
						return null;
				}

				/// <summary>
				/// Returns null when no TextAsset exists at Files/JSon/&lt;fileName&gt;.
				/// </summary>
				public static string ReadFileFromResources(string fileName) {
						TextAsset jsonFile = Resources.Load<TextAsset>("Files/JSon/" + fileName);
						String resourceFileContent = (jsonFile != null) ? jsonFile.text : null;
						return resourceFileContent;
				}
				
				/// <summary>
				/// Any read failure, such as a missing file on first run, is logged and turned into
				/// null.
				/// </summary>
				public static string ReadFileFromDisk(string fileName) {
						string filePath = GetPath(fileName, CONFIG_FILE_EXTENSION);
						try {
								return File.ReadAllText(filePath);
						}
						catch (Exception ex)
						{
								Debug.LogException(ex);
								return null;
						}
				}
				
				/// <summary>
				/// Bridges to the base class event; every caller in this class uses the default
				/// success value of true, including the fallback paths.
				/// </summary>
				protected void NotifyConfigLoaded(bool success = true)
				{
						RaiseOnConfigLoadFinished (success);
				}

				/// <summary>
				/// Resets all three flags, then matches the platform text exactly and
				/// case-sensitively; an empty or unrecognized value leaves every flag false.
				/// </summary>
				private void SetPlatform (string platform)
				{
						IsAmazon = false;
						IsGooglePlay = false;
						IsIOS = false;
						
						if (!string.IsNullOrEmpty (platform)) {
								if (platform.Equals ("Amazon")) {
										IsAmazon = true;
								} else if (platform.Equals ("GooglePlay")) {
										IsGooglePlay = true;
								} else if (platform.Equals ("IOS")) {
										IsIOS = true;
								}
						}
						IsIOS = false;
				}

				/// <summary>
				/// Builds CurrentFilePath + fileName + extension and creates the directory if it
				/// does not exist, so callers can write without checking; ("config", ".json") gives
				/// &lt;persistentDataPath&gt;/config.json.
				/// </summary>
				public static string GetPath(string fileName, string extension = "")
				{
						string filePath = CurrentFilePath + fileName + extension;
						DirectoryInfo directory = new DirectoryInfo(CurrentFilePath);
						if (!directory.Exists) {
								directory.Create();
						}
						return filePath;
				}

				/// <summary>
				/// Static and shared by all instances; set in Init.
				/// </summary>
				private static string CurrentFilePath = null;

		#region Data files

				/// <summary>
				/// Build and update section: version, forced-update flag, message and download
				/// link, read from and written to a flat JSON object.
				/// </summary>
				[Serializable]
				public class CurrentBuildConfigData
				{
						public const string JSON_NODE_NAME = "current_build";
						const string TAG_VERSION = "version";
						const string TAG_FORCEUPDATE = "force_update";
						const string TAG_UPDATEMESSAGE = "update_meesage";
						const string TAG_UPDATEDOWNLOADLINK = "update_download_link";
						
						[SerializeField] bool forceUpdate = false;
						[SerializeField] string version = "0.0.0";
						[SerializeField] string updateMessage = "none";
						[SerializeField] string updateDownloadLink = "none";

						public CurrentBuildConfigData() { }

						/// <summary>
						/// A missing key becomes string.Empty or false rather than the field
						/// initializers; text that is not a JSON object leaves every field
						/// untouched.
						/// </summary>
						public void ParseJson(string jsonNode)
						{
				
								Dictionary<string, object> responseObject = MiniJSON.Json.Deserialize (jsonNode) as Dictionary<string, object>;
			
								if (responseObject != null) {
										version = JsonUtils.DeserializeStringParam (TAG_VERSION, responseObject, string.Empty);
										forceUpdate = JsonUtils.DeserializeBoolParam (TAG_FORCEUPDATE, responseObject, false);
										updateMessage = JsonUtils.DeserializeStringParam (TAG_UPDATEMESSAGE, responseObject, string.Empty);
										updateDownloadLink = JsonUtils.DeserializeStringParam (TAG_UPDATEDOWNLOADLINK, responseObject, string.Empty);
								}
						}

						/// <summary>
						/// Each parameter is appended with the trailing-separator argument set to
						/// true; a final comma, if there is one, is trimmed before the text is
						/// wrapped in braces.
						/// </summary>
						public string ToJson()
						{
								string json = string.Empty;
								string jsonData = string.Empty;
								
								jsonData = jsonData + JsonUtils.SerializeStringParam (TAG_VERSION, Version, true);
								jsonData = jsonData + JsonUtils.SerializeBoolParam (TAG_FORCEUPDATE, ForceUpdate, true);
								jsonData = jsonData + JsonUtils.SerializeStringParam (TAG_UPDATEMESSAGE, UpdateMessage, true);
								jsonData = jsonData + JsonUtils.SerializeStringParam (TAG_UPDATEDOWNLOADLINK, UpdateDownloadLink, true);
								
								if (jsonData.Length > 0) {
										if (jsonData.LastIndexOf (",").Equals (jsonData.Length - 1)) {
												jsonData = jsonData.Remove (jsonData.Length - 1, 1);
										}
								}
								
								json = "{" + jsonData + "}";
								
								return json;
						}

						/// <summary>
						/// Compares the hard-coded client build string with the config version
						/// using string CompareTo, not numeric parts, and returns true when the
						/// client string sorts at or after the version or the version is null.
						/// Config "1.7.4" gives true and "1.8.0" gives false; an empty version,
						/// which ParseJson yields for a missing key, also gives true.
						/// </summary>
						public bool IsLastestBuild()
						{
								bool isLastBuild = false;
								string clientBuildNumber = "1.7.5";
								if (version == null || clientBuildNumber.CompareTo(version) >= 0) {
										isLastBuild = true;
								}
								return isLastBuild;
						}

						public override string ToString ()
						{
								return "{" + version + "," + forceUpdate + "," + updateMessage + "," + updateDownloadLink + "}";
						}

						public string Version
						{
								get{ return version; }
								set{ version = value; }
						}

						public bool ForceUpdate
						{
								get{ return forceUpdate; }
								set{ forceUpdate = value; }
						}

						public string UpdateMessage
						{
								get{ return updateMessage; }
								set{ updateMessage = value; }
						}

						public string UpdateDownloadLink
						{
								get{ return updateDownloadLink; }
								set{ updateDownloadLink = value; }
						}
				}

				/// <summary>
				/// Feature switches, a top-level string and the nested third-party section.
				/// </summary>
				[Serializable]
				public class AppConfigData
				{
						public const string JSON_NODE_NAME = "app_config";
						const string TAG_ACHIEVEMENTS_ENABLED = "achievements_enabled";
						const string TAG_DAILY_CHALLENGE = "daily_challenge";
						const string TAG_DAILY_REWARD = "daily_reward";
						const string TAG_INTROS = "intros";
						const string TAG_TOP_LEVEL = "top_level";
						const string TAG_THIRD_PARTY = "third_party";
						const string TAG_EVENTS_ENABLED = "events_enabled";
						
						[SerializeField] bool achievementsEnabled = false;
						[SerializeField] bool eventsEnabled = false;
						[SerializeField] bool dailyChallenge = false;
						[SerializeField] bool dailyReward = false;
						[SerializeField] bool intros = false;
						[SerializeField] string topLevel;

						[SerializeField] ThirdPartyConfigData thirdParty = new ThirdPartyConfigData ();

						public AppConfigData ()
						{
						}

						public bool AchievementsEnabled
						{
								get{ return achievementsEnabled; }
								set{ achievementsEnabled = value; }
						}

						public bool EventsEnabled
						{
								get{ return eventsEnabled; }
								set{ eventsEnabled = value; }
						}

						public bool DailyChallengeEnabled
						{
								get{ return dailyChallenge; }
								set{ dailyChallenge = value; }
						}

						public bool DailyRewardEnabled
						{
								get{ return dailyReward; }
								set{ dailyReward = value; }
						}

						public bool IntrosEnabled
						{
								get{ return intros; }
								set{ intros = value; }
						}

						public string TopLevel
						{
								get{ return topLevel; }
								set{ topLevel = value; }
						}

						public ThirdPartyConfigData ThirdParty
						{
								get{ return thirdParty; }
								set{ thirdParty = value; }
						}

						/// <summary>
						/// Replaces ThirdParty with a fresh instance on every successful parse, so
						/// a document without third_party resets those flags to false.
						/// </summary>
						public void ParseJson (string jsonNode)
						{
				
								Dictionary<string, object> responseObject = MiniJSON.Json.Deserialize (jsonNode) as Dictionary<string, object>;
			
								if (responseObject != null) {
										EventsEnabled = JsonUtils.DeserializeBoolParam (TAG_EVENTS_ENABLED, responseObject, false);
										AchievementsEnabled = JsonUtils.DeserializeBoolParam (TAG_ACHIEVEMENTS_ENABLED, responseObject, false);
										DailyChallengeEnabled = JsonUtils.DeserializeBoolParam (TAG_DAILY_CHALLENGE, responseObject, false);
										DailyRewardEnabled = JsonUtils.DeserializeBoolParam (TAG_DAILY_REWARD, responseObject, false);
										IntrosEnabled = JsonUtils.DeserializeBoolParam (TAG_INTROS, responseObject, false);
										TopLevel = JsonUtils.DeserializeStringParam (TAG_TOP_LEVEL, responseObject, string.Empty);

										ThirdParty = new ThirdPartyConfigData ();
										if (responseObject.ContainsKey (TAG_THIRD_PARTY)) {
												object tp = responseObject [TAG_THIRD_PARTY];
												ThirdParty.ParseJson (MiniJSON.Json.Serialize(tp));
										}
								}
						}

						public string ToJson ()
						{
								string json = string.Empty;
								string jsonData = string.Empty;
								jsonData = jsonData + JsonUtils.SerializeBoolParam (TAG_EVENTS_ENABLED, EventsEnabled, true);
								jsonData = jsonData + JsonUtils.SerializeBoolParam (TAG_ACHIEVEMENTS_ENABLED, AchievementsEnabled, true);
								jsonData = jsonData + JsonUtils.SerializeBoolParam (TAG_DAILY_CHALLENGE, DailyChallengeEnabled, true);
								jsonData = jsonData + JsonUtils.SerializeBoolParam (TAG_DAILY_REWARD, DailyRewardEnabled, true);
								jsonData = jsonData + JsonUtils.SerializeBoolParam (TAG_INTROS, IntrosEnabled, true);
								jsonData = jsonData + JsonUtils.SerializeStringParam (TAG_TOP_LEVEL, TopLevel, true);
								// Appended last with no separator, and the literal key must match
								// TAG_THIRD_PARTY for ParseJson to read it back. Because the text
								// then ends in a brace, the comma trim below has nothing to
								// remove.
								jsonData = jsonData + "\"third_party\":" + ThirdParty.ToJson ();
			
								if (jsonData.Length > 0) {
										if (jsonData.LastIndexOf (",").Equals (jsonData.Length - 1)) {
												jsonData = jsonData.Remove (jsonData.Length - 1, 1);
										}
								}
				
								json = "{" + jsonData + "}";
				
								return json;
						}

						public override string ToString ()
						{
								return "{Events: " + eventsEnabled + "Achievements: " + achievementsEnabled + ", DailyChallenge: " + DailyChallengeEnabled + ", DailyReward: " + DailyRewardEnabled + ", Intros: " + IntrosEnabled + ", TopLevel: " + TopLevel + ", ThirdParty: " + ThirdParty.ToString () + "}";
						}
				}

				/// <summary>
				/// Per-alien enable switches, read from a JSON array of objects that each have an
				/// id and an enabled flag.
				/// </summary>
				[Serializable]
				public class AliensConfigData
				{
						public const string JSON_NODE_NAME = "aliens";
						const string TAG_ID = "id";
						const string TAG_ENABLED = "enabled";
						/// <summary>
						/// Fixed list of names; ParseJson, ToJson and AliensNotAllowed work from
						/// AliensState only.
						/// </summary>
						public List<string> AliensList = new List<string>(){"DiamondHead","HeatBlast","FourArms","XLR8","CannonBolt","Wildvine","Stinkfly",
								"Upgrade","OverFlow","Greymatter",
						};
						/// <summary>
						/// Maps each id to its enabled flag; only ids present in the parsed array
						/// appear.
						/// </summary>
						public Dictionary<string, bool> AliensState = new Dictionary<string, bool>();
				
						public AliensConfigData()
						{
						}
			
						/// <summary>
						/// Returns the ids whose config entry has enabled false; ids absent from
						/// the config are not included.
						/// </summary>
						public List<string> AliensNotAllowed()
						{
								List<string> aliensNotAllowed = new List<string>();
								foreach (KeyValuePair<string, bool> item in AliensState)
								{
										if (!item.Value)
										{
												aliensNotAllowed.Add(item.Key);
										}
								}
								return aliensNotAllowed;
						}
			
						/// <summary>
						/// Expects the node to be an array. Non-object entries are skipped, a
						/// missing id becomes the empty-string key, and a repeated id keeps its
						/// last value. If the text is not an array, AliensState is left unchanged.
						/// </summary>
						public void ParseJson(string jsonNode)
						{
				
								List<object> aliensConfig = MiniJSON.Json.Deserialize(jsonNode) as List<object>;
			
								if (aliensConfig != null)
								{
										AliensState = new Dictionary<string, bool>();
										foreach (object item in aliensConfig)
										{
												if (item != null)
												{
														Dictionary<string, object> card = item as Dictionary<string, object>;
														if (card != null)
														{
																string currentAlienId = JsonUtils.DeserializeStringParam(TAG_ID, card, string.Empty);
																bool isEnabled = JsonUtils.DeserializeBoolParam(TAG_ENABLED, card, false);
																AliensState[currentAlienId]	= isEnabled;
														}
												}
												
										}
								}
						}
				
						/// <summary>
						/// Builds {"aliens":[{...},{...}]} and drops the comma after the last
						/// element; a null or empty state produces {}.
						/// </summary>
						public string ToJson()
						{
								string json = string.Empty;
								string jsonData = string.Empty;
								if (AliensState != null && AliensState.Count > 0)
								{
										jsonData = "\"aliens\":[";
										foreach (string id in AliensState.Keys)
										{
												bool state = AliensState[id];
												jsonData += @"{";
												jsonData += JsonUtils.SerializeStringParam(TAG_ID, id, true);
												jsonData += JsonUtils.SerializeBoolParam(TAG_ENABLED, state, false);
												jsonData += @"},";
										}
										if (jsonData.Length > 0)
										{
												if (jsonData.LastIndexOf(",").Equals(jsonData.Length - 1))
												{
														jsonData = jsonData.Remove(jsonData.Length - 1, 1);
												}
										}					
										jsonData += @"]";
								
								}
								json = "{" + jsonData + "}";
								return json;
						}
				
						public override string ToString()
						{
								return ToJson();
						}
				}

				/// <summary>
				/// Same structure as AliensConfigData, keyed by item ids under the items node.
				/// </summary>
				[Serializable]
				public class ItemsConfigData
				{
						public const string JSON_NODE_NAME = "items";
						const string TAG_ID = "id";
						const string TAG_ENABLED = "enabled";
						public List<string> ItemsList = new List<string>(){"Attack1","Attack2","Attack3","Attack4","Defense1","Defense2","Defense3","Defense4","Exp1",
								"Exp2","Exp3","Exp4","Coin1","Coin2","Coin3","Coin4","Charge1","Charge2","Charge3","Charge4"
						};
						public Dictionary<string, bool> ItemsState = new Dictionary<string, bool>();
						
						public ItemsConfigData()
						{
						}
						
						/// <summary>
						/// Lists only ids from the config with enabled false.
						/// </summary>
						public List<string> ItemsNotAllowed()
						{
								List<string> itemsNotAllowed = new List<string>();
								foreach (KeyValuePair<string, bool> item in ItemsState)
								{
										if (!item.Value)
										{
												itemsNotAllowed.Add(item.Key);
										}
								}
								return itemsNotAllowed;
						}
						
						/// <summary>
						/// Follows the same rules as AliensConfigData.ParseJson: array input,
						/// non-objects skipped, the last duplicate wins, and the state is unchanged
						/// when the text is not an array.
						/// </summary>
						public void ParseJson(string jsonNode)
						{
								
								List<object> itemsConfig = MiniJSON.Json.Deserialize(jsonNode) as List<object>;
								
								if (itemsConfig != null)
								{
										ItemsState = new Dictionary<string, bool>();
										foreach (object item in itemsConfig)
										{
												if (item != null)
												{
														Dictionary<string, object> card = item as Dictionary<string, object>;
														if (card != null)
														{
																string currentItemId = JsonUtils.DeserializeStringParam(TAG_ID, card, string.Empty);
																bool isEnabled = JsonUtils.DeserializeBoolParam(TAG_ENABLED, card, false);
																ItemsState[currentItemId]	= isEnabled;
														}
												}
												
										}
								}
						}
						
						/// <summary>
						/// Produces {"items":[...]} with the final element's comma removed, or {}
						/// when there are no entries.
						/// </summary>
						public string ToJson()
						{
								string json = string.Empty;
								string jsonData = string.Empty;



								if (ItemsState != null && ItemsState.Count > 0)
								{
										jsonData = "\"items\":[";
										foreach (string id in ItemsState.Keys)
										{
												bool state = ItemsState[id];
												jsonData += @"{";
												jsonData += JsonUtils.SerializeStringParam(TAG_ID, id, true);
												jsonData += JsonUtils.SerializeBoolParam(TAG_ENABLED, state, false);
												jsonData += @"},";
										}
										if (jsonData.Length > 0)
										{
												if (jsonData.LastIndexOf(",").Equals(jsonData.Length - 1))
												{
														jsonData = jsonData.Remove(jsonData.Length - 1, 1);
												}
										}					
										jsonData += @"]";
										
								}
								json = "{" + jsonData + "}";
								return json;
						}
						
						public override string ToString()
						{
								return ToJson();
						}
				}

				/// <summary>
				/// Three service enable flags, nested under the third_party node of app_config.
				/// </summary>
				[Serializable]
				public class ThirdPartyConfigData
				{
						public const string JSON_NODE_NAME = "third_party";
						const string TAG_UPSIGHT_ENABLED = "upsight";
						const string TAG_ADOBE_MARKETING_ENABLED = "adobe_marketing";
						const string TAG_COMSCORE_ENABLED = "comscore";
						
						[SerializeField] bool upsightEnabled = false;
						[SerializeField] bool adobeMEnabled = false;
						[SerializeField] bool comscoreEnabled = false;
						
						public ThirdPartyConfigData ()
						{
						}
						
						public bool UpsightEnabled
						{
								get{ return upsightEnabled; }
								set{ upsightEnabled = value; }
						}
						
						public bool AdobeMarketingEnabled
						{
								get{ return adobeMEnabled; }
								set{ adobeMEnabled = value; }
						}
						
						public bool ComscoreEnabled
						{
								get{ return comscoreEnabled; }
								set{ comscoreEnabled = value; }
						}
						
						/// <summary>
						/// Missing keys become false, and text that is not a JSON object leaves the
						/// flags unchanged.
						/// </summary>
						public void ParseJson (string jsonNode)
						{
								
								Dictionary<string, object> responseObject = MiniJSON.Json.Deserialize (jsonNode) as Dictionary<string, object>;
								
								if (responseObject != null) {
										UpsightEnabled = JsonUtils.DeserializeBoolParam (TAG_UPSIGHT_ENABLED, responseObject, false);
										AdobeMarketingEnabled = JsonUtils.DeserializeBoolParam (TAG_ADOBE_MARKETING_ENABLED, responseObject, false);
										ComscoreEnabled = JsonUtils.DeserializeBoolParam (TAG_COMSCORE_ENABLED, responseObject, false);
								}
						}
						
						/// <summary>
						/// Same pattern as the other ToJson methods: each flag is appended with a
						/// separator, then a final comma is trimmed before the text is wrapped in
						/// braces.
						/// </summary>
						public string ToJson ()
						{
								string json = string.Empty;
								string jsonData = string.Empty;
								
								jsonData = jsonData + JsonUtils.SerializeBoolParam (TAG_UPSIGHT_ENABLED, UpsightEnabled, true);
								jsonData = jsonData + JsonUtils.SerializeBoolParam (TAG_ADOBE_MARKETING_ENABLED, AdobeMarketingEnabled, true);
								jsonData = jsonData + JsonUtils.SerializeBoolParam (TAG_COMSCORE_ENABLED, ComscoreEnabled, true);
								
								if (jsonData.Length > 0) {
										if (jsonData.LastIndexOf (",").Equals (jsonData.Length - 1)) {
												jsonData = jsonData.Remove (jsonData.Length - 1, 1);
										}
								}
								
								json = "{" + jsonData + "}";
								
								return json;						
						}

						public override string ToString ()
						{
								return "{Upsight: " + UpsightEnabled + ", AdobeMarketing: " + AdobeMarketingEnabled + ", Comscore: " + ComscoreEnabled + "}";
						}
				}

		#endregion
		}
}
