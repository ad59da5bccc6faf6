/*
 * Moves the object up and down on local y like a thrown body. currentVelocity drops each frame by
 * statusEffect.knockUpGravityStat times gravMultiply. baseY is set in Start so that the initial
 * currentY maps onto the placed height.
 */
using UnityEngine;

public class upAndDownTrajectory : MonoBehaviour
{
    public float gravMultiply = 0.25f;
    
    public float currentY;
    public float currentVelocity;
    
    private float baseY;


    void Start()
    {
        
        baseY = transform.localPosition.y - currentY;
    }

   
    void Update()
    {
        currentY += currentVelocity * unit.dt();
        currentVelocity -= statusEffect.knockUpGravityStat * gravMultiply * unit.dt();
        transform.localPosition = new Vector3(transform.localPosition.x, currentY + baseY, transform.localPosition.z);
    }
}
