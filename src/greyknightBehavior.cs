/*
 * Drives an AI unit that enables just one of its three powers per turn, cycling 0, 1, 2. Once
 * ImportantObject hands it a dropped axe, Evaluate paths to that axe. ActUpdate picks it up within
 * 24 units when no power is in use. While without the axe, the unit moves faster and leaves smoke
 * and footstep sounds more often.
 */
using UnityEngine;

public class greyknightBehavior : unitBehavior
{
    
    /// <summary>
    /// abi is the index of the one power enabled this turn, kept in the range 0 to 2.
    /// </summary>
    private int abi=1;
    public Transform axe;
    private bool hasAxe = true;
    private bool goingToPickUp;

    private float st = 0.2f;
    private float at = 0.4f;

    private bool newTurn = false;
    
    private Vector2 prevPos;

    public override void StartUp()
    {
        code = "greyknight";
        hasAxe = true;
        prevPos = parent.truePos;
    }
    
    public override bool Evaluate()
    {
        prevPos = parent.truePos;

        for (int i = 0; i < 3; i++)
        {
            if (i == abi)
            {
                parent.powers[i].enabled = true;
            }
            else
            {
                parent.powers[i].enabled = false;
            }
        }

        newTurn = true;

        if (hasAxe)
        {
            // Holding the axe means no movement is queued from here this turn.
            return false;
        }


        if (axe != null) {
            // Power 0 is the enabled power while walking to the axe.
            abi = 0;
            parent.PathfindBlipsAllAtOnce(axe.position,false,false,null);
            goingToPickUp = true;
            return true;
        }

        return false;
    }

    public override void ImportantObject(GameObject g)
    {
        axe = g.transform;
        hasAxe = false;
        goingToPickUp = false;
    }

    public override void ActUpdate() {


        // newTurn lets abi advance only once per turn, on the first frame a power is in use.
        // Example: 2 becomes 3, which wraps to 0.
        if (newTurn && parent.usingPower != null)
        {
            abi++;
            newTurn = false;
            if (abi == 3)
            {
                abi = 0;
            }
        }

        parent.mobStats.hasWeapon = hasAxe;

        if (goingToPickUp)
        {
            // Pickup needs the unit within 24 units of the axe and no power running. It then
            // destroys the axe and re-enables all three powers.
            if (((Vector2)axe.position - (Vector2)parent.transform.position).magnitude < 24f && parent.usingPower == null) {
                hasAxe = true;
                abi = 1;
                Object.Destroy(axe.gameObject);
                parent.powers[0].enabled = true;
                parent.powers[1].enabled = true;
                parent.powers[2].enabled = true;
                goingToPickUp = false;
                soundPlayer.PlaySound(26);
            }
        }
		
		if(!hasAxe) {
            // Speed 60 gives (120 + 120) / 3 = 80, and speed 120 stays at 120.
            parent.moveSpeed = (parent.mobStats.speed * 2f + 120) / 3f;
			if(prevPos != parent.truePos && parent.status.CanMove()) {

                // Both timers tick only while the unit moves and can move. Smoke repeats every 0.2
                // seconds, and the footstep sound every 0.3 seconds here versus 0.4 with the axe.
                st -= unit.fdt();
                at -= unit.fdt();

                if (st < 0f) { 
                    st = 0.2f;

                    GameObject g = GameObject.Instantiate(abilityPrefabs.inst.kickSmoke);
                    g.transform.position = tools.RoundVector(parent.truePos + Random.insideUnitCircle*2f, 0.01f * parent.truePos.y);

                }

                if (at < 0f) { 
                    at = 0.3f;
                    soundPlayer.PlaySound(39);
                }

				
		
			}
		} else if(prevPos != parent.truePos && parent.status.CanMove()) {


            st -= unit.fdt();
            at -= unit.fdt();

            if (st < 0f)
            {
                st = 0.2f;

                GameObject g = GameObject.Instantiate(abilityPrefabs.inst.kickSmoke);
                // Smoke with the axe scatters within 8 units, versus 2 without it.
                g.transform.position = tools.RoundVector(parent.truePos + Random.insideUnitCircle * 8f, 0.01f * parent.truePos.y);
            }

            if (at < 0f)
            {
                at = 0.4f;
                soundPlayer.PlaySound(39);
            }
            
        }

		// Storing the position lets the next frame detect movement by comparing against it.
		prevPos = parent.truePos;
    }

}
