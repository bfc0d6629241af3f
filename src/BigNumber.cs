using System;
using System.Globalization;

/// <summary>
/// A large amount kept as number x 1000^(units-1). After every change number is below 1000, and at
/// least 1 when units is above 1; zero is number 0 with units 1.
/// </summary>
public class BigNumber
{
    public double number;
    public int units;

    // Unit 1 has no letter; units 6 and up take two letters: aa, ab, ... az, ba, ...
    private static readonly string[] UnitNames = { "", "K", "M", "B", "T" };

    public BigNumber()
    {
        number = 0;
        units = 1;
    }

    public BigNumber(double number, int units)
    {
        this.number = number;
        this.units = units;
        Normalize();
    }

    /// <summary>
    /// Reads a table cell or a ToString text: a number with an optional unit suffix, such as
    /// "25000" or "2.5K".
    /// </summary>
    public BigNumber(string text)
    {
        text = text.Trim();
        int end = text.Length;
        while (end > 0 && char.IsLetter(text[end - 1]))
        {
            end--;
        }
        string suffix = text.Substring(end);
        int index = Array.IndexOf(UnitNames, suffix);
        number = double.Parse(text.Substring(0, end), CultureInfo.InvariantCulture);
        units = index >= 0 ? index + 1 : UnitNames.Length + 1 + (suffix[0] - 'a') * 26 + (suffix[1] - 'a');
        Normalize();
    }

    private void Normalize()
    {
        while (Math.Abs(number) >= 1000)
        {
            number /= 1000;
            units++;
        }
        while (Math.Abs(number) < 1 && units > 1)
        {
            number *= 1000;
            units--;
        }
        // Working in the larger unit leaves a binary residue (1 - 0.8 is 0.19999...): rounding it
        // off keeps the amounts the tables make exact, and may reach 1000 again.
        number = Math.Round(number, 9);
        if (Math.Abs(number) >= 1000)
        {
            number /= 1000;
            units++;
        }
        if (number == 0)
        {
            number = 0;
            units = 1;
        }
    }

    /// <summary>
    /// This amount's number expressed in the given units.
    /// </summary>
    private double NumberIn(int targetUnits)
    {
        return number * Math.Pow(1000, units - targetUnits);
    }

    private int CompareTo(BigNumber other)
    {
        int common = Math.Max(units, other.units);
        return NumberIn(common).CompareTo(other.NumberIn(common));
    }

    #region In place

    public BigNumber Add(BigNumber other)
    {
        int common = Math.Max(units, other.units);
        number = NumberIn(common) + other.NumberIn(common);
        units = common;
        Normalize();
        return this;
    }

    public BigNumber Minus(BigNumber other)
    {
        int common = Math.Max(units, other.units);
        number = NumberIn(common) - other.NumberIn(common);
        units = common;
        Normalize();
        return this;
    }

    public void MultiplyChange(double factor)
    {
        number *= factor;
        Normalize();
    }

    /// <summary>
    /// Copies the value of another amount; the two stay separate objects.
    /// </summary>
    public void SetNumber(BigNumber other)
    {
        number = other.number;
        units = other.units;
    }

    #endregion

    #region New values, operands unchanged

    public BigNumber AddNoChange(BigNumber other)
    {
        return new BigNumber(number, units).Add(other);
    }

    public BigNumber MinusNoChange(BigNumber other)
    {
        return new BigNumber(number, units).Minus(other);
    }

    public BigNumber Multiply(double factor)
    {
        return new BigNumber(number * factor, units);
    }

    /// <summary>
    /// A copy of the smallest amount, so the caller may change it freely.
    /// </summary>
    public static BigNumber Min(params BigNumber[] values)
    {
        BigNumber min = values[0];
        foreach (BigNumber value in values)
        {
            if (value.CompareTo(min) < 0)
            {
                min = value;
            }
        }
        return new BigNumber(min.number, min.units);
    }

    #endregion

    #region Comparing

    /// <summary>
    /// True when this is at least other ("can afford").
    /// </summary>
    public bool IsBiggerThan(BigNumber other)
    {
        return CompareTo(other) >= 0;
    }

    public bool IsBiggerAndNotEquals(BigNumber other)
    {
        return CompareTo(other) > 0;
    }

    public bool IsBiggerThanZero()
    {
        return number > 0;
    }

    /// <summary>
    /// done / this, from 0 to 1, for a fill bar; 0 when this is not above zero.
    /// </summary>
    public float Amount(BigNumber done)
    {
        if (number <= 0)
        {
            return 0f;
        }
        return (float)Math.Clamp(done.NumberIn(units) / number, 0, 1);
    }

    /// <summary>
    /// The filled share rounded down to a quarter: only 0, 0.25, 0.5, 0.75 or 1.
    /// </summary>
    public float Percent(BigNumber part)
    {
        return (float)Math.Floor(Amount(part) * 4) / 4;
    }

    #endregion

    #region Text

    private string UnitName()
    {
        if (units <= UnitNames.Length)
        {
            return UnitNames[units - 1];
        }
        int index = units - UnitNames.Length - 1;
        return "" + (char)('a' + index / 26) + (char)('a' + index % 26);
    }

    /// <summary>
    /// Up to two decimals, cut rather than rounded, then the unit letters, e.g. "2.5K".
    /// </summary>
    public override string ToString()
    {
        decimal shown = Math.Truncate((decimal)number * 100) / 100;
        return shown.ToString("0.##", CultureInfo.InvariantCulture) + UnitName();
    }

    /// <summary>
    /// The whole number of the unit, e.g. "1K" for 1500.
    /// </summary>
    public string ToString2()
    {
        return Math.Truncate((decimal)number).ToString(CultureInfo.InvariantCulture) + UnitName();
    }

    /// <summary>
    /// Writes "number===units" under key, as WarehouseDataMgr.ParseCoinAndMoney reads it back.
    /// </summary>
    public void Save(string key)
    {
        UserDefault.getInstance().setStringForKey(key, number + "===" + units);
    }

    #endregion
}
