/*
 * Forwards to Unity's Random.Range: the float overload's max is inclusive, the int overload's
 * exclusive.
 */
using UnityEngine;

public class RandomGenerator : IRandomGenerator
{
	public float RandomFromRange(float min, float max)
	{
		return Random.Range(min,max);
	}

	public int RandomFromRange(int min, int max)
	{
		return Random.Range(min,max);
	}
}
