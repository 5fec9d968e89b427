/*
 * Resources prefab paths for SceneManager.SetTransition. None is an empty path.
 */
using UnityEngine;

public class Transitions
{
    public static readonly string None = string.Empty;
    public static readonly string Fade = "Transition/Prefabs/FadeTransition";
}
