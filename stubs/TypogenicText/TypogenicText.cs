// Stand-in for the text renderer component that the game's labels use (TypogenicText): it keeps
// the text, calls OnRebuild after each change, and measures the text as a centred block of
// fixed-size characters. It draws nothing.
//
// Measure, in the object's local units: each character is CharacterWidth wide, each line
// LineHeight high; Width is the longest line, Height the number of lines (0 for no text). Bounds
// is that block centred on the object, placed in the world through its transform.
using System;
using UnityEngine;

public class TypogenicText : MonoBehaviour
{
    private const float CharacterWidth = 0.5f;
    private const float LineHeight = 1f;

    [SerializeField]
    private string text = string.Empty;

    /// <summary>Called after each rebuild, once the new text's size is known.</summary>
    [NonSerialized]
    public Action OnRebuild;

    public string Text
    {
        get { return text; }
        set
        {
            text = value ?? string.Empty;
            Rebuild();
        }
    }

    /// <summary>Width of the text in local units.</summary>
    public float Width { get { return Measure(false); } }

    /// <summary>Height of the text in local units.</summary>
    public float Height { get { return Measure(true); } }

    /// <summary>The text's box in world space.</summary>
    public Bounds Bounds
    {
        get
        {
            Vector3 min = new Vector3(-Width / 2f, -Height / 2f, 0f), max = new Vector3(Width / 2f, Height / 2f, 0f);
            Bounds? world = null;
            foreach (var x in new[] { min.x, max.x })
                foreach (var y in new[] { min.y, max.y })
                {
                    var corner = new Bounds(transform.TransformPoint(new Vector3(x, y, 0f)), Vector3.zero);
                    if (world.HasValue) { var b = world.Value; b.Encapsulate(corner); world = b; }
                    else world = corner;
                }
            return world.Value;
        }
    }

    private float Measure(bool height)
    {
        int lines = 0, longest = 0;
        if (!string.IsNullOrEmpty(text))
            foreach (var line in text.Split('\n'))
            {
                lines++;
                longest = Math.Max(longest, line.TrimEnd('\r').Length);
            }
        return height ? lines * LineHeight : longest * CharacterWidth;
    }

    private void Rebuild()
    {
        if (OnRebuild != null) OnRebuild();
    }
}
