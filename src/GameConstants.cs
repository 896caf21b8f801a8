/*
 * Holds a static init flag that starts false.
 */
using UnityEngine;

public class GameConstants : MonoBehaviour 
{

	public static bool init=false;
}
