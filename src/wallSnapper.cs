/*
 * Snaps a wall to a 24 by 21 grid in the editor and sets its top sprite by GameObject name from
 * the sprites in the oldcitywalls Resources folder. It returns at once in play mode. Snapping runs
 * only when the position has changed since the last snap, while the sprite is reassigned on every
 * editor Update.
 */
using EZCameraShake;
using UnityEngine;

[ExecuteInEditMode]
public class wallSnapper : MonoBehaviour
{
    public Vector2 snapSize = new Vector2(24, 21);

   /// <summary>
   /// Static, so the sprites are loaded once and shared by every wallSnapper.
   /// </summary>
   public static Sprite[] topSprites;

   public SpriteRenderer top;

   private Vector2 prevPos;
    // Update is called once per frame
    void Update()
    {
        if (Application.isPlaying)
        {
            return;
        }
        if( prevPos != (Vector2)transform.position)
        {
            // For example, x = 50 with a cell width of 24: 50/24 is about 2.08, which rounds to 2,
            // giving 48.
            float xx = transform.position.x / snapSize.x;
            xx = Mathf.Round(xx);
            xx *= snapSize.x;

            float yy = transform.position.y / snapSize.y;
            yy = Mathf.Round(yy);
            yy *= snapSize.y;

            transform.position = tools.RoundVector( new Vector2(xx,yy), 0.01f * yy);
            prevPos = transform.position;
        }

        if(topSprites == null)
        {
            topSprites = Resources.LoadAll<Sprite>("oldcitywalls");
        }

        

        // Names other than these ten leave top.sprite unchanged.
        switch (gameObject.name)
        {
            case "HOR":
                top.sprite = topSprites[13];
                break;

            case "VER":
                top.sprite = topSprites[5];
                break;

            case "DR":
                top.sprite = topSprites[14];
                break;
            case "DL":
                top.sprite = topSprites[12];
                break;
            case "UR":
                top.sprite = topSprites[7];
                break;
            case "UL":
                top.sprite = topSprites[6];
                break;

            case "L":
                top.sprite = topSprites[0];
                break;
            case "R":
                top.sprite = topSprites[1];
                break;

            case "U":
                top.sprite = topSprites[2];
                break;
            case "D":
                top.sprite = topSprites[3];
                break;
                
                



        }
    }

}
