/*
 * Fades an area title TextMesh in over a second, holds it at full alpha for two seconds, then
 * fades it out, while parented to the main camera at a fixed offset. Titles not marked excused are
 * destroyed at Start.
 */
using UnityEngine;

public class peacefulAreaTitle : MonoBehaviour 
{
    private float a;
    private TextMesh tm;
    private Color c;

    public bool excused;
    private float holdTime = 2f; 

    void Awake()
    {
    }

    void Start()
    {
        if(!excused)
        {
            Destroy(gameObject);
            return;
        }

        tm = GetComponent<TextMesh>();
        c = tm.color;
        tm.color = new Color(c.r,c.g,c.b,a);

        transform.parent = Camera.main.transform;
        transform.localPosition = new Vector3(0f,92f,1f);
    }

    void LateUpdate()
    {
        if(holdTime>0)
        {
            a+=Time.deltaTime;
            if(a>1)
            {
                a = 1;
                // Hold time counts down only once alpha has reached 1.
                holdTime-=Time.deltaTime;
            }
        }
        else
        {
            a-=Time.deltaTime;
            if(a<0)
            {
                a = 0f;
            }
        }

        tm.color = new Color(c.r,c.g,c.b,a);
    }

    void OnPreRender()
    {
    }
}
