/*
 * Renders one shop row and handles its buy button. A negative id marks the rewarded-ad row, which
 * grants 5 Coins after a completed ad. Any other id is a ShopManager entry bought as an in-app
 * product through Archon.Instance.Purchasing. Set must come before BuyPressed, since both the ad
 * and purchase callbacks report through the stored ShopPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopItemController : MonoBehaviour 
{
	public Image		Icon;
	public TextMeshProUGUI	Name;
	public TextMeshProUGUI	Price;
	public TextMeshProUGUI	Description;
    private GameResources _GameResources = null;
    private GameResources GameResources
    {
        get
        {
            if ( _GameResources == null )
            {
                _GameResources = Camera.main.GetComponent<GameResources>();
            }
            return _GameResources;
        }
    }
	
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

	private ShopPanelController		ShopPanel;
	private int						ShopItemID = -1;

	public void Set( int id, ShopPanelController panel )
	{
		ShopItemID = id;
		if( id < 0 )
		{
            Name.text = "5 Diamonds";
		}
		else
		{
            Name.text = ShopManager.GetShopItem( id ).Name;
        }

        UpdateUI();
		ShopPanel = panel;
	}

	void Start () 
	{
	}

	public void UpdateUI()
	{
		var gameData = Archon.Instance.GameData;

		if( ShopItemID < 0 )
		{
            Name.text = "5 Diamonds";
            Price.text = "FREE";
            Description.text = "Watch an ad and get free diamonds!";

            // The ad row uses the last sprite in ShopItemSprites, while product rows use their own
            // id as the sprite index.
            Icon.sprite = GameResources.ShopItemSprites[GameResources.ShopItemSprites.Length-1];
        }
        else
        {
            var item = ShopManager.GetShopItem(ShopItemID);

            Icon.sprite = GameResources.ShopItemSprites[ShopItemID];
            Description.text = item.Description;
            Name.text = item.Name;
            Price.text = ShopManager.GetShopItemPrice(ShopItemID);
        }
	}

	public void UpdatePrice( string price )
	{
		Price.text = price;
	}

	public void BuyPressed()
	{
        AudioManager.Instance.PlaySound(AudioManager.SFX_BUTTON_TAP);

        var data = Archon.Instance.GameData;

		if( ShopItemID < 0 )
		{
            AdsController.Instance.ShowRewarded((amount) =>
            {
                // An amount of 0 means the ad failed or was not finished, so no coins are granted.
                // The balance display is refreshed in both outcomes.
                if (amount == 0)
                {
                    this.GameController.ShowNotification("Oops", "Sorry, there was an error or you did not finish watching the ad.");
                }
                else
                {
				    data.Coins += 5;
				    data.TotalCoins += 5;
				    Archon.Instance.SaveGame();

                    AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);

				    this.GameController.RefreshAllUI();
                }

                ShopPanel.UpdateBalance();
			} );
		}
		else
		{
			var shopItem = ShopManager.GetShopItem( ShopItemID );

			// The completion callback is registered before BuyProduct starts the purchase. It
			// credits whatever product id the purchase system reports, not this row's ShopItemID.
			Archon.Instance.Purchasing.SubscribePurchaseComplete( (product_id) => 
			{
				PurchaseItem( product_id );
			} );

			Archon.Instance.Purchasing.BuyProduct( ShopManager.GetShopItemIndex( shopItem.ProductId ) );
		}
	}

	void PurchaseItem( string product_id )
	{
        var gameData = Archon.Instance.GameData;
        int map_id = ShopManager.GetShopItemIndex(product_id);

        // A product id that ShopManager cannot map is ignored, with no coins or sound.
        if (map_id < 0)
            return;

        var shopItem = ShopManager.GetShopItem(product_id);
        AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);

        // Both spendable Coins and lifetime TotalCoins grow by the product's Amount, and the game
        // is saved before the UI refresh.
        gameData.Coins += shopItem.Amount;
		gameData.TotalCoins += shopItem.Amount;
		Archon.Instance.SaveGame();
        ShopPanel.UpdateBalance();

        this.GameController.RefreshAllUI();
    }
}
