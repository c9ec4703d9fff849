/*
 * An empty behaviour marking the score card object that GameManager shows and hides.
 */
using UnityEngine;

public class ScoreCardScript : MonoBehaviour
{
}
