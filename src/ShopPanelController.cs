/*
 * Shop list that is rebuilt every time the panel is enabled. Refresh destroys the previous rows,
 * shows the coin balance and creates one ShopItemController row per shop item plus one extra,
 * passing each its id and this panel. OnEnable also asks FacebookManager for the user's currency,
 * and UpdateBalance refreshes only the balance label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopPanelController : DlgController {
    public Transform ShopItemPrefab;
    public RectTransform Content;
    public TextMeshProUGUI BalanceText;

    private List<ShopItemController> ShopItems;

    // Use this for initialization
    void Start() {

    }

    void OnEnable() {
        this.Refresh();
        this.UpdatePrices();
        Archon.Instance.FacebookManager.GetUserCurrency();
    }

    public void UpdatePrices() {
    }

    public void Refresh() {
        this.RemoveOldButtons();
        this.ShopItems = new List<ShopItemController>();

        GameData gameData = Archon.Instance.GameData;

        BalanceText.text = gameData.Coins.ToString();

        float height = 120;
        int count = ShopManager.GetMaxShopItems();
        count++;    // Extra button for facebook
        Content.sizeDelta += new Vector2(0, count * height - Content.rect.height);
        float pos = -height / 2;
        // Ids start at -1 for the extra row, so a row's list position is id + 1. With 5 items
        // there are 6 rows with ids -1 to 4, and the content is 720 tall.
        for (int i = -1; i < count - 1; i++) {
            Transform button = Instantiate(ShopItemPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
            button.transform.SetParent(Content);
            button.transform.localScale = new Vector3(1, 1, 1);
            button.transform.localPosition = new Vector3(183, pos, 0);
            ShopItemController buttonController = button.GetComponent<ShopItemController>();
            ShopItems.Add(buttonController);
            buttonController.Set(i, this);
            pos -= height;
        }
    }

    public void RefreshShopItemUI(int id) {
        // id here is a position in ShopItems, where position 0 holds the row that was set with -1.
        this.ShopItems[id].UpdateUI();
    }

    public void RemoveOldButtons() {
        if (ShopItems == null) {
            return;
        }
        foreach (ShopItemController controller in ShopItems) {
            Destroy(controller.gameObject);
        }
        // Cleared so that a second RemoveOldButtons call does nothing.
        ShopItems = null;
    }

    public void BackPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        this.SlideOut();
    }

    public void UpdateBalance() {
        GameData gameData = Archon.Instance.GameData;
        this.BalanceText.text = gameData.Coins.ToString();
    }
}
