/*
 * Registers itself as winner.pre on Start and has a noVictoryEffect flag; its routine yields once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class preVictory : routine
{
    public bool noVictoryEffect = false;
    void Start()
    {
        winner.pre = this;
    }
    public override IEnumerator RunRoutine()
    {
        yield return 0;
    }
}
