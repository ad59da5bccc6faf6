/*
 * Debug level sketcher that turns off winning and losing, then, while Win is held, turns each
 * mouse drag into a line with an edge collider. A left drag spawns the solid prefab, a right drag
 * the fireable prefab, and Z removes the most recently drawn line. Lines are kept in creation
 * order for that undo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class debugMapMaker : MonoBehaviour
{
	private void Start()
	{
		manager.inst.canWin = false;
		manager.inst.canLose = false;
		this.lines = new ArrayList();
		base.StartCoroutine(this.DrawLines());
	}

	private IEnumerator DrawLines()
	{
		for (;;)
		{
			// Yields once per frame while idle so the loop keeps polling for Win.
			yield return false;
			while (Input.GetButton("Win"))
			{
				yield return false;
				if (FInput.GetMouseButtonDown(0))
				{
					// Both ends of the line and collider start at the press point.
					LineRenderer newLineMaybe = UnityEngine.Object.Instantiate<GameObject>(this.solid).GetComponent<LineRenderer>();
					EdgeCollider2D edg = newLineMaybe.GetComponentInChildren<EdgeCollider2D>();
					Vector2[] pos = new Vector2[2];
					this.lines.Add(newLineMaybe.gameObject);
					newLineMaybe.SetPosition(0, Camera.main.ScreenToWorldPoint(FInput.mousePosition));
					newLineMaybe.SetPosition(1, Camera.main.ScreenToWorldPoint(FInput.mousePosition));
					pos[0] = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
					pos[1] = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
					// Stays in this drag until the button is released, moving the end point every
					// frame; Win is not rechecked during the drag.
					while (!FInput.GetMouseButtonUp(0))
					{
						yield return false;
						newLineMaybe.SetPosition(1, Camera.main.ScreenToWorldPoint(FInput.mousePosition));
						pos[1] = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
					}
					// The collider gets its points only once, on release, so it matches the final
					// line.
					edg.points = pos;
				}
				if (FInput.GetMouseButtonDown(1))
				{
					LineRenderer newLineMaybe = UnityEngine.Object.Instantiate<GameObject>(this.fireable).GetComponent<LineRenderer>();
					EdgeCollider2D edg = newLineMaybe.GetComponentInChildren<EdgeCollider2D>();
					Vector2[] pos = new Vector2[2];
					this.lines.Add(newLineMaybe.gameObject);
					newLineMaybe.SetPosition(0, Camera.main.ScreenToWorldPoint(FInput.mousePosition));
					newLineMaybe.SetPosition(1, Camera.main.ScreenToWorldPoint(FInput.mousePosition));
					pos[0] = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
					pos[1] = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
					while (!FInput.GetMouseButtonUp(1))
					{
						yield return false;
						newLineMaybe.SetPosition(1, Camera.main.ScreenToWorldPoint(FInput.mousePosition));
						pos[1] = Camera.main.ScreenToWorldPoint(FInput.mousePosition);
					}
					edg.points = pos;
				}
				// Z removes the last entry of lines, which is the newest line.
				if (Input.GetKeyDown(KeyCode.Z) && this.lines.Count > 0)
				{
					GameObject lastLine = (GameObject)this.lines[this.lines.Count - 1];
					this.lines.Remove(lastLine);
					UnityEngine.Object.Destroy(lastLine);
				}
			}
		}
	}

	public GameObject line;

	public GameObject solid;

	public GameObject fireable;

	private ArrayList lines;
}
