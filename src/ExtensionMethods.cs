/*
 * Small extension helpers: an in-place list shuffle, a float range test, sound playback gated by
 * the game's settings, and setters that change one part of a colour or position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public static class ExtensionMethods {
    public static void Shuffle<T>(this IList<T> list)
    {
        System.Random rng = new System.Random();  
        int n = list.Count;  
        // Fisher–Yates: each pass swaps slot n with a random index from 0 to n, so every order is
        // equally likely. Lists of 0 or 1 items are left as they are.
        while (n > 1) {  
            n--;  
            int k = rng.Next(n + 1);  
            T value = list[k];  
            list[k] = list[n];  
            list[n] = value;  
        }  
    }

    public static bool InRangeOf(this float value, float target, float range)
    {
        // The lower end is excluded and the upper end included: with target 10 and range 2, a
        // value of 8 gives false and 12 gives true.
        return target - range < value && value <= target + range;
    }

    public static void Play(this AudioClip audioClip)
    {
        if(Singleton<GameEngine>.Instance.Settings.Sounds)
            AudioSource.PlayClipAtPoint(audioClip, Vector3.zero);
    }

    public static void SetAlpha(this SpriteRenderer renderer, float alpha)
    {
        // Color is a struct, so it is copied, changed and written back. Assigning renderer.color.a
        // directly would not compile.
        Color color = renderer.color;
        color.a = alpha;
        renderer.color = color;
    }

    public static void SetColor(this GameObject gameObject, Color color)
    {
        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        if (spriteRenderer != null)
            spriteRenderer.color = color;
        else
        {
            // With no SpriteRenderer, the colour goes to the material of the object's renderer.
            gameObject.renderer.material.color = color;
        }
    }

    public static void SetLocalPositionZ(this Transform transform, float z)
    {
        Vector3 position = transform.localPosition;
        position.z = z;
        transform.localPosition = position;
    }
}
