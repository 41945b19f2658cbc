/*
 * Full-screen notice for a new rank. Show(true) takes the current rank from RanksManager and fills
 * in its name, its diamond reward, any newly unlocked minigames and up to three boss perk icons,
 * then activates the object. All three icons are hidden first, so slots this rank does not use
 * stay hidden; Show(false) and Tapped hide the notice.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RankedUpDialogController : MonoBehaviour {
    public Image[] PerkIcons;
    public TextMeshProUGUI[] PerkText;
    public TextMeshProUGUI RankText;
    public TextMeshProUGUI MinigamesText;
    public TextMeshProUGUI Diamonds;


    private GameResources _GameResources;
    private GameResources GameResources {
        get {
            if (_GameResources == null)
                _GameResources = Camera.main.GetComponent<GameResources>();
            return _GameResources;
        }
    }

    public void Show(bool show) {
        GameData data = Archon.Instance.GameData;

        if (show) {
            RankText.text = "New rank is " + RanksManager.GetRank(data.Rank).Name;
            Diamonds.text = RanksManager.GetRank(data.Rank).UnlockReward.ToString();

            MinigamesText.text = string.Empty;
            for (int i = 0; i < 3; i++) {
                PerkIcons[i].gameObject.SetActive(false);
            }

            // Get the vars
            RanksManager.RankUnlocks unlocks = RanksManager.GetUnlocks(data.Rank);

            // Minis
            int minigamesStart = unlocks.MiniUnlocks & 255;
            // MiniUnlocks packs an inclusive range: the low 8 bits give the first minigame and the
            // higher bits the last, and an end of 0 means none. For 0x0503 the start is 3 and the
            // end is 5, giving three names joined with commas.
            int minigamesEnd = unlocks.MiniUnlocks >> 8;

            if (minigamesEnd != 0) {
                // The singular label is used only when start and end are equal.
                string text = ((minigamesStart == minigamesEnd) ? "Minigame " : "Minigames ");
                for (int i = minigamesStart; i < minigamesEnd + 1; i++) {
                    text += MinigamesManager.GetMinigame((eMinigame)i).Name;
                    if (i != minigamesEnd) {
                        text += ", ";
                    }
                }

                MinigamesText.text = text;
            }

            // Boss Perks
            int bossPerkStart = unlocks.BossPerkUnlocks & 255;
            int bossPerkEnd = unlocks.BossPerkUnlocks >> 8;

            // get the perks
            if (bossPerkEnd != 0) {
                for (int i = bossPerkStart; i < bossPerkEnd + 1; i++) {
                    string text = "Boss perk ";
                    text += BossManager.GetBossPerk((eBossPerk)i).Name;
                    // Perk i fills slot i - start, so the first perk of the range lands in slot 0;
                    // BossPerkUnlocks uses the same packing as MiniUnlocks.
                    PerkIcons[i - bossPerkStart].gameObject.SetActive(true);
                    PerkText[i - bossPerkStart].text = text;
                    PerkIcons[i - bossPerkStart].sprite = GameResources.BossPerkTextures[i];
                }
            }

            this.gameObject.SetActive(true);
        } else {
            this.gameObject.SetActive(false);
        }
    }

    public void Tapped() {
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);
        Show(false);
    }
}
