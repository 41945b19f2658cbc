/*
 * Fills one entry of a minigame list. Set stores the minigame index, instantiates its icon from
 * the prefab array at that index, and refreshes the texts and buttons. UpdateUI shows the mission
 * cost and enables play and practice only when the player's rank unlocks the minigame; otherwise
 * it shows the unlock rank. The Play and Practice handlers start a mission or a practice run for
 * the stored index, so Set must run before them.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MinigameController : MonoBehaviour 
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI DescriptionText;
    public TextMeshProUGUI CostText;
    public GameObject Diamond;
    public Button PlayButton;
    public Button PracticeButton;
    public Transform[] MinigameIconPrefabs;

    private GameResources _GameResources;
    private GameController _GameController;
     
    /// <summary>
    /// Stays -1 until Set is called.
    /// </summary>
    private int MinigameID = -1;

	void Start () 
    {
        
	}

    /// <summary>
    /// Looked up from the main camera on first access and cached after that.
    /// </summary>
    GameResources GameResources
    {
        get
        {
            if (_GameResources == null)
                _GameResources = Camera.main.GetComponent<GameResources>();
            return _GameResources;
        }
    }

    /// <summary>
    /// Resolved lazily from the main camera in the same way as GameResources.
    /// </summary>
    GameController GameController
    {
        get
        {
            if (_GameController == null)
                _GameController = Camera.main.GetComponent<GameController>();
            return _GameController;
        }
    }

    public void Set(int minigame)
    {
        MinigameID = minigame;

        // The icon becomes a child of this entry at a fixed local offset with unit scale.
        Transform icon = Instantiate(MinigameIconPrefabs[minigame], new Vector3(0,0,0), Quaternion.Euler(0, 0, 0));
        icon.transform.SetParent(transform);
        icon.transform.localScale = new Vector3(1f, 1f, 1f);
        icon.transform.localPosition = new Vector3(-120f, -14f, 0f);

        UpdateUI();
    }

    public void PlayPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        MinigamesManager.StartMinigameMission((eMinigame)MinigameID);
    }

    public void PracticePressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        MinigamesManager.StartMinigamePractice((eMinigame)MinigameID);
    }

    public void UpdateUI()
    {
        GameData GameData = Archon.Instance.GameData;

        MinigamesManager.Minigame minigame = MinigamesManager.GetMinigame((eMinigame)MinigameID);

        Name.text = minigame.Name;

        // Locked entries hide the practice button, cost text and diamond, and disable the play
        // button.
        if (RanksManager.IsMinigameUnlocked(GameData.Rank, MinigameID))
        {
            CostText.text = "5";
            DescriptionText.text = "Play mission now for";
            PlayButton.interactable = true;
            PracticeButton.gameObject.SetActive(true);
            CostText.gameObject.SetActive(true); 
            Diamond.SetActive(true);
        }
        else
        {
            DescriptionText.text = "Unlocked at rank " + RanksManager.GetMinigameUnlockRank(MinigameID);
            PlayButton.interactable = false;
            PracticeButton.gameObject.SetActive(false);
            CostText.gameObject.SetActive(false);
            Diamond.SetActive(false);
        }
    }
}
