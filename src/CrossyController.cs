/*
 * Runs the Crossy minigame. The player climbs a fixed column of nine lanes (pavement, road and
 * river), moving up one lane per Leap call, while cars and logs scroll sideways and wrap around.
 * Start picks the saved progress list for mission or practice play, and Restart rebuilds the
 * movers for that list's level. Dismissing the intro dialog sets _Playing; from then on
 * FixedUpdate moves the movers and animates each leap. Landed decides a win on the last lane or a
 * loss on an unridden river lane. GameOver shows the dialog once, and on a win it advances the
 * progress entry, updates the best score and saves.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CrossyController : MonoBehaviour
{
	/// <summary>
	/// Index of this minigame in the per-minigame progress lists and in the minigame table.
	/// </summary>
	private static int Minigame = (int)eMinigame.Crossy;

	/// <summary>
	/// These index the AudioSource components on this object in component order; SFX_WALK is 0 by
	/// default.
	/// </summary>
	public static int SFX_WALK;
	public static int SFX_SPLASH = 1;
	public static int SFX_HIT = 2;

	public Transform MainPanel;
	public Transform Player;
	public Transform CarPrefab;
	public Transform LogPrefab;
	public TextMeshProUGUI LevelText;
	public MiniIntroDialogController MiniIntroDialog;
	public MiniGameOverDialogController MiniGameOverDialog;

	private int _CurrentLevel = 1;

	/// <summary>
	/// Holds the same list object as gameData.MiniMission or MiniCurrent, so incrementing an entry
	/// here changes the saved data directly.
	/// </summary>
	private List<int> CurrentPlace;

	private PlayerController _PlayerController;

	private bool _Playing;
	private bool _GameOver;

	// 0 pavement, 1 road, 2 river
	private int[] _Lanes = { 0, 1, 1, 1, 0, 2, 2, 2, 0 };
	/// <summary>
	/// Lane n sits at y = _StartY + n * _LaneHeight, so lanes 0 to 8 run from -480 up to 320.
	/// </summary>
	private float _LaneHeight = 100;
	private float _StartY = -480;
	private float _LeapTime = 0.2f;

	private int _Lane;
	private float _LeapTimer;

	/// <summary>
	/// A car or log with its horizontal speed in units per second; a negative speed moves it left.
	/// </summary>
	class Mover
	{
		public Transform Transform;
		public float Speed;
	}

	private List<Mover> _Movers = new List<Mover>();

	private AudioSource[] AudioSources;

	public void PlaySound(int index)
	{
		// Sounds are skipped while audio is off; index must be below the number of AudioSource
		// components.
		if(Archon.Instance.IsAudioOn())
			AudioSources[index].Play();
	}

	void Start()
	{
		GameData gameData = Archon.Instance.GameData;

		AudioSources = GetComponents<AudioSource>();

		_PlayerController = Player.GetComponent<PlayerController>();
		_PlayerController.Init(this);

		// StartMinigameMission sets CurrentMinigame, so mission play uses MiniMission; practice
		// sets it to Invalid and uses MiniCurrent.
		if (Archon.Instance.CurrentMinigame != eMinigame.Invalid)
			CurrentPlace = gameData.MiniMission;
		else
			CurrentPlace = gameData.MiniCurrent;

		Restart();

		MiniGameOverDialog.SetCallback(NextRoundSelected);

		// Until the intro dialog is dismissed, FixedUpdate returns early and Leap ignores calls.
		MiniIntroDialog.SetDismissCallback(() => _Playing = true);
		MiniIntroDialog.SetMessage(MinigamesManager.GetMinigame((eMinigame)Minigame).Description, true);
	}

	private void Restart()
	{
		// Level is the stored progress plus one: a stored 2 gives level 3.
		_CurrentLevel = CurrentPlace[Minigame] + 1;

		_GameOver = false;
		_Lane = 0;
		_LeapTimer = 0;

		Player.localPosition = new Vector3(0, _StartY, 0);
		_PlayerController.Reset();

		// Movers from the previous round are destroyed first, so the list never holds stale cars
		// or logs.
		foreach (Mover mover in _Movers)
			Destroy(mover.Transform.gameObject);
		_Movers.Clear();

		// Speed grows by 15 per level: level 3 gives 60 + 45 = 105 units per second before the
		// lane factor.
		float speed = 60 + _CurrentLevel * 15;

		for (int lane = 0; lane < _Lanes.Length; lane++)
		{
			if (_Lanes[lane] == 0)
				continue;

			// Two movers per lane, spaced 400 apart, with each lane shifted by 70 so the lanes
			// don't line up.
			for (int k = 0; k < 2; k++)
			{
				Mover mover = new Mover();
				mover.Transform = Instantiate(_Lanes[lane] == 1 ? CarPrefab : LogPrefab, MainPanel);
				// Example for lane 1: k = 0 gives 70 % 800 - 400 = -330, and k = 1 gives 470 % 800
				// - 400 = 70.
				mover.Transform.localPosition = new Vector3((k * 400 + lane * 70) % 800 - 400, _StartY + lane * _LaneHeight, 0);
				// The factor is 1, 1.25 or 1.5 by lane % 3, and odd lanes move left. At level 3,
				// lane 1 gets -131.25 and lane 2 gets 157.5.
				mover.Speed = speed * (1 + lane % 3 * 0.25f) * (lane % 2 == 0 ? 1 : -1);
				_Movers.Add(mover);
			}
		}

		LevelText.text = "Level " + _CurrentLevel;
	}

	void FixedUpdate()
	{
		// Play time counts every fixed step, including before the intro is dismissed and after
		// game over.
		Archon.Instance.GameData.PlayTime += Time.fixedDeltaTime;

		if (!_Playing)
			return;

		if (_GameOver)
			return;

		foreach (Mover mover in _Movers)
		{
			Vector3 pos = mover.Transform.localPosition + new Vector3(mover.Speed * Time.fixedDeltaTime, 0, 0);

			// Movers wrap across the 800-wide span from -400 to 400, so one passing 400 reappears
			// near -400.
			if (pos.x > 400)
				pos.x -= 800;
			else
			if (pos.x < -400)
				pos.x += 800;

			mover.Transform.localPosition = pos;
		}

		if (_LeapTimer > 0)
		{
			_LeapTimer -= Time.fixedDeltaTime;
			_PlayerController.Walk();

			// The timer is clamped so the last step puts the player exactly on the lane.
			if (_LeapTimer < 0)
				_LeapTimer = 0;

			// _Lane already holds the target lane. Leaping to lane 3 with 0.1 of 0.2 seconds left
			// gives y = -480 + (3 - 0.5) * 100 = -230, halfway between lanes.
			float y = _StartY + (_Lane - _LeapTimer / _LeapTime) * _LaneHeight;
			Player.localPosition = new Vector3(Player.localPosition.x, y, Player.localPosition.z);

			// Landed runs only once the leap ends, so the river test uses the lane just reached.
			if (_LeapTimer <= 0)
				Landed();
		}
	}

	private void Landed()
	{
		// Reaching the top lane (index 8) wins.
		if (_Lane == _Lanes.Length - 1)
		{
			GameOver(true);
		}
		else
		if (_Lanes[_Lane] == 2 && _PlayerController.AttachedTo == null)
		{
			PlaySound(SFX_SPLASH);
			GameOver(false);
		}
	}

	public bool IsLeaping()
	{
		return _LeapTimer > 0;
	}

	public void Leap()
	{
		if (!_Playing || _GameOver || IsLeaping())
			return;

		// The player detaches from any log on take-off; _Lane advances at once and FixedUpdate
		// animates the climb toward it.
		_PlayerController.AttachedTo = null;
		_Lane++;
		_LeapTimer = _LeapTime;
	}

	public void GameOver(bool won)
	{
		// Calls after the first do nothing until Restart clears _GameOver.
		if (_GameOver)
			return;

		_GameOver = true;
		ShowGameOver(true, won);

		if (!won)
			_PlayerController.Kill();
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

				// A win at level 3 stores 3 here, so the next Restart builds level 4.
				CurrentPlace[Minigame]++;

				if (CurrentPlace[Minigame] > gameData.MiniBest[Minigame])
				{
					gameData.MiniBest[Minigame] = CurrentPlace[Minigame];
				}

				MiniGameOverDialog.SetRewards((eMinigame)Minigame, _CurrentLevel);

				// Progress is saved only on a win; a loss leaves the saved data untouched.
				Archon.Instance.SaveGame();
			}
			else
			{
				AudioManager.Instance.PlaySound(AudioManager.SFX_LOST);

				MiniGameOverDialog.SetTitle("You failed!");

				MiniGameOverDialog.SetRewards((eMinigame)Minigame, -1);
			}

			// The score shown is the level just played, win or lose.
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
		// Both menu handlers load the same Game scene.
		SceneManager.LoadScene("Game");
	}

	public void ExitGameSelected()
	{
		AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
		SceneManager.LoadScene("Game");
	}

	/// <summary>
	/// Restart reads the progress list again, so a win moves the next round up one level and a loss
	/// replays the same level. _Playing stays true, so no intro is shown.
	/// </summary>
	public void NextRoundSelected()
	{
		Restart();

		ShowGameOver(false, false);
	}
}
