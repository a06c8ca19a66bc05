using System.Text;

/// <summary>
/// A reusable text builder for labels refreshed often: the buffer is kept (<c>Length = 0</c> empties it), and
/// ToString hands back the same string instance as last time while the text is unchanged, so a label that is
/// rebuilt with the same content allocates nothing.
/// </summary>
public class GarbageFreeStringBuilder
{
    private readonly StringBuilder builder;
    private string last = string.Empty;

    public GarbageFreeStringBuilder(int capacity)
    {
        builder = new StringBuilder(capacity);
    }

    public int Length
    {
        get { return builder.Length; }
        set { builder.Length = value; }
    }

    public GarbageFreeStringBuilder Append(string value)
    {
        builder.Append(value);
        return this;
    }

    public GarbageFreeStringBuilder Append(int value)
    {
        builder.Append(value);
        return this;
    }

    public override string ToString()
    {
        if (!HasContent(last))
        {
            last = builder.ToString();
        }
        return last;
    }

    private bool HasContent(string text)
    {
        if (text.Length != builder.Length)
        {
            return false;
        }
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] != builder[i])
            {
                return false;
            }
        }
        return true;
    }
}
