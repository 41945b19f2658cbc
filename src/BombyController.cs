/*
 * Runs the Bomby minigame: bombs fall from the top of the panel and the player clicks to fire
 * missiles at them. The level comes from the saved progress list, and Restart derives the bomb
 * count, drop interval and fall speed from it. FixedUpdate drops and moves bombs; a bomb reaching
 * the bottom loses the round, and destroying every bomb after all have dropped wins it. Winning
 * advances the saved level, and the game-over dialog's callback restarts at that level.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BombyController : MonoBehaviour
{
	private static int Minigame = (int)eMinigame.Bomby;

	/// <summary>
	/// Sound indices match the order of the AudioSources on this object; the scene builder gives
	/// Bomby two, so launch is 0 and explosion is 1.
	/// </summary>
	public static int SFX_LAUNCH;
	public static int SFX_EXPLOSION = 1;

	public Transform MainPanel;
	public Transform Launcher;
	public Transform BombPrefab;
	public Transform MissilePrefab;
	public TextMeshProUGUI LevelText;
	public MiniIntroDialogController MiniIntroDialog;
	public MiniGameOverDialogController MiniGameOverDialog;

	private int _CurrentLevel = 1;

	/// <summary>
	/// Holds the mission or the free-play progress list from GameData, both indexed by minigame;
	/// the list itself is shared, so changes here are saved with the game.
	/// </summary>
	private List<int> CurrentPlace;

	private MissilePool _MissilePool = new MissilePool();
	private List<BombController> _Bombs = new List<BombController>();

	private int _BombsToDrop;
	private float _BombTimer;
	private float _Speed;
	private Vector3 _Target;

	private bool _Playing;
	private bool _GameOver;

	public Vector3 Target
	{
		get
		{
			return _Target;
		}
	}

	private AudioSource[] AudioSources;

	public void PlaySound(int index)
	{
		if(Archon.Instance.IsAudioOn())
			AudioSources[index].Play();
	}

	void Start()
	{
		GameData gameData = Archon.Instance.GameData;

		AudioSources = GetComponents<AudioSource>();

		_MissilePool.Init(this);

		if (Archon.Instance.CurrentMinigame != eMinigame.Invalid)
			CurrentPlace = gameData.MiniMission;
		else
			CurrentPlace = gameData.MiniCurrent;

		// Restart needs CurrentPlace, so the choice of list must come first.
		Restart();

		MiniGameOverDialog.SetCallback(NextRoundSelected);

		// Play starts only once the intro dialog is dismissed.
		MiniIntroDialog.SetDismissCallback(() => _Playing = true);
		MiniIntroDialog.SetMessage(MinigamesManager.GetMinigame((eMinigame)Minigame).Description, true);
	}

	private void Restart()
	{
		// Saved progress counts levels cleared, so 0 cleared plays level 1.
		_CurrentLevel = CurrentPlace[Minigame] + 1;

		_GameOver = false;

		// Level 1 drops 6 bombs, level 5 drops 14.
		_BombsToDrop = 4 + _CurrentLevel * 2;
		// A zero timer makes the first bomb drop on the first fixed step of play.
		_BombTimer = 0;

		// Level 1 falls at 70 units per second; the 400 cap is reached from level 34.
		_Speed = 60 + _CurrentLevel * 10;
		if (_Speed > 400)
			_Speed = 400;

		Cleanup();

		LevelText.text = "Level " + _CurrentLevel;
	}

	void Update()
	{
		if (!_Playing || _GameOver)
			return;

		if (Input.GetMouseButtonDown(0))
			Fire();
	}

	void FixedUpdate()
	{
		// Play time accumulates even before play starts and after the round ends.
		Archon.Instance.GameData.PlayTime += Time.fixedDeltaTime;

		if (!_Playing)
			return;

		if (_GameOver)
			return;

		if (_BombsToDrop > 0)
		{
			_BombTimer -= Time.fixedDeltaTime;
			if (_BombTimer <= 0)
			{
				// Level 1 waits 2.8 seconds between bombs; from level 13 the interval is held at
				// 0.5.
				float bombTime = 3 - _CurrentLevel / 5.0f;

				if (bombTime < 0.5f)
					bombTime = 0.5f;

				// Adding rather than assigning carries any overshoot into the next interval.
				_BombTimer += bombTime;

				DropBomb();
			}
		}

		foreach (BombController bomb in _Bombs)
		{
			bomb.transform.localPosition -= new Vector3(0, _Speed * Time.fixedDeltaTime, 0);

			// With BombSize 64 a bomb is lost once its centre passes y = -468.
			if (bomb.transform.localPosition.y < -500 + BombController.BombSize / 2)
			{
				bomb.gameObject.SetActive(false);
				PlaySound(SFX_EXPLOSION);
				GameOver(false);
				// Returning here leaves the remaining bombs unmoved for this step; the round is
				// already over.
				return;
			}
		}
	}

	private void DropBomb()
	{
		_BombsToDrop--;

		Transform t = Instantiate(BombPrefab, MainPanel);
		// Bombs appear above the panel at a random x between -300 and 300.
		t.localPosition = new Vector3(Random.Range(-300f, 300f), 700, 0);

		_Bombs.Add(t.GetComponent<BombController>());
	}

	private void Fire()
	{
		// Target is set before the pool call so a missile that reads Target while being fetched
		// aims at this click.
		_Target = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		RectTransform t = _MissilePool.GetNextFree(Launcher.position, MissilePrefab);

		t.transform.SetParent(MainPanel);
		PlaySound(SFX_LAUNCH);
	}

	public void DestroyBomb(BombController bomb)
	{
		// A bomb not in the list, such as one already destroyed, is ignored, so a double hit
		// cannot count twice.
		if (!_Bombs.Remove(bomb))
			return;

		Destroy(bomb.gameObject);
		PlaySound(SFX_EXPLOSION);

		// The round is won only when every bomb has been dropped and none are left.
		if (_Bombs.Count == 0 && _BombsToDrop == 0)
			GameOver(true);
	}

	public void Cleanup()
	{
		foreach (BombController bomb in _Bombs)
			Destroy(bomb.gameObject);

		_Bombs.Clear();
		_MissilePool.Cleanup();
	}

	public void GameOver(bool won)
	{
		// Only the first call per round has an effect, so a later hit or landing cannot change the
		// result.
		if (_GameOver)
			return;

		_GameOver = true;
		ShowGameOver(true, won);
	}

	private void ShowGameOver(bool show, bool won)
	{
		if (show)
		{
			GameData gameData = Archon.Instance.GameData;

			if (won)
			{
				AudioManager.Instance.PlaySound(AudioManager.SFX_WON);

				MiniGameOverDialog.SetTitle("Success!");

				// Advances the shared progress list, which is what makes the next Restart play the
				// following level.
				CurrentPlace[Minigame]++;

				if (CurrentPlace[Minigame] > gameData.MiniBest[Minigame])
				{
					gameData.MiniBest[Minigame] = CurrentPlace[Minigame];
				}

				MiniGameOverDialog.SetRewards((eMinigame)Minigame, _CurrentLevel);

				Archon.Instance.SaveGame();
			}
			else
			{
				AudioManager.Instance.PlaySound(AudioManager.SFX_LOST);

				MiniGameOverDialog.SetTitle("You failed!");

				// A reward level of -1 is passed on a loss.
				MiniGameOverDialog.SetRewards((eMinigame)Minigame, -1);
			}

			// Score shows the level just played, since _CurrentLevel is updated only by Restart.
			MiniGameOverDialog.SetScore(_CurrentLevel, gameData.MiniBest[Minigame]);
			MiniGameOverDialog.gameObject.SetActive(true);
			MiniGameOverDialog.Show(true);
		}
		else
		{
			MiniGameOverDialog.Show(false);
		}
	}

	public void MainMenuSelected()
	{
		AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
		SceneManager.LoadScene("Game");
	}

	public void ExitGameSelected()
	{
		AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
		SceneManager.LoadScene("Game");
	}

	public void NextRoundSelected()
	{
		Restart();

		ShowGameOver(false, false);
	}
}
