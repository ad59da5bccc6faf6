// Builds the generated battle ("battle02") that the old world map loads, in place of its scene
// file: the common battle pieces, with the grid under battleGenerator (which sizes it and makes the
// plains), the forest (forestMaster) that forestLevelGenerator carves a clearing through, placing
// the enemies and the allies (allyGen: currentGame's hero and followers), debugRank (F1), and the way back to the
// old map after a win (SkipPostBattleToScene: the after-battle screen reads a campaign's party, which this has not).
using UnityEngine;

public static class Battle02Scene
{
	public static void Build()
	{
		WorldMapScene.OldGame();
		string title = currentGame.CurrentLocation().locationName;
		Gridmap grid = BattleScene.Common(string.IsNullOrEmpty(title) ? "Forest" : title, Vector2.zero);
		// The allies are allyGen's, so there is no party to draft.
		mapInfo.inst.skipPreparation = true;

		GameObject gen = new GameObject("battleGenerator");
		gen.SetActive(false);
		grid.transform.SetParent(gen.transform);
		battleGenerator generator = gen.AddComponent<battleGenerator>();
		generator.seed = currentGame.CurrentLocation().seed;
		// The grid spans 1024 by 1024 (chosen plainly): the circle a look at a unit draws (up to 256) stays on it around
		// any unit in the forest, whose trees stand within 256 of the centre.
		generator.bound = new Vector2(512, 512);
		gen.AddComponent<plainsMaker>();
		gen.SetActive(true);

		GameObject trees = new GameObject("forestMaster");
		trees.SetActive(false);
		forestMaster forest = trees.AddComponent<forestMaster>();
		forest.origin = new Vector2(-256, -256);
		forest.dimension = new Vector2(512, 512);
		forest.tileDim = new Vector2(32, 32);
		forest.spruces = new GameObject[] { Resources.Load<GameObject>("battle02/spruce") };
		trees.SetActive(true);

		enemiesPresent enemies = new GameObject("enemiesPresent").AddComponent<enemiesPresent>();
		enemies.minLevel = 1;
		enemies.maxLevel = 2;
		enemies.classes = new fjob[] { fjob.Swordsman, fjob.Archer };

		GameObject level = new GameObject("forestLevelGenerator");
		level.SetActive(false);
		forestLevelGenerator flg = level.AddComponent<forestLevelGenerator>();
		flg.allyGen = Resources.Load<GameObject>("battle02/allyGen");
		flg.unit = Resources.Load<GameObject>("battle02/enemy");
		flg.maxEnemies = 2;
		flg.minEraserRadius = 24;
		flg.maxEraserRadius = 40;
		flg.maxEraserDistance = 200;
		flg.minStartEndDistance = 80;
		flg.maxStartEndDistance = 140;
		flg.obstMask = LayerMask.GetMask("obstacle");
		level.SetActive(true);

		new GameObject("debugRank").AddComponent<debugRank>();
		new GameObject("SkipPostBattleToScene").AddComponent<SkipPostBattleToScene>().toScene = "worldMap";
	}
}
