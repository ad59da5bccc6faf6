/*
 * Plays the title intro once, starting from Start. After timed waits it shows flamberge, plays the
 * attached AudioSource, turns on the fire particles and starts fading the sprite mask. It then
 * shows the title with a hit sound and a camera rumble. Update lowers the mask's alpha cutoff
 * toward 0 once maskOff is set. When TitleMenu leaves state 0, or when this object is disabled
 * after the title appeared, the mask is cleared and the cover is hidden at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewTitleAnimation : MonoBehaviour {
    public GameObject flamberge;
    public GameObject title;

    public ParticleSystem fire;

	public SpriteMask mask;
    public SpriteRenderer cover;
    private bool maskOff;

    /// <summary>
    /// Set when the title appears, so OnDisable finishes the mask only after that point.
    /// </summary>
    bool bb;
    float timer = 0.5f;
    void Start () {
        fire.gameObject.SetActive(false);
        title.SetActive(false);
        flamberge.SetActive(false);
        StartCoroutine(Rtn());
    }
    void Update() {
        if (maskOff) {
            mask.alphaCutoff = Mathf.Lerp(mask.alphaCutoff, 0, Time.deltaTime*2);
        }
    }

    private IEnumerator Rtn() {
        yield return new WaitForSeconds(0.4f);

        flamberge.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.35f);
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(0.5f);
        fire.gameObject.SetActive(true);
        maskOff = true;
        yield return new WaitForSeconds(0.07f);
        bb = true;
        soundPlayer.PlayFromResources("sounds/lowhit", 0.7f, 1f);
        title.gameObject.SetActive(true);
        Camera.main.GetComponent<camSnapper>().doRumble(2, 0.8f);

        while (TitleMenu.inst.current == 0) {
            yield return 1;
        }
            mask.alphaCutoff = 0;
            this.cover.enabled = false;

    }
    private void OnDisable() {
        if (bb) {
            mask.alphaCutoff = 0;
            this.cover.enabled = false;
        }
    }
}
