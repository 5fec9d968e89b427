/*
 * Draws an integer as a row of digit sprites, with an optional sign sprite. Start loads the sprite
 * sheets from Resources by texture name, builds NumberOfDigits child objects from left to right,
 * adds the sign to their left if a SignTexture is set, computes the largest value the row can
 * show, then displays InitNumber. SetNumber writes digits from the right, padding with zeros.
 * AddNumber and SubNumber change the stored value and redraw it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DigitScript : MonoBehaviour {
	
    public Texture2D SignTexture;
    public Texture2D DigitTexture;
    private Sprite[] signSprites;
    private Sprite[] digitSprites;
    private List<GameObject> digits;
    private GameObject sign;
	
    public int NumberOfDigits;
    private int maxNumber;
    private bool isSignAvailable;
    private int currentNumber;
    public int InitNumber;
	
    void Start()
    {
        // The sprite at each index is the image for that digit value, since SetDigitState uses the
        // value as the index.
        digitSprites = Resources.LoadAll<Sprite>(DigitTexture.name) ;
	
        digits = new List<GameObject>();

        for (int i = 0; i < NumberOfDigits; i++)
        {
            // Each new digit is placed from the current list count, so digit i sits i
            // sprite-widths to the right of this object.
            digits.Add(getNextDigit());
        }
        
        // The sign is built only when a SignTexture is set.
        if (SignTexture != null)
        {
            signSprites = Resources.LoadAll<Sprite>(SignTexture.name);
            isSignAvailable = true;
            CreateSign();
        }
	
        //Set max int for digit screen
        for (int i = 0; i < NumberOfDigits; i++)
        {
            // This sums 9 × 10^i, for example 3 digits give 9 + 90 + 900 = 999.
            maxNumber+=(int)(9f*Mathf.Pow(10f, i));
        }
        
       
        // This must run after the digits and maxNumber are set up, since SetNumber relies on both.
        SetNumber(InitNumber);
    }
	
    GameObject getNextDigit()
    {
        GameObject digit = getGameObject(digitSprites, "digit");
        Vector3 pos = gameObject.transform.position;
        pos.x+=digits.Count*digit.renderer.bounds.size.x;
        digit.transform.position = pos;
        
        return digit;
    }
	
    /// <summary>
    /// Makes a child sprite object that starts on the first frame and copies this object's sorting
    /// layer and order, so this object needs its own SpriteRenderer.
    /// </summary>
    GameObject getGameObject(Sprite[] sprites, string name)
    {
        GameObject spriteObject = new GameObject(name);
        spriteObject.transform.parent = gameObject.transform;
        spriteObject.AddComponent<SpriteRenderer>();
        spriteObject.GetComponent<SpriteRenderer>().sprite = sprites[0];        
        spriteObject.GetComponent<SpriteRenderer>().sortingLayerName = gameObject.GetComponent<SpriteRenderer>().sortingLayerName;
        spriteObject.GetComponent<SpriteRenderer>().sortingOrder = gameObject.GetComponent<SpriteRenderer>().sortingOrder; 
        
        return spriteObject;
    }
    
    void CreateSign()
    {
        sign = getGameObject(signSprites,"sign");
        Vector3 pos = gameObject.transform.position;
        // The sign is shifted left by its own width, so it ends where the first digit begins.
        pos.x -= sign.renderer.bounds.size.x;
        sign.transform.position = pos;
    }
    
    
    public void SetNumber(int number)
    {
        
        // Values too large for the display show as all nines and are kept as maxNumber, with their sign.
        if (Mathf.Abs(number) >= maxNumber)
        {
            currentNumber = number < 0 ? -maxNumber : maxNumber;
            for (int i = 0; i < NumberOfDigits; i++)
            {
                SetDigitState(i, 9);
            }
        }
        else
        {
            // For example, 42 on three digits sets index 2 to 2, index 1 to 4 and index 0 to 0,
            // which shows "042".
            currentNumber = number;
            int absCurrentNumber = Mathf.Abs(currentNumber);
            for (int i = digits.Count - 1; i >= 0; i--)
            {
                SetDigitState(i, absCurrentNumber % 10);
                absCurrentNumber /= 10;
            }
        }
        
        if (isSignAvailable)
        {
            // Sign frame 1 is used for positive values, and frame 0 for zero and negative values.
            if (number > 0)
            {
                SetSignState(1);
            }
            else
            {
                SetSignState(0);
            }
        }
       
    }
    
    void SetDigitState (int index, int state)
    {
        // A value with no sprite in the sheet leaves that digit's current image unchanged.
        if (state < digitSprites.Length)
        {
            digits[index].GetComponent<SpriteRenderer>().sprite = digitSprites[state];
        }
    }
    
    void SetSignState (int state)
    {
        sign.GetComponent<SpriteRenderer>().sprite = signSprites[state];
    }
    
    public void AddNumber(int number) 
    {
        // Adds to the stored number, which is clamped to ±maxNumber after an overflow.
        currentNumber+=number;
        this.SetNumber(currentNumber);
    }
    
    public void SubNumber(int number)
    {
        // Works like AddNumber, so it starts from the value SetNumber clamped.
        currentNumber-=number;
        this.SetNumber(currentNumber);
    }
}
