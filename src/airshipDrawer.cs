/*
 * Draws an airship at a height, also in the editor: a shared table of height offsets bobs the deck
 * and balloon out of phase, the AudioSource fades with camera distance, and the shadow is offset
 * opposite the sun. When an airshipMover is on the same object, Update copies its truePos and
 * height each frame. During play, LateUpdate places the object through tools.RoundVector, using
 * one hundredth of y as depth.
 */
using UnityEngine;

[ExecuteInEditMode]
public class airshipDrawer : MonoBehaviour
{
    public GameObject deck;
    public GameObject balloon;
    public GameObject shadow;
    public GameObject deckHeightRef;
    public Vector2 truePos;
    
    public int[] heightAnim;
    
    private AudioSource aud;

    private int deckAnimIndex;
    private int balloonAnimIndex;
    private float timer;
    
    public Vector2 sunLocation = Vector2.zero;
    public float heightToDist = 1f;
    public float height = 80f;

    private float timeBetweenFrame = 0.1f;
    
    // Start is called before the first frame update
    void Start()
    {
        aud = GetComponent<AudioSource>();
        truePos = transform.position;
        
        deckAnimIndex = 0;
        // Starting the balloon two entries ahead of the deck keeps the two parts bobbing out of
        // phase through the same heightAnim table.
        balloonAnimIndex = 2;
    }

    // Update is called once per frame
    void Update()
    {
        float distFromCamera = Vector2.Distance(truePos, Camera.main.transform.position);

        float camDist = Camera.main.orthographicSize;

        timer -= Time.deltaTime;

        if (timer < 0f)
        {
            // Adding the interval rather than resetting keeps the step rate even when a frame
            // overshoots; a timer at -0.03 becomes 0.07.
            timer += timeBetweenFrame;
            deckAnimIndex += 1;
            balloonAnimIndex += 1;
            if (deckAnimIndex >= heightAnim.Length)
            {
                deckAnimIndex = 0;
            }
            if (balloonAnimIndex >= heightAnim.Length)
            {
                balloonAnimIndex = 0;
            }
        }
        // Inside the orthographic size the volume stays at 0.1, and beyond it falls off slowly: 9
        // units past gives a divisor of 10^0.2 ≈ 1.58, so about 0.063.
        if (distFromCamera < camDist)
        {
            aud.volume = 0.1f;
        }
        else aud.volume = (0.1f / Mathf.Pow((distFromCamera - camDist + 1), 0.2f));
        deck.transform.localPosition = new Vector3(0f, height + heightAnim[deckAnimIndex], -100);
        balloon.transform.localPosition = new Vector3(0f, height + heightAnim[balloonAnimIndex], -100.1f);
        
        //shadow stuff...
        float shadowHeight = height;
        // The shadow shifts opposite the sun in proportion to height, plus a fixed 90-unit drop;
        // sunLocation (0.5, 0) at height 80 and heightToDist 1 gives (-40, -90).
        Vector2 shadowOffset = -sunLocation * heightToDist * shadowHeight + new Vector2(0f, -90f);

        shadow.transform.localPosition = tools.RoundVector(shadowOffset, -transform.localPosition.z + 50f);

        if (GetComponent<airshipMover>() != null)
        {
            truePos = GetComponent<airshipMover>().truePos;
            height = GetComponent<airshipMover>().height;
        }
    }

    void LateUpdate()
    {
        if (Application.isPlaying)
        {
            transform.position = tools.RoundVector(truePos, truePos.y * 0.01f);
        }
    }
}
