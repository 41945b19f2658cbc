/*
 * Marks an object as a Bomby bomb; BombSize sets both the bomb prefab's size and the height at
 * which BombyController treats a falling bomb as having landed.
 */
using UnityEngine;

public class BombController : MonoBehaviour
{
	public static float BombSize = 64;
}
