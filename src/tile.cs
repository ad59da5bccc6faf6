/*
 * Holds a cell's grid coordinates and obstacle flag. AddSprite spawns a SpriteRenderer at
 * tilemap.GetCenter(x, y) with z 0, parented under the tilemap, so tilemap.inst must already be
 * set.
 */
using UnityEngine;

public class tile : MonoBehaviour {

	public bool obstacle;
	public int x;
	public int y;

	public tile (int X, int Y) {
		x = X;
		y = Y;
	}

	SpriteRenderer thisSprite;
	int numSprites;

	public void AddSprite(Sprite spr, int zLayer) {
		thisSprite = new GameObject ("tileSprite").AddComponent<SpriteRenderer> ();
		thisSprite.transform.position = SpritePosition (zLayer);
		thisSprite.transform.parent = tilemap.GetTransform ();
		thisSprite.sprite = spr;
	}

	Vector3 SpritePosition(int zLayer) {
		return (Vector3) tilemap.GetCenter(x,y);
	}
}
