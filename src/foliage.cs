/*
 * Plays a plant's touch animation. Touch() opens a 0.1 second window in which the frame index
 * climbs to the last sprite, and afterwards it falls back to the first. DoFixedUpdate steps this
 * with unit.fdt(), and LateUpdate repeats the same stepping with unit.dt() only while manager.inst
 * is null.
 */
using UnityEngine;

public class foliage : updateMe {
	
	public Sprite[] sprites;
	public SpriteRenderer sr;
	public SpriteRenderer shadow;

	public float radius = 32;
	public int damage = 2;

	private CircleCollider2D col;
	private float t;
	private float turnT = 5.1f;
	private int turnsLeft = 2;

	private bool disabled;
	private bool planning = true;

	private float ind;
	private float touch;

	void Awake(){
		col = GetComponentInChildren<CircleCollider2D>();
	}

	public override void DoFixedUpdate () {
		
		if(touch >= 0){
			// At 10 times the sprite count per second a full sweep takes a tenth of a second, e.g.
			// 5 sprites gain 50 per second.
			ind += unit.fdt()*10*sprites.Length;
			if(ind>sprites.Length-1)
				ind = sprites.Length-1;
		}
		else{
			ind -= unit.fdt()*10*sprites.Length;
			if(ind < 0){
				ind = 0;
			}
		}
		sr.sprite = sprites[Mathf.FloorToInt(ind)];
		touch -= unit.fdt();

	}

	void LateUpdate(){
		if(manager.inst == null){
			if(touch >= 0){
				ind += unit.dt()*10*sprites.Length;
				if(ind>sprites.Length-1)
					ind = sprites.Length-1;
			}
			else{
				ind -= unit.dt()*10*sprites.Length;
				if(ind < 0){
					ind = 0;
				}
			}
			sr.sprite = sprites[Mathf.FloorToInt(ind)];
			touch -= unit.dt();
		}
	}

	public void Touch(){
		touch = .1f;
	}
}
