/*
 * Empty MonoBehaviour with an empty public constructor and no state.
 */
using UnityEngine;

public class Highscore : MonoBehaviour {

	public Highscore() {

	}
	
}
