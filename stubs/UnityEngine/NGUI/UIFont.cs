// Stand-in for NGUI's UIFont: a monospaced font (every character size + spacing wide) that wraps text, measures it in lines and lays one quad per character; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public enum Alignment
    {
        Left,
        Center,
        Right,
    }

    public enum SymbolStyle
    {
        None,
        Uncolored,
        Colored,
    }

    public Material material;
    public int size = 20;

    /// <summary>
    /// Empty in this stub, so no characters are requested for the font texture, unlike NGUI with a
    /// dynamic font.
    /// </summary>
    public void RequestText(string text)
    {
    }

    /// <summary>
    /// Both overloads do nothing here, so the material's texture is never rebuilt.
    /// </summary>
    public void RebuildTexture()
    {
    }

    public void RebuildTexture(string text)
    {
    }

    public string WrapText(string text, int maxWidth, int maxLineCount, int spacing, int lineSpacing)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        int advance = size + spacing;
        int perLine = advance > 0 && maxWidth > 0 ? System.Math.Max(1, (maxWidth + spacing) / advance) : int.MaxValue;
        List<string> lines = new List<string>();
        foreach (string paragraph in text.Replace("\r", string.Empty).Split('\n'))
        {
            string rest = paragraph;
            while (rest.Length > perLine)
            {
                int cut = rest.LastIndexOf(' ', perLine);
                if (cut <= 0)
                {
                    cut = perLine;
                }
                lines.Add(rest.Substring(0, cut).TrimEnd(' '));
                rest = rest.Substring(cut).TrimStart(' ');
            }
            lines.Add(rest);
        }
        if (maxLineCount > 0 && lines.Count > maxLineCount)
        {
            lines.RemoveRange(maxLineCount, lines.Count - maxLineCount);
        }
        return string.Join("\n", lines);
    }

    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle, int spacing, int lineSpacing)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Vector2.zero;
        }
        string[] lines = text.Replace("\r", string.Empty).Split('\n');
        int longest = 0;
        foreach (string line in lines)
        {
            longest = System.Math.Max(longest, line.Length);
        }
        float width = longest > 0 ? longest * (size + spacing) - spacing : 0;
        float height = lines.Length * (size + lineSpacing) - lineSpacing;
        float unit = size > 0 ? size : 1.0f;
        return new Vector2(width / unit, height / unit);
    }

    /// <summary>
    /// Ignores encoding and symbolStyle, so colour tags and symbols print as ordinary characters.
    /// Every quad also gets the full 0..1 UV square rather than the glyph's rectangle in the atlas,
    /// as NGUI would give.
    /// </summary>
    public void Print(string text, int charSize, Color color, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols,
        bool encoding, SymbolStyle symbolStyle, Alignment alignment, int lineWidth, int spacing, int lineSpacing)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        float scale = charSize > 0 && size > 0 ? (float)charSize / size : 1.0f;
        float advance = (size + spacing) * scale;
        float glyph = size * scale;
        float lineHeight = (size + lineSpacing) * scale;
        string[] lines = text.Replace("\r", string.Empty).Split('\n');
        for (int l = 0; l < lines.Length; l++)
        {
            string line = lines[l];
            float width = line.Length * advance - spacing * scale;
            float x = 0.0f;
            if (alignment == Alignment.Center)
            {
                x = (lineWidth * scale - width) * 0.5f;
            }
            else if (alignment == Alignment.Right)
            {
                x = lineWidth * scale - width;
            }
            float y = -l * lineHeight;
            foreach (char c in line)
            {
                if (!char.IsWhiteSpace(c))
                {
                    verts.Add(new Vector3(x, y - glyph, 0.0f));
                    verts.Add(new Vector3(x, y, 0.0f));
                    verts.Add(new Vector3(x + glyph, y, 0.0f));
                    verts.Add(new Vector3(x + glyph, y - glyph, 0.0f));
                    uvs.Add(new Vector2(0.0f, 0.0f));
                    uvs.Add(new Vector2(0.0f, 1.0f));
                    uvs.Add(new Vector2(1.0f, 1.0f));
                    uvs.Add(new Vector2(1.0f, 0.0f));
                    for (int i = 0; i < 4; i++)
                    {
                        cols.Add(color);
                    }
                }
                x += advance;
            }
        }
    }
}
