/*
 * Plans one turn for an allied unit on top of the grunt AI, as a coroutine seeded by the unit's
 * battle ID plus the turn number so a given turn always plans the same way. A following unit with
 * no target first latches onto the nearest entry of spawnAllies.followersUnits. An always-alert
 * unit that never moves only queues ability 0. With no aggro target it paths near the followed
 * unit; otherwise its behavior gets the first try, then it paths toward the target with a random
 * offset. Every exit sets planned to true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class comradeAI : gruntAI {
    public bool following = false;
    public unit toFollow;

    public override void PrePlanningPhase() {
        base.PrePlanningPhase();
    }

    public override IEnumerator PlanMove() {
        Random.InitState(self.battleID + manager.turnNumber);

        Debug.Log("COMRADE PLANMOVE");

        if (following) {
            if (toFollow == null) {
                // find closest follower and get them
                float distance = -1;
                unit closest = null;
                for (int i = 0; i < spawnAllies.followersUnits.Count; i++) {
                    // A candidate is skipped unless it is strictly nearer than the best so far,
                    // and the first one is always taken because closest is still null. On an empty
                    // list toFollow stays null and the search repeats next turn.
                    if (closest != null && (spawnAllies.followersUnits[i].truePos - self.truePos).magnitude >= distance) {
                        continue;
                    }
                    distance = (spawnAllies.followersUnits[i].truePos - self.truePos).magnitude;
                    closest = spawnAllies.followersUnits[i];
                }

                toFollow = closest;
            }
        }

        if (alwaysAlert && dontMove) {
            // Queues ability 0 at the unit's own position only once its cooldown has reached 0,
            // and plans no movement at all.
            if (self.cooldowns[0] <= 0) {
                self.UseAbilityPlan(0, self.truePos, ability.FiringMode.Auto, false);
            }

            planned = true;
            yield break;
        }

        if (self.aggroTarget == null) {
            
            if (following && toFollow != null) {
                // The normalized offset puts the goal on a circle of radius 6 around the followed
                // unit, in a random direction.
                yield return StartCoroutine(self.PathfindBlipsTo(toFollow.truePos + Random.insideUnitCircle.normalized * 6, true, false, null, false));
            }

            yield return true;
            planned = true;
            yield break;
        }


        // A behavior whose Evaluate returns true has already done the planning, so the fallback
        // movement below is skipped.
        if (self.behavior != null && self.behavior.Evaluate()) {
            planned = true; // can't stay planned since we're using queue spending
            yield break;
        } // otherwise, just try and do what you can

        

        yield return true;
        if (self.aggroTarget != null) {
            Vector2 aggroSet = Random.insideUnitCircle * roam;

            // A disarmed unit picks its offset from roamOnCooldown instead of roam.
            if (self.Disarmed()) { // if you're unarmed use the other stat
                aggroSet = Random.insideUnitCircle * roamOnCooldown;
            }

            yield return StartCoroutine(self.PathfindBlipsTo(self.aggroTarget.truePos + aggroSet, false, true, null, true));

            // When more than 1 spending remains and the last queued point still lies over 64 units
            // from the target, a second path heads 128 units from that point in a random
            // direction.
            if (self.spendingLeft > 1) {
                if ((self.LastQueuePoint().position - self.aggroTarget.truePos).magnitude > 64) {
                    yield return StartCoroutine(self.PathfindBlipsTo(self.LastQueuePoint().position + Random.insideUnitCircle.normalized * 128, false, true, null, true));
                }
            }
            if (self.LastPower() != null && alwaysAlert) {
                self.LastPower().AttemptSetFiringMode(ability.FiringMode.Auto);
            }
        }

        yield return true;
        planned = true;
        yield break;
    }
}
