/*
 * Builds a portrait from child sprite objects for subject: body, face and ear tinted with its skin
 * color, hair with its hair color, and for any job but Peasant an armor piece in the team color of
 * usub. Generate destroys the previous pieces first, and Update runs it once when generateOnStart
 * is set. Each piece gets its own z offset so the pieces stack in a fixed order.
 */
using UnityEngine;

public class manPortrait : MonoBehaviour {
    public man subject;
    public unit usub;
    public bool generated;


    SpriteRenderer body;
    SpriteRenderer face;
    SpriteRenderer hair;
    SpriteRenderer ear;
    SpriteRenderer armr;

    public bool res32;

	public bool generateOnStart;
	
	// Update is called once per frame
	void Update () {
	    if(generateOnStart)
        {
            Generate();
            generateOnStart = false;
        }
	}




    public void Generate()
    {
        if(generated)
        {
            RemoveAll();
        }

        // Seeding from the current millisecond, 0 to 999, varies the face and ear choices between
        // calls, and also resets the shared sequence other scripts draw from.
        Random.InitState(System.DateTime.Now.Millisecond);


        //body
        body = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
        body.transform.position = transform.position;
        body.sprite = portraitSprites.GetBody(res32, 0);
        body.color = subject.skinColor;
        body.transform.parent = transform;
        body.gameObject.name = "body";



        //face
        face = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
        face.transform.position = transform.position + new Vector3(0,0,-1);
        // Random.value ranges 0 to 1 inclusive, so the index is 0, 1 or 2, or 3 when it returns
        // exactly 1.
        face.sprite = portraitSprites.GetFace(res32,Mathf.FloorToInt(Random.value*3));
        face.color = subject.skinColor;
        face.transform.parent = transform;
        face.gameObject.name = "face";



        //hair
        hair = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
        hair.transform.position = transform.position + new Vector3(0, 0, -2);
        hair.sprite = portraitSprites.GetHair(res32,subject.hairType);
        hair.color = subject.hairColor;
        hair.transform.parent = transform;
        hair.gameObject.name = "hair";




        //ear
        ear = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
        ear.transform.position = transform.position;
        ear.sprite = portraitSprites.GetEar(res32,Mathf.FloorToInt(Random.value*3));
        ear.color = subject.skinColor;
        ear.transform.parent = transform;
        ear.gameObject.name = "ear";


        generated = true;


        //armor
        if (subject.jobType != fjob.Peasant)
        {
            armr = spriteRef.GetSpriteObject("spriteObject").GetComponent<SpriteRenderer>();
            armr.transform.position = transform.position + new Vector3(0, -5, -3);
            // Portraits not using 32 resolution art place the armor 13 units below instead of 5.
            if(!res32)
            {
                armr.transform.position = transform.position + new Vector3(0, -13, -3);
            }
            armr.sprite = portraitSprites.GetArmor(res32,(int)subject.jobType);

            armr.color = manager.GetTeamColor(usub.team, true, false);

            armr.transform.parent = transform;
            armr.gameObject.name = "armor";
        }

        transform.localScale = new Vector3(1, 1, 1);

        // Children take the portrait's layer so the same camera draws them.
        foreach (Transform t in transform)
        {
            t.gameObject.layer = gameObject.layer;
        }
    }



    /// <summary>
    /// armr is checked because a Peasant portrait may never have created it; Destroy removes
    /// objects at the end of the frame.
    /// </summary>
    void RemoveAll()
    {
        Destroy(body.gameObject);
        Destroy(face.gameObject);
        Destroy(hair.gameObject);
        Destroy(ear.gameObject);
        if(armr != null)
        {
            Destroy(armr.gameObject);
        }
    }

}
