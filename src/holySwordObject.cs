/*
 * Holds the 2D collider that the sword mode tests units' positions against.
 */
using UnityEngine;

public class holySwordObject : MonoBehaviour {

	public Collider2D hitbox;

}
