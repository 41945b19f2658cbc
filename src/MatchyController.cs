/*
 * Runs one pairs-matching round. A shuffled set of eight face pairs is dealt to the card
 * controllers, the player turns two cards at a time, and a fixed-step countdown ends the round as
 * a loss unless all eight pairs are found first. Start picks the mission or current progress list
 * and derives the level from it, Restart deals the cards and sets the time limit, and play stays
 * paused until the intro dialog is dismissed. CardTouched and FixedUpdate share the selected-card,
 * turn and timer fields. The game-over dialog's callback restarts at the level stored in the
 * progress list.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class MatchyController : MonoBehaviour
{
	/// <summary>
	/// Index of this minigame within the per-minigame progress lists.
	/// </summary>
	static int Minigame = (int)eMinigame.Matchy;

    public Transform CardPrefab;
    public RectTransform GamePanel;
    public CardController[] Cards;
    public Sprite[] CardBombSprites;
    public Sprite[] FaceSprites;
    public Sprite CardBackSprite;
    public Sprite CardFrontSprite;
    public TextMeshProUGUI RoundNumberText;
    public Image TimerBar;
    public MiniIntroDialogController MiniIntroDialog;
    public MiniGameOverDialogController MiniGameOverDialog;

    /// <summary>
    /// Progress list for the active mode, indexed by minigame; it holds the number of levels
    /// completed, so the playable level is one higher.
    /// </summary>
    List<int> CurrentPlace;

    private CardController _FirstSelectedCard;
    private CardController _SecondSelectedCard;
    private int _CurrentLevel = 1;
    /// <summary>
    /// 0 before a pick, 1 after the first card, 2 once a pair is being compared.
    /// </summary>
    private int _Turn;
    /// <summary>
    /// Seconds left to show a mismatched pair; while positive, touches are ignored.
    /// </summary>
    private float _TurnTimer;
    private int _Matches;
    private float _GameTime;
    private float _MaxGameTime;
    private bool _Playing;

    AudioSource[] AudioSources;
    public static int SFX_DOOR_OPEN = 0;
    public static int SFX_DOOR_CLOSE = 1;
    public static int SFX_TICK = 2;

    public void PlaySound(int index)
    {
        if (Archon.Instance.IsAudioOn())
            AudioSources[index].Play();
    }

    void Start()
    {
        GameData GameData = Archon.Instance.GameData;
        AudioSources = GetComponents<AudioSource>();

        // A set minigame means mission play, which records progress in MiniMission; otherwise
        // MiniCurrent is used.
        if (Archon.Instance.CurrentMinigame != eMinigame.Invalid)
        {
            CurrentPlace = GameData.MiniMission;
        }
        else
        {
            CurrentPlace = GameData.MiniCurrent;
        }

        _CurrentLevel = CurrentPlace[Minigame] + 1;

        Restart ();
        PlaySound(SFX_TICK);

        MiniGameOverDialog.SetCallback(new Action(NextRoundSelected));

        // Until the intro is dismissed, FixedUpdate and CardTouched do nothing, so the clock does
        // not run.
        MiniIntroDialog.SetDismissCallback(()=> { _Playing = true; });
        MiniIntroDialog.SetMessage(MinigamesManager.GetMinigame(eMinigame.Matchy).Description, true);
    }


    public void Restart()
    {
        _Matches = 0;
        _Turn = 0;

        GenerateCards();

        RoundNumberText.text = "Level " + _CurrentLevel.ToString();

        // Five seconds less per level, with a floor of 30: level 3 gives 105 seconds, and level 20
        // would give 20, which is raised to 30.
        _MaxGameTime = 120 - _CurrentLevel * 5;
        if (_MaxGameTime < 30)
        {
            _MaxGameTime = 30;
        }

        _GameTime = _MaxGameTime;
    }

    public void GenerateCards()
    {
        // Two of each type from 0 to 7, so a full board holds eight pairs.
        int[] card_types = { 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7 };

        int i;
        for (i = 0; i < 16; i++)
        {
            // Each slot is swapped with a random slot anywhere in the array, which reorders the
            // cards but keeps every pair intact.
            int r = UnityEngine.Random.Range(0, 16);

            int tmp = card_types[i];
            card_types[i] = card_types[r];
            card_types[r] = tmp;
        }

        i = 0;
        foreach (CardController card in Cards)
        {
            // Cards take types in array order, and a card's bomb and face sprites come from the
            // same index, so paired cards match on both.
            int type = card_types[i++];
            card.Init(this, CardBombSprites[type], CardBackSprite, CardFrontSprite, FaceSprites[type]);
        }
    }

    void FixedUpdate()
    {
        // Total play time keeps counting even while paused or after the round has ended.
        Archon.Instance.GameData.PlayTime += UnityEngine.Time.fixedDeltaTime;

        if (!_Playing)
            return;
        
        // A finished round, whether timed out or won, has its time set to zero and gets no further
        // updates.
        if (_GameTime <= 0)
        {
            return;
        }

        if (_TurnTimer > 0f)
        {
            _TurnTimer -= UnityEngine.Time.fixedDeltaTime;
            // Once the delay ends, both mismatched cards flip back and a new pick begins.
            if (_TurnTimer <= 0f)
            {
                // hide turned tiles

                _FirstSelectedCard.ShowBack();
                _SecondSelectedCard.ShowBack();

                _Turn = 0;
                _FirstSelectedCard = null;
                _SecondSelectedCard = null;

                PlaySound(SFX_DOOR_CLOSE);
            }
        }

        _GameTime -= UnityEngine.Time.fixedDeltaTime;
        if (_GameTime <= 0 )
        {
            // Clamping to zero after GameOver keeps the early return above active on later steps,
            // so GameOver is not called again.
            GameOver(false);
            _GameTime = 0f;
        }

        // Bar width is the fraction of time left; for example, 60 of 120 seconds gives half width.
        TimerBar.transform.localScale = new UnityEngine.Vector3(_GameTime / _MaxGameTime, 1f, 1f);
    }

    public void CardTouched(CardController card)
    {
        if (!_Playing)
            return;

        if (_TurnTimer > 0f || _GameTime <= 0)
        {
            return;
        }

        // On the first pick the card is stored as both first and second before _Turn becomes 1.
        if (_Turn == 0)
        {
            PlaySound(SFX_DOOR_OPEN);
            _FirstSelectedCard = card;
        }
        // Touching the already-open first card again is ignored.
        if (_Turn == 1 && _FirstSelectedCard == card)
        {
            return;
        }
        PlaySound(SFX_DOOR_OPEN);
        _SecondSelectedCard = card;

        _Turn++;

        if (card.IsBackFacing)
            card.ShowFront();

        if (_Turn > 1)
        {
            // Two cards form a pair when they share the same bomb sprite.
            if (_FirstSelectedCard.BombSprite != _SecondSelectedCard.BombSprite)
            {
                _TurnTimer = 0.5f;
            }
            else
            {
                AudioManager.Instance.PlaySound(AudioManager.SFX_BOMB_DEFUSED);
                _FirstSelectedCard = null;
                _SecondSelectedCard = null;
                _Turn = 0;

                _Matches++;

                // Eight matches means every pair has been found.
                if (_Matches == 8)
                {
                    GameOver(true);
                    _GameTime = 0f;
                }
            }
        }
    }

    void GameOver(bool won)
    {
        ShowGameOver(true, won);
    }

    void ShowGameOver(bool show, bool won)
    {
        if (show)
        {
            GameData GameData = Archon.Instance.GameData;
            if (won)
            {
                AudioManager.Instance.PlaySound(AudioManager.SFX_WON);
                MiniGameOverDialog.SetTitle("Success!");
                // A win advances the stored level and raises the best record if it is passed, then
                // saves.
                CurrentPlace[Minigame]++;
                if (CurrentPlace[Minigame] > GameData.MiniBest[Minigame])
                    GameData.MiniBest[Minigame] = CurrentPlace[Minigame];

                MiniGameOverDialog.SetRewards((eMinigame)Minigame, _CurrentLevel);
                Archon.Instance.SaveGame();

                MiniGameOverDialog.SetScore(CurrentPlace[Minigame], GameData.MiniBest[Minigame]);
            }
            else
            {
                AudioManager.Instance.PlaySound(AudioManager.SFX_LOST);
                MiniGameOverDialog.SetTitle("You failed!");
                // A loss passes -1 to SetRewards and shows the level just failed (stored value
                // plus one) as the score.
                MiniGameOverDialog.SetRewards((eMinigame)Minigame, -1);
                MiniGameOverDialog.SetScore(CurrentPlace[Minigame] + 1, GameData.MiniBest[Minigame]);
            }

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
        // Re-reads the stored progress, so a win moves on to the next level and a loss repeats the
        // same one.
        _CurrentLevel = CurrentPlace[Minigame] + 1;
        Restart();
        ShowGameOver(false, false);
    }
}
