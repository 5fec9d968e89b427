/*
 * Adds a MessageView text reference to the Popup base for other code to fill.
 */
using UnityEngine;

public class ErrorPopup: Popup
{
    public TypogenicText MessageView;
}
