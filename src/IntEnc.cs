/// <summary>
/// Keeps an int in memory only in encoded form, (x + shifter) XOR mask, next to its bitwise
/// complement, and draws a new mask and shifter on every write. Reads decode on demand, and
/// CheckAntiValue reports whether the stored value still matches its complement. DeSerializeFromStr
/// uses that check to fall back to a default. AddValue, MulValue, DivValue, ++ and -- rewrite the
/// instance in place, while the binary operators return new instances. A growTreshold other than -1
/// caps a single increase: a larger jump resets the result to 0.
/// </summary>
public class IntEnc
{
    private Pvalue<int> value;
    private int antiValue;
    private int shifter;
    private int mask;
    private int growTreshold = -1;

    /// <summary>
    /// Uses a fixed mask of 1 and shifter of 1. Zero encodes as (0+1)^1 = 0 with antiValue -1;
    /// IntEncZero and DeSerializeFromStr start from this state.
    /// </summary>
    protected IntEnc()
    {
        int _value = 0;
        mask = 1;
        shifter = 1;
        value = new Pvalue<int>(encode(_value));
        antiValue = ~value.value;
    }

    public IntEnc(int _value, int growTreshold = -1)
    {
        this.growTreshold = growTreshold;
        insurance(_value);
    }

    public static IntEnc IntEncZero = new IntEnc();

    public override string ToString()
    {
        return GetValue().ToString();
    }

    public void SerializeStr(string name)
    {
        // Writes "name;encoded;complement;shifter;mask" under the key name. On load the first
        // field is ignored and fields 1 to 4 are read back.
        SPlayerPrefs.SetString(name, name + ";" + value.value + ";" + antiValue + ";" + shifter + ";" + mask);
    }

    public static IntEnc DeSerializeFromStr(string str, int defaultValue)
    {
        IntEnc iEnc = new IntEnc();
        try
        {
            // str is the prefs key, not the stored text. A missing field, a parse failure or a
            // complement mismatch all yield a fresh instance holding defaultValue, and
            // growTreshold is not restored.
            str = SPlayerPrefs.GetString(str);
            string[] strs = str.Split(';');
            int v = int.Parse(strs[1]);
            int n = int.Parse(strs[2]);
            int sh = int.Parse(strs[3]);
            int mask = int.Parse(strs[4]);
            iEnc.value = new Pvalue<int>(v);
            iEnc.antiValue = n;
            iEnc.shifter = sh;
            iEnc.mask = mask;
            if (iEnc.CheckAntiValue() == false)
            {
                iEnc = defaultValue;
            }
        }
        catch (System.Exception)
        {
            iEnc = defaultValue;
        }
        return iEnc;
    }

    private int encode(int v)
    {
        // Addition binds tighter than XOR, so this computes (v + shifter) ^ mask. With v=5,
        // shifter=3 and mask=6, 8^6 = 14, and decode gives (14^6)-3 = 5.
        return v + shifter ^ mask;
    }

    private int decode(Pvalue<int> v)
    {
        return (v.value ^ mask) - shifter;
    }

    public void SetValue(int newValue)
    {
        insurance(newValue);
    }

    public int GetValue()
    {
        value = new Pvalue<int>(this.value);
        return decode(value);
    }

    private void insurance(int _value)
    {
        // The int overload of Random.Range excludes its upper bound. mask therefore falls in
        // [int.MaxValue/2, int.MaxValue) and shifter in [-100000, 100000). The complement is
        // rebuilt so CheckAntiValue keeps passing.
        mask = UnityEngine.Random.Range(int.MaxValue / 2, int.MaxValue);
        shifter = UnityEngine.Random.Range(-100000, 100000);
        value = new Pvalue<int>(encode(_value));
        antiValue = ~value.value;
    }

    public bool CheckAntiValue()
    {
        return value.value == ~antiValue;
    }

    public int AddValue(int v)
    {
        int decV = decode(value);
        int res = decV + v;
        // Only the increase is checked. With growTreshold 100, adding 150 to 20 gives 170, and 150
        // > 100 stores 0; a negative v is never capped.
        if (growTreshold != -1 && res - decV > growTreshold)
        {
            res = 0;
            UnityEngine.Debug.LogError("variable was infected");            
        }
        insurance(res);
        return GetValue();
    }

    public int MulValue(int v)
    {
        int decV = decode(value);
        int res = (decV * v);
        insurance(res);
        return GetValue();
    }

    public int DivValue(int v)
    {
        int decV = decode(value);
        // When v is 0, the division throws before insurance runs, so the stored value is
        // unchanged.
        int res = (decV / v);
        insurance(res);
        return GetValue();
    }

