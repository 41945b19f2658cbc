/*
 * Shows the Facebook leaderboard as a scrolling list. Each time the panel is enabled it posts the
 * player's compressed lifetime cash, reloads the leaderboard, and then rebuilds one prefab row per
 * entry under Content. Refresh destroys the old rows and lays out new ones, and RefreshValues
 * fills row i from leaderboard entry i.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Utils;


public class LeaderboardPanelController : DlgController {

    public Transform Prefab;
    public RectTransform Content;

    private List<LeaderboardItemController> Items;

    private bool Loaded;

    public LeaderboardPanelController() {
    }

    void Start() {
    }

    void OnEnable() {
        Load();
    }

    void Load() {
        var fmanager = Archon.Instance.FacebookManager;
        var gdata = Archon.Instance.GameData;

        // The leaderboard is reloaded whether or not the score post succeeded, and rows are
        // rebuilt only when loading succeeds.
        fmanager.PostScore(gdata.LifetimeCash.CompressScore(), (bool success) => {
            fmanager.LoadLeaderboard((bool success2) => {
                    if (success2) {
                        Refresh();
                        Loaded = true;
                    }
                }, true);
        });

        // Saving is called outside both callbacks, so it does not depend on either request.
        Archon.Instance.SaveGame();
    }

    public void Refresh() {
        RemoveOldItems();

        Items = new List<LeaderboardItemController>();
        var count = FacebookManager.Leaderboard.Count;

        var height = 120;
        var yDelta = -height / 2f;

        // Adds the gap between count * 120 and the current rect height, so 5 entries target a
        // height of 600.
        Content.sizeDelta += new Vector2(0, count * height - Content.rect.height);

        for (int ii = 0; ii < count; ii++) {
            var o = Instantiate(Prefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
            o.transform.SetParent(Content);
            o.transform.localScale = new Vector3(1, 1, 1);
            // Rows are centred in 120-unit slots at y = -60, -180, -300 and so on.
            o.transform.localPosition = new Vector3(183, yDelta, 0);

            var item = o.GetComponent<LeaderboardItemController>();
            Items.Add(item);

            yDelta -= height;
        }

        RefreshValues();
    }

    public void RefreshValues() {
        if (!gameObject.activeSelf || Items == null) {
            return;
        }

        var count = FacebookManager.Leaderboard.Count;
        for (int ii = 0; ii < count; ii++) {
            var item = Items[ii];
            item.Set(FacebookManager.Leaderboard[ii]);
        }
    }

    public void RemoveOldItems() {
        if (Items == null) {
            return;
        }
        foreach (var item in Items) {
            Destroy(item.gameObject);
        }
        Items = null;
    }

    public void BackButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        SlideOut();
    }
}
