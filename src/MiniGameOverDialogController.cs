/*
 * Drives the end-of-minigame dialog. A caller sets the title, the label texts, the score and the
 * rewards, then opens it with Show, which fetches the Animator on first use so it works even
 * before Start has run. SetRewards uses the sign of the score and the active minigame to decide
 * whether a paid retry is offered. RestartPressed spends one coin before invoking the restart
 * callback registered through SetCallback, and ExitPressed returns to the Game scene.
 */
using UnityEngine;
using StateMachineNS;
using UnityEngine.UI;
using System;
using TMPro;
using DalriroCrossplatformAudio;

public class MiniGameOverDialogController : MonoBehaviour {

    public Button ContinueButton;
    public Button ExitButton;
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Score;
    public TextMeshProUGUI BestScore;
    public TextMeshProUGUI Rewards;
    public TextMeshProUGUI RetryText;

    private Animator _GameOverDialogAnimator;
    private Action RestartCallback;
    private bool Retry;
    /// <summary>
    /// These label prefixes keep their defaults until SetTitles replaces them, so SetTitles must
    /// run before SetScore for the new labels to appear.
    /// </summary>
    private string CurrentText = "Level";
    private string BestText = "Best";

    private void Start()
    {

    }

    public void Show(bool show)
    {
        if(_GameOverDialogAnimator == null)
        {
            _GameOverDialogAnimator = GetComponent<Animator>();
        }
        // Play jumps straight to the named animation state, while the trigger is also set for any
        // Animator transitions that depend on it.
        if (show == true)
        {
            _GameOverDialogAnimator.SetTrigger("ZoomIn");
            _GameOverDialogAnimator.Play("GameOverInAnim");
        }
        else
        {
            _GameOverDialogAnimator.SetTrigger("ZoomOut");
            _GameOverDialogAnimator.Play("GameOverOutAnim");
        }
    }

    public void SetPractice(bool enable)
    {
        ContinueButton.gameObject.SetActive(enable);
        if(enable == false)
        {
            
        }
    }

    public void SetCallback(Action restart_callback)
    {
        RestartCallback = restart_callback;
    }

    public void SetTitle(string title)
    {
        Title.text = title;
    }

    public void SetTitles(string current, string best)
    {
        CurrentText = current;
        BestText = best;
    }

    public void SetScore(float score, float best_score)
    {
        // With the default labels, a score of 12 and a best of 30 show as "Level: 12" and "Best:
        // 30"; the floats use ToString's default formatting.
        Score.text = CurrentText + ": " + score;
        BestScore.text = BestText + ": " + best_score;
    }

    public void SetRewards(eMinigame minigame, float score)
    {
        GameData gameData = Archon.Instance.GameData;

        // Retry is reset on each call and set true only in the failure branches, so RetryText
        // always matches the latest rewards.
        Retry = false;

        // A negative score is the failure path. If a minigame is active and the player holds at
        // least one coin, a retry is offered. With no coins, the continue button is hidden and the
        // exit button is moved to x = 0 so it stands alone.
        if (score < 0)
        {
            if(Archon.Instance.CurrentMinigame != eMinigame.Invalid)
            {
                if (gameData.Coins >= 1)
                {
                    Rewards.text = "Try again for 1 diamond?";
                    Retry = true;
                }
                else
                {
                    Rewards.text = "None.";
                    ExitButton.gameObject.transform.localPosition = new Vector3(0f, ExitButton.gameObject.transform.localPosition.y, ExitButton.gameObject.transform.localPosition.z);
                    ContinueButton.gameObject.SetActive(false);
                }
            }
            else
            {
                // With no active minigame, a retry is offered with no reward text, and
                // RestartPressed charges no coin for it.
                Retry = true;
                Rewards.text = "None.";
            }
        }
        else
        {
            if (Archon.Instance.CurrentMinigame != eMinigame.Invalid)
            {
                // A non-negative score earns cash measured in seconds, as computed by
                // MinigamesManager. This branch also hides the continue button and centres the
                // exit button, leaving Next as the label.
                float seconds_score = MinigamesManager.CalculateCashReward(minigame, score);
                Rewards.text = seconds_score.ToString() + " seconds of cash.";
                ExitButton.gameObject.transform.localPosition = new Vector3(0f, ExitButton.gameObject.transform.localPosition.y, ExitButton.gameObject.transform.localPosition.z);
                ContinueButton.gameObject.SetActive(false);
            }
            else
            {
                Rewards.text = "None.";
            }
        }

        if (Retry == true)
        {
            RetryText.text = "Retry";
        }
        else
        {
            RetryText.text = "Next";
        }

    }

	public void RestartPressed()
	{
        GameData gameData = Archon.Instance.GameData;
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP, -1, 0, false);
		// Nothing happens, not even the coin charge, unless a restart callback was set. The
		// deduction is saved before the callback runs.
		if (RestartCallback != null) 
		{
            if(Archon.Instance.CurrentMinigame != eMinigame.Invalid)
            {
                gameData.Coins -= 1;
                Archon.Instance.SaveGame();
            }
			RestartCallback ();
		}
	}

    public void ExitPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP, -1, 0, false);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }
}
