/*
 * On Awake, shows one entry of sprites on sr, chosen uniformly at random.
 */
using System;
using UnityEngine;

public class wallRandomSprite : MonoBehaviour
{
    public Sprite[] sprites;
    public SpriteRenderer sr;

  

    void Awake()
    {
        int r = UnityEngine.Random.Range(0, sprites.Length);
        sr.sprite = sprites[r];
    }
}
