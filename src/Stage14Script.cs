/*
 * Code puzzle stage whose behaviour all comes from CodeGameView.
 */
using UnityEngine;

public class Stage14Script : CodeGameView
{

}
