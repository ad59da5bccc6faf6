/*
 * Pairs world-map nodes with shop states by shared index, and serves as the fallback source of
 * shop states for the scene.
 */
using UnityEngine;

public class shopLocation : MonoBehaviour {

	public static shopLocation inst;
	public worldMapNode[] locations;
	public shop.shopState[] shopStates;

	void Awake()
	{
		inst = this;
	}

	void Start () 
	{
	
	}

	public static shop.shopState ShopAt(worldMapNode w)
	{
		for (int i = 0; i < inst.locations.Length; i++)
		{
			// A node whose index is past the end of shopStates has no shop, so the two arrays must
			// stay aligned.
			if (w == inst.locations[i] && i < inst.shopStates.Length)
			{
				return inst.shopStates[i];
			}
		}
		return null;
	}
	
	public static shop.shopState GetShopState( int id )
	{
		for (int i = 0; i < inst.shopStates.Length; i++)
		{
			// The first state with a matching ID is returned.
			if (id == inst.shopStates[i].ID && i < inst.shopStates.Length)
			{
				return inst.shopStates[i];
			}
		}
		return null;
	}
}
