/*
 * Uses the GameView behaviour as is, with no stage-specific logic.
 */
using UnityEngine;

public class Stage36Script : GameView {
	
}
