/*
 * Lets a unit pick up another unit and set it down on the next turn. On the acting turn, ActUpdate
 * scans a circle of the ability's range and grabs the first unit it finds other than the carrier.
 * It deactivates that unit and parents it 8 units above the carrier; if the 5-unit timer runs out
 * first, the ability ends without a pickup. NewTurn then starts the throw turn, and PassiveUpdate
 * holds the unit until the drop timer expires or the carrier stops moving. It then places the unit
 * ahead of the carrier's last step, with carrying and throwTurn marking the phase between these
 * methods.
 */
using UnityEngine;

public class carry : ability
{
    private float timer = 5f;
    private float fullTimer = 5f;

    /// <summary>
    /// Counts down during the throw turn. PassiveUpdate drops the unit when it reaches zero.
    /// </summary>
    private float dropTimer;
    private float dropTimerFull = 5f;

    public bool carrying;
    public bool throwTurn;

    /// <summary>
    /// The unit currently held under the carrier's transform, set back to null once dropped.
    /// </summary>
    private unit carryingThis;

    private unit trackingThis;

    private SpriteRenderer sr;

    /// <summary>
    /// The carrier's position from the previous frame, used to get the drop direction.
    /// </summary>
    private Vector2 prevPos;

    private SpriteRenderer aura;

    private bool acting;

    public carry()
    {
        this.code = 12;
        this.totalCooldown = 4;
        this.name = "Carry";
        this.canUseAuto = false;
        this.canUseAdjusted = false;
        this.noMoveAfterCast = false;
        this.description = "Unit picks up\nnearest ally, then\ndrops them on the\nnext turn.";
    }
    public override void NewTurn() 
    {
        // Starts the throw turn once per pickup. A later NewTurn while throwTurn is set leaves the
        // drop timer running.
        if(this.carrying && !this.throwTurn)
        {
            this.dropTimer = this.dropTimerFull;
            this.throwTurn = true;
            this.prevPos = this.parent.truePos;
        }
    }

    public override void Reset() 
    {
        this.ignoreForContinue = true;
        this.acting = false;
        
        if(this.sr == null)
        {
            this.sr = UnityEngine.Object.Instantiate(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
            this.sr.transform.position = this.parent.transform.position + new Vector3(0, 8, 0);
            // The reticle and aura are tinted blue when created.
            this.sr.color = Color.blue;
        }
        
        if(this.parent.drawer.drawBody != null)
        {
            this.sr.transform.parent = this.parent.drawer.drawBody;
        } else
        {
            this.sr.transform.parent = this.parent.transform;
        }
        
        if(this.aura == null)
        {
            this.aura = UnityEngine.Object.Instantiate(abilityPrefabs.inst.parryAura).GetComponent<SpriteRenderer>();
            if(this.parent.drawer.drawBody != null)
            {
                this.aura.transform.parent = this.parent.drawer.drawBody;
            } else
            {
                this.aura.transform.parent = this.parent.transform;
            }
            this.aura.transform.localPosition = new Vector3(0, 6, 0);

            this.aura.color = Color.blue;
        }
        
        this.sr.GetComponent<Renderer>().enabled = false;
        this.aura.GetComponent<Renderer>().enabled = false;
        this.code = 12;
        this.totalCooldown = 4;
        this.name = "Carry";
        this.canUseAuto = false;
        this.canUseAdjusted = false;
        this.noMoveAfterCast = false;
        this.description = "Unit picks up\nnearest ally, then\ndrops them on the\nnext turn.";
    }

    public override void CancelAim() 
    {
        this.sr.GetComponent<Renderer>().enabled = false;
    }

    public override void AimUpdate() 
    {
        this.sr.GetComponent<Renderer>().enabled = true;
        if(!unit.mouseClick || uiCam.overlapGUI)
        {
            return;
        }
        this.FinishAiming();
        this.sr.GetComponent<Renderer>().enabled = false;
    }

    public override void StartAbility() 
    {
        this.acting = true;
        this.timer = this.fullTimer;
        this.aura.GetComponent<Renderer>().enabled = true;
        Debug.Log("start");
    }

    public override void ActUpdate() 
    {
        Debug.Log(0);
        // Scanning for a unit to pick up happens only outside a throw turn.
        if(!this.throwTurn)
        {
            Debug.Log(1);
            // If no unit is found before this timer runs out, the ability finishes without
            // carrying.
            this.timer -= unit.fdt();
            if(this.timer < 0.0)
            {
                this.timer = 0f;
                this.acting = false;
                this.aura.GetComponent<Renderer>().enabled = false;
                this.parent.FinishActAbility(false);
            }
            Collider2D[] colliders = Physics2D.OverlapCircleAll(this.parent.truePos, this.range, abilityPrefabs.inst.justHitBoxMask);
            for( int i = 0; i < colliders.Length; i++)
            {
                unit u = colliders[i].transform.parent.GetComponent<unit>();
                // Any unit except the carrier qualifies, whatever its team, and the loop stops at
                // the first match.
                if(u != null && u != this.parent)
                {
                    Debug.Log(2);
                    this.carryingThis = u;
                    // The carried unit is deactivated and its action stopped and reported. It is
                    // then attached at (0, 8, 0.02) under the carrier so it moves with it.
                    this.carryingThis.active = false;
                    this.carryingThis.StopActing();
                    manager.ReportStop(this.carryingThis.battleID);
                    this.carrying = true;
                    this.carryingThis.transform.parent = this.parent.transform;
                    this.carryingThis.transform.localPosition = new Vector3(0, 8, 0.02f);
                    // The carrier's health bar moves up to 21 and the carried unit's bar shrinks
                    // to zero scale. PassiveUpdate restores 11 and full scale on drop.
                    this.parent.GetComponentInChildren<healthBar>().transform.localPosition = new Vector3(0, 21, 0);
                    this.carryingThis.GetComponentInChildren<healthBar>().transform.localScale = Vector3.zero;
                    this.parent.FinishActAbility(false);
                    soundPlayer.PlaySound(19);
                    break;
                }
            }
        }
    }

    public override void PassiveUpdate() 
    {
        if(this.carryingThis != null && this.throwTurn)
        {
            this.dropTimer -= unit.fdt();
            // The carried unit is kept from moving on every frame until it is dropped.
            this.carryingThis.moving = false;
            // Drops when the timer expires or as soon as the carrier stops moving.
            if(this.dropTimer <= 0.0 || !this.parent.moving)
            {
                this.carryingThis.active = true;
                this.carryingThis.StopActing();

                this.carryingThis.transform.parent = null;
                // The direction is the last frame's displacement: a move from (0,0) to (1,0)
                // places the unit 7 units ahead at (8,0). If the carrier did not move, normalized
                // gives a zero vector and the unit lands on the carrier's position.
                Vector2 moveDir = this.parent.truePos - this.prevPos;
                this.carryingThis.truePos = this.parent.truePos + moveDir.normalized * 7f;
                this.parent.GetComponentInChildren<healthBar>().transform.localPosition = new Vector3(0, 11, 0);
                this.carryingThis.GetComponentInChildren<healthBar>().transform.localScale = Vector3.one;

                this.carryingThis.SetDrawBodyY(10);
                this.carryingThis = null;
                this.carrying = false;
                soundPlayer.PlaySound(22);
            }
            // Updated each frame while carrying, so moveDir reflects the most recent step.
            this.prevPos = this.parent.truePos;
        }
    }
}
