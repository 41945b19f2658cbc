/*
 * Runs one level of a minigame in which the ship fires automatically at a 6 by 12 grid of aliens
 * that sweeps sideways and steps down at each edge. Start builds the grid once. Restart then sets
 * the level from the shared progress list and places the grid again. Once the intro dialog is
 * dismissed, FixedUpdate drives shots, bomb drops and grid movement. The round is won when
 * DestroyAlien removes the last alien and lost when the grid descends too far, and
 * NextRoundSelected resets everything for another try.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShootyController : MonoBehaviour
{
	private static int Minigame = (int)eMinigame.Shooty;
	
	/// <summary>
	/// These index the AudioSources array, so the AudioSource components on this object must be in
	/// this order; SFX_SHOOT is 0 by default.
	/// </summary>
	public static int SFX_SHOOT;
	public static int SFX_EXPLOSION = 1;
	public static int SFX_BOMB = 2;
	public static int SFX_CLEARED = 3;
	public static int SFX_INVADER = 4;

	public Transform Canvas;
	public Transform MainPanel;
	public Transform Player;
	public Sprite[] SpriteFrames1;
	public Sprite[] SpriteFrames2;
	public Transform[] ObjectPrefabs;
	public Transform BulletPrefab;
	public Transform BombPrefab;
	public Transform SmokePrefab;
	public Transform ScorePrefab;
	public Image InstructionsDialog;
	public TextMeshProUGUI LevelText;
	public MiniIntroDialogController MiniIntroDialog;
	public MiniGameOverDialogController MiniGameOverDialog;
	
	private float _InstructionsDialogTimer = 2.0f;
	
	private int _CurrentLevel = 1;
	private int _MaxLevels = 1000;
	
	/// <summary>
	/// Same List object as the GameData progress list chosen in Start, so writes to it change saved
	/// progress; entry Minigame counts levels completed, and the level played is that count plus
	/// one.
	/// </summary>
	private List<int> CurrentPlace;
	
	private ShootyPlayerController _ShootyPlayerController;
	
	private SmokePool _SmokePool = new SmokePool();
	private BulletPool _BulletPool = new BulletPool();
	private BombPool _BombPool = new BombPool();
	
	private bool _Touched;
	
	private float _CanvasOffset;
	
	private bool _MovingRight = true;

	private bool _GameOver;

	private float _ShootTimer;
	private float _BombTimer;
	private float _AlienPhase;
	private int _AliensLeft;
	
	/// <summary>
	/// Grid speed in units per second: 50 at each reset, plus 5 per kill, capped at 500.
	/// </summary>
	private float _Speed = 50;
	
	private bool _Playing;
	
	private int CountX = 6;
	private int CountY = 12;
	private float XSpace = 60;
	private float YSpace = 70;

	class Alien
	{
		public int Type;
		public Image Image;
		public AlienController AlienController; 
	}
	
	private Alien[,] Aliens;
	
	private AudioSource[] AudioSources;

	public void PlaySound(int index)
	{
		if(Archon.Instance.IsAudioOn())
			AudioSources[index].Play();
	}
	
	public void SetSoundPitch(int index, float pitch)
	{
		if(Archon.Instance.IsAudioOn())
			AudioSources[index].pitch = pitch;
	}
	
	// Start is called before the first frame update
	void Start()
	{
		GameData gameData = Archon.Instance.GameData;
		
		AudioSources = GetComponents<AudioSource>();

		// Init must come before the bullet pool's Init, which is handed this controller.
		_ShootyPlayerController = Player.GetComponent<ShootyPlayerController>();
		_ShootyPlayerController.Init(this);
		
		_CanvasOffset = Canvas.GetComponent<CanvasScaler>().referenceResolution.y / 2;
		
		_BulletPool.Init(_ShootyPlayerController, this);
		_BombPool.Init(this);
		
		if (Archon.Instance.CurrentMinigame != eMinigame.Invalid)
			CurrentPlace = gameData.MiniMission;
		else
			CurrentPlace = gameData.MiniCurrent;
		
		// ResetAliens inside Restart only moves existing aliens, so the grid is built first.
		// _CurrentLevel is still 1 here, and Restart then places the grid again for the real
		// level.
		GenerateAliens();
		Restart();

		MiniGameOverDialog.SetCallback(NextRoundSelected);
		
		MiniIntroDialog.SetDismissCallback(() => _Playing = true);
		MiniIntroDialog.SetMessage(MinigamesManager.GetMinigame((eMinigame)Minigame).Description, true);
	}
	
	private void Restart()
	{
		GameData gameData = Archon.Instance.GameData;
		
		_CurrentLevel = CurrentPlace[Minigame] + 1;

		_BombTimer = 0;
		_ShootTimer = 0;
		
		_GameOver = false;
		
		ResetAliens();
		
		Player.transform.localPosition = new Vector3(-30, -360, 0);
		
		_ShootyPlayerController.Reset();
		
		_Touched = false;
		
		LevelText.text = "Level " + _CurrentLevel;
	}
	
	private void GenerateAliens()
	{
		int countX = CountX;
		int countY = CountY;
		
		Aliens = new Alien[countX, countY];
		
		// The grid starts half a row lower per level, clamped at -200: level 1 starts at -35,
		// level 5 at -175, and level 6 and above at -200.
		float y = -_CurrentLevel * YSpace / 2;
		
		if (y < -200)
			y = -200;
		
		int type = 0;
		
		for (int j = 0; j < countY; ++j)
		{
			float x = 0;
			
			for (int i = 0; i < countX; ++i)
			{
				var t = Instantiate(ObjectPrefabs[type], new Vector3(x, y, 1), Quaternion.Euler(0, 0, 0));

				RectTransform alienRect = t as RectTransform;

				alienRect.transform.SetParent(MainPanel.transform);
				alienRect.transform.localPosition = new Vector3(x, y, 1);
				
				x = x + XSpace;

				Aliens[i, j] = new Alien();
				Aliens[i, j].Type = type;
				Aliens[i, j].Image = alienRect.GetComponent<Image>();
				Aliens[i, j].AlienController = alienRect.GetComponent<AlienController>();
				Aliens[i, j].AlienController.Init(i, j, type, this);
			}

			y += YSpace;
			
			type++;
			type = type % 5;
		}
	}

	/// <summary>
	/// Reactivates all 72 aliens in the GenerateAliens layout for the current level, resets count
	/// and speed, and clears pooled bullets, bombs and smoke.
	/// </summary>
	private void ResetAliens()
	{
		int countX = CountX;
		int countY = CountY;
		
		float y = -_CurrentLevel * YSpace / 2;
		
		if (y < -200)
			y = -200;
		
		for (int j = 0; j < countY; ++j)
		{
			float x = 0;
			
			for (int i = 0; i < countX; ++i)
			{
				Aliens[i, j].Image.gameObject.SetActive(true);
				Aliens[i, j].Image.transform.localPosition = new Vector3(x, y, 1);

				x = x + XSpace;
			}

			y += YSpace;
		}

		_AliensLeft = countX * countY;
		_Speed = 50;

		Cleanup();
	}

	/// <summary>
	/// Finds the cell by linear search, so a controller not in the grid changes nothing; each kill
	/// adds 5 to the speed, so 20 kills give 150.
	/// </summary>
	public void DestroyAlien(AlienController alien)
	{
		int countX = CountX;
		int countY = CountY;
		
		for (int j = 0; j < countY; ++j)
		{
			for (int i = 0; i < countX; ++i)
			{
				if (Aliens[i, j].AlienController == alien)
				{
					Aliens[i, j].Image.gameObject.SetActive(false);
					
					_Speed = _Speed + 5;
					if (_Speed > 500)
						_Speed = 500;
					
					_AliensLeft--;
					if (_AliensLeft <= 0)
					{
						GameOver(true);
						PlaySound(SFX_CLEARED);
					}
					
					SpawnSmoke(alien.transform.localPosition);

					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Moves each active alien by one step and flips direction when any of them passes x = ±250.
	/// After a flip it drops every active alien half a row, and any alien then below y = -300 ends
	/// the round as a loss.
	/// </summary>
	private void UpdateAliens()
	{
		bool bounce = false;

		int countX = CountX;
		int countY = CountY;
		
		// With a 0.02 s fixed step, the starting speed of 50 gives 1 unit per tick.
		float Step = _Speed * Time.fixedDeltaTime;

		if (!_MovingRight)
			Step = -Step;
		
		for (int j = 0; j < countY; j++)
		{
			for (int i = 0; i < countX; i++)
			{
				var alien = Aliens[i, j].Image;

				if (alien.gameObject.activeSelf)
				{
					alien.transform.localPosition += new Vector3(Step, 0, 0);

					if (_AlienPhase < 10)
						alien.sprite = SpriteFrames1[Aliens[i, j].Type];
					else
						alien.sprite = SpriteFrames2[Aliens[i, j].Type];
					
					// Step was computed before the loop, so aliens after the one that flips the
					// direction still move the old way this tick; the _MovingRight check lets only
					// one alien flip it.
					if (alien.transform.localPosition.x > 250 && _MovingRight)
					{
						_MovingRight = false;
						bounce = true;
						
						PlaySound(SFX_INVADER);
						SetSoundPitch(SFX_INVADER, 0.75f);
					}
					else
					if (alien.transform.localPosition.x < -250 && !_MovingRight)
					{
						_MovingRight = true;
						bounce = true;
						
						PlaySound(SFX_INVADER);
						SetSoundPitch(SFX_INVADER, 1.0f);
					}
				}
			}
		}

		bool gameover = false;
		
		if (bounce)
		{
			for (int j = 0; j < countY; j++)
			{
				for (int i = 0; i < countX; i++)
				{
					var alien = Aliens[i, j].Image;

					if (alien.gameObject.activeSelf)
					{
						alien.transform.localPosition += new Vector3(0, -(YSpace / 2), 0);
						if (alien.transform.localPosition.y < -300)
							gameover = true;
					}
				}
			}
		}

		if (gameover)
			GameOver(false);
		
		// Phase grows with distance moved: at a step of 1 it gains 0.2 per tick, showing frame 1
		// below 10 and frame 2 from 10 up to the wrap at 20.
		_AlienPhase = _AlienPhase + Mathf.Abs(Step / 5);
		if (_AlienPhase >= 20)
			_AlienPhase -= 20;

		UpdateBackgroundColour();
	}
	
	void FixedUpdate()
	{
		Archon.Instance.GameData.PlayTime += Time.fixedDeltaTime;

		if (!_Playing)
			return;
		
		if (_GameOver)
			return;

		_ShootTimer -= Time.fixedDeltaTime;
		if (_ShootTimer <= 0)
		{
			// Adding the interval rather than setting it keeps a steady 0.3 s cadence; both timers
			// start at 0, so a shot and a bomb come on the first active tick.
			_ShootTimer += 0.3f;
			
			Shoot();
		}
		
		_BombTimer -= Time.fixedDeltaTime;
		if (_BombTimer <= 0)
		{
			// Bomb interval drops by a third of a second per level: level 3 gives 4 s, and from
			// level 14 (0.33 s) it is held at 0.5 s.
			float bombTime = 5 - _CurrentLevel / 3.0f;
			
			if (bombTime < 0.5f)
				bombTime = 0.5f;
			
			_BombTimer += bombTime;
			
			DropBomb();
		}
		
		UpdateAliens();
		
		if (_InstructionsDialogTimer >= 0)
		{
			_InstructionsDialogTimer -= Time.fixedDeltaTime;
			if (_InstructionsDialogTimer < 0)
				InstructionsDialog.gameObject.SetActive(false);
		}
	}

	public void SpawnSmoke(Vector3 pos)
	{
		var s = _SmokePool.GetNextFree(new Vector3(0, 0, 0), SmokePrefab);
		s.GetComponent<SmokeController>().Type = 1;

		s.transform.SetParent(MainPanel.transform);
		s.transform.localPosition = pos;
	}
	
	private void Shoot()
	{
		RectTransform t = _BulletPool.GetNextFree(new Vector3(0, 0, 0), BulletPrefab);
        
		t.transform.SetParent(MainPanel.transform);
		PlaySound(SFX_SHOOT);
		
		_ShootyPlayerController.NextFrame();
	}

	/// <summary>
	/// Picks an active alien uniformly: the first pass counts them, the integer Random.Range
	/// excludes its upper bound, and the second pass counts down to the pick. With 3 active and
	/// index 1, the second active alien drops the bomb; with none active, no bomb spawns.
	/// </summary>
	public void DropBomb()
	{
		int countX = CountX;
		int countY = CountY;
		
		int matches = 0;

		for (int j = 0; j < countY; j++)
		{
			for (int i = 0; i < countX; i++)
			{
				var alien = Aliens[i, j].Image;

				if (alien.gameObject.activeSelf)
				{
					matches++;
				}
			}
		}
		
		int index = UnityEngine.Random.Range(0, matches);
		
		for (int j = 0; j < countY; j++)
		{
			for (int i = 0; i < countX; i++)
			{
				var alien = Aliens[i, j].Image;

				if (alien.gameObject.activeSelf)
				{
					index--;
					if (index < 0)
					{
						RectTransform t = _BombPool.GetNextFree(new Vector3(0, 0, 0), BombPrefab);
        
						t.transform.SetParent(MainPanel.transform);
                		
						t.transform.position = alien.transform.position;
						PlaySound(SFX_BOMB);
						
						return;
					}
				}
			}
		}
	}
	
	private float _ShadeAngle;

	/// <summary>
	/// Green and blue swing by up to ±100 and red by ±50 out of 255 on the sine of the shade angle.
	/// That angle advances per second by the level over 10, clamped to 0.1–2.
	/// </summary>
	public void UpdateBackgroundColour()
	{
		float ShadeOffset = Mathf.Sin(_ShadeAngle) * 100;

		Camera.main.backgroundColor = new Color((80 + ShadeOffset / 2) / 255, (125 + ShadeOffset) / 255, (155 + ShadeOffset) / 255);

		float ColourSpeed = _CurrentLevel / 10.0f;
		
		if (ColourSpeed < 0.1f)
			ColourSpeed = 0.1f;
		
		if (ColourSpeed > 2)
			ColourSpeed = 2;
		
		_ShadeAngle += ColourSpeed * Time.fixedDeltaTime;
		if (_ShadeAngle >= 360)
			_ShadeAngle -= 360;
	}

	public void Cleanup()
	{
		_BombPool.Cleanup();
		_BulletPool.Cleanup();
		_SmokePool.Cleanup();
	}
	
	private void TouchedScreen()
	{
		_Touched = true;
	}

	/// <summary>
	/// Stops the player's input and movement; the guard keeps the result from being recorded twice.
	/// </summary>
	public void GameOver(bool won)
	{
		if (_GameOver)
			return;
		_GameOver = true;
		ShowGameOver(true, won);
		
		_ShootyPlayerController.Kill();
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

				// Progress advances only on a win, so the next Restart plays the following level
				// and a loss replays the same one; _CurrentLevel still shows the level just
				// played.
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

				MiniGameOverDialog.SetRewards((eMinigame)Minigame, -1);
			}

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
		Cleanup();
		Restart();
		
		ShowGameOver(false, false);
	}
}
