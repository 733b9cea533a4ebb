/*
 * Signed integers of any length, held as a decimal digit string for the magnitude plus a sign
 * flag. Each BigInt operator picks the sign itself and hands the magnitudes to the string
 * extensions in BigIntExpand. Add and Reduce do column addition and subtraction, Compare and
 * Compare1 order magnitudes by length and then by digits, Ride multiplies by an int, Divide drops
 * trailing digits, and Divid1 gives an approximate float ratio. String operands are taken as
 * non-negative magnitudes, and getStr2 turns a value into short text with a unit from
 * GlobalConst.Units.
 */
using System;

[Serializable]
public class BigInt
{
    /// <summary>
    /// Magnitude as decimal digits with no sign, "0" for zero. Comparisons assume there are no
    /// leading zeros, because a longer string is taken as larger.
    /// </summary>
    public string value;
    public bool positiveNumber; // 数是否是正数  true表示是正数   false表示是负数
    public BigInt()
    {
        value = "0";
        positiveNumber = true;
    }
    public BigInt(string value = "0", bool positiveNumber = true)
    {
        this.value = value;
        this.positiveNumber = positiveNumber;
    }
    /// <summary>
    /// Example: -42 gives "42" with the flag false, and 0 gives "0" with the flag true. Math.Abs
    /// throws OverflowException for int.MinValue.
    /// </summary>
    public BigInt(int value)
    {
        this.value = Math.Abs(value).ToString();
        this.positiveNumber = value >= 0;
    }
    /// <summary>
    /// Equality needs both the digit string and the flag to match, so a zero stored with the flag
    /// false differs from positive "0".
    /// </summary>
    public override bool Equals(object o)
    {
        BigInt num = (BigInt)o;
        return this.value == num.value && this.positiveNumber == num.positiveNumber;
    }
    //重写hashCode
    public override int GetHashCode()
    {
        return ((this.positiveNumber ? "" : "-") + this.value).GetHashCode();
    }
    /// <summary>
    /// When the signs are equal, the magnitudes are added and the sign is kept. Otherwise Reduce
    /// gives the magnitude difference and the sign comes from the larger operand. Example: for 7 +
    /// (-10), Reduce gives "3" and Compare("7","10") is false, so the result takes num2's sign: -3.
    /// </summary>
    public static BigInt operator +(BigInt num1, BigInt num2)
    {
        BigInt temp = new BigInt();
        if (num1.positiveNumber == num2.positiveNumber)
        {
            temp.value = num1.value.Add(num2.value);
            temp.positiveNumber = num1.positiveNumber;
        }
        else
        {
            temp.value = num1.value.Reduce(num2.value);
            if (num1.value.Compare(num2.value))
            {
                // A zero result is forced positive, so -10 + 10 yields positive "0".
                temp.positiveNumber = num1.positiveNumber || temp.value == "0";
            }
            else
            {
                temp.positiveNumber = num2.positiveNumber;
            }
        }
        return temp;
    }
    /// <summary>
    /// num2 is a non-negative magnitude. Example: for -50 + "20", Compare("50","20") holds and num1
    /// is negative, so the result is Reduce = "30" with the flag false: -30. For -5 + "20" the else
    /// branch gives 20 - 5 = 15, positive.
    /// </summary>
    public static BigInt operator +(BigInt num1, string num2)
    {
        BigInt temp = new BigInt();
        if (num1.value.Compare(num2))
        {
            temp.positiveNumber = num1.positiveNumber || num1.value == num2;
            if (num1.positiveNumber)
            {
                temp.value = num1.value.Add(num2);
            }
            else
            {
                temp.value = num1.value.Reduce(num2);
            }
        }
        else
        {
            temp.positiveNumber = true;
            if (num1.positiveNumber)
            {
                temp.value = num2.Add(num1.value);
            }
            else
            {
 
                temp.value = num2.Reduce(num1.value);
            }
        }
        return temp;
    }
    /// <summary>
    /// Subtracts a non-negative magnitude. When num1's magnitude is smaller the result is negative
    /// either way: 5 - "20" takes Reduce for 15, and -5 - "20" takes Add for 25, both with the flag
    /// false.
    /// </summary>
    public static BigInt operator -(BigInt num1, string num2)
    {
        BigInt temp = new BigInt();
        if (num1.value.Compare(num2))
        {
            if (num1.positiveNumber)
            {
                temp.value = num1.value.Reduce(num2);
                temp.positiveNumber = true;
            }
            else
            {
                temp.value = num1.value.Add(num2);
                temp.positiveNumber = false;
            }
        }
        else
        {
            temp.positiveNumber = false;
            if (num1.positiveNumber)
            {
                temp.value = num1.value.Reduce(num2);
            }
            else
            {
                temp.value = num1.value.Add(num2);
            }
        }
        return temp;
    }
    /// <summary>
    /// Equal signs subtract the magnitudes; differing signs add them and keep num1's sign, as in -3
    /// - 4 = -7. Example: for 3 - 10, Reduce gives "7" and Compare("3","10") is false, so num1's
    /// sign flips to give -7.
    /// </summary>
    public static BigInt operator -(BigInt num1, BigInt num2)
    {
        BigInt temp = new BigInt();
        if (num1.positiveNumber == num2.positiveNumber)
        {
            temp.value = num1.value.Reduce(num2.value);
            if (num1.value.Compare(num2.value))
            {
                temp.positiveNumber = num1.positiveNumber || temp.value == "0";
            }
            else
            {
                temp.positiveNumber = !num1.positiveNumber;
            }
        }
        else
        {
            temp.value = num1.value.Add(num2.value);
            temp.positiveNumber = num1.positiveNumber;
        }
        return temp;
    }
    /// <summary>
    /// Ride multiplies the magnitude by the absolute value of num2. The result is positive when
    /// both signs agree, with 0 counted as positive. Example: -4 * -3 gives "12" with the flag
    /// true.
    /// </summary>
    public static BigInt operator *(BigInt num1, int num2)
    {
        BigInt temp = new BigInt();
        temp.value = num1.value.Ride(Math.Abs(num2));
        temp.positiveNumber = num1.positiveNumber == (num2 >= 0);
        return temp;
    }
    public static BigInt operator *(BigInt num1, float num2)
    {
        // The factor is rounded to two decimal places by scaling. Example: 1.5f becomes 150, so "40"
        // * 150 = "6000", and dividing by 100 gives "60". The fraction of the result is truncated.
        int value = (int)Math.Round(num2 * 100);
        BigInt temp =  num1 * value;
        temp.value = temp.value.Divide(100);
        return temp;
    }
    /// <summary>
    /// Divide keeps the leading digits of the magnitude, so only the digit count of num2 matters:
    /// "12345" / 100 gives "123". The sign of num2 is not applied.
    /// </summary>
    public static BigInt operator /(BigInt num1, int num2)
    {
        BigInt temp = new BigInt();
        temp.value = num1.value.Divide(num2);
        temp.positiveNumber = num1.positiveNumber;
        return temp;
    }
    public static float operator /(BigInt num1, BigInt num2)
    {
        string _num1 = num1.value;
        string _num2 = num2.value;
        return _num1.Divid1(_num2);
    }
    public static BigInt operator /(BigInt num1, string num2)
    {
        BigInt temp = new BigInt();
        // The float ratio is truncated to a whole number for the digit string.
        temp.value = ((long)num1.value.Divid1(num2)).ToString();
        temp.positiveNumber = num1.positiveNumber;
        return temp;
    }
    /// <summary>
    /// With equal signs the magnitudes are compared strictly. When both are negative the order is
    /// swapped, so -3 &gt; -10 checks Compare1("10","3"), which is true. Differing signs return
    /// whether num1 is positive.
    /// </summary>
    public static bool operator >(BigInt num1, BigInt num2)
    {
        if (num1.positiveNumber == num2.positiveNumber)
        {
            if (num1.positiveNumber)
            {
                return num1.value.Compare1(num2.value);
            }
            else
            {
                return num2.value.Compare1(num1.value);
            }
        }
        else
        {
            return num1.positiveNumber;
        }
    }
    public static bool operator >(BigInt num1, string num2)
    {
        if (num1.positiveNumber == false)
        {
            return false;
        }
        return num1.value.Compare1(num2);
    }
    /// <summary>
    /// num2 &gt; 0 binds tighter than ==, so 0 counts with the negatives here. A positive num1
    /// against 0 lands in the else branch, where only a zero num1 gives false. A negative num1
    /// against 0 tests Compare1("0", value), which is false for any nonzero magnitude.
    /// </summary>
    public static bool operator >(BigInt num1, int num2)
    {
        if (num1.positiveNumber == num2 > 0)
        {
            if (num1.positiveNumber)
            {
                return num1.value.Compare1(num2.ToString());
            }
            else
            {
                return Math.Abs(num2).ToString().Compare1(num1.value);
            }
        }
        else
        {
            if (num1.value == "0" && num2 == 0)
            {
                return false;
            }
            return  num1.positiveNumber;
        }
    }
    public static bool operator <(BigInt num1, BigInt num2)
    {
        if (num1.positiveNumber == num2.positiveNumber)
        {
            if (num1.positiveNumber)
            {
                return num2.value.Compare1(num1.value);
            }
            else
            {
                return num1.value.Compare1(num2.value);
            }
        }
        else
        {
            return num2.positiveNumber;
        }
    }
    public static bool operator <(BigInt num1, string num2)
    {
        if (num1.positiveNumber == false)
        {
            return true;
        }
        return num2.Compare1(num1.value);
    }
    /// <summary>
    /// Mirrors the int overload of &gt;. For -5 &lt; 0 the shared-sign branch tests
    /// Compare1("5","0"), which is true. For 5 &lt; 0 the else branch returns num2 &gt; 0, which is
    /// false.
    /// </summary>
    public static bool operator <(BigInt num1, int num2)
    {
        if (num1.positiveNumber == num2 > 0)
        {
            if (num1.positiveNumber)
            {
                return num2.ToString().Compare1(num1.value);
            }
            else
            {
                return num1.value.Compare1(Math.Abs(num2).ToString());
            }
        }
        else
        {
            if (num1.value == "0" && num2 == 0)
            {
                return false;
            }
            return num2 > 0;
        }
    }
    public static bool operator >=(BigInt num1, BigInt num2)
    {
        if (num1.positiveNumber == num2.positiveNumber)
        {
            if (num1.positiveNumber)
            {
                return num1.value.Compare(num2.value);
            }
            else
            {
                return num2.value.Compare(num1.value);
            }
        }
        else
        {
            return num1.positiveNumber;
        }
    }
    public static bool operator <=(BigInt num1, BigInt num2)
    {
        if (num1.positiveNumber == num2.positiveNumber)
        {
            if (num1.positiveNumber)
            {
                return num2.value.Compare(num1.value);
            }
            else
            {
                return num1.value.Compare(num2.value);
            }
        }
        else
        {
            return num2.positiveNumber;
        }
    }
    public static bool operator >=(BigInt num1, string num2)
    {
        if (num1.positiveNumber == false)
        {
            return false;
        }
        return num1.value.Compare(num2);
    }
    public static bool operator <=(BigInt num1, string num2)
    {
        if (num1.positiveNumber == false)
        {
            return true;
        }
        return num2.Compare(num1.value);
    }
    /// <summary>
    /// Here 0 counts as positive. When the signs differ, num1 is at least num2 exactly when num2 is
    /// negative, which num2 &lt; 0 expresses.
    /// </summary>
    public static bool operator >=(BigInt num1, int num2)
    {
        if (num1.positiveNumber == num2 >= 0)
        {
            if (num1.positiveNumber)
            {
                return num1.value.Compare(num2.ToString());
            }
            else
            {
                return Math.Abs(num2).ToString().Compare(num1.value);
            }
        }
        else
        {
            return num2 < 0;
        }
    }
    public static bool operator <=(BigInt num1, int num2)
    {
        if (num1.positiveNumber == num2 >= 0)
        {
            if (num1.positiveNumber)
            {
                return num2.ToString().Compare(num1.value);
            }
            else
            {
                return num1.value.Compare(Math.Abs(num2).ToString());
            }
        }
        else
        {
            return num2 >= 0;
        }
    }
    public static bool operator ==(BigInt num1, BigInt num2)
    {
        return num1.value == num2.value && num1.positiveNumber == num2.positiveNumber;
    }
    /// <summary>
    /// The string is an unsigned magnitude, so a negative num1 never equals it; the != overload is
    /// its exact negation.
    /// </summary>
    public static bool operator ==(BigInt num1, string num2)
    {
        return num1.value == num2 && num1.positiveNumber;
    }
    /// <summary>
    /// 0 is matched as positive: a BigInt equals 0 only with value "0" and the flag true.
    /// </summary>
    public static bool operator ==(BigInt num1, int num2)
    {
        return num1.value == Math.Abs(num2).ToString() && num1.positiveNumber == (num2 >= 0);
    }
    public static bool operator !=(BigInt num1, BigInt num2)
    {
        return num1.value != num2.value || num1.positiveNumber != num2.positiveNumber;
    }
    public static bool operator !=(BigInt num1, string num2)
    {
        return num1.value != num2 || !num1.positiveNumber;
    }
    public static bool operator !=(BigInt num1, int num2)
    {
        return num1.value != Math.Abs(num2).ToString() || num1.positiveNumber != (num2 >= 0);
    }

}

