/*
 * Tints every child sprite and particle system with frameColor, and at start also sets each
 * particle system's start size to 40. In the editor, Update reapplies the colour every frame so
 * edits to frameColor show live.
 */
using UnityEngine;

public class areaFrame : MonoBehaviour {

    public Color frameColor = Color.white;

    public bool overrideMainCamera;

    void Start()
    {
        SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < srs.Length; i++)
        {
            srs[i].color = frameColor;
        }

        ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < pss.Length; i++)
        {
            var main = pss[i].main;
            main.startColor = frameColor;

            Debug.Log("Shrinking clouds because they're too big.");
            main.startSize = 40;
        }
    }

    void Update()
    {
        // Outside the editor, the colours set in Start are left as they are.
        if (!Application.isEditor)
        {
            return;
        }

        SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < srs.Length; i++)
        {
            srs[i].color = frameColor;
        }

        ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < pss.Length; i++)
        {
            pss[i].startColor = frameColor;
        }
    }
}
