/*
 * Fills one leaderboard row from a FacebookManager entry and loads the friend's profile picture
 * into its icon when the download callback fires.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LeaderboardItemController : MonoBehaviour 
{
	public Image		Icon;
	public TextMeshProUGUI	Name;
	public TextMeshProUGUI	Position;
	public TextMeshProUGUI	Score;
	private FacebookManager.LeaderboardEntry Entry;
	private GameController			_GameController = null;
	private GameController			GameController
	{
		get
		{
			if ( _GameController == null )
			{
				_GameController = Camera.main.GetComponent<GameController>();
			}

			return _GameController;
		}
	}
	
	void Start () 
	{
	}

	void Update () 
	{
	}

	public void Set( FacebookManager.LeaderboardEntry entry )
	{
		Entry = entry;

		UpdateUI();
	}

	public void UpdateUI()
	{
		Name.text = Entry.Name;
		// Position is zero-based, so the first entry shows as 1 with its ordinal suffix. The score
		// is decompressed before being formatted.
		Position.text = (Utils.AddOrdinalSuffix(Entry.Position + 1));
		Score.text = Utils.NumberToString(Utils.DecompressScore(Entry.Score), false);

		var fb = Archon.Instance.FacebookManager;

		fb.DownloadFriendProfilePic( Entry.ID, Entry.Url, (sprite) => 
		{
			Icon.sprite = sprite;
		} );
	}
}
