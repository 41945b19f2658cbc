/*
 * Detail dialog for one boss perk in one city. SetPerk stores the perk and city, fills the view
 * and slides it in, and BuyPressed spends coins to own the perk. UpdateUI chooses one of three
 * states from BossManager, owned, locked or buyable, and lists unlock requirements in the locked
 * case. Both buttons refresh other UI, so the boss panel and shared views reflect a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PerkBossPanelController : DlgController {
    public Image Icon;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Description;
    public TextMeshProUGUI Status;
    public TextMeshProUGUI BuyCost;
    public TextMeshProUGUI UnlockRequirements;
    public GameObject BuyButton;

    private GameResources _GameResources;
    private GameController _GameController;

    private GameResources GameResources {
        get {
            if (_GameResources == null)
                _GameResources = Camera.main.GetComponent<GameResources>();
            return _GameResources;
        }
    }

    private GameController GameController {
        get {
            if (_GameController == null)
                _GameController = Camera.main.GetComponent<GameController>();
            return _GameController;
        }
    }

    /// <summary>
    /// Set only by SetPerk and read by UpdateUI and BuyPressed, so SetPerk has to run before either
    /// of them.
    /// </summary>
    private int CityID;
    private eBossPerk PerkID;

    public void SetPerk(eBossPerk id, int city_id) {
        CityID = city_id;
        PerkID = id;
        UpdateUI();
        gameObject.SetActive(true);
        this.SlideIn();
    }

    private void UpdateUI() {
        CityData cityData = Archon.Instance.GameData.CityData[CityID];
        CityManager.City city = CityManager.GetCity(CityID);
        BossManager.BossPerk bossPerk = BossManager.GetBossPerk(PerkID);

        int level = cityData.BossLevel;

        // BossPerkTextures is indexed by the perk's enum value.
        Icon.sprite = GameResources.BossPerkTextures[(int)PerkID];
        Name.text = bossPerk.Name;
        Description.text = bossPerk.Description;
        BuyCost.text = bossPerk.Cost.ToString();

        if (BossManager.IsBossPerkOwned(PerkID, CityID)) {
            UnlockRequirements.text = "Unlock requirements have been met.";
            Status.text = "Owned";
            BuyButton.SetActive(false);
        } else if(!BossManager.IsBossPerkUnlocked(PerkID, CityID)) {
            Status.text = "Locked";
            BuyButton.SetActive(false);
            UnlockRequirements.text = string.Empty;
            // Every perk except PocketCop also requires owning the perk one enum value below it,
            // and the rank line is always appended.
            if (PerkID != eBossPerk.PocketCop) {
                UnlockRequirements.text = "- Own " + BossManager.GetBossPerk(PerkID - 1).Name + " boss perk.\n";
            }
            UnlockRequirements.text += "- Get " + RanksManager.GetRank(RanksManager.GetBossPerkUnlockRank((int)PerkID)).Name + " rank.";
        } else {
            UnlockRequirements.text = "Unlock requirements have been met.";
            Status.text = "Not Owned";
            BuyButton.SetActive(true);
        }
    }

    public void BackPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        // The boss panel is refreshed first, so it shows any perk bought here once this dialog is
        // gone.
        this.GameController.BossPanel.UpdateUI();
        this.SlideOut();
    }

    public void BuyPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        // No purchase is possible while the city's under-boss level is 0, and the dialog is left
        // as it is.
        if (CityManager.GetUnderBossLevel(CityID) == 0) {
            this.GameController.ShowNotification("Need a boss", "You need to hire the boss before you can purchase boss perks.", (int)eDialog.MINIGAME);
            return;
        }
        GameData gameData = Archon.Instance.GameData;
        int cost = BossManager.GetBossPerk(PerkID).Cost;
        // When the player can pay, the coins are deducted, the perk recorded and the game saved
        // before every UI is refreshed.
        if (gameData.Coins >= cost) {
            gameData.Coins -= cost;
            BossManager.OwnPerk(PerkID, CityID);
            Archon.Instance.SaveGame(null);
            AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);
            GameController.RefreshAllUI();
        } else {
            this.GameController.ShowNotification("Not enough diamonds", "Earn, steal or buy more diamonds to buy this boss perk.", (int)eDialog.MINIGAME);
            this.GameController.ShowShop();
        }

        // Redraws after either outcome, so the buy button and status match the new ownership.
        this.UpdateUI();
    }
}
