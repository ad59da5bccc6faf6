using UnityEngine;

/// <summary>
/// Holder of the old world map's location sprites, reached through inst like spriteRef. Castles
/// 0 and 1 are the two castle styles and 3 the forest castle; town 1 is the forest town.
/// </summary>
public class mapSprites : MonoBehaviour {
	public Sprite[] castles;
	public Sprite[] towns;

	public static mapSprites inst;

	void Awake () {
		inst = this;
	}

	public static Sprite GetCastle (int type) {
		return inst.castles[type];
	}

	public static Sprite GetTown (int type) {
		return inst.towns[type];
	}
}
