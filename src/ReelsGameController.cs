/*
 * A five-reel slot dialog that costs one Coins per spin. StartGame builds a shuffled ordering of
 * the face sprites for each reel in Prizes and lays out each reel's three visible images. Spin
 * decides the outcome up front, as one prize index shared by all reels or -1 for a loss, then
 * StartReels sets the reels moving one after another. FixedUpdate scrolls them and counts down
 * each reel's SpinTimer, stops each reel on the chosen prize with StopReel, and calls EndGame once
 * all five have stopped.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReelsGameController : DlgController
{
    public Image[] ReelImages;
    public Button SpinButton;
    public Button BackButton;
    public Transform FloaterText;
    public TextMeshProUGUI BalanceText;
    public TextMeshProUGUI WinningsText;

    private static GameResources _GameResources = null;
    private static GameController _GameController = null;
    private bool Playing = false;
    private int Prize = 0;
    private int FirstReelPrize = 0;
    private AudioSource ReelSpin;

    private int[] ReelNumbers = new int[5];
    private float[] Speed = new float[5];
    /// <summary>
    /// Per reel, the row position of the sprite most recently wrapped to the top while spinning; it
    /// carries over between spins.
    /// </summary>
    private int[] ReelIndices = new int[5];
    private float[] SpinTimer = new float[5];
    private double Winnings = 0.0;

    /// <summary>
    /// Spacing between a reel's three images; at rest they sit at +75, 0 and -75.
    /// </summary>
    private float ReelHeight = 75.0f;
    /// <summary>
    /// Flattened table of 5 rows of 13: row r starts at r * NumPicItems, and each entry is the face
    /// sprite index at that position of reel r.
    /// </summary>
    private int[] Prizes = new int[5 * 13];
    private bool[] Spinning = new bool[5];

    /// <summary>
    /// Relative weights for the prize index of a winning spin; they sum to 120, so index 0 has a 20
    /// in 120 chance and index 12 a 2 in 120 chance.
    /// </summary>
    private int[] WinChances = new int[] { 20, 20, 15, 12, 10, 8, 8, 7, 6, 5, 4, 3, 2 };


    private static GameResources GameResources
    {
        get
        {
            if (_GameResources == null)
            {
                _GameResources = Camera.main.GetComponent<GameResources>();
            }

            return _GameResources;
        }
    }


    private static GameController GameController
    {
        get
        {
            if (_GameController == null)
            {
                _GameController = Camera.main.GetComponent<GameController>();
            }

            return _GameController;
        }
    }


    void Start()
    {
        GameData gameData = Archon.Instance.GameData;

        BalanceText.text = gameData.Coins.ToString();
    }


    public void StartGame()
    {
        int NumPicItems = GameResources.MaleFaceTextures.Length;

        // Each row starts in the identity order 0 to NumPicItems - 1.
        for (int col = 0; col < 5; col++)
        {
            for (int item = 0; item < NumPicItems; item++)
            {
                Prizes[NumPicItems * col + item] = item;
            }
        }

        // Each row gets NumPicItems random swaps. A colliding pair is redrawn once, and a second
        // collision just swaps an entry with itself, so every row stays a permutation of the same
        // sprites.
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < NumPicItems; j++)
            {
                int First = Random.Range(0, NumPicItems);
                int Second = Random.Range(0, NumPicItems);

                if (Second == First)
                {
                    Second = Random.Range(0, NumPicItems);
                }

                int Swap = Prizes[NumPicItems * i + First];
                Prizes[NumPicItems * i + First] = Prizes[NumPicItems * i + Second];
                Prizes[NumPicItems * i + Second] = Swap;
            }
        }

        // Puts row position 0 of every reel in the top image.
        SetReels(new int[] { 0, 0, 0, 0, 0 });

        SpinButton.interactable = true;
        BackButton.interactable = true;
    }

    
    private int GetChanceRange()
    {
        int Total = 0;

        foreach (int Chance in WinChances)
        {
            Total += Chance;
        }

        return Total;
    }


    /// <summary>
    /// Maps a number in 0 to 119 onto WinChances by cumulative ranges; e.g. 0-19 give 0, 20-39 give
    /// 1, 40-54 give 2 and 118-119 give 12.
    /// </summary>
    private int GetWin(int choice)
    {
        int CurrentRange = 0;

        for (int i = 0; i < WinChances.Length; i++)
        {
            int NewRange = CurrentRange + WinChances[i];

            if (choice >= CurrentRange && choice < NewRange)
            {
                return i;
            }

            CurrentRange = NewRange;
        }

        return 0;
    }

    public void Spin()
    {
        GameData gameData = Archon.Instance.GameData;

        // Without at least one Coins the spin opens the shop and leaves all reel state untouched.
        if (gameData.Coins <= 0)
        {
            GameController.ShowNotification("Not enough diamonds", "Earn, steal or buy more diamonds to unlock this boss.", GameController.eButton.Shop);
            GameController.ShowShop();
            return;
        }

        gameData.Coins--;
        BalanceText.text = gameData.Coins.ToString();

        Archon.Instance.SaveGame();

        // One spin in 3 wins (one in 5 on the web build). A win draws a weighted prize index, and
        // a loss is marked -1.
        int WinChance = (Archon.WebOnly ? 5 : 3);

        if (Random.Range(0, WinChance) == 0)
        {
            Prize = GetWin(Random.Range(0, GetChanceRange()));
        }
        else
        {
            Prize = -1;
        }

        Playing = true;
        SpinButton.interactable = false;
        BackButton.interactable = false;
        // The coroutine sets reel 0 spinning before its first yield, so FixedUpdate never sees all
        // five reels idle before the spin has started. The other reels follow 0.1 s apart, and a
        // timer only counts while its reel spins, so reel 0 stops first and reel 4 about 0.4 s
        // later.
        StartCoroutine(StartReels());

        for (int i = 0; i < 5; i++)
        {
            SpinTimer[i] = 2.5f;
        }

        Winnings = 0.0;
        WinningsText.text = Utils.NumberToString(Winnings);
    }

    IEnumerator StartReels()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_REELS_START);
        ReelSpin = AudioManager.Instance.PlaySound(AudioManager.SFX_REELS_SPIN, true);

        for (int i = 0; i < 5; i++)
        {
            Speed[i] = ReelHeight * 10.0f;
            Spinning[i] = true;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Every reel stops on the same Prize, so a win pays five times. The amount passed to
    /// UpdateCash is 30 + rank * (prize + 1) on web and uses half the rank elsewhere; e.g. rank 4
    /// and prize 2 give 42 on web and 36 otherwise.
    /// </summary>
    public void StopReel(int which, int prize)
    {
        Spinning[which] = false;
        Speed[which] = 0.0f;
        SetReelToPrize(which, prize);

        if (prize >= 0)
        {
            GameData gameData = Archon.Instance.GameData;
            double Reward = 0.0;

            if (Archon.WebOnly)
            {
                Reward = GameController.UpdateCash(-1, true, 30 + (gameData.Rank * (prize + 1)));
            }
            else
            {
                Reward = GameController.UpdateCash(-1, true, 30.0f + ((gameData.Rank / 2.0f) * (prize + 1)));
            }

            Winnings += Reward;
            // The floater is placed at the top image of the stopped reel.
            GameController.CreateScore(Reward, FloaterText, ReelImages[which * 3].transform.localPosition);

            if (which == 0)
            {
                AudioManager.Instance.PlaySound(AudioManager.SFX_REELS_WIN);
            }
        }

        AudioManager.Instance.PlaySound(AudioManager.SFX_REEL_STOP);
    }

    /// <summary>
    /// Sets each reel's three images at +ReelHeight, 0 and -ReelHeight to consecutive row positions
    /// starting at indices[reel], wrapping to 0 at the end of the row.
    /// </summary>
    public void SetReels(int[] indices)
    {
        int NumPicItems = GameResources.MaleFaceTextures.Length;

        for (int reel = 0; reel < 5; reel++)
        {
            float Y = ReelHeight;
            int ItemNo = indices[reel];

            for (int item = 0; item < 3; item++)
            {
                Image ReelImage = ReelImages[reel * 3 + item];
                Vector2 ReelPosition = ReelImage.rectTransform.anchoredPosition;
                ReelPosition.y = Y;
                ReelImage.sprite = GameResources.MaleFaceTextures[Prizes[NumPicItems * reel + ItemNo]];
                ReelImage.rectTransform.anchoredPosition = ReelPosition;

                Y -= ReelHeight;
                ItemNo++;

                if (ItemNo >= GameResources.MaleFaceTextures.Length)
                {
                    ItemNo = 0;
                }
            }
        }
    }

    /// <summary>
    /// Returns where sprite prize sits in the row of reel which, or -1 if it is not there; every
    /// row is a permutation, so each sprite from 0 to NumPicItems - 1 is found.
    /// </summary>
    private int FindPrize(int which, int prize)
    {
        int NumPicItems = GameResources.MaleFaceTextures.Length;

        for (int item = 0; item < NumPicItems; item++)
        {
            if (Prizes[which * NumPicItems + item] == prize)
            {
                return item;
            }
        }

        return -1;
    }

    public void SetReelToPrize(int which, int prize)
    {
        int NumPicItems = GameResources.MaleFaceTextures.Length;
        float Y = ReelHeight;

        // On a loss each reel gets a random face, but reel 4 must differ from reel 0; e.g. if reel
        // 0 drew 0 and reel 4 matches it, reel 4 becomes 0 - 1 + NumPicItems, the last face.
        if (prize < 0)
        {
            prize = Random.Range(0, NumPicItems);

            if (which == 0)
            {
                FirstReelPrize = prize;
            }
            else if (which == 4)
            {
                if (prize == FirstReelPrize)
                {
                    prize = FirstReelPrize - 1;

                    if (prize < 0)
                    {
                        prize += NumPicItems;
                    }
                }
            }
        }

        // Starting one position before the prize puts it in the middle image, with its row
        // neighbours above and below.
        int ItemNo = FindPrize(which, prize) - 1;

        if (ItemNo < 0)
        {
            ItemNo += NumPicItems;
        }

        for (int item = 0; item < 3; item++)
        {
            Image FaceImage = ReelImages[which * 3 + item];
            Vector2 FacePosition = FaceImage.rectTransform.anchoredPosition;
            FacePosition.y = Y;
            FaceImage.sprite = GameResources.MaleFaceTextures[Prizes[NumPicItems * which + ItemNo]];
            FaceImage.rectTransform.anchoredPosition = FacePosition;

            Y -= ReelHeight;
            ItemNo++;

            if (ItemNo >= GameResources.MaleFaceTextures.Length)
            {
                ItemNo = 0;
            }
        }
    }

    private void FixedUpdate()
    {
        if (!Playing)
        {
            return;
        }

        int NumPicItems = GameResources.MaleFaceTextures.Length;

        for (int reel = 0; reel < 5; reel++)
        {
            if (Spinning[reel])
            {
                for (int item = 0; item < 3; item++)
                {
                    Image ReelImage = ReelImages[reel * 3 + item];
                    Vector2 Position = ReelImage.rectTransform.anchoredPosition;
                    // Spinning images move down at Speed, 750 units per second or ten reel
                    // heights. An image below -112.5 jumps up 225 to the top, e.g. -113 becomes
                    // 112, and takes the next lower row position, as a downward scroll needs.
                    Position.y -= Time.fixedDeltaTime * Speed[reel];

                    if (Position.y < -ReelHeight * 1.5f)
                    {
                        Position.y += ReelHeight * 3.0f;
                        ReelIndices[reel]--;

                        if (ReelIndices[reel] < 0)
                        {
                            ReelIndices[reel] += NumPicItems;
                        }

                        ReelImage.sprite = GameResources.MaleFaceTextures[Prizes[NumPicItems * reel + ReelIndices[reel]]];
                    }

                    ReelImage.rectTransform.anchoredPosition = Position;
                }
            }
        }

        // A reel stopped in this loop is only counted on the next tick, so EndGame runs one fixed
        // step after the last reel stops.
        int StoppedCount = 0;

        for (int i = 0; i < 5; i++)
        {
            if (Spinning[i])
            {
                SpinTimer[i] -= Time.fixedDeltaTime;

                if (SpinTimer[i] < 0.0f)
                {
                    StopReel(i, Prize);
                }
            }
            else
            {
                StoppedCount++;
            }
        }

        if (StoppedCount == 5)
        {
            EndGame();
        }
    }

    private void EndGame()
    {
        // Shows the summed reward of all reels, and stops the looped spin sound from StartReels if
        // one was returned.
        WinningsText.text = Utils.NumberToString(Winnings);
        Playing = false;
        SpinButton.interactable = true;
        BackButton.interactable = true;

        if (ReelSpin != null)
        {
            ReelSpin.Stop();
        }
    }

    public void BackPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        SlideOut();
    }
}
