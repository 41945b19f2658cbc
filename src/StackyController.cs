/*
 * Runs one level of a stacking minigame in which each tap drops the current piece. The round is
 * won once every entry of a shuffled colour sequence has been handed out. Restart derives speed
 * and the colour sequence from the level, clears earlier pieces and spawns the first piece.
 * SpawnDropper gives each new piece its colour, and ShowGameOver records progress before
 * NextRoundSelected starts another round.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StackyController : MonoBehaviour
{
	private static int Minigame = (int)eMinigame.Stacky;
	
	public static int SFX_LANDED;
	public static int SFX_DROP = 1;
	public static int SFX_SPAWN = 2;
	public static int SFX_BOUNCE = 3;
	
	public Transform Canvas;
	public Transform MainPanel;
	public TextMeshProUGUI CurrentLevelText;
	public Sprite[] SpriteFrames1;
	public Sprite[] SpriteFrames2;
	public Transform DropperPrefab;
	public Image InstructionsDialog;
	public MiniIntroDialogController MiniIntroDialog;
	public MiniGameOverDialogController MiniGameOverDialog;

	private float _InstructionsDialogTimer = 2.0f;
	
	int _CurrentLevel = 1;
	int _MaxLevels = 1000;
	int _MaxColours = 18;
	
	List<int> CurrentPlace;
	
	bool _Failed;

	private int _StackCount;
	private float _CanvasOffset;
	private float _Speed;
	private bool _GameOver;
	
	private DropperController _LastDropperController;
	
	/// <summary>
	/// Colour type for each piece in spawn order; its length is the number of pieces needed to win.
	/// </summary>
	private int[] _Colours;
	
public float Speed
{
	get
	{
		return _Speed;
	}
}

	private bool _Playing;

	private AudioSource[] AudioSources;

	public void PlaySound(int index)
	{
		if(Archon.Instance.IsAudioOn())
			AudioSources[index].Play();
	}
	
	// Start is called before the first frame update
	void Start()
	{
		GameData gameData = Archon.Instance.GameData;
		
		AudioSources = GetComponents<AudioSource>();
		
		_CanvasOffset = Canvas.GetComponent<CanvasScaler>().referenceResolution.y / 2;
		
		if (Archon.Instance.CurrentMinigame != eMinigame.Invalid)
			CurrentPlace = gameData.MiniMission;
		else
			CurrentPlace = gameData.MiniCurrent;
		
		Restart();

		MiniGameOverDialog.SetCallback(NextRoundSelected);
		
		MiniIntroDialog.SetDismissCallback(() => _Playing = true);
		MiniIntroDialog.SetMessage(MinigamesManager.GetMinigame((eMinigame)Minigame).Description, true);
	}

	void Restart()
	{
		_CurrentLevel = CurrentPlace[Minigame] + 1;

		_GameOver = false;
		
		_Failed = false;
		_StackCount = 0;

		// Level 1 gives 140, level 10 gives 320, and level 44 onward is capped at 1000; each drop
		// adds another 20, up to 2000.
		_Speed = _CurrentLevel * 20 + 120;
		if (_Speed > 1000)
			_Speed = 1000;
		
		CurrentLevelText.text = "Level " + _CurrentLevel.ToString();

		if (_CurrentLevel <= 5)
			_MaxColours = 6;
		else
		if (_CurrentLevel <= 10)
			_MaxColours = 12;
		else
			_MaxColours = 18;
		
		_Colours = new int[_MaxColours];
		
		for (int i = 0; i < _MaxColours; i++)
		{
			// Integer division groups the sequence: up to level 5 all six entries are type 0,
			// levels 6–10 give six each of types 0 and 1, and later levels six each of types 0, 1
			// and 2.
			if (_CurrentLevel <= 5)
				_Colours[i] = i / _MaxColours;
			else
			if (_CurrentLevel <= 10)
				_Colours[i] = i / (_MaxColours / 2);
			else
				_Colours[i] = i / (_MaxColours / 3);
		}
		
		// Shuffle!
		for (int t = 0; t < _MaxColours; t++ )
		{
			int tmp = _Colours[t];
			int r = UnityEngine.Random.Range(0, _MaxColours);
			_Colours[t] = _Colours[r];
			_Colours[r] = tmp;
		}

		// Removes every piece from earlier rounds but keeps objects tagged Road; Unity defers
		// Destroy to the end of the frame, so indexing up to the original child count stays valid.
		int childCount = MainPanel.transform.childCount;
		
		for (int i = 0; i < childCount; ++i)
		{
			Transform child = MainPanel.GetChild(i);

			if (child.tag != "Road")
				Destroy(child.gameObject);
		}
		
		SpawnDropper();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!_Playing)
			return;
		
		if (Input.GetMouseButtonDown(0))
		{
			TouchedScreen();
		}
	}
	
	void FixedUpdate()
	{
		Archon.Instance.GameData.PlayTime += Time.fixedDeltaTime;
		
		if (!_Playing)
			return;
		
		if (_GameOver)
			return;

		if (_InstructionsDialogTimer >= 0)
		{
			_InstructionsDialogTimer -= Time.fixedDeltaTime;
			if (_InstructionsDialogTimer < 0)
				InstructionsDialog.gameObject.SetActive(false);
		}

		UpdateBackgroundColour();
	}
	
	public void SpawnDropper()
	{
		// Cleared first so a tap while no piece exists does nothing.
		_LastDropperController = null;
		
		if (_GameOver)
			return;

		PlaySound(SFX_SPAWN);
		
		// _StackCount counts spawns, so with 6 colours the seventh call wins the round instead of
		// spawning; otherwise the new piece takes colour _StackCount - 1.
		_StackCount++;
		if (_StackCount > _MaxColours)
		{
			GameOver(true);
			return;
		}
		
		var t = Instantiate(DropperPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        
		RectTransform dropper = t as RectTransform;

		_LastDropperController = dropper.GetComponent<DropperController>();
		_LastDropperController.Init(this);
		_LastDropperController.Type = _Colours[_StackCount - 1];

		dropper.transform.SetParent(MainPanel.transform);
	}

	/// <summary>
	/// Only the latest piece can be dropped, and each drop raises Speed by 20, capped at 2000.
	/// </summary>
	public void Drop()
	{
		if (_GameOver)
			return;
		
		if (_LastDropperController)
		{
			PlaySound(SFX_DROP);
			_LastDropperController.Drop();
			
			_Speed = _Speed + 20;
			if (_Speed > 2000)
				_Speed = 2000;
		}
	}
	
	private float _ShadeAngle;

	/// <summary>
	/// Same shading as in ShootyController but with the red and green bases swapped.
	/// </summary>
	public void UpdateBackgroundColour()
	{
		float ShadeOffset = Mathf.Sin(_ShadeAngle) * 100;

		Camera.main.backgroundColor = new Color((125 + ShadeOffset / 2) / 255, (80 + ShadeOffset) / 255, (155 + ShadeOffset) / 255);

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
	}
	
	private void TouchedScreen()
	{
		Drop();
	}

	public void GameOver(bool won)
	{
		if (_GameOver)
			return;
		
		_Failed = !won;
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

				// Progress advances only on a win, so the next Restart plays the next level; a
				// loss leaves it, so the same level is replayed.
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

	/// <summary>
	/// Resets the round, then hides the game-over dialog.
	/// </summary>
	public void NextRoundSelected()
	{
		Cleanup();
		Restart();
		
		ShowGameOver(false, false);
	}
}
