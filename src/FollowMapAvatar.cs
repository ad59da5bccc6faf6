/*
 * Keeps the camSnapper's truePos on the world map avatar. It jumps straight to the avatar in Start
 * and on the first Update, then eases toward it each frame at 5 times deltaTime.
 */
using UnityEngine;

public class FollowMapAvatar : MonoBehaviour
{
	private camSnapper cs;
	private bool firstUpdate = true;

	// Use this for initialization
	void Start ()
    {
		cs = GetComponent<camSnapper>();
		if(worldMapAvatar.inst != null)
		{
			cs.truePos = worldMapAvatar.inst.transform.position;
		}
	}

	void Update()
	{
		if(firstUpdate)
		{
			firstUpdate = false;
			if(worldMapAvatar.inst != null)
			{
				cs.truePos = worldMapAvatar.inst.transform.position;
			}
		}

		if(worldMapAvatar.inst != null)
		{
			cs.truePos = Vector3.Lerp(cs.truePos, worldMapAvatar.inst.transform.position, Time.deltaTime * 5f);
		}
	}
}
