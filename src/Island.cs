/*
 * Inspector-set data for one island; it has no behaviour of its own.
 */
using UnityEngine;

public class Island : MonoBehaviour
{
	public int meshType;
	public bool isBackground;
	public IslandType type;
	public int elementsAmount = 5;
	public float elementsSize = 0.05f;
	public Vector3 islandSize = Vector3.one;
}