    /// <summary>
    /// Backs the int and float + and - operators, with subtraction passing -v2. The result is a
    /// new, uncapped instance, and v is left as is.
    /// </summary>
    private static IntEnc operatorHelper(IntEnc v, int value)
    {
        int vV = v.GetValue();
        int res = vV + value;
        if (v.growTreshold != -1 && res - vV > v.growTreshold)
        {
            res = 0;
            UnityEngine.Debug.LogError("variable was infected");            
        }

        return new IntEnc(res);
    }

    public override bool Equals(object obj)
    {
        if ((obj is IntEnc) == false)
            return false;
        // Equality and GetHashCode both use the decoded number, so instances with different masks
        // but the same value compare equal.
        return decode(value) == ((IntEnc)obj).decode(((IntEnc)obj).value);
    }

    public override int GetHashCode()
    {
        return decode(value);
    }

    public static implicit operator IntEnc(int x)
    {
        return new IntEnc(x);
    }

    public static implicit operator IntEnc(float x)
    {
        return new IntEnc((int)x);
    }

    public static implicit operator int(IntEnc x)
    {
        return x.GetValue();
    }

    public static implicit operator float(IntEnc x)
    {
        return x.GetValue();
    }

    public static implicit operator IntEnc(FloatEnc x)
    {
        return new IntEnc((int)x.GetValue());
    }

    public static IntEnc operator *(IntEnc v, IntEnc v2)
    {
        return new IntEnc(v.GetValue() * v2.GetValue());
    }

    public static IntEnc operator /(IntEnc v, IntEnc v2)
    {
        return new IntEnc(v.GetValue() / v2.GetValue());
    }

    public static IntEnc operator +(IntEnc v, int v2)
    {
        return operatorHelper(v, v2);
    }

    public static IntEnc operator +(IntEnc v, float v2)
    {
        return operatorHelper(v, (int)v2);
    }

    public static IntEnc operator -(IntEnc v, int v2)
    {
        return operatorHelper(v, -v2);
    }

    public static IntEnc operator -(IntEnc v, float v2)
    {
        return operatorHelper(v, -(int)v2);
    }

    public static IntEnc operator +(IntEnc v, IntEnc v2)
    {
        int vV = v.GetValue();
        int res = vV + v2.GetValue();
        if (v.growTreshold != -1 && res - vV > v.growTreshold)
        {
            res = 0;
            UnityEngine.Debug.LogError("variable was infected");            
        }
        return new IntEnc(res);
    }

    public static IntEnc operator ++(IntEnc v)
    {
        // Unlike the binary operators, ++ and -- re-encode the same instance and return it.
        int vV = v.decode(v.value);
        v.insurance(++vV);
        return v;
    }

    public static IntEnc operator -(IntEnc v, IntEnc v2)
    {
        return new IntEnc(v.GetValue() - v2.GetValue());
    }

    public static IntEnc operator --(IntEnc v)
    {
        int vV = v.decode(v.value);
        v.insurance(--vV);
        return v;
    }

    public static bool operator >(IntEnc v, int c)
    {
        v.value = new Pvalue<int>(v.value);
        return v.decode(v.value) > c;
    }

    public static bool operator >=(IntEnc v, int c)
    {
        v.value = new Pvalue<int>(v.value);
        return v.decode(v.value) >= c;
    }

    public static bool operator <(IntEnc v, int c)
    {
        v.value = new Pvalue<int>(v.value);
        return v.decode(v.value) < c;
    }

    public static bool operator <=(IntEnc v, int c)
    {
        v.value = new Pvalue<int>(v.value);
        return v.decode(v.value) <= c;
    }

    public static bool operator <(IntEnc v, IntEnc v2)
    {
        return (v.GetValue() < v2.GetValue());
    }

    public static bool operator >(IntEnc v, IntEnc v2)
    {
        return (v.GetValue() > v2.GetValue());
    }

    public static bool operator <=(IntEnc v, IntEnc v2)
    {
        return (v.GetValue() <= v2.GetValue());
    }

    public static bool operator >=(IntEnc v, IntEnc v2)
    {
        return (v.GetValue() >= v2.GetValue());
    }

    public static bool operator ==(IntEnc v, IntEnc v2)
    {
        return (v.GetValue() == v2.GetValue());
    }

    public static bool operator !=(IntEnc v, IntEnc v2)
    {
        return !(v.GetValue() == v2.GetValue());
    }
}

public class Pvalue<T>
{
    public T value;
    public Pvalue(T _value)
    {
        value = _value;
    }

    public Pvalue(Pvalue<T> pVal)
    {
        this.value = pVal.value;
    }
}