/// <summary>
/// Digit-string arithmetic used by BigInt. Every input is expected to hold only the characters 0 to
/// 9, since each digit goes through int.Parse, which throws FormatException otherwise.
/// </summary>
public static class BigIntExpand
{
    // 两个数字相加  
    public static string Add(this string strNum1, string strNum2)
    {
        // Pads the shorter operand with leading zeros and adds columns from right to left,
        // carrying into sum[i-1]. Column 0 has no carry step, so its whole value is inserted,
        // which writes any extra leading digit. Example: for "95" + "17", column 1 gives 12, keeps
        // 2 and carries 1; column 0 gives 11, so the result is "112".
        int iMaxLength = (strNum1.Length > strNum2.Length ? strNum1.Length : strNum2.Length);
        if (strNum1.Length > strNum2.Length)
        {
            System.Text.StringBuilder t = new System.Text.StringBuilder(5);
            t.Append(strNum2);
            for (int i = 0; i < strNum1.Length - strNum2.Length; i++)
            {
                t.Insert(0, '0');
            }
            strNum2 = t.ToString();
        }
        else
        {
            System.Text.StringBuilder t = new System.Text.StringBuilder(5);
            t.Append(strNum1);
            for (int i = 0; i < strNum2.Length - strNum1.Length; i++)
            {
                t.Insert(0, '0');
            }
            strNum1 = t.ToString();
        }


        int[] sum = new int[iMaxLength];
        for (int i = 0; i < iMaxLength; i++)
        {
            sum[i] = 0;
        }
        System.Text.StringBuilder result = new System.Text.StringBuilder(5);
        for (int i = iMaxLength - 1; i >= 0; i--)
        {
            sum[i] = sum[i] + int.Parse((strNum1[i]).ToString()) + int.Parse((strNum2[i]).ToString());
            if (sum[i] >= 10 && i >= 1)
            {
                sum[i - 1] += sum[i] / 10;
                sum[i] = sum[i] % 10;
            }
            result.Insert(0, sum[i]);
        }
        return result.ToString();
    }
    /// <summary>
    /// 两个数字的减法
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="num2"></param>
    /// <returns></returns>
    public static string Reduce(this string num1, string num2)
    {
        // The larger magnitude by Compare is taken as the minuend, so the result is always the
        // non-negative difference and callers set the sign.
        string _num1 = num1.Compare(num2) ? num1 : num2;
        string _num2 = num1.Compare(num2) ? num2 : num1;
        int length1 = _num1.Length;
        System.Text.StringBuilder strInsert = new System.Text.StringBuilder(5);
        strInsert.Append(_num2);
        for (int i = 0; i < _num1.Length - _num2.Length; i++)
        {
            strInsert.Insert(0, '0');
        }
        _num2 = strInsert.ToString();

        //循环相减，结果赋给数组
        int[] subtrSum = new int[length1];
        for (int i = 0; i < length1; i++)
        {
            subtrSum[i] = 0;
        }
        System.Text.StringBuilder sRes = new System.Text.StringBuilder(5);
        for (int i = length1 - 1; i >= 0; i--)
        {
            subtrSum[i] = subtrSum[i] + int.Parse((_num1[i]).ToString()) - int.Parse((_num2[i]).ToString());
            // Example: "100" - "1" pads to "001". Column 2 borrows to 9, column 1 reaches -1 and
            // borrows again to 9, and column 0 ends at 0. That gives "099", which the loop below
            // trims to "99".
            if (subtrSum[i] < 0 && i >= 1)//被借位
            {
                subtrSum[i - 1] -= 1;
                subtrSum[i] = 10 + subtrSum[i];
            }
            sRes.Insert(0, subtrSum[i]);
        }

        //去掉数字开头的0“0000123”
        System.Text.StringBuilder result = new System.Text.StringBuilder(5);
        bool flag = true;//判断0
        for (int i = 0; i < sRes.Length; i++)
        {
            if (sRes[i] != '0')
            {
                flag = false;
            }
            if (flag == false)
            {
                result.Append(sRes[i]);
            }
        }
        if (result.Length == 0)
        {
            result.Append("0");
        }
        return result.ToString();
    }
    //去前面零的函数
    static string removeFrontZero(string number)
    {
        // An empty string and an all-zero string both become "0"; a string not starting with '0'
        // is returned unchanged.
        System.Text.StringBuilder stb = new System.Text.StringBuilder(5);
        if (number.Length == 0)
        {
            return "0";
        }
        if (number[0] != '0')
        {
            return number;
        }
        bool flag = true;//判断0
        for (int i = 0; i < number.Length; i++)
        {
            if (number[i] != '0')
            {
                flag = false;
            }
            if (flag == false)
            {
                stb.Append(number[i]);
            }
        }
        if (stb.Length == 0)
        {
            stb.Append("0");
        }
        return stb.ToString();
    }
    /// <summary>
    /// 比较两个数的大小
    /// </summary>
    /// <param name="strNum1"></param>
    /// <param name="strNum2"></param>
    /// <returns></returns>
    public static bool Compare(this string strNum1, string strNum2)
    {
        //第一个数长度比第二个数长度大，即使有一位数不比另一个数的那一位大，也大于除非那一位相等
        if (strNum1.Length > strNum2.Length)
        {
           
            return true;
        }
        else if (strNum1.Length < strNum2.Length)
        {
            return false;
        }
        // For equal lengths the first differing digit decides; with no difference the strings are
        // equal and the result is true.
        for (int i = 0; i < strNum1.Length; i++)
        {
            if (strNum1[i] != strNum2[i])
            {
                return int.Parse((strNum1[i]).ToString()) >= int.Parse((strNum2[i]).ToString());
            }
        }
        return true;
    }
    /// <summary>
    /// Same as Compare, except that it is strict: equal strings return false.
    /// </summary>
    public static bool Compare1(this string strNum1, string strNum2)
    {
        //第一个数长度比第二个数长度大，即使有一位数不比另一个数的那一位大，也大于除非那一位相等
        if (strNum1.Length > strNum2.Length)
        {
                 
            return true;
        }
        else if (strNum1.Length < strNum2.Length)
        {
            return false;
        }
        for (int i = 0; i < strNum1.Length; i++)
        {
            if (strNum1[i] != strNum2[i])
            {
                return int.Parse((strNum1[i]).ToString()) > int.Parse((strNum2[i]).ToString());
            }
        }
        return false;
    }
    /// <summary>
    /// 乘法运算核心
    /// </summary>
    /// <param name="strNum1"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public static string Ride(this string strNum1, int num)
    {
        // Multiplies each digit by num from the right, carrying into the next column; as in Add,
        // column 0 is inserted whole. Example: for "25" times 4, 5*4 = 20 keeps 0 and carries 2,
        // then 2*4+2 = 10 is inserted as "10", giving "100".
        int length = strNum1.Length;
        int[] sum = new int[length];
        for (int i = 0; i < length; i++)
        {
            sum[i] = 0;
        }
        System.Text.StringBuilder result = new System.Text.StringBuilder(5);
        for (int i = length - 1; i >= 0; i--)
        {
            sum[i] = sum[i] + int.Parse((strNum1[i]).ToString()) * num;
            if (sum[i] >= 10 && i >= 1)
            {
                sum[i - 1] += sum[i] / 10;
                sum[i] = sum[i] % 10;
            }
            result.Insert(0, sum[i]);
        }
        return removeFrontZero(result.ToString());
    }
    // 除法核心
    public static string Divide(this string strNum1, int num)
    {
        //除数不是10的整数次幂
        if (num % 10 != 0)
        {
            UnityEngine.Debug.LogWarning("除数不是10的n次方");
        }
        if (strNum1 == "0" || num == 0)
        {
           return "0";
        }
        int i = 0;
        // Counts the digits of num beyond the first, which is how many trailing digits get
        // dropped: 1000 gives 3, so "98765" becomes "98".
        while (num  >= 10)
        {
            num /= 10;
            i++;
        }

        if (strNum1 == "0" || strNum1.Length <= i)
        {
            return "0";
        }
        else
        {
            return removeFrontZero(strNum1.Substring(0, strNum1.Length - i));
        }

    }

