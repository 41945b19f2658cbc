/*
 * One falling reward. Init links it to the raid dialog, FixedUpdate moves it down by the dialog's
 * static Speed and removes it past y = -1000, and Pressed removes it and credits either cash or
 * coins. Each of these exits reports to ReduceShowerCount, so the dialog's count of live items
 * drops.
 */
using UnityEngine;

public class VaultRaidItemController : MonoBehaviour
{
    private VaultRaidController VaultRaidController;
    public bool Money = true;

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

    public void Init(VaultRaidController controller)
    {
        VaultRaidController = controller;
    }

    public void FixedUpdate()
    {
        float Y = VaultRaidController.Speed * Time.fixedDeltaTime;

        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - Y, transform.localPosition.z);

        if (transform.localPosition.y < -1000)
        {
            VaultRaidController.ReduceShowerCount();
            DestroyObject(gameObject);
        }
    }

    public void Pressed()
    {
        GameData gameData = Archon.Instance.GameData;

        VaultRaidController.ReduceShowerCount();
        DestroyObject(gameObject);

        if (Money)
        {
            // The amount passed to UpdateCash is 10 plus unlocked cities plus rank, with that
            // bonus doubled on web; e.g. 1 city and rank 2 give 13, or 16 on web.
            float upgrade = CityManager.GetUnlockedCityCount() + gameData.Rank;

            if (Archon.WebOnly)
            {
                upgrade *= 2;
            }

            double Cash = GameController.UpdateCash(-1, true, 10 + upgrade);
            GameController.CreateScore(Cash, VaultRaidController.transform, transform.localPosition);
        }
        else
        {
            // A coin item adds 1, or 5 on web, to both the balance and the lifetime coin total.
            int Amount = 1;

            if (Archon.WebOnly)
            {
                Amount *= 5;
            }

            gameData.Coins += Amount;
            gameData.TotalCoins += Amount;
            GameController.CreateScore(Amount, VaultRaidController.transform, transform.localPosition);
        }
    }
}
