/*
 * Checks the IntEnc, FloatEnc and BoolEnc wrappers through their operators, conversions, growth
 * limits and PlayerPrefs records. It also checks the PseodoRandom noise functions through seeding
 * and their ranges. Warnings are read from Log, and records from the in-memory PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class EncTests : SceneTest
{
    [Fact]
    public void DemoEncAwakeLogsTheRoundTrip()
    {
        GameObject demo = Obj("DemoEnc");
        demo.AddComponent<DemoEnc>();
        Start(demo);

        Assert.Equal("value is 25\nvalue=25\nvalue=25\n", Log);
        // The saved record is a ';'-separated string that starts with its key.
        Assert.StartsWith("value;", PlayerPrefs.GetString("value"));
    }

    [Fact]
    public void IntEncArithmeticAndComparisons()
    {
        IntEnc v = 10;
        Assert.Equal(30, (int)(v * 3));
        Assert.Equal(5, (int)(v / 2));
        Assert.Equal(7, (int)(v - 3));
        Assert.Equal(13, (int)(v + (IntEnc)3));
        Assert.True(v > 9 && v >= 10 && v < 11 && v <= 10 && v < (IntEnc)11);
        Assert.True(v == (IntEnc)10 && v != (IntEnc)11);
        v++;
        // v is 11 after the increment. The expected 22 and then 11 mean that MulValue leaves 22 in
        // v and DivValue halves it.
        Assert.Equal(22, v.MulValue(2));
        Assert.Equal(11, v.DivValue(2));
        Assert.True(v.CheckAntiValue());
    }

    [Fact]
    public void GrowthThresholdResetsATooLargeIncrease()
    {
        // The second argument is the growth limit. An increase of +100 is allowed (50 to 150) and
        // a decrease passes (150 - 500 = -350), but +101 resets the value to 0.
        IntEnc coins = new IntEnc(50, 100);
        Assert.Equal(150, coins.AddValue(100));
        Assert.Equal(-350, coins.AddValue(-500));
        Assert.DoesNotContain("infected", Log);
        Assert.Equal(0, coins.AddValue(101));
        Assert.Equal(0, (int)(new IntEnc(0, 10) + 11));
        Assert.Equal(0, (int)(new IntEnc(0, 10) + (IntEnc)11));

        FloatEnc speed = new FloatEnc(50, 100);
        Assert.Equal(150f, speed.AddValue(100));
        Assert.Equal(0f, speed.AddValue(150));
        Assert.Equal(0f, (float)(new FloatEnc(1, 10) + 20f));
        // Five resets are logged: AddValue(101), both IntEnc additions of 11, AddValue(150) and
        // the FloatEnc addition of 20.
        Assert.Equal(5, Log.Split("variable was infected").Length - 1);
    }

    [Fact]
    public void SavedRecordsReadBackUnlessTamperedOrMissing()
    {
        new IntEnc(1234).SerializeStr("coins");
        new FloatEnc(2.5f).SerializeStr("speed");
        Assert.Equal(1234, IntEnc.DeSerializeFromStr("coins", 7).GetValue());
        Assert.Equal(2.5f, FloatEnc.DeSerializeFromStr("speed", 7).GetValue());

        foreach (string key in new[] { "coins", "speed" })
        {
            string[] fields = PlayerPrefs.GetString(key).Split(';');
            // Appending a digit to the second field alters the record, which must then read back
            // as the default 7, just as a missing key does.
            fields[1] = fields[1] + "1";
            PlayerPrefs.SetString(key, string.Join(";", fields));
        }
        Assert.Equal(7, IntEnc.DeSerializeFromStr("coins", 7).GetValue());
        Assert.Equal(7f, FloatEnc.DeSerializeFromStr("speed", 7).GetValue());
        Assert.Equal(7, IntEnc.DeSerializeFromStr("missing", 7).GetValue());
        Assert.Equal(7f, FloatEnc.DeSerializeFromStr("missing", 7).GetValue());
    }

    [Fact]
    public void FloatEncArithmeticAndComparisons()
    {
        FloatEnc v = 1.5f;
        Assert.Equal(3f, (float)(v * 2f));
        Assert.Equal(0.75f, (float)(v / 2f));
        Assert.Equal(0.5f, (float)(v - 1));
        Assert.Equal(4f, (float)(v + (FloatEnc)2.5f));
        Assert.True(v > 1f && v >= 1.5f && v < 2f && v <= 1.5f && v == (FloatEnc)1.5f && v != (FloatEnc)2f);
        v--;
        Assert.Equal(0.5f, v.GetValue());
        // The int conversion truncates: 2.9 gives 2.
        Assert.Equal(2, (int)(FloatEnc)2.9f);
        Assert.True(v.CheckAntiValue());
    }

    [Fact]
    public void BoolEncTruthEqualityAndRecord()
    {
        BoolEnc yes = true;
        BoolEnc no = false;
        Assert.True((bool)yes);
        Assert.False(no ? true : false);
        // 5 compares equal to true, while -3 and 0 compare equal to false.
        Assert.True((bool)(yes == new BoolEnc(5)));
        Assert.True((bool)(no == new BoolEnc(-3)));
        Assert.True((bool)(yes != no));
        Assert.False((bool)(no != new BoolEnc(0)));

        // This single-argument DeSerializeFromStr takes the string that SerializeStr returns, not
        // a key.
        BoolEnc back = BoolEnc.DeSerializeFromStr(yes.SerializeStr("flag"));
        Assert.True((bool)back);
        Assert.True(back.CheckAntiValue());
        back.SetValue(false);
        Assert.False((bool)back);
    }

    [Fact]
    public void PseodoRandomRepeatsForASeedWithinItsRanges()
    {
        PseodoRandom.SetSeed(987654321);
        double first = PseodoRandom.NoiseX(42);
        Assert.Equal(first, PseodoRandom.NoiseX(42));
        Assert.Equal(PseodoRandom.Noise100(3, 4), PseodoRandom.Noise100(3, 4));
        // Negative inputs are included. Each function must keep to its range: -1..1, 0..1, the
        // given 5..10, and 0..99 for Noise100.
        for (int x = -50; x < 200; x++)
        {
            Assert.InRange(PseodoRandom.NoiseX(x), -1, 1);
            Assert.InRange(PseodoRandom.NoiseX01(x), 0, 1);
            Assert.InRange(PseodoRandom.NoiseX01(x, 5, 10), 5, 10);
            Assert.InRange(PseodoRandom.Noise1(x), -1, 1);
            Assert.InRange(PseodoRandom.Noise(x, x * 3), -1, 1);
            Assert.InRange(PseodoRandom.Noise01(x, 2), 0, 1);
            Assert.InRange(PseodoRandom.Noise100(x, 2), 0, 99);
        }
        PseodoRandom.SetSeed(1);
        // A different seed changes the value for the same input.
        Assert.NotEqual(first, PseodoRandom.NoiseX(42));
    }
}
