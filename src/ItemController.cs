/*
 * Drives one row of an item list. Set records which item the row shows, spawns that item's icon
 * under the row and fills in its labels. UpdateUI reads the current city and pulls the item's
 * count, its cost for the controller's current buy amount, its per-second rate, name and upgrade
 * level from the managers, then writes them to the text fields. The same refresh unlocks the item
 * once the city can afford it, shows a notification and enables the buy button only for unlocked
 * items. Both cached properties fetch their component from the main camera on first use.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemController : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Count;
    public TextMeshProUGUI CPS;
    public TextMeshProUGUI Cost;
    public TextMeshProUGUI BuyText;
    public TextMeshProUGUI Upgrade;
    public Button BuyButton;

    /// <summary>
    /// Cached on first read, so the main camera must carry a GameResources component when the
    /// getter first runs.
    /// </summary>
    GameResources _GameResources;
    GameResources GameResources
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

    GameController _GameController;
    GameController GameController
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

	/// <summary>
	/// Stays Invalid until Set runs, and BuyPressed and UpdateUI pass it to the managers as an
	/// index, so Set must be called first.
	/// </summary>
	eItem ItemID = eItem.Invalid;

	// Use this for initialization
	void Start ()
	{
    }
    public void Set(eItem item)
	{
		ItemID = item;

		// The item's enum value indexes ItemIconPrefabs, so that array must follow the order of
		// eItem.
		Transform icon = Instantiate(GameResources.ItemIconPrefabs[(int)item],new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        icon.transform.SetParent(this.transform);
        icon.transform.localScale = new Vector3(1, 1, 1);
        // The offset is set after parenting, so it is relative to this row.
        icon.transform.localPosition = new Vector3(-121, -8, 0);

        UpdateUI();
	}

    public void BuyPressed()
    {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        GameController.BuyItem(ItemID, 1);
    }

    public void UpdateUI()
    {
        // Get data
        CityData cityData = Archon.ActiveCity;
        GameData gameData = Archon.Instance.GameData;
        int cityId = gameData.CurrentCity;

        // Count
        double itemCost = ItemsManager.GetItemCost((int)ItemID, cityId, GameController.BuyAmount);
        int itemCount = ItemsManager.GetItemCount((int)ItemID, cityId);
        Count.text = itemCount.ToString();

        // Cost
        Cost.text = Utils.NumberToStringOnePoint(itemCost);

        // Cost per second
        double itemCPS = ItemsManager.GetItemCPS((int)ItemID, cityId);
		// An item with no units owned shows its base rate instead of the rate from owned units.
		if (itemCount == 0)
		{
			itemCPS = ItemsManager.GetItemBaseCPS((int)ItemID, cityId);
		}
        CPS.text = Utils.NumberToStringOnePoint(itemCPS, false) + " / sec";

        // Name
        Name.text = ItemsManager.GetItem((int)ItemID).Name;

        // Buy Amount
        BuyText.text = "Buy\nx" + GameController.BuyAmount;

        // Upgrades
        Upgrade.text = UpgradesManager.GetUpgradeLevel((int)ItemID, cityId).ToString();
        
        // check for locked items and see if we can afford to unlock them
        if (!ItemsManager.IsItemUnlocked((int)ItemID, cityId))
        {
            // Unlocking happens as a side effect of refreshing the UI. The outer check stops this
            // from running again once IsItemUnlocked reports the item as unlocked.
            if (ItemsManager.CanAffordToUnlockItem((int)ItemID, cityId))
            {
                ItemsManager.UnlockItem((int)ItemID, cityId);
                
                // Some special arcade messaging for new rackets
                ItemsManager.Item item = ItemsManager.GetItem((int)ItemID);
                if (item.Racket)
                {
                    GameController.ShowNotification("Unlocked new racket!", "Hey " + RanksManager.GetCurrentRank().Name + " you unlocked the " + ItemsManager.GetItem((int)ItemID).Name + " racket in " + CityManager.GetCity(cityId).Name + ".");
                }
                else
                {
                    GameController.ShowNotification("Unlocked new overseer!", "Hey " + RanksManager.GetCurrentRank().Name + " you unlocked the " + ItemsManager.GetItem((int)ItemID).Name + " overseer in " + CityManager.GetCity(cityId).Name + ".");
                }

                // Notify the game controller that the rackets button needs to flash
                GameController.PulseRacketsButton();
            }
        }

        // Disable buttons on locked items
        bool isItemUnlocked = ((int)ItemID < 2) ? true : ItemsManager.IsItemUnlocked((int)ItemID, cityId);
        // Item IDs 0 and 1 count as unlocked whatever the manager says. The interactable flag is
        // only written when its value changes.
        if (BuyButton.interactable != isItemUnlocked)
        {
            BuyButton.interactable = isItemUnlocked;
        }
	}
}
