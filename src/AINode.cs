/*
 * Keeps a shared static list of every awakened node, each with a lowercased tag, so AI code can
 * look nodes up by tag. Awake builds the list on the first registration, and GetNodes filters it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AINode : MonoBehaviour
{
	public string aiTag;
	
	private void Awake()
	{
		this.aiTag = this.aiTag.ToLower();
		if (AINode.firstInst == null)
		{
			AINode.firstInst = this;
			AINode.nodes = new List<AINode>();
		}
		AINode.nodes.Add(this);
	}
	
	public static List<AINode> GetNodes(string tag = "")
	{
		tag = tag.ToLower();
		List<AINode> list = new List<AINode>();
		if (AINode.nodes == null)
		{
			return list;
		}
		foreach (AINode ainode in AINode.nodes)
		{
			// Tags are compared after lowercasing, and an empty tag returns every registered node.
			if (tag.Equals(ainode.aiTag) || tag == string.Empty)
			{
				list.Add(ainode);
			}
		}
		return list;
	}
	
	public static List<AINode> nodes;
	
	public static AINode firstInst;
}
