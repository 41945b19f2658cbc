/*
 * Plays the shared sound effects from one persistent object. The first use of Instance creates it,
 * keeps it across scene loads, and Awake gives it one AudioSource per SFX id. PlaySound plays the
 * source for an id only when audio is turned on in the saved settings.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static int SFX_BUTTON_TAP = 0;
	public static int SFX_DLG_SHOW = 1;
	public static int SFX_DLG_HIDE = 2;
	public static int SFX_COINS = 3;
	public static int SFX_POWERUP_GOOD = 4;
	public static int SFX_WON = 5;
	public static int SFX_LOST = 6;
	public static int SFX_BOMB_DEFUSED = 7;
	public static int SFX_REELS_START = 8;
	public static int SFX_REELS_SPIN = 9;
	public static int SFX_REEL_STOP = 10;
	public static int SFX_REELS_WIN = 11;
	/// <summary>
	/// Must be one more than the highest SFX id above; ids index Sources directly.
	/// </summary>
	private static int SFX_COUNT = 12;

	private static AudioManager _Instance = null;
	public static AudioManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				GameObject obj = new GameObject("AudioManager");
				// Kept across scene loads so later scenes reuse the same sources instead of
				// building new ones.
				DontDestroyOnLoad(obj);
				// AddComponent runs Awake at once on an active object, so Sources exists before
				// Instance returns.
				_Instance = obj.AddComponent<AudioManager>();
			}
			return _Instance;
		}
	}

	private AudioSource[] Sources;

	void Awake()
	{
		Sources = new AudioSource[SFX_COUNT];
		for (int i = 0; i < SFX_COUNT; i++)
		{
			Sources[i] = gameObject.AddComponent<AudioSource>();
			Sources[i].clip = new AudioClip { name = "sfx" + i };
		}
	}

	public AudioSource PlaySound(int id, int channel = -1, int priority = 0, bool loop = false)
	{
		return PlaySound(id, loop);
	}

	public AudioSource PlaySound(int id, bool loop)
	{
		// Returns null while audio is off, so callers must allow for no source.
		if (!Archon.Instance.IsAudioOn())
			return null;

		AudioSource source = Sources[id];
		source.loop = loop;
		source.Play();
		return source;
	}
}
