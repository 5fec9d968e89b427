/*
 * Holds a TutorialController reference in a public, inspector-assignable field.
 */
using UnityEngine;

public class TutorialTouchController : MonoBehaviour
{
    public TutorialController TutorialController;
}
