/*
 * Runs a shower of falling reward items. OnEnable picks a fall Speed and locks the back button.
 * StartGame spawns a 7 by 4 grid of cash or coin items above the view and counts them in
 * ShowerCount. Each item calls ReduceShowerCount when tapped or when it falls out, which unlocks
 * the back button once all 28 are gone. Speed and ShowerCount are static, so every item reads the
 * same values.
 */
using UnityEngine;
using UnityEngine.UI;

public class VaultRaidController : DlgController
{
    public GameObject Parent;
    public Transform CashReward;
    public Transform CoinsReward;
    public Button BackButton;

    public static int ShowerCount = 0;
    public static float Speed = 0;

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


    void Start()
    {
    }

    private void OnEnable()
    {
        float UpgradeSpeed = CityManager.GetUnlockedCityCount() * 15;
        UpgradeSpeed = 15.0f;
        // Speed comes to 150 + 15 + Range(0, 100), so it lies between 165 and 265 units per
        // second.
        Speed = 150.0f + UpgradeSpeed + UnityEngine.Random.Range(0, 100.0f);
        BackButton.interactable = false;
    }

    public void StartGame()
    {
        DailiesManager.MarkDailyAsPlayed(eDaily.VaultRaid);

        ShowerCount = 0;
        float XOffset = 100.0f;
        float YStart = 1000.0f;
        float YOffset = 1000.0f / 7.0f;
        // Each slot holds a coin item with a 10 in 100 chance, or 20 on web, and a cash item
        // otherwise.
        int CoinsChance = 10;

        if (Archon.WebOnly)
        {
            CoinsChance *= 2;
        }

        // Rows start at Y = 1000 and rise by 1000/7, about 143, per row. Columns run from X = -150
        // to 150 in steps of 100, and each item is offset by -40 to 39 on both axes.
        for (int Y = 0; Y < 7; Y++)
        {
            float X = -150;

            for (int Col = 0; Col < 4; Col++)
            {
                Transform Reward = null;

                if (UnityEngine.Random.Range(0, 100) < CoinsChance)
                {
                    Reward = Instantiate(CoinsReward, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                }
                else
                {
                    Reward = Instantiate(CashReward, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
                }

                Reward.transform.SetParent(Parent.transform);
                Reward.transform.localScale = new Vector3(1, 1, 1);
                Reward.GetComponent<VaultRaidItemController>().Init(this);
                RectTransform RewardTransform = Reward.GetComponent<RectTransform>();
                RewardTransform.anchoredPosition = new Vector3(X + UnityEngine.Random.Range(-40, 40), YStart + UnityEngine.Random.Range(-40, 40), 0);
                X += XOffset;
                ShowerCount++;
            }

            YStart += YOffset;
        }
    }

    public void ReduceShowerCount()
    {
        ShowerCount--;

        if (ShowerCount <= 0)
        {
            BackButton.interactable = true;
        }
    }

    public void BackPressed()
    {
        Archon.Instance.SaveGame();
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        SlideOut();
        GameController.RefreshAllUI();
    }
}