    public static float Divid1(this string strNum1, string strNum2)
    {
        if (strNum1 == "0" || strNum2 == "0")
        {
            return 0;
        }
        // A length gap of 15 digits or more returns a fixed value: 1 when the numerator is longer,
        // 0 when the denominator is.
        if (strNum1.Length - strNum2.Length >= 15)
        {
            return 1;
        }
        else if (strNum1.Length - strNum2.Length <= -15)
        {
            return 0;
        }
        // Long inputs are cut to float-sized prefixes. The shorter keeps 3 digits and the longer
        // keeps 3 plus the length gap, so the ratio keeps its scale. Example: "123456" / "7890"
        // uses 12345 / 789, about 15.65.
        if (strNum2.Length > 3 && strNum1.Length > 3)
        {
            float _num1, _num2;
            if (strNum1.Length > strNum2.Length)
            {
                _num2 = float.Parse(strNum2.Substring(0, 3));
                _num1 = float.Parse(strNum1.Substring(0, 3 + strNum1.Length - strNum2.Length));

            }
            else
            {
                _num1 = float.Parse(strNum1.Substring(0, 3));
                _num2 = float.Parse(strNum2.Substring(0, 3 + strNum2.Length - strNum1.Length));
               
            }
            return _num1 / _num2;
        }
        else
        {
            return float.Parse(strNum1) / float.Parse(strNum2);
        }
    }

