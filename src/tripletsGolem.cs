/*
 * A damageable whose first cannon hit starts a rumble, shows exObject, runs a destruction
 * coroutine and queues the cannon in felinaBehavior's destroy list; the flag b ignores later hits.
 * DoDestroy keeps mob.mobActing true each frame for 0.6 s, plays the explosion sound once and
 * hides nodeToDestroy in the last 0.1 s, then hides the golem sprites.
 */
using UnityEngine;
using System.Collections;

public class tripletsGolem : damageable {

    public SpriteRenderer golem, golem2;
    public Sprite postHit;
    public GameObject exObject;
    public GameObject nodeToDestroy;
    bool b;

    public override void CannonHit(smallCannon sc) {
        if (b) { return; }
        b = true;
        camScript.inst.StartRumble(3, 3, 30);
        exObject.SetActive(true);
        StartCoroutine(DoDestroy());
        mob.mobActing = true;
        sc.destructible = true;
        felinaBehavior.cannonToDestroy[felinaBehavior.numCannonsToDestroy] = sc;
        felinaBehavior.numCannonsToDestroy++;
    }

    public IEnumerator DoDestroy() {
        float t = 0.6f;
        // This local b only makes the sound play once and shadows the field.
        bool b = false;
        while (t > 0) {
            t -= Time.deltaTime;
            mob.mobActing = true;
            if (t < 0.1f) {
                if (!b) {
                    b = true;
                    soundPlayer.PlayFromResources("sounds/golemSplode", 1, 1);
                }
                nodeToDestroy.SetActive(false);
            }
            mob.mobActing = true;
            yield return true;
        }
        golem.enabled = false;
        if (golem2 != null) {
            golem2.enabled = false;
        }
        mob.mobActing = true;
        yield break;
    }
}
