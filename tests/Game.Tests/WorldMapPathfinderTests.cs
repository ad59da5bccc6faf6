using System;
using System.Collections;
using UnityEngine;
using Xunit;

// Route finding on the world map: the avatar's route runs along adjacent nodes (those within 24
// units) from its node to the clicked location, and a location no road reaches gives no route.
public class WorldMapPathfinderTests
{
	public WorldMapPathfinderTests()
	{
		EngineLoop.Reset();
		// As loadingScreen.LoadLevel does before a scene's nodes register.
		worldMapNode.numNodes = 0;
	}

	static worldMapNode Node(float x, float y)
	{
		GameObject g = new GameObject("node");
		g.transform.position = new Vector3(x, y, 0f);
		g.AddComponent<SpriteRenderer>();
		return g.AddComponent<worldMapNode>();
	}

	// A location registered in the node list as its Awake does, left inactive so that the art and
	// save its Awake and Start want are not needed.
	static mapLocation Location(float x, float y)
	{
		GameObject g = new GameObject("location");
		g.SetActive(false);
		g.transform.position = new Vector3(x, y, 0f);
		mapLocation ml = g.AddComponent<mapLocation>();
		worldMapNode.allNodes[worldMapNode.numNodes] = ml;
		worldMapNode.numNodes++;
		return ml;
	}

	static worldMapNode[] Route(worldMapNode from, mapLocation to)
	{
		IEnumerator search = worldMapPathfinder.GetPath(from, to);
		while (search.MoveNext()) {
		}
		return worldMapPathfinder.outPath;
	}

	[Fact]
	public void RouteRunsAlongAdjacentNodesToTheLocation()
	{
		// A road bending north, with a dead end beside its start.
		worldMapNode a = Node(0f, 0f);
		worldMapNode b = Node(20f, 0f);
		worldMapNode c = Node(40f, 0f);
		worldMapNode d = Node(40f, 20f);
		Node(0f, 20f);
		mapLocation town = Location(40f, 40f);
		EngineLoop.RunFrame();

		Assert.Equal(new worldMapNode[] { a, b, c, d, town }, Route(a, town));
		// Starting beside it, the route is just the two.
		Assert.Equal(new worldMapNode[] { d, town }, Route(d, town));
	}

	[Fact]
	public void LocationNoRoadReachesGivesNoRoute()
	{
		worldMapNode a = Node(0f, 0f);
		Node(20f, 0f);
		mapLocation near = Location(40f, 0f);
		mapLocation island = Location(200f, 200f);
		EngineLoop.RunFrame();

		Assert.NotNull(Route(a, near));
		Assert.Null(Route(a, island));
	}
}
