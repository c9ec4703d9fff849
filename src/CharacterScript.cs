/*
 * Carries one integer, Boost, on a character's object.
 */
using UnityEngine;

public class CharacterScript : MonoBehaviour
{
	public int Boost;
}
