/*
 * Plays a beam effect. After a 0.35 s wait it spends about 0.2 s cloning beamObj in a column going
 * downward, 4 units apart. Meanwhile every beam widens and the beams spread alternately left and
 * right.
 */
using UnityEngine;
using System.Collections;

public class FireWeapon_Prototype : doRoutine
{
	public GameObject beamObj;

	public override IEnumerator Do()
    {
		float time = 0.2f;

		float dist = 0;
		float scale = 0.6f;

		yield return new WaitForSeconds(0.35f);

		// One clone per 0.0005 s of frame time, e.g. about 33 per frame at 60 fps; the 100 cap is
		// checked before each frame's spawning.
		float tPerBeam = 0.0005f;
		float t = 0;

		float dPerBeam = 4f;
		int numBeams = 100;

		System.Collections.Generic.List<GameObject> beams = new System.Collections.Generic.List<GameObject>();
		beams.Add(beamObj);

		Vector3 cursor = beamObj.transform.localPosition;
		while(true)
		{
			yield return 1;
			t -= Time.deltaTime;

			if(time > 0)
			{
				time -= Time.deltaTime;
			}
			else
			{
				yield break;
			}

			scale += Time.deltaTime * 0.25f;
			dist += Time.deltaTime * 0.35f;
			Vector3 newS = beamObj.transform.localScale;
			newS.x = scale;
			for(int j = 0; j < beams.Count; j++)
			{
				// Even indices, including the original, go to +dist/2 and odd ones to -dist/2.
				float s = -dist / 2f;
				if(j % 2 == 0)
				{
					s = dist / 2f;
				}
				Vector3 p = beams[j].transform.localPosition;
				p.x = s;
				beams[j].transform.localPosition = p;
				beams[j].transform.localScale = newS;
			}

			if(beams.Count >= numBeams)
				continue;

			while(t < 0)
			{
				t += tPerBeam;
				cursor += new Vector3(0, -dPerBeam, 0);
				GameObject go = Instantiate<GameObject>(beamObj);
				beams.Add(go);
				go.transform.parent = beamObj.transform.parent;
				go.transform.localPosition = cursor;
			}
		}
	}
}
