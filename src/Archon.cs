/*
 * Owns the single saved GameData and keeps it on disk as JSON. The instance is created on first
 * access, loading the save file or starting a fresh game with one city, and initialising
 * purchasing. Other code reads the shared GameData through Instance, and setters for audio and
 * music write the save straight away.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public class Archon
{
	private static Archon _Instance = null;
	public static Archon Instance
	{
		get
		{
			// Purchasing.Init runs only when the instance is first built.
			if (_Instance == null)
			{
				_Instance = new Archon();
				_Instance.Purchasing.Init();
			}
			return _Instance;
		}
	}

	public static bool WebOnly = false;

	public static CityData ActiveCity
	{
		// Indexes the city list by CurrentCity, so CurrentCity must stay within CityData's range.
		get { return Instance.GameData.CityData[Instance.GameData.CurrentCity]; }
	}

	public GameData GameData;
	public FacebookManager FacebookManager = new FacebookManager();
	public Purchasing Purchasing = new Purchasing();
	public eMinigame CurrentMinigame = eMinigame.Invalid;

	private static string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, "game.sav"); }
	}

	private Archon()
	{
		// A missing file, unreadable JSON or data with no cities all fall back to a new game with
		// one empty city, so CityData always has at least one entry.
		if (!File.Exists(SavePath) || !SetGameDataBytes(File.ReadAllBytes(SavePath), 0))
		{
			GameData = new GameData();
			GameData.CityData.Add(new CityData());
		}
	}

	public byte[] GetGameDataBytes()
	{
		return Encoding.UTF8.GetBytes(JsonUtility.ToJson(GameData));
	}

	public bool SetGameDataBytes(byte[] bytes, int offset)
	{
		try
		{
			// Decodes from offset to the end of the array, so bytes preceding the JSON can be
			// skipped.
			GameData data = JsonUtility.FromJson<GameData>(Encoding.UTF8.GetString(bytes, offset, bytes.Length - offset));
			// On any rejection GameData is left as it was.
			if (data == null || data.CityData.Count == 0)
				return false;
			GameData = data;
			return true;
		}
		catch (Exception e)
		{
			Debug.Log("Could not read game data: " + e.Message);
			return false;
		}
	}

	public void SaveGame(Action callback = null)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		// The write happens synchronously, before the callback runs.
		File.WriteAllBytes(SavePath, GetGameDataBytes());
		if (callback != null)
			callback();
	}

	public bool IsAudioOn()
	{
		return GameData.AudioOn;
	}

	public void SetAudio(bool on)
	{
		GameData.AudioOn = on;
		SaveGame();
	}

	public bool IsMusicOn()
	{
		return GameData.MusicOn;
	}

	public void SetMusic(bool on)
	{
		GameData.MusicOn = on;
		SaveGame();
	}
}
