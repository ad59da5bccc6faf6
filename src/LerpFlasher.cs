/*
 * Fades this sprite in and out on a repeating timetable. FlashRtn walks the timers array in a loop
 * and, after each delay, sets flashing to timeOn. Update reads flashing: while it is above zero
 * the colour eases toward the starting colour, and otherwise it eases toward the colour left after
 * tools.SetAlpha(sr, 0).
 */
using UnityEngine;
using System.Collections;
public class LerpFlasher : MonoBehaviour {
	public float[] timers;
	public float timeOn = 0.06f;
	public float buildUp;
	public float fallOff;
	float flashing;
	public float flashAlpha = 1f;
	Color c, clear;
	SpriteRenderer sr;
	void Start(){
		sr = GetComponent<SpriteRenderer>();
		StartCoroutine(FlashRtn());
		c = sr.color;
		tools.SetAlpha(sr,0f);
		clear = sr.color;
	}
	void Update(){
		if (flashing>0f){
			flashing -= Time.deltaTime;
			// The lerp factor is a share of the remaining distance per frame. For example, buildUp
			// 10 at 60 fps covers about a sixth of the gap each frame.
			sr.color = Color.Lerp(sr.color, c, Time.deltaTime * buildUp);
		} else {
			flashing = 0f;
			sr.color = Color.Lerp(sr.color, clear, Time.deltaTime * fallOff);
		}
	}
	IEnumerator FlashRtn(){
		while (true){
			// With timers {0.5, 1}, flashes start 0.5 s after the cycle begins and again 1 s
			// later, and then the cycle repeats.
			for (int i = 0;i<timers.Length;i++){
				float t = timers[i];
				while (t > 0f){
					t -= Time.deltaTime;
					yield return 1;
				}
				flashing = timeOn;
			}
		}
	}
}
