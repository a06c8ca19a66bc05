using ProtoBuf;

/// <summary>
/// A stored value that remembers whether it was ever set. Profile fields use it so that "nothing
/// stored" can be told apart from a stored default: <c>Get(ref v)</c> returns false and leaves the
/// caller's default in place when nothing was set.
/// </summary>
[ProtoContract]
public class SerializedValue<T>
{
    [ProtoMember(1)]
    public bool hasValue;

    [ProtoMember(2)]
    public T value;

    public SerializedValue()
    {
    }

    public SerializedValue(T value)
    {
        Set(value);
    }

    /// <summary>
    /// Copies the stored value into <paramref name="value"/> and returns true when one was set;
    /// otherwise leaves <paramref name="value"/> unchanged and returns false.
    /// </summary>
    public bool Get(ref T value)
    {
        if (!hasValue)
        {
            return false;
        }
        value = this.value;
        return true;
    }

    public void Set(T value)
    {
        this.value = value;
        hasValue = true;
    }

    public override string ToString()
    {
        return hasValue ? (value == null ? "null" : value.ToString()) : "<unset>";
    }
}

/// <summary>
/// The <c>out</c> form of <see cref="SerializedValue{T}.Get(ref T)"/>; an instance method cannot
/// differ from it by ref/out alone (CS0663), so it lives here. Gives default(T) when nothing is
/// stored.
/// </summary>
public static class SerializedValueExtensions
{
    public static bool Get<T>(this SerializedValue<T> stored, out T value)
    {
        value = default(T);
        return stored != null && stored.Get(ref value);
    }
}
