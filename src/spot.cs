/*
 * Implements a manual-only scouting ability as two coroutines. AimRtn moves a reticle to the
 * cursor clamped to range and records the click. ActRtn takes the unit UnitCastAlone returns for
 * that click and, when it has an EnemyTypeInfo, marks it spotted after a short delay and moves the
 * camera to it.
 */
using UnityEngine;
public class spot : ability {
    public spot() { 

    }
    public override void SetStats(man m) {
        damage = 0;
        // Range is 100 plus 50 per point of the range stat; a stat of 2 gives 200.
        range = 100 + m.range * 50;
        canUseManual = true;
        canUseAuto = false;
        canUseAdjusted = false;
    }
    public override System.Collections.IEnumerator AimRtn() {
        // Stats are recomputed on entering aim so the range reflects the owner's current range
        // stat.
        SetStats(GetParentMan());

        SetReticle(0, 0, 0);
        // The loop has no exit of its own; every frame with a click sets clickPos and calls
        // FinishAiming.
        while (true) {
            yield return 1;
            // DoAimCast clamps the reticle to range; the click position uses the same clamped point.
            Vector2 truePoint = charge.DoAimCast(parent.truePos,camScript.GetMousePos(),range);
            reticle.transform.position = truePoint;
            if (unit.mouseClick) {
                clickPos = truePoint;
                FinishAiming();
            }
        }
    }
    public override System.Collections.IEnumerator ActRtn() {
        yield return 1;
        unit u = UnitCastAlone(parent.truePos, clickPos, 2);
        soundPlayer.PlayFromResources("sounds/spotted_friendly", 1, 1);
        //puff at asher
        tools.CreateFromResources("Puff").transform.position = parent.transform.position + new Vector3(0, 7, 0);
        if(u != null) {
            EnemyTypeInfo eti = u.GetComponent<EnemyTypeInfo>();
            if (eti != null) {
                Vector2 v1 = parent.truePos + new Vector2(0, 7);
                Vector2 v2 = u.truePos + new Vector2(0,7);
                Vector2 throVe = (v2 - v1)/0.4f;
                float timer1 = 0.2f;
                // Waits 0.2 seconds of scaled game time before the spot takes effect.
                while (timer1 > 0f) {
                    yield return 1;
                    timer1 -= Time.deltaTime;
                }
                soundPlayer.PlayFromResources("sounds/spotted_friendly", 1, 1);
                tools.CreateFromResources("Puff").transform.position = eti.transform.position + new Vector3(0, 7, 0);
                eti.Spot();
                camScript.inst.SmoothMove(eti.transform.position, 1.5f);
            }
        }
        // Reached whether or not a unit was found, so the ability finishes in both cases.
        parent.FinishActAbility(false);
    }
}
