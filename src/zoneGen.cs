using UnityEngine;

/// <summary>
/// Generates the old world map's locations: numLocations copies of locationPrefab at random
/// places in the rectangle from localOrigin to localOrigin + size (local to this object), each a
/// random castle, town or campsite with a name from its own seed. The layout comes from the
/// current save's seed, or from seed when no game is loaded, so a save always sees the same map.
/// worldMap reads the rectangle in its Awake and mLocs in its Start, so mLocs is filled in Awake.
/// </summary>
public class zoneGen : MonoBehaviour {
	public Vector2 localOrigin;
	public Vector2 size;

	public mapLocationOLD locationPrefab;
	public int numLocations = 10;
	public int seed;

	public mapLocationOLD[] mLocs;

	void Awake () {
		int s = seed;
		if (currentGame.IsPresent() && currentGame.inst.currentSave != null) {
			s = currentGame.inst.currentSave.seed;
		}
		// A generator of its own, since naming a location reseeds Unity's shared one.
		System.Random r = new System.Random(s);

		mLocs = new mapLocationOLD[numLocations];
		for (int i = 0; i < numLocations; i++) {
			mapLocationOLD ml = Instantiate(locationPrefab);
			ml.transform.parent = transform;
			ml.transform.localPosition = localOrigin + new Vector2((float)r.NextDouble() * size.x, (float)r.NextDouble() * size.y);
			// 0 castle, 1 town, 2 campsite, as mapLocationOLD.Randomize names them.
			ml.type = r.Next(3);
			ml.Randomize(r.Next());
			mLocs[i] = ml;
		}
	}
}
