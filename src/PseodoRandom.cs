using UnityEngine;

public class PseodoRandom
{
    /// <summary>
    /// Until SetSeed is called, upperSeed and downSeed stay 0.
    /// </summary>
    protected static long seed  = 123456789;
    protected static long upperSeed;
    protected static long downSeed;

    public static void SetSeed(long _seed)
    {
        seed = _seed;
        upperSeed = seed % 100;
        // For seed 123456789 both offsets are 89. Negative seeds give negative offsets, because C#
        // % keeps the sign.
        downSeed = (seed - 100) % 100;
    }
    //генератор рандомного числа в диапазоне [0,1]
    public static double UNoise01()
    {
        // Uses Unity's global random state, not the seed, so it does not repeat between runs.
        return Random.value;
    }
    //в диапазоне [-1, 1]    
    public static double NoiseX(long x)
    {
        x = (seed + ((downSeed + x) << 13) + upperSeed) ^ x;

        // long math wraps silently. The mask keeps 0..2^31-1, and dividing by 2^30 gives [0,2), so
        // the result is in (-1,1].
        return 1.0 - ((x * (x * x * 15731 + 789221) + 1376312589) & int.MaxValue) / 1073741824.0; //переносим в вещественный диапазон [-1;1]
    }

    //диапазон - [0,1]
    public static double NoiseX01(long x)
    {
        x = (seed + ((downSeed + x) << 13)+ upperSeed) ^ x;
        double result = 1.0 - ((x * (x * x * 15731 + 789221) + 1376312589) & int.MaxValue) / 1073741824.0; //переносим в вещественный диапазон [-1;1]
        result = result > 0 ? result : -result;

        // The absolute value lies in [0,1]; the modulo turns exactly 1.0 into 0.
        return result % 1.0; //обрезаем диапазон
    }

    //диапазон - [from,to]
    public static double NoiseX01(long x, float from, float to)
    {
        double rndX = NoiseX01(x);
        double dif = to - from;

        return from + dif * rndX;
    }

    //диапазон - [-1,1]
    public static double Noise1(long x)
    {
        //для избавления от повторений
        x = (x << 13) ^ x;

        return 1.0 - ((x * (x * x * 15731 + 789221) + 1376312589) & int.MaxValue) / 1073741824.0; //переносим в вещественный диапазон [-1;1]
    }

    //диапазон - [-1,1]
    public static double Noise(int x, int y)
    {
        // y is weighted by 57, so (x+57, y) and (x, y+1) give the same value.
        long noise = seed + (upperSeed + x) + (downSeed + y) * 57;
        //для избавления от повторений
        noise = (noise << 13) ^ noise;

        long finalVal = (noise * (noise * noise * 15731 + 789221) + 1376312589) & int.MaxValue;
        return 1.0 - finalVal / 1073741824.0; //переносим в вещественный диапазон [-1;1]
    }

    //диапазон - [0,1]
    public static double Noise01(int x, int y)
    {
        long noise = seed + (upperSeed + x) + (downSeed + y) * 57;
        //для избавления от повторений
        noise = (noise << 13) ^ noise;

        long finalVal = (noise * (noise * noise * 15731 + 789221) + 1376312589) & int.MaxValue;
        double result = 1.0 - finalVal / 1073741824.0; //переносим в вещественный диапазон [-1;1]
        return result > 0 ? result : -result;
    }

    //диапазон - [0,99]
    public static int Noise100(int x, int y)
    {
        //pow(2, 31) = 2 147 483 648
        //pow(2, 30) = 1 073 741 824
        long noise = seed + (upperSeed + x) + (downSeed + y) * 57;
        //для избавления от повторений
        noise = (noise << 13) ^ noise;

        long finalVal = (noise * (noise * noise * 15731 + 789221) + 1376312589) & int.MaxValue;
        double result = 1.0 - finalVal / 1073741824.0; //переносим в вещественный диапазон [-1;1]
        // Example: result 0.123456 gives 1234, then 34. Abs keeps negatives inside 0..99.
        return Mathf.Abs((int)(result * 10000)%100);
    }

}
