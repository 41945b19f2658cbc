/*
 * Lists leaderboard friends as selectable managers for a city, leaving out the current user.
 * SetCity stores the city ID, activates the panel and slides it in. Activation runs OnEnable,
 * which loads the leaderboard and, on success, rebuilds one prefab row per other player. Choosing
 * a row passes its ID and picture URL to the game controller's boss panel and closes this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Utils;


public class ManagerPanelController : DlgController {

    public Transform Prefab;
    public RectTransform Content;

    private GameController _GameController;
    /// <summary>
    /// Looked up lazily from the main camera's GameController and cached after the first non-null
    /// result.
    /// </summary>
    private GameController GameController {
        get {
            if (_GameController == null) {
                _GameController = Camera.main.GetComponent<GameController>();
            }
            return _GameController;
        }
    }

    private List<ManagerItemController> Items;

    private bool Loaded;

    private int CityID = 0;

    public ManagerPanelController() {
    }

    public void SetCity(int id) {
        CityID = id;
        gameObject.SetActive(true);
        SlideIn();
    }

    void Start() {
    }

    void OnEnable() {
        Load();
    }

    void Load() {
        var fmanager = Archon.Instance.FacebookManager;

        fmanager.LoadLeaderboard((bool success) => {
                if (success) {
                    Refresh();
                    Loaded = true;
                }
            }, true);
    }

    public void Refresh() {
        RemoveOldItems();
        var fmanager = Archon.Instance.FacebookManager;

        Items = new List<ManagerItemController>();
        var count = FacebookManager.Leaderboard.Count;
        // Only the first match is subtracted, so the row count is the leaderboard size minus one
        // when the user appears in it.
        for (var jj = 0; jj < count; jj++)
        {
            if(FacebookManager.Leaderboard[jj].ID == fmanager.GetUserID())
            {
                count -= 1;
                break;
            }
        }

        var height = 120;
        var yDelta = -height / 2f;

        // Resizes Content by the gap between count * 120 and its current height, so 4 rows target
        // 480.
        Content.sizeDelta += new Vector2(0, count * height - Content.rect.height);

        for (int ii = 0; ii < count; ii++) {
            var o = Instantiate(Prefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
            o.transform.SetParent(Content);
            o.transform.localScale = new Vector3(1, 1, 1);
            o.transform.localPosition = new Vector3(183, yDelta, 0);

            var item = o.GetComponent<ManagerItemController>();
            Items.Add(item);

            yDelta -= height;
        }

        RefreshValues();
    }

    public void RefreshValues() {
        if (!gameObject.activeSelf || Items == null) {
            return;
        }

        var fmanager = Archon.Instance.FacebookManager;

        var count = FacebookManager.Leaderboard.Count;

        // j indexes rows separately from ii because the user's entry is skipped. With the user at
        // index 1 of 3, entries 0 and 2 fill rows 0 and 1.
        var j = 0;
        for (int ii = 0; ii < count; ii++) {
            if (FacebookManager.Leaderboard[ii].ID != fmanager.GetUserID())
            {
                var item = Items[j++];
                item.Set(FacebookManager.Leaderboard[ii]);
            }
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

    public void ManagerSelected(string id, string pic_url)
    {
        GameController.BossPanel.ManagerSelected(id, pic_url);
        SlideOut();
    }

    public void BackButtonPressed() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        SlideOut();
    }
}
