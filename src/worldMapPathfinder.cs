using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Route finding over the world map's node graph, where each node's neighbours are its Adjacent()
/// list. GetPath is an A* search by straight-line distance and leaves the route in outPath, from
/// the start node to the location inclusive; when the location cannot be reached outPath is null,
/// which worldMapAvatar.SetPath ignores.
/// </summary>
public class worldMapPathfinder {
	public static worldMapNode[] outPath;

	/// <summary>
	/// Nodes looked at before the search waits for the next frame.
	/// </summary>
	static int nodesPerFrame = 200;

	public static IEnumerator GetPath(worldMapNode from, mapLocation to) {
		outPath = null;

		List<worldMapNode> open = new List<worldMapNode>();
		List<worldMapNode> closed = new List<worldMapNode>();
		Dictionary<worldMapNode, worldMapNode> cameFrom = new Dictionary<worldMapNode, worldMapNode>();
		Dictionary<worldMapNode, float> cost = new Dictionary<worldMapNode, float>();

		open.Add(from);
		cost[from] = 0f;
		int looked = 0;

		while (open.Count > 0) {
			// Takes the open node with the lowest cost so far plus straight distance to the goal.
			int best = 0;
			float bestScore = 0f;
			for (int i = 0; i < open.Count; i++) {
				float score = cost[open[i]] + Vector2.Distance(open[i].transform.position, to.transform.position);
				if (i == 0 || score < bestScore) {
					best = i;
					bestScore = score;
				}
			}
			worldMapNode current = open[best];
			open.RemoveAt(best);

			if (current == to) {
				List<worldMapNode> route = new List<worldMapNode>();
				worldMapNode n = current;
				route.Add(n);
				while (n != from) {
					n = cameFrom[n];
					route.Add(n);
				}
				route.Reverse();
				outPath = route.ToArray();
				yield break;
			}
			closed.Add(current);

			// A node that has not looked for its neighbours yet has none.
			worldMapNode[] adjacent = current.Adjacent();
			if (adjacent != null) {
				for (int i = 0; i < adjacent.Length; i++) {
					worldMapNode next = adjacent[i];
					// Each node lists itself among its neighbours.
					if (next == null || next == current || closed.Contains(next)) {
						continue;
					}
					float c = cost[current] + Vector2.Distance(current.transform.position, next.transform.position);
					if (!cost.ContainsKey(next) || c < cost[next]) {
						cost[next] = c;
						cameFrom[next] = current;
						if (!open.Contains(next)) {
							open.Add(next);
						}
					}
				}
			}

			looked++;
			if (looked % nodesPerFrame == 0) {
				yield return null;
			}
		}
	}
}
