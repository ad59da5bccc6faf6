/*
 * Toggles a unit's deployed-cannon state. Reset creates a hidden marker sprite once and parents it
 * to the body, AimUpdate shows that marker until a click outside the GUI, and StartAbility flips
 * cannoneerDeployed and ends the act at once. The deployed sprite is set only when the state turns
 * on.
 */
using UnityEngine;

public class deployCannon : ability
{
    SpriteRenderer sr;

    public GameObject cannonball;

    public deployCannon()
	{
		code = 20;
		totalCooldown = 0;
        name = "Deploy Cannon";
        description = "Unit deploys a\npersonal cannon.";
    }
    
	public override void Reset()
    {
        // The marker is created only once and reused across later resets.
        if (sr == null)
        {
            sr = Object.Instantiate(abilityPrefabs.inst.spinReticle).GetComponent<SpriteRenderer>();
            sr.transform.position = parent.transform.position + new Vector3(0, 8, 0);
        }
        if (parent.drawer.drawBody != null)
        {
            sr.transform.parent = parent.drawer.drawBody;
        }
        else
        {
            sr.transform.parent = parent.transform;
        }

        sr.GetComponent<Renderer>().enabled = false;

        code = 20;
		totalCooldown = 0;
		name = "Deploy Cannon";
        canUseAuto = false;
        canUseAdjusted = false;
        unstealths = false;
        description = "Unit deploys a\npersonal cannon.";
    }
    
    public override void CancelAim()
	{
        sr.GetComponent<Renderer>().enabled = false;
    }

    public override void AimUpdate()
    {
        sr.GetComponent<Renderer>().enabled = true;


        if (unit.mouseClick && !uiCam.overlapGUI)
        {
			FinishAiming();
            sr.GetComponent<Renderer>().enabled = false;
        }
    }

    public override void StartAbility()
    {
        // Each use flips the state, so a second use undeploys the cannon.
        parent.cannoneerDeployed = !parent.cannoneerDeployed;
        if (parent.cannoneerDeployed)
        {
            parent.drawer.body.GetComponent<mobDrawer>().SetSprite(tools.GetSprite("mobs/cannoneer_deployed", 4));
        }

        camScript.inst.Rumble(3, .1f, 30);
        parent.FinishActAbility(false);
    }
        
	public override void EndAct()
	{
    }
}
