/*
 * Panel listing incoming app requests fetched through FacebookManager, plus a Send Boost button
 * that can be used once every 4 hours. OnEnable starts an asynchronous Load and, on success,
 * rebuilds the rows with Refresh. Refresh creates one row per request, and RefreshValues then
 * binds each row to its request by position. The cooldown is kept as a whole-hour count stored in
 * GameData.LastGift.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Facebook.Unity;

public class RequestsPanelController : DlgController
{
    public Transform Prefab;
    public RectTransform Content;
    public Button GiftButton;
    public TextMeshProUGUI GiftButtonText;

    private GameController _GameController;

    private GameController GameController {
        get {
            if (_GameController == null)
                _GameController = Camera.main.GetComponent<GameController>();
            return _GameController;
        }
    }

    private List<RequestItemController> Items;
    private bool Loaded = false;
    private bool Loading = false;

    // Use this for initialization
    void Start () {
    }

    private void OnEnable() {
        // The callback may run later, and the rows are rebuilt only if the fetch succeeded.
        this.Load((success) => {
            if (success) {
                this.Refresh();
                this.Loaded = true;
            }
        });
        GameData data = Archon.Instance.GameData;
        int lastGift = data.LastGift;

        // Elapsed time is counted in hours from a fixed reference moment, the same base that
        // SendBoostPressed stores.
        TimeSpan timeSince2017 = System.DateTime.Now - new System.DateTime(2017, 1, 1, 0, 0, 0, 0);
        int hoursSinceGift = 0;
        if (lastGift == 0) {
            // A LastGift of 0 means no boost was ever sent, so the button counts as ready.
            hoursSinceGift = 4;
        } else {
            hoursSinceGift = (int)timeSince2017.TotalHours - lastGift;
        }
        // With the clock at hour 1000, a LastGift of 997 gives 3 hours and shows Send Soon, while
        // 996 gives 4 and enables the button.
        if (hoursSinceGift >= 4) {
            GiftButton.interactable = true;
            GiftButtonText.text = "Send Boost";
        } else {
            GiftButton.interactable = false;
            GiftButtonText.text = "Send Soon";
        }
    }

    public void Load(Action<bool> done_callback) {
        FacebookManager fbManager = Archon.Instance.FacebookManager;
        fbManager.GetAppRequests((success) => {
            if (success) {
                GameController.UpdateGiftsAvailable();
            }
            // Runs on both success and failure, and a null callback is skipped.
            if (done_callback != null) done_callback(success);
        });
    }

    public void Refresh() {
        this.RemoveOldItems();
        FacebookManager fbManager = Archon.Instance.FacebookManager;
        this.Items = new List<RequestItemController>();
        int count = fbManager.AppRequests.Count;
        float height = 120;
        float pos = -height / 2;
        // Sets the content height to count times 120, the same sizing the other list panels use.
        Content.sizeDelta += new Vector2(0, count * height - Content.rect.height);
        for (int i = 0; i < count; i++)
        {
            Transform button = Instantiate(Prefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
            button.transform.SetParent(Content);
            button.transform.localScale = new Vector3(1, 1, 1);
            button.transform.localPosition = new Vector3(183, pos, 0);
            RequestItemController itemController = button.GetComponent<RequestItemController>();
            Items.Add(itemController);
            pos -= height;
        }
        this.RefreshValues();
    }

    public void RefreshValues() {
        if (!gameObject.activeSelf || Items == null) {
            return;
        }
        FacebookManager fbManager = Archon.Instance.FacebookManager;
        // Items is read by the same index as AppRequests, so this relies on Refresh having built
        // one row per request from the current list.
        for (int i = 0, max = fbManager.AppRequests.Count; i < max; ++i)
        {
            RequestItemController item = Items[i];
            item.Set(fbManager.AppRequests[i]);
        }
    }

    public void RemoveOldItems() {
        if (Items == null) {
            return;
        }
        foreach (RequestItemController controller in Items) {
            Destroy(controller.gameObject);
        }
        // Cleared so that RefreshValues returns early until Refresh builds a new list.
        Items = null;
    }

    public void BackPressed() {
        GameController.UpdateGiftsAvailable();
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        this.SlideOut();
    }

    public void SendBoostPressed () {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        FacebookManager fbManager = Archon.Instance.FacebookManager;
        fbManager.SendAppRequest(null, "Free Game!", "Free Game! Play now and win big!", "freegame1", (success) => {
            if (success) {
                GiftButton.interactable = false;
                GiftButtonText.text = "Send Soon";
                // The button is disabled and the hour recorded only after the send reports
                // success.
                Archon.Instance.GameData.LastGift = (int)(System.DateTime.Now - new System.DateTime(2017, 1, 1, 0, 0, 0, 0)).TotalHours;
                Archon.Instance.SaveGame();
            }
        });
    }
}
