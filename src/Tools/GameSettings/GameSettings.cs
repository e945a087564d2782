/*
 * Owns the single in-memory settings state. The first access loads it from a file in Unity's
 * persistent data folder and falls back to defaults if the file is missing or fails to
 * deserialize. Save writes the whole state back. The restart flag lives only in memory and is set
 * and cleared by callers.
 */
using System;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;


namespace Tools.GameSettings
{
	public static class GameSettings
	{
		public const string SettingsFileName = "settings.data";

		private static GameSettingsState _Settings;

		public static string SettingsFilePath { get { return Application.persistentDataPath + "/" + SettingsFileName; } }
		public static bool RestartRequired { get; private set; }
		
		public static GameSettingsState Settings
		{
			get { return _Settings ?? (_Settings = LoadSettings()); }
		}

		public static void Save()
		{
			// Reading through Settings means a save made before any load still has a state to
			// write.
			var state = Settings;
			var data = DraviBex.UniversalSerializer.Serializer.Serialize(state);
			File.WriteAllBytes(SettingsFilePath, data);
		}

		private static GameSettingsState LoadSettings()
		{
			if (File.Exists(SettingsFilePath))
			{
				var serializedData = File.ReadAllBytes(SettingsFilePath);
				try
				{
					return DraviBex.UniversalSerializer.Serializer.Deserialize<GameSettingsState>(serializedData);
				}
				catch (Exception ex)
				{
					// A bad file is logged and replaced by defaults in memory only; the file is
					// overwritten on the next Save.
					Debug.LogError(ex);
					return GetDefaultGameSettings();
				}
			}
			else
				return GetDefaultGameSettings();
		}

		private static GameSettingsState GetDefaultGameSettings()
		{
			// Defaults take Unity's current quality level, replacing the field initializer of 2.
			return new GameSettingsState
			{
				GraphicsLevel = new ImmediateSetting<int>(GetDefaultGraphicsLevel())
			};
		}

		private static int GetDefaultGraphicsLevel()
		{
			return QualitySettings.GetQualityLevel();
		}

		private static int GetDefaultGraphicsLevelAndroid()
		{
			// The three characters after the first '-' are parsed as the API level. A failed parse
			// sets APILevel to 0 and adds no penalty.
			var strAPILevel = SystemInfo.operatingSystem.Substring(SystemInfo.operatingSystem.IndexOf('-') + 1, 3);
			int APILevel = -1;
			bool isAPILevelParsed = int.TryParse(strAPILevel, out APILevel);
			int APILevelMod = isAPILevelParsed && APILevel <= 23 ? -1 : 0;
			
			int h = GraphicsController.OriginalScreenHeight;
			int w = GraphicsController.OriginalScreenWidth;
			int LocalResolutionLevel = Mathf.Max(w, h) < 1920 ? -1 : 0;
			Debug.Log("OS Info:" + SystemInfo.operatingSystem);
			Debug.Log("API Level:" + APILevel);
			Debug.Log("Screen Width:" + w);
			Debug.Log("Shader Level:" + SystemInfo.graphicsShaderLevel);

			// Example: shader level 35, API 23 and a 1280-pixel longest side give 2 - 1 - 1 = 0.
			// Shader level 30 with neither penalty gives 1.
			if (SystemInfo.graphicsShaderLevel >= 35)
				return Mathf.Clamp(2 + APILevelMod + LocalResolutionLevel, 0, 2);
			else if (SystemInfo.graphicsShaderLevel >= 30)
				return Mathf.Clamp(1 + APILevelMod + LocalResolutionLevel, 0, 2);
			else
				return 0;
		}

		public static void MarkRestartRequired()
		{
			RestartRequired = true;
		}

		public static void MarkRestartComplete()
		{
			RestartRequired = false;
		}
	}
}
