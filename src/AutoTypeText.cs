/*
 * Shows a string on the sibling TypogenicText a few letters at a time. Type stores the text and
 * starts the typing coroutine again, stopping any run already going. Stop halts the run and leaves
 * the partial text on screen.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class AutoTypeText : MonoBehaviour
{
    public int LettersInSecond = 60;

    private TypogenicText typogenicText;
    private string textToType;
    private IEnumerator typingEnumerator;

    private void Start()
    {
        typogenicText = GetComponent<TypogenicText>();
    }

    public void Type(string text)
    {
        textToType = text;
        
        if(typingEnumerator != null)
        {
            StopCoroutine(typingEnumerator);   
        }

        // Keeping the enumerator lets a later Type or Stop halt this exact run.
        StartCoroutine(typingEnumerator = TypeText());   
    }
    
    public void Stop()
    {
        if (typingEnumerator != null)
            StopCoroutine(typingEnumerator);
    }

    private IEnumerator TypeText()
    {
        float secondsTyping = 0;
        int textLength = textToType.Length;

        typogenicText.Text = string.Empty;

        while (typogenicText.Text.Length < textLength)
        {
            secondsTyping += Time.deltaTime;
            // Length follows total elapsed time, not a count of frames, and is capped at the full
            // length: at 60 letters per second, 0.5 s shows 30 letters. An empty string ends the
            // loop at once with the text cleared.
            int currentLength = Mathf.Min(textLength, (int) (LettersInSecond*secondsTyping));
            typogenicText.Text = textToType.Substring(0, currentLength);

            yield return new WaitForEndOfFrame();
        }


    }
}
