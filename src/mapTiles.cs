using UnityEngine;

/// <summary>
/// Holder of the old world map's ground tiles and cloud prefabs, reached through inst like
/// spriteRef. The same seed always gives the same pick; unlike spriteRef's Random* helpers these
/// leave Unity's shared random generator alone, since mapGen and cloudGen keep drawing from it.
/// </summary>
public class mapTiles : MonoBehaviour {
	public Sprite[] plains;
	public GameObject[] clouds;

	public static mapTiles inst;

	void Awake () {
		inst = this;
	}

	public static Sprite RandomPlainsSprite (int seed) {
		return inst.plains[new System.Random(seed).Next(inst.plains.Length)];
	}

	public static GameObject RandomCloud (int seed) {
		return inst.clouds[new System.Random(seed).Next(inst.clouds.Length)];
	}
}
