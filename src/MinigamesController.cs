/*
 * Lists the minigames in a scrollable menu. Start builds one row per minigame from the prefab and
 * shows the coin count, and SlideIn refreshes every row before sliding in. FixedUpdate refreshes
 * one row per physics step in turn while adding to the saved play time. HomePressed returns to the
 * Game scene.
 */
using UnityEngine;
using System.Collections.Generic;
using StateMachineNS;
using TMPro;
using DalriroCrossplatformAudio;
using UnityEngine.SceneManagement;

public class MinigamesController : DlgController 
{
	public RectTransform MinigamesContent; 

	public Transform MinigamePrefab;

	private List<MinigameController> _Minigames = new List<MinigameController>();
	public List<MinigameController> Minigames
	{
		get { return _Minigames; }
	}

    public TextMeshProUGUI DiamondsText;
    private int NextMinigame;

	// Use this for initialization
	void Start () 
	{
		PopulateContent();
        DiamondsText.text = Archon.Instance.GameData.Coins.ToString();
	}

    public override void SlideIn()
    {
        UpdateAllMinigames();
        base.SlideIn();
    }

	private void PopulateContent()
	{
		float ItemSize = 120f;
        int minigames_count = MinigamesManager.GetMinigamesCount();
        // This adds the difference between the needed and current height, so the content ends
        // exactly minigames_count * 120 tall. For 3 minigames that is 360, with rows centred at y
        // = -60, -180 and -300.
        MinigamesContent.sizeDelta += new Vector2(0f, minigames_count * ItemSize - MinigamesContent.rect.height);
        float next_y = -ItemSize / 2f;

        for (int i = 0; i < minigames_count; i++)
        {
			Transform new_item = Instantiate (MinigamePrefab, new Vector3 (0f, 0f, 0f),Quaternion.Euler(0f, 0f, 0f));
			new_item.transform.SetParent (MinigamesContent);
            new_item.transform.localScale = new Vector3(1f, 1f, 1f);
			new_item.transform.localPosition = new Vector3 (186f, next_y, 0f);

			MinigameController controller = new_item.GetComponent<MinigameController>();

			Minigames.Add(controller);

			// Set receives the row index, and Minigames keeps the same order, so index i here
			// matches UpdateMinigame(i).
			controller.Set (i);

			next_y -= ItemSize;
		}
	}

	private void FixedUpdate()
	{
        Archon.Instance.GameData.PlayTime += Time.fixedDeltaTime;
		UpdateMinigame (NextMinigame);
		// Rows refresh in round-robin order: with 3 minigames the order is 0, 1, 2, 0 and so on,
		// which spreads the UI updates across fixed steps instead of doing them all at once.
		NextMinigame++;
		if (NextMinigame >= MinigamesManager.GetMinigamesCount())
			NextMinigame = 0;
	}

	public void UpdateAllMinigames()
	{
		foreach (MinigameController minigame in Minigames) {
			minigame.UpdateUI ();
		}
	}

    public void UpdateMinigame(int minigame)
    {
        Minigames[minigame].UpdateUI();
    }

    public void HomePressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP, -1, 0, false);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }
}
