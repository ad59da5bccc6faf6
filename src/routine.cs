/*
 * Base coroutine component; subclasses override RunRoutine, which yields once by default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class routine : MonoBehaviour
{
    public virtual IEnumerator RunRoutine()
    {
        yield return 0;
    }
}
