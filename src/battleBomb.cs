/*
 * Grows a target circle to full size and, the first time the manager reports state 0, launches its
 * shell once with the stored velocity, aimed at this object's position. The circle scale rises by
 * 4 per second and caps at 1, so it is full after 0.25 seconds.
 */
using UnityEngine;

public class battleBomb : MonoBehaviour
{
    public Vector2 velocity;
    public float timeToImpact;
    public battleShell shell;
    public GameObject countDown;
    public SpriteRenderer circle;
    bool b = false;

    float ss;

    private void Start()
    {
        ss = 0;
    }
    // Update is called once per frame
    void Update()
    {
        ss += Time.deltaTime * 4;
        if (ss>1)
        {
            ss = 1;
        }
        circle.transform.localScale = new Vector3(ss, ss, ss);
        if (!b)
        {
            if (manager.GetCurrentState()==0)
            {
                b = true;
                shell.initialVelocity = velocity;
                // Initial height is set so the shell's vertical speed lands it after timeToImpact;
                // with initialHV 50 and timeToImpact 2 it starts at -100.
                shell.initialH = -shell.initialHV * timeToImpact;
                shell.gameObject.SetActive(true);
                shell.overrideDamageSpot = this.transform.position;
                countDown.SetActive(true);
            }
        }
    }
}
