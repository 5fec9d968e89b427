/*
 * Adds nothing to CodeGameView, so the level runs on the base code behaviour as it is.
 */
using UnityEngine;

public class Stage56Script : CodeGameView
{
}
