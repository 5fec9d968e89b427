/*
 * Uses the CodeGameView behaviour unchanged, adding nothing of its own.
 */
using UnityEngine;

public class Stage30Script : CodeGameView
{
}
