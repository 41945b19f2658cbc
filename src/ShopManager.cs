/*
 * Holds a fixed catalog of diamond purchase items and looks entries up by array position or by
 * product id. GetShopItemIndex turns a product id into the position that GetShopItem(int) and
 * GetShopItemPrice take, and returns -1 when nothing matches. Prices are read from
 * Purchasing.ProductPrices at that same position.
 */
using UnityEngine;

public class ShopManager
{
	private static GameController _GameController = null;

	private static GameController GameController
	{
		get{
			// The GameController is fetched from the main camera on first access and cached, and
			// it is fetched again while the cache is still null.
			if(_GameController == null)
				_GameController = Camera.main.GetComponent<GameController>();
			return _GameController;
		}
	}

	public class ShopItem
	{
		public string ProductId;
		public string Name;
		public string Description;
		public int Amount;

		public ShopItem(string product_id, string name, int amount, string description)
		{
			ProductId = product_id;
			Name = name;
			Description = description;
			Amount = amount;
		}
	}

	/// <summary>
	/// The array order defines the integer ids used by GetShopItem(int), GetShopItemIndex and
	/// GetShopItemPrice.
	/// </summary>
	public static ShopItem[] ShopItems = new ShopItem[]
	{
		new ShopItem("com.talbetro.ig.dimes100", "100 Diamonds", 100, "Get a fist full of diamonds."),
		new ShopItem("com.talbetro.ig.dimes300", "300 Diamonds", 500, "Get a pouch full of diamonds."),
		new ShopItem("com.talbetro.ig.dimes1000", "1,000 Diamonds", 1000, "Get a case full of diamonds."),
		new ShopItem("com.talbetro.ig.dimes5000", "5,000 Diamonds", 5000, "Get a van full of diamonds."),
		new ShopItem("com.talbetro.ig.dimes10000", "10,000 Diamonds", 10000, "Get a warehouse full of diamonds."),
	};

	public static ShopItem GetShopItem(int id)
	{
		return ShopItems[id];
	}

	public static ShopItem GetShopItem(string product_id)
	{
		foreach(ShopItem item in ShopItems)
		{
			if(item.ProductId == product_id)
			{
				return item;
			}
		}
		return null;
	}

	public static int GetShopItemIndex(string product_id)
	{
		int index = 0;
		foreach(ShopItem item in ShopItems)
		{
			if(item.ProductId == product_id)
			{
				return index;
			}
			index += 1;
		}
		return -1;
	}

	public static int GetMaxShopItems()
	{
		return ShopItems.Length;
	}

	public static string GetShopItemPrice(int id)
	{
		// A -1 from GetShopItemIndex yields "Invalid" here instead of an index error.
		if(id < 0) return "Invalid";

		return Purchasing.ProductPrices[id];
	}
}
