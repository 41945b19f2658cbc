/*
 * Shows one friend's name and downloaded profile picture. A tap plays the button sound and passes
 * that friend's ID and picture URL to the manager panel of the GameController on the main camera.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ManagerItemController : MonoBehaviour 
{
	public Image		Icon;
	public TextMeshProUGUI	Name;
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
	
	public void Set( FacebookManager.LeaderboardEntry entry )
	{
		Entry = entry;

		UpdateUI();
	}

	public void UpdateUI()
	{
		Name.text = Entry.Name;

		var fb = Archon.Instance.FacebookManager;

		// The sprite arrives in a callback, so the icon keeps its old image until the download
		// finishes.
		fb.DownloadFriendProfilePic( Entry.ID, Entry.Url, (sprite) => 
		{
			Icon.sprite = sprite;
		} );
	}

	public void Tapped()
	{
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);

        this.GameController.ManagerPanel.ManagerSelected( Entry.ID, Entry.Url );
	}
}
