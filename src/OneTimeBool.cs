/// <summary>
/// A bool that reads as its initial value once and as the opposite from then on. For example, new
/// OneTimeBool(true) gives true on the first read of Value and false on every later read. Every
/// operator, Equals, GetHashCode and ToString goes through Value, so any of them uses up the first
/// read.
/// </summary>
public class OneTimeBool
{
    bool valueAfterUse;
    bool used;

    public OneTimeBool(bool initialValue)
    {
        valueAfterUse = !initialValue;
        used = false;
    }

    public bool Value
    {
        get
        {
            if (!used)
            {
                used = true;
                return !valueAfterUse;
            }

            return valueAfterUse;
        }
    }

    public static implicit operator bool (OneTimeBool oneTimeBool)
    {
        return oneTimeBool.Value;
    }

    /// <summary>
    /// Each conversion from bool builds a new instance whose first read is still unused.
    /// </summary>
    public static implicit operator OneTimeBool(bool value)
    {
        return new OneTimeBool(value);
    }

    /// <summary>
    /// Comparing two instances reads both, using up the first read of each.
    /// </summary>
    public static bool operator ==(OneTimeBool one, OneTimeBool other)
    {
        return one.Value == other.Value;
    }

    public static bool operator !=(OneTimeBool one, OneTimeBool other)
    {
        return one.Value != other.Value;
    }

    public static bool operator ==(OneTimeBool one, bool other)
    {
        return one.Value == other;
    }

    public static bool operator !=(OneTimeBool one, bool other)
    {
        return one.Value != other;
    }

    public static bool operator ==(bool one, OneTimeBool other)
    {
        return one == other.Value;
    }

    public static bool operator !=(bool one, OneTimeBool other)
    {
        return one != other.Value;
    }

    public override bool Equals(object obj)
    {
        if (obj is OneTimeBool otherOneTime)
        {
            return this == otherOneTime;
        }
        else if (obj is bool otherBool)
        {
            return this == otherBool;
        }
        else
        {
            return false;
        }
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}