    /// <summary>
    /// Shows the leading three-digit group with up to two decimals and a unit. index counts the
    /// groups after the first: lengths 4 to 6 give 1, and 7 to 9 give 2. Example: "1234567" has
    /// length 7, so "1234" / 1000 = 1.234 rounds to 1.23 and GlobalConst.Units[2] is appended.
    /// </summary>
    public static string getStr2(this string strNum1)
    {
        int index;
        string strNum;
        if (strNum1.Length > 3)
        {
            index = strNum1.Length % 3 == 0 ? strNum1.Length / 3 - 1 : strNum1.Length / 3;
            double n;
            if (strNum1.Length % 3 == 0)
            {
                n = double.Parse(strNum1.Substring(0, 6)) / 1000;
            }
            else
            {
                n = double.Parse(strNum1.Substring(0, strNum1.Length % 3 + 3)) / 1000;
            }
            // Math.Round without a MidpointRounding argument rounds halves to even, and ToString
            // uses the current culture's decimal separator.
            strNum = Math.Round(n, 2).ToString();
        }
        else
        {
            index = 0;
            strNum = strNum1;
        }
        return strNum + GlobalConst.Units[index];
    }
    /// <summary>
    /// Shares the digit string and flips only the flag, so zero becomes "0" with the flag false.
    /// </summary>
    public static BigInt  getOpposite(this BigInt num1)
    {
        return new BigInt(num1.value, !num1.positiveNumber);
    }
    public static BigInt getBigInt(this string num1, bool positiveNumber = true)
    {
        return new BigInt(num1, positiveNumber);
    }
    /// <summary>
    /// Prefixes "-" for negative values, so -1234 shows as "-1.23" followed by Units[1].
    /// </summary>
    public static string getStr2(this BigInt num1)
    {
        return (num1.positiveNumber ? "" : "-") + getStr2(num1.value);
    }
}
