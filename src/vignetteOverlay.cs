/*
 * Parents a vignette sprite to the main camera at distFromCam. Each LateUpdate scales it to the
 * camera's orthographic size and aspect ratio, and fades its alpha toward a zoom-based target,
 * capped at the alpha the sprite was authored with.
 */
using UnityEngine;

public class vignetteOverlay : MonoBehaviour
{

    SpriteRenderer sr;

    public bool constant;

    public float distFromCam = 5;

    float aa;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        transform.parent = Camera.main.transform;
        transform.localPosition = new Vector3(0, 0, distFromCam);
        gameObject.layer = LayerMask.NameToLayer("highlights");

        aa = sr.color.a;

        tools.SetAlpha(sr, 0);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        float wToH = (float)Screen.width / (float)Screen.height;
        // Normalises to 16:9, so a 16:9 screen gives 1 and wider screens stretch x.
        wToH /= 1.7777778f;
        float orthoZoom = Camera.main.orthographicSize / 352;

        transform.localScale = new Vector3(orthoZoom * wToH, orthoZoom, 1);

        float ortho = Screen.height / 2f / Camera.main.orthographicSize;
        // Alpha fraction from pixels per world unit: 1 pixel per unit gives 1, and 3 gives 0. The
        // Vignette setting of 0 then forces it to 0.
        float targ = 1f - ((ortho - 1) / 2);

        if(constant)
        {
            targ = 1;
        }

        if(PlayerPrefs.GetInt("Vignette") == 0)
        {
            targ = 0;
        }
        tools.MoveAlphaTo(sr, targ*aa, 2 * Time.deltaTime);

    }
}
