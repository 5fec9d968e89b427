/*
 * Uses the CodeGameView behaviour as is, with no stage-specific logic.
 */
using UnityEngine;

public class Stage37Script : CodeGameView {
	
}
