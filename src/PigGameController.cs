/*
 * Runs one timed round of the tapping game. StartGame resets state and shows a four-second
 * countdown, after which FixedUpdate drains Delay and calls TakeTurn to light one random slot. A
 * tap comes back through TurnTaken, which pays and moves on for a Cop or ends the round for a
 * Punk. The round also ends when TurnsLeft runs out, and only then is the back button usable
 * again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PigGameController : DlgController
{
    public Transform Panel;
    public PigController[] Pigs;
    public Button BackButton;
    public TextMeshProUGUI Message;
    public TextMeshProUGUI CountdownText;

    public double Total;

    private int TurnsLeft = 20;
    private float NextDelay = 2.0f;
    private float Delay = 1.0f;
    private bool GameOver = true;
    private float CountDown = 4;
    private static GameController _GameController = null;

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


    public void StartGame()
    {
        BackButton.interactable = false;
        TurnsLeft = 20;
        NextDelay = 0.8f;
        Delay = NextDelay;
        GameOver = false;
        Total = 0;
        CountDown = 4;

        Message.text = "Punch the piggies to win cash. Punch a thug and get knocked out.";
        CountdownText.gameObject.SetActive(true);
        DailiesManager.MarkDailyAsPlayed(eDaily.PiggyPunch);
    }

    private void TakeTurn()
    {
        TurnsLeft--;

        if (TurnsLeft <= 0)
        {
            BackButton.interactable = true;
            GameOver = true;
            Message.text = "Many piggies were punched! You won " + Utils.NumberToStringOnePoint(Total) + " cash.";
            return;
        }

        // With NextDelay starting at 0.8 and 19 slots shown per round (TurnsLeft 19 down to 1),
        // each slot's display time falls from 0.775 to 0.325 seconds.
        NextDelay -= 0.025f;
        Delay = NextDelay;

        int Index = Random.Range(0, Pigs.Length);
        // Range(0, 4) yields 0 to 3, so three slots in four show a Cop, which pays, and one in
        // four shows a Punk, which ends the round.
        Pigs[Index].Set(Random.Range(0, 4) != 0, Delay);
    }

    private void FixedUpdate()
    {
        if (CountDown > 0.0f)
        {
            CountDown -= Time.fixedDeltaTime;
            // Truncation shows 3, 2 and 1 while CountDown is at least 1, then GO! during the last
            // second.
            int Displayed = (int)CountDown;

            if (Displayed < 1)
            {
                CountdownText.text = "GO!";
            }
            else
            {
                CountdownText.text = Displayed.ToString();
            }
        }
        else
        {
            CountdownText.gameObject.SetActive(false);

            if (GameOver)
            {
                return;
            }

            Delay -= Time.fixedDeltaTime;

            if (Delay <= 0.0f)
            {
                TakeTurn();
            }
        }
    }

    public void TurnTaken(bool pig, PigController controller)
    {
        // Taps that arrive after the round has ended change nothing, so Total and the final
        // message stay fixed.
        if (GameOver)
        {
            return;
        }

        GameData gameData = Archon.Instance.GameData;

        if (pig)
        {
            // The amount passed to UpdateCash is 5 plus unlocked cities plus rank, with that bonus
            // doubled on the web build; e.g. 2 cities and rank 3 give 10, or 15 on web. The
            // returned cash is what Total collects.
            float upgrade = CityManager.GetUnlockedCityCount() + gameData.Rank;

            if (Archon.WebOnly)
            {
                upgrade *= 2;
            }

            double cash = GameController.UpdateCash(-1, true, 5 + upgrade);
            Total += cash;
            GameController.CreateScore(cash, Panel, controller.transform.localPosition);
            TakeTurn();
        }
        else
        {
            Message.text = "The punk gave you the beating of your life! You won " + Utils.NumberToStringOnePoint(Total) + " cash.";
            BackButton.interactable = true;
            GameOver = true;
        }
    }

    public void BackPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        SlideOut();
    }
}
