/*
 * Attaches one CharacterType value, set in the Inspector, to a game object.
 */
using UnityEngine;

public class CharacterButton : MonoBehaviour {
	public CharacterType character;
}
