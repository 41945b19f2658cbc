/*
 * Shows one incoming Facebook app request with the sender's name, message and profile picture.
 * Accepting deletes the request through FacebookManager and reacts to the result.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RequestItemController : MonoBehaviour 
{
	public Image		Icon;
	public TextMeshProUGUI	Name;
	public TextMeshProUGUI	Message;
	private FacebookManager.AppRequest Entry;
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

	public void Set( FacebookManager.AppRequest entry )
	{
		Entry = entry;

		UpdateUI();
	}

	public void UpdateUI()
	{
		Name.text = Entry.From.Name;
		Message.text = Entry.Message;

		var fb = Archon.Instance.FacebookManager;

		fb.DownloadFriendProfilePic( Entry.ID, Entry.From.Url, (sprite) => 
		{
			Icon.sprite = sprite;
		} );
	}

	/// <summary>
	/// The sender's name is read before the asynchronous delete. On success the list refreshes, and
	/// a request whose Data is "freegame1" also opens the vault raid with a notification. The gift
	/// count is updated whether or not the delete succeeded.
	/// </summary>
	public void AcceptPressed()
	{
		var name = Entry.From.Name;

		var fb = Archon.Instance.FacebookManager;

		fb.DeleteAppRequest( Entry.ID, (success)=>
		{
			if ( success)
			{
				this.GameController.RequestsPanel.Refresh();
			}

			if( success && Entry.Data == "freegame1" )
			{
				this.GameController.ShowVaultRaid();
				this.GameController.ShowNotification("Free Game!", name + " sent you a free game!");
			}
			
			this.GameController.UpdateGiftsAvailable();
		});
	}
}
