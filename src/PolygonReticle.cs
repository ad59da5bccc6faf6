/*
 * Spreads a ring of dot sprites along the outline of this object's PolygonCollider2D and moves
 * them around it at a constant speed. Start reads the collider's first path, sorts its vertices by
 * angle with tools.TrueAngleDegrees, sums the closed perimeter, then spawns numDots dots under a
 * holder object, evenly spaced by arc length. Each Update advances every dot's distance, and
 * GetPoint walks the sorted outline to turn that distance into a local position. Until Start runs,
 * points, totalDist and dists are unset, so Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class PolygonReticle : MonoBehaviour
{
	public GameObject dotObject;
	public GameObject toParent;
	public int numDots = 10;
	public float radius = 50;
	public float velocity = 10;
	public float dotScale = 1;
	public GameObject dotHolder;
	public bool deactivateDotHolderOnStart;
	public bool overrideColor;
	public Color newColor;
	/// <summary>
	/// Creates a holder only when none is assigned. Start also creates one if needed and re-parents
	/// it to this transform either way.
	/// </summary>
	public void AssignDotHolder()
	{
		if(dotHolder == null)
		{
			dotHolder = new GameObject("dotHolder");


			dotHolder.transform.SetParent(transform);
		}
	}
	SpriteRenderer[] dots;
	Vector2[] truePositions;
	public unit parent;
	Vector2 def = new Vector2(-10000, 0);
	float t = 0;

	jumpDots jd;

	/// <summary>
	/// Walks from points[0] along the closed outline for distFromOrigin units. Whole perimeters are
	/// removed first, up to 20 times, after which it returns zero. It then steps from vertex to
	/// vertex, wrapping to index 0, and stops partway along the first edge longer than the
	/// remainder. For example, on a 10-unit square (totalDist 40), a distance of 45 reduces to 5
	/// and lands halfway along the first edge.
	/// </summary>
	Vector2 GetPoint(float distFromOrigin)
	{
		if(points == null || points.Count == 0)
		{
			Debug.Log("No points!");
			return(Vector2.zero);
		}
		Vector2 a = points[0];
		int index = 0;

		int overflow = 0;
		// When totalDist is zero, any positive distance hits the 20-pass cap and returns zero.
		while(distFromOrigin > totalDist)
		{
			overflow++;
			distFromOrigin-=totalDist;
			if(overflow > 20)
			{
				return(Vector2.zero);
			}
		}
		overflow = 0;
		// Remainders of 0.1 or less return the current vertex. The 1000-step cap deactivates the
		// whole object instead of looping forever.
		while(distFromOrigin > 0.1f)
		{
			if(overflow > 1000)
			{
				Debug.Log("Something broke...");
				Debug.Log("Distfrom origin = "+distFromOrigin+" ovv "+overflow);
				gameObject.SetActive(false);
				return(Vector2.zero);
			}
			overflow++;
			int nextIndex = index+1;
			if(nextIndex >= points.Count)
			{
				nextIndex = 0;
			}
			float d = Vector2.Distance(a,points[nextIndex]);
			if(d <= distFromOrigin)
			{
				a = points[nextIndex];
				distFromOrigin -= d;
				index++;
			}
			else
			{
				a = Vector2.MoveTowards(a,points[nextIndex],distFromOrigin);
				distFromOrigin = -100;
			}
		}
		return(a);
	}


	void Start()
	{
		if(dotHolder == null)
		{
			dotHolder = new GameObject("dotHolder");
		}
		if(deactivateDotHolderOnStart)
		{
			dotHolder.SetActive(false);
		}
		points = new List<Vector2>();
		// Requires a PolygonCollider2D on this object, and only path 0 is used.
		PolygonCollider2D pc = GetComponent<PolygonCollider2D>();


		List<Vector2> tempPoints = new List<Vector2>();
		tempPoints.AddRange(pc.GetPath(0));

		int overflow = 0;
		Debug.Log("Points..."+pc.GetPath(0).Length);
		int ogCount = tempPoints.Count;
		// Selection sort: each pass removes the vertex with the smallest angle and appends it, so
		// points ends up ordered around the local origin. The index < 0 test makes the first
		// vertex the starting candidate on each pass.
		while(tempPoints.Count > 0)
		{
			overflow++;
			if(overflow > ogCount*2+50)
			{
				Debug.Log("Let's get out");
				gameObject.SetActive(false);
				return;
			}
			Vector2 a = Vector2.zero;
			float d = 1000000;
			int index = -1;
			for(int i = 0; i < tempPoints.Count; i++)
			{
				if(tools.TrueAngleDegrees(tempPoints[i]) < d || index < 0)
				{
					a = tempPoints[i];
					d = tools.TrueAngleDegrees(tempPoints[i]);
					index = i;
				}
			}
			if(index >= 0)
			{
				tempPoints.RemoveAt(index);
				points.Add(a);
			}
			else
			{
				break;
			}
		}
		// Perimeter of the closed loop, including the edge from the last vertex back to the first.
		totalDist = 0;
		for(int i = 1; i < points.Count; i++)
		{
			totalDist += (points[i]-points[i-1]).magnitude;
		}
		totalDist+=(points[0]-points[points.Count-1]).magnitude;
		dotHolder.transform.SetParent(transform);
		dotHolder.transform.localPosition = Vector3.zero;
		dots = new SpriteRenderer[numDots];
		truePositions = new Vector2[numDots];
		dists = new float[numDots];
		for(int i = 0; i < numDots; i++)
		{
			dots[i] = (Instantiate(dotObject)as GameObject).GetComponent<SpriteRenderer>();
			dots[i].transform.SetParent(dotHolder.transform);
			// Starting distances are spaced by totalDist/numDots and offset by one full lap. For
			// example, 4 dots on a 40-unit outline start at 40, 50, 60 and 70.
			dists[i] = totalDist*((float)(i)/(float)(numDots)+1);
			dots[i].transform.localPosition = GetPoint(dists[i]);
			truePositions[i] = GetPoint(dists[i]);
			dots[i].gameObject.layer = gameObject.layer;
		}
		// Matching prevRadius keeps the first Update from treating radius as changed.
		prevRadius = radius;

		jd = GetComponentInChildren<jumpDots>();
		if(jd != null)
		{
			jd.parent = parent;
			jd.initialVerticalVelocity = 175;
			jd.verticalAcceleration = -300;
		}


	}
	float prevRadius = 0;
	/// <summary>
	/// Does nothing before Start. Update rewrites every dot's color each frame, so this lasts only
	/// until then.
	/// </summary>
	public void SetColor(Color c)
	{
		if(dots == null)
		{
			return;
		}
		for(int i = 0; i < dots.Length; i++)
		{
			dots[i].color = c;
		}
	}
	public Color GetColor()
	{
		if(dots == null || dots.Length < 1)
		{
			// Returns clear when no dots exist yet.
			return(Color.clear);
		}
		return(dots[0].color);
	}
	/// <summary>
	/// Stops at the first missing dot, or when numDots exceeds the array, instead of skipping it.
	/// </summary>
	public void ClearTrails()
	{
		if(dots == null)
		{
			return;
		}
		for(int i = 0; i < numDots; i++)
		{
			if(i >= dots.Length)
			{
				return;
			}
			if(dots[i] == null)
			{
				return;
			}
			if(dots[i].GetComponent<spawnerBlipEffect>() != null)
			{
				dots[i].GetComponent<spawnerBlipEffect>().ClearAll();
			}
		}
	}
	float totalDist;


	float[] dists;
	void Update () 
	{
		if(dists == null)
		{
			return;
		}
		for(int i = 0; i < numDots; i++)
		{




			dists[i] += Time.deltaTime*velocity;
			// Keeps each distance between one and two laps; for example, 85 on a 40-unit outline
			// drops to 45. The totalDist > 0 test prevents an endless loop on a zero-length
			// outline.
			while(totalDist > 0 && dists[i] > totalDist*2)
			{
				dists[i] -= totalDist;
			}
			Vector2 prev = truePositions[i];
			truePositions[i] = GetPoint(dists[i]);


			// Points the dot along this frame's movement, the new position minus the previous one.
			BlipPointer b = dots[i].GetComponent<BlipPointer>();
			if(b != null)
			{
				b.explicitDirection = true;
				b.direction = truePositions[i] - prev;
			}
			// Only on the frame radius changes, positions are pushed onto a circle of that radius
			// and trails are cleared. The next frame uses the outline again.
			if(radius != prevRadius)
			{
				truePositions[i] = truePositions[i].normalized*radius;
				if(dots[i].GetComponent<spawnerBlipEffect>() != null)
				{
					dots[i].GetComponent<spawnerBlipEffect>().ClearAll();
				}
			}
			dots[i].transform.localPosition = tools.DoVector(truePositions[i],0);
			// Translucent white unless overrideColor supplies newColor.
			Color c = new Color(1,1,1,0.7f);
			if(overrideColor)
			{
				c = newColor;
			}
			dots[i].GetComponent<SpriteRenderer>().color = c;
		}
		prevRadius = radius;
	}
	void LateUpdate()
	{


	}
	List<Vector2> points;
}
