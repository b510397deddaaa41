/*
 * Keeps an int, used here as a bool, only in encoded form, (v + shifter) ^ mask, with mask and
 * shifter redrawn on every write and a bitwise complement kept in antiValue for CheckAntiValue to
 * compare against. Reads decode on demand, and truth is judged by sign: a decoded value above zero
 * is true, zero or below is false. DemoEnc runs IntEnc conversions, arithmetic, a comparison and a
 * save and load on Awake, logging the results.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BoolEnc {
    private Pvalue<int> value;
    private int antiValue;
    private int shifter;
    private int mask;
   protected BoolEnc() { }
    
    public BoolEnc(int _value) {
        insurance(_value);
      
    }

    public override string ToString() {
        return GetValue().ToString();
    }

    /// <summary>
    /// Magnitude stored for true and, negated, for false; any positive decoded value counts as
    /// true, not just this one.
    /// </summary>
    private static int boolTrue = 74356;

    /// <summary>
    /// Writes the encoded value, complement, shifter and mask as they are, so a reloaded instance
    /// decodes with the same shifter and mask; the name field is not read back.
    /// </summary>
    public string SerializeStr(string name) {
        return name + ";" + value.value.ToString() + ";" + antiValue.ToString() + ";" + shifter.ToString() + ";" + mask.ToString();
    }

    /// <summary>
    /// Field 0 is skipped; fewer than five fields throws IndexOutOfRangeException and a non-integer
    /// field throws FormatException.
    /// </summary>
    public static BoolEnc DeSerializeFromStr(string str) {
        var splited = str.Split(';');
        int v = int.Parse(splited[1]);
        int a = int.Parse(splited[2]);
        int s = int.Parse(splited[3]);
        int m = int.Parse(splited[4]);

    return new BoolEnc
    {
        value = new Pvalue<int>(v),
        antiValue = a,
        shifter = s,
        mask = m
    };
    }

    /// <summary>
    /// Example: v = 74356, shifter = -20, mask = 1073741824 gives 74336 ^ 1073741824 = 1073816160,
    /// and decode undoes it as (1073816160 ^ 1073741824) - (-20) = 74356.
    /// </summary>
    private int encode(int v) {
        return (v + shifter) ^ mask;
    }

    private int decode(Pvalue<int> v) {
        return (v.value ^ mask) - shifter;
    }

    public void SetValue(bool newValue)
    {
        insurance(newValue ? boolTrue : -boolTrue);
    }

    public int GetValue() {
        value = new Pvalue<int>(value);
        return decode(value);
    }

    private void insurance(int _value) {
        mask = UnityEngine.Random.Range(int.MaxValue / 2, int.MaxValue);
        shifter = UnityEngine.Random.Range(-100000, 100000);
        value = new Pvalue<int>(encode(_value));
        antiValue = ~value.value;
    }

    public bool CheckAntiValue() {
        return value.value == ~antiValue;
    }

    public int AddValue(int v) {
        int lastValue = decode(value);
        lastValue += v;
        insurance(lastValue);
        return GetValue();
    }
    public int MulValue(int v) {
        int lastValue = decode(value);
        lastValue *= v;
        insurance(lastValue);
        return GetValue();
    }
    public int DivValue(int v) {
        int lastValue = decode(value);
        // Integer division by zero throws here, before insurance runs, so the stored value stays
        // unchanged.
        lastValue /= v;
        insurance(lastValue);
        return GetValue();
    }
    public override bool Equals(object obj)
    {
        if (!(obj is BoolEnc))
            return false;

        BoolEnc boolEncObj = (BoolEnc)obj;

        // Compares decoded integers exactly, so BoolEnc(5) and BoolEnc(74356) are not Equal even
        // though both count as true under the operators.
        return decode(this.value) == boolEncObj.decode(boolEncObj.value);
    }

    public override int GetHashCode()
    {
        return decode(value);
    }

    public static bool operator true(BoolEnc x) {
        return x.decode(x.value) > 0;
    }
    public static bool operator false(BoolEnc x) {
        return x.decode(x.value) <= 0;
    }
    public static implicit operator BoolEnc(bool x) {
        return x ? new BoolEnc(boolTrue) : new BoolEnc(-boolTrue);
    }
    public static explicit operator bool(BoolEnc x) {
        return x.decode(x.value) > 0;
    }
    /// <summary>
    /// Returns a BoolEnc rather than a bool, so if (a == b) goes through operator true; decoded 5
    /// and 74356 are both positive and give a result that decodes to 74356.
    /// </summary>
    public static BoolEnc operator ==(BoolEnc x, BoolEnc y) {
        if (x.decode(x.value) > 0 && y.decode(y.value) > 0) {
            return new BoolEnc(boolTrue);
        } else if (x.decode(x.value) <= 0 && y.decode(y.value) <= 0) {
            return new BoolEnc(boolTrue);
        } else return new BoolEnc(-boolTrue);
    }
    public static BoolEnc operator !=(BoolEnc x, BoolEnc y) {
        if (x.decode(x.value) > 0 && y.decode(y.value) <= 0) {
            return new BoolEnc(boolTrue);
        } else if (x.decode(x.value) <= 0 && y.decode(y.value) > 0) {
            return new BoolEnc(boolTrue);
        } else return new BoolEnc(-boolTrue);
    }
}

public class DemoEnc : MonoBehaviour {
    IntEnc value;
    
    void Awake() {
        value = (IntEnc)6;

        int v = value.GetValue();
        value = new IntEnc(v);
        value.SetValue(v);
        value.AddValue(v);
        value = value + v;
        value = value + 7;
        if (value == (IntEnc)25) {
            Debug.Log("value is 25");
        }

        Debug.Log("value=" + value);

        value.SerializeStr("value");
        value = IntEnc.DeSerializeFromStr("value", 0);
        Debug.Log("value=" + value);
    }
}
