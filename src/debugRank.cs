/*
 * On each DebugButton press, calls RankUp with fjob.Ram on every follower from
 * currentGame.GetFollowers.
 */
using UnityEngine;

public class debugRank : MonoBehaviour
{
	private void Update()
	{
		if (Input.GetButtonDown("DebugButton"))
		{
			man[] followers = currentGame.GetFollowers();
			for (int i = 0; i < followers.Length; i++)
			{
				followers[i].RankUp(fjob.Ram);
			}
		}
	}
}
