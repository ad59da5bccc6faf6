/*
 * Runs scripted airship flyovers. PlanningPhase starts an encounter when a team 0 unit stands in a
 * trigger circle, and DoEncounter starts one by index. A coroutine, stepped once per
 * DoFixedUpdate, sends the airshipMover to each goTo point in turn and flies it off the map when
 * the points run out. Update fades the audio in while an encounter is active and out otherwise,
 * and the danger warning is enabled only during an encounter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class airshipEncounters : updateMe
{
    public static airshipEncounters inst;
    
    [System.Serializable]
    public class encounter
    {
        public Transform trigger;
        public float radius;
        public Transform[] goTo;
        /// <summary>
        /// Next goTo point to visit. It is only ever increased, so once it reaches goTo.Length
        /// PlanningPhase no longer triggers this encounter.
        /// </summary>
        public int index;
        public GameObject enableThis;
        public float height = 160f;
    }

    private encounter currentEncounter;
    public encounter[] encounters;
    public airshipMover airship;
    private IEnumerator current;
    private float fullVol = 0.7f;

    private AudioSource aud;

    private dangerWarning warning;

    public void DoEncounter(int i)
    {
        currentEncounter = encounters[i];
        StartCoroutine(tools.PlaySoundDelay("sounds/airshipHornDistant", 0.35f, 2f));
        if (encounters[i].enableThis != null)
        {
            encounters[i].enableThis.SetActive(true);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        inst = this;
        aud = GetComponent<AudioSource>();
        // The coroutine is advanced by hand through MoveNext, so each yield marks one fixed-update
        // step and the yielded values are ignored.
        current = EncounterRoutine();

        warning = (Instantiate(Resources.Load("dangerWarning")) as GameObject).GetComponent<dangerWarning>();
        warning.text.text = "airship overhead";
    }

    void Update()
    {
        if (currentEncounter != null)
        {
            // The fade runs at 3 per second, so rising from silence to fullVol 0.7 takes about
            // 0.23 s.
            aud.volume += Time.deltaTime * 3f;
            if (aud.volume > fullVol)
            {
                aud.volume = fullVol;
            }
        }
        else
        {
            aud.volume -= Time.deltaTime * 3f;
            if (aud.volume < 0f)
            {
                aud.volume = 0;
            }
        }
    }

    public override void DoFixedUpdate()
    {
        if (current != null)
        {
            current.MoveNext();
        }
    }

    public override void PlanningPhase()
    {
        for (int i = 0; i < encounters.Length; i++)
        {
            encounter enc = encounters[i];
            if (enc.index >= enc.goTo.Length)
            {
                continue;
            }
            Collider2D[] cols = Physics2D.OverlapCircleAll(enc.trigger.position, enc.radius, abilityPrefabs.inst.justHitBoxMask);

            foreach (Collider2D col in cols)
            {
                // A hit counts only when the collider's parent holds a team 0 unit. The break ends
                // the scan for this encounter only, so a later encounter whose trigger is also
                // occupied replaces currentEncounter.
                if (col.transform.parent.GetComponent<unit>() != null && col.transform.parent.GetComponent<unit>().team == 0)
                {
                    currentEncounter = enc;
                    StartCoroutine(tools.PlaySoundDelay("sounds/airshipHornDistant", 0.35f, 2f));
                    if (encounters[i].enableThis != null)
                    {
                        encounters[i].enableThis.SetActive(true);
                    }
                    Debug.Log("COMING FOR YA");
                    break;
                }
            }
        }
    }

    private IEnumerator EncounterRoutine()
    {
        while (true)
        {
            yield return true;
            
            while (currentEncounter == null)
            {
                warning.enabled = false;
                yield return false;
            }

            warning.enabled = true;
            if (!airship.gameObject.activeSelf)
            {
                // A hidden airship is placed at the mover's x and the first goTo point's y before
                // it is shown.
                airship.GetComponent<airshipDrawer>().truePos = new Vector2(airship.truePos.x, currentEncounter.goTo[0].position.y);
                airship.gameObject.SetActive(true);
            }

            if (currentEncounter.goTo.Length <= currentEncounter.index)
            {
                IEnumerator moveOff = MoveOffMap();
                while (moveOff.MoveNext())
                {
                    yield return moveOff.Current;
                }
                
                currentEncounter = null;
            }
            else
            {
                Vector2 targetPos = currentEncounter.goTo[currentEncounter.index].position;
                airship.GoTo(new Vector3(targetPos.x, targetPos.y, currentEncounter.height));
                currentEncounter.index++;
            }

            // Before the next leg is issued, the ship must stop and the manager state must move
            // off 0.
            while (airship.moving)
            {
                yield return false;
            }
            while (manager.GetCurrentState() == 0)
            {
                yield return false;
            }
        }
    }

    private IEnumerator MoveOffMap()
    {
        Vector2 targetPos;
        // GoTo sets scale x to -1 when heading right, so a positive scale means the ship last
        // faced left and it leaves by the left edge at -1500.
        if (airship.gameObject.transform.localScale.x > 0)
        {
            targetPos = new Vector2(-1500f, airship.truePos.y);
        }
        else
        {
            targetPos = new Vector2(1500f, airship.truePos.y);
        }

        airship.GoTo(new Vector3(targetPos.x, targetPos.y, airship.height));

        // The ship is hidden once within 100 units of the edge point, without waiting for the
        // mover to come to rest.
        while ((airship.truePos - targetPos).magnitude > 100f)
        {
            yield return false;
        }

        airship.gameObject.SetActive(false);
    }
}
