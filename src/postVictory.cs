/*
 * Registers itself as winner.post on Start; its routine only yields once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class postVictory : routine
{
    void Start()
    {
        winner.post = this;
    }
    public override IEnumerator RunRoutine()
    {
        yield return 0;
    }
}
