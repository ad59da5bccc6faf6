/*
 * Holds a mapState assigned in the inspector.
 */
using UnityEngine;

public class newGameMap : MonoBehaviour {

	public mapState newGameMapState;

}
