/*
 * Holds art arrays the scene assigns, which scripts read by index.
 */
using UnityEngine;

public class GameResources : MonoBehaviour
{
	public Transform[] ItemIconPrefabs;
	public Sprite[] FemaleFaceTextures;
	public Sprite[] MaleFaceTextures;
	public Sprite[] BossPerkTextures;
	public Sprite[] ShopItemSprites;
}
