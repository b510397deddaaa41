/*
 * Holds a float in memory as shifter minus the value, with a random shifter redrawn on every write
 * and the negation of that stored number kept in antiValue for CheckAntiValue. Reads decode on
 * demand, and the arithmetic, conversion and comparison operators all work on decoded values,
 * building new instances except ++ and --, which change the one they are given. An optional
 * growTreshold zeroes the result of an addition whose increase exceeds it. Values persist through
 * SPlayerPrefs as a semicolon-separated string, and a failed load falls back to a caller-supplied
 * default.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FloatEnc {
    private Pvalue<float> value;
    private float antiValue;
    private int shifter;
    private int mask;
    /// <summary>
    /// Shared zero instance built by the protected constructor with mask and shifter fixed at 1, so
    /// it stores 1 and antiValue -1; ++ or -- applied to it changes it for every holder of the
    /// reference.
    /// </summary>
    public static FloatEnc FloatEncZero = new FloatEnc();
    protected FloatEnc() {
        float _value = 0;
        mask = 1;
        shifter = 1;
        value = new Pvalue<float>(encode(_value));
        antiValue = -value.value;
    }
    /// <summary>
    /// -1 turns the growth check off; any other value is the largest increase a single addition may
    /// make.
    /// </summary>
    float growTreshold = -1;
    public FloatEnc(float _value,float growTreshold=-1) {
        this.growTreshold = growTreshold;
        insurance(_value);
    }

    public override string ToString() {
        return GetValue().ToString();
    }

    /// <summary>
    /// The key and the first field are both name; only the encoded value, its negation, shifter and
    /// mask are written, never the decoded value.
    /// </summary>
    public void SerializeStr(string name) {
        SPlayerPrefs.SetString(name, name + ";" + value.value.ToString() + ";" + antiValue.ToString()
            + ";" + shifter.ToString() + ";" + mask.ToString());
    }

    /// <summary>
    /// Worked load: fields -5.5;5.5;3 pass the check because -5.5 == -(5.5), and decode to -(-5.5 -
    /// 3) = 8.5. A failed check, too few fields or any exception during parsing yields a fresh
    /// instance holding defaultValue.
    /// </summary>
    public static FloatEnc DeSerializeFromStr(string str, int defaultValue) {
        FloatEnc ie = new FloatEnc();
    try {
        str = SPlayerPrefs.GetString(str);
        var splited = str.Split(';');
        float v = float.Parse(splited[1]);
        float a = float.Parse(splited[2]);
        int s = int.Parse(splited[3]);
        int m = int.Parse(splited[4]);

        ie.value = new Pvalue<float>(v);
        ie.antiValue = a;
        ie.shifter = s;
        ie.mask = m;
        if (!ie.CheckAntiValue()) {
            ie = defaultValue;
        }
    }
    catch (Exception) {
            ie = defaultValue;
            
        }
        return ie;
    }

    private float encode(float v) {
        return -v + shifter;
    }

    private float decode(Pvalue<float> v) {
        return -(v.value - shifter);
    }

    public void SetValue(int newValue) {
        insurance(newValue);
    }

    public float GetValue() {
        value = new Pvalue<float>(value);
        return decode(value);
    }

    /// <summary>
    /// Shifter is redrawn from [-100, 100) and mask from [int.MaxValue / 2, int.MaxValue) on every write.
    /// </summary>
    private void insurance(float _value) {
        mask = UnityEngine.Random.Range(int.MaxValue / 2, int.MaxValue);
        shifter = UnityEngine.Random.Range(-100, 100);
        value = new Pvalue<float>(encode(_value));
        antiValue = -value.value;
    }

    public bool CheckAntiValue() {
        return value.value == -antiValue;
    }

    /// <summary>
    /// Example with growTreshold 10: at 5, AddValue(20) makes an increase of 20 &gt; 10, so 0 is
    /// stored and an error logged; AddValue(-20) is a decrease and passes any non-negative
    /// threshold.
    /// </summary>
    public float AddValue(float v) {
        float lastValue = decode(value);
        var nextValue = lastValue + v;
        if (growTreshold != -1)
        {
            if(nextValue - lastValue> growTreshold)
            {
                nextValue = 0;
                Debug.LogError("variable was infected");
            }
        }
        insurance(nextValue);
        return GetValue();
    }
    public float MulValue(float v) {
        float lastValue = decode(value);
        lastValue *= v;
        insurance(lastValue);
        return GetValue();
    }
    public float DivValue(float v) {
        float lastValue = decode(value);
        // Float division by zero does not throw; it stores Infinity, or NaN when the value is also
        // zero.
        lastValue /= v;
        insurance(lastValue);
        return GetValue();
    }

    /// <summary>
    /// Shared by the + and - overloads taking int or float; the result comes from the one-argument
    /// constructor, so its growTreshold is -1 and later additions to it are not checked.
    /// </summary>
    static FloatEnc operatorHelper(FloatEnc v, float value)
    {
        float lastValue = v.GetValue();
        var nextValue = lastValue + value;
        if (v.growTreshold != -1)
        {
            if (nextValue - lastValue > v.growTreshold)
            {
                nextValue = 0;
                Debug.LogError("variable was infected");
            }
        }
        return new FloatEnc(nextValue);

    }
    public override bool Equals(object obj)
    {
        if (!(obj is FloatEnc))
            return false;
        
        FloatEnc floatEnc = (FloatEnc)obj;

        return decode(this.value) == floatEnc.decode(floatEnc.value);
    }

    /// <summary>
    /// Truncates the decoded value times 1000, e.g. 1.2345 gives 1234, so values equal under Equals
    /// share a hash.
    /// </summary>
    public override int GetHashCode()
    {
        return (int)(decode(value) * 1000);
    }
    public static implicit operator FloatEnc(int x) {
        return new FloatEnc(x);
    }
    public static implicit operator FloatEnc(float x) {
        return new FloatEnc(x);
    }
    /// <summary>
    /// Truncates toward zero: 2.9 becomes 2 and -2.9 becomes -2.
    /// </summary>
    public static implicit operator int(FloatEnc x) {
        return (int)x.GetValue();
    }
    public static implicit operator float(FloatEnc x) {
        return x.GetValue();
    }
    public static implicit operator FloatEnc(IntEnc x) {
        return new FloatEnc(x.GetValue());
    }
    public static FloatEnc operator *(FloatEnc v, FloatEnc v2) {
        return new FloatEnc(v.GetValue() * v2.GetValue());
    }
    public static FloatEnc operator /(FloatEnc v, FloatEnc v2) {
        return new FloatEnc(v.GetValue() / v2.GetValue());
    }
    public static FloatEnc operator +(FloatEnc v, int v2) {
      return  operatorHelper(v, v2);
    }
    public static FloatEnc operator +(FloatEnc v, float v2)
    {
    
        return operatorHelper(v, v2);
    }
    public static FloatEnc operator -(FloatEnc v, int v2) {
    

        return operatorHelper(v, -(float)v2);
    }
    public static FloatEnc operator -(FloatEnc v, float v2)
    {


        return operatorHelper(v, -v2);
    }
    /// <summary>
    /// Applies the same threshold rule as AddValue, using the left operand's growTreshold; *, / and
    /// FloatEnc subtraction apply no such check.
    /// </summary>
    public static FloatEnc operator +(FloatEnc v, FloatEnc v2) {
        float lastValue = v.GetValue();
        var nextValue = lastValue + v2.GetValue();
        if (v.growTreshold != -1)
        {
            if (nextValue - lastValue > v.growTreshold)
            {
                nextValue = 0;
                Debug.LogError("variable was infected");
            }
        }
        return new FloatEnc(nextValue);

    }
    /// <summary>
    /// Changes the operand in place and returns it, so prefix and postfix forms both leave the
    /// variable, and any other reference to the same object, holding the new value.
    /// </summary>
    public static FloatEnc operator ++(FloatEnc v) {
        float lastValue = v.decode(v.value);
        v.insurance(lastValue += 1);
        return v;
    }
    public static FloatEnc operator -(FloatEnc v, FloatEnc v2) {
        return new FloatEnc(v.GetValue() - v2.GetValue());
    }
    public static FloatEnc operator --(FloatEnc v) {
        float lastValue = v.decode(v.value);
        v.insurance(lastValue -= 1);
        return v;
    }
    public static bool operator >(FloatEnc v, float c) {
        v.value = new Pvalue<float>(v.value);
        return v.decode(v.value) > c;
    }
    public static bool operator >=(FloatEnc v, float c) {
        v.value = new Pvalue<float>(v.value);
        return v.decode(v.value) >= c;
    }
    public static bool operator <(FloatEnc v, float c) {
        v.value = new Pvalue<float>(v.value);
        return v.decode(v.value) < c;
    }
    public static bool operator <=(FloatEnc v, float c) {
        v.value = new Pvalue<float>(v.value);
        return v.decode(v.value) <= c;
    }

    public static bool operator <(FloatEnc v, FloatEnc v2) {
        return v.GetValue() < v2.GetValue();
    }
    public static bool operator >(FloatEnc v, FloatEnc v2) {
        return v.GetValue() > v2.GetValue();
    }
    public static bool operator <=(FloatEnc v, FloatEnc v2) {
        return v.GetValue() <= v2.GetValue();
    }
    public static bool operator >=(FloatEnc v, FloatEnc v2) {
        return v.GetValue() >= v2.GetValue();
    }
    /// <summary>
    /// Exact float equality on decoded values; a null operand throws NullReferenceException from
    /// GetValue.
    /// </summary>
    public static bool operator ==(FloatEnc v, FloatEnc v2) {
        return v.GetValue() == v2.GetValue();
    }
    public static bool operator !=(FloatEnc v, FloatEnc v2) {
        return !(v.GetValue() == v2.GetValue());
    }
}
