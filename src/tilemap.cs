/*
 * Registers itself as the static instance in Start and lays a width × height grid of background
 * sprites from origin, spaced resolution apart at z 100. GetCenter and GetTransform read that
 * instance, so they work only after Start.
 */
using UnityEngine;

public class tilemap : MonoBehaviour {

	public int resolution;

	public int width;
	public int height;

	public Vector2 origin;

	public static tilemap inst;

	tile[,] map;

	public Sprite background;

	void Start() {
		inst = this;
		map = new tile[width, height];
		GenerateBackground ();
	}

	void GenerateTiles() {
		map = new tile[width, height];
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				map [x, y] = new tile (x, y);
			}
		}
	}

	void GenerateBackground() {
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				GameObject newSp = spriteRef.GetSpriteObject ("spriteObject");
				newSp.GetComponent<SpriteRenderer> ().sprite = background;
				newSp.transform.position = (Vector3) origin + new Vector3 (x*resolution, y*resolution, 100);
				newSp.transform.parent = transform;
			}
		}
	}

	/// <summary>
	/// With origin (0,0) and resolution 16, cell (2,3) centres at (32,48).
	/// </summary>
	public static Vector2 GetCenter(int x, int y) {
		return inst.origin + new Vector2 (inst.resolution * x, inst.resolution * y);
	}

	public static Transform GetTransform() {
		return inst.transform;
	}
}
