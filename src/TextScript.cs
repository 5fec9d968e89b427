using UnityEngine;

public class TextScript: MonoBehaviour {

    /// <summary>
    /// Not used.
    /// </summary>
    private float lineSpacingCoef = 4.2f;
    
    public int MaxTextLength;
    public string SortingLayerName = "UI";
    public int SortingOrder = 4;
    
    private TextMesh textMesh;
    
    void Awake() {
    }
    
    protected virtual void Start()
    {
        renderer.sortingLayerName = SortingLayerName;
        renderer.sortingOrder = SortingOrder;
    }
    
    /// <summary>
    /// Wraps the text to MaxTextLength characters per line before it goes to the TextMesh.
    /// </summary>
    public void SetText(string text) 
    {
        gameObject.GetComponent<TextMesh>().text = ResolveTextSize(text, MaxTextLength);
    }

       
    private string ResolveTextSize(string input, int lineLength) 
    {
        // Split string by char " "  
        string[] words = input.Split(" "[0]);

        // Prepare result  
        string result = string.Empty;

        // Temp line string
        string currentLine = string.Empty;

        // for each all words   
        foreach (string s in words)
        {
            // Append current word into line   
            string temp = currentLine + " " + s;

            // If line length is bigger than lineLength  
            if (temp.Length > lineLength)
            {
                // Append current line into result  
                result += currentLine +"\n";
                // Remain word append into new line  
                currentLine = s;
            }
            else
            {
                // Append current word into current line   
                currentLine = temp;
            }
        }

        // Append last line into result     
        result += currentLine; 


        // Drops the leading space from the first line. An empty input gives an empty result, and
        // Substring(1, -1) then throws.
        return result.Substring(1, result.Length - 1);

    }
    
}
