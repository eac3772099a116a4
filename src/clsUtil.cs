/*
 * Collects static helpers for a WinForms application: quiet string-to-number conversion with
 * clamping, control lookup by name, font fitting, fixed-width number formatting, calibration value
 * arrays, and key/value lookups over token lists. It also cleans and unescapes strings, reads
 * properties by reflection and compares DataTables. Most helpers stand alone. The key lookups
 * build on strToInt, strToDbl and lineSplit, and dblToFixedLen is also used by clsUOM for display.
 * Many failures are reported through a MessageBox or by returning a default, so callers should
 * check return values. The enc property and the Colors palette are static and shared across the
 * program.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

using static TagState_v1.clsUOM;

namespace TagState_v1
{
    public class clsUtil
    {
        public clsUtil()
        {
        }
    }


    // -------------------------- ------------------------------
    //
    //           General miscelaneous utilities 
    //
    // ------------------------------------------------------------
    public static class util
    {
        /// <summary>
        /// Makes each child control one pixel larger and then restores it, so every control sees
        /// two size changes and its resize handling runs. It then recurses into controls that have
        /// children. Each control ends at its starting size.
        /// </summary>
        public static void TriggerResizeEvent(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                c.Size = new System.Drawing.Size(c.Width + 1, c.Height + 1);
                c.Size = new System.Drawing.Size(c.Width - 1, c.Height - 1);

                if (c.HasChildren)
                {
                    // Recursive call for the children
                    TriggerResizeEvent(c);
                }
            }
        }


        #region STRING TO VALUE
        // ***********************
        // *  Quiet replacement for Parse and TryParse, with limits
        // *
        public static bool strToDbl(out double val, string str, double defVal = double.NaN, double min = double.MinValue, double max = double.MaxValue)
        {
            // On a parse failure val gets defVal (NaN unless given) and the result is false. A
            // parsed value outside min..max is clamped and still counts as success, e.g. "150"
            // with max 100 yields 100 and true.
            if (!double.TryParse(str, out val))
            {
                val = defVal;
                return false;
            }
            if (val < min) val = min;
            if (val > max) val = max;
            return true;
        }
        /// <summary>
        /// Returns only the value, so a failed parse and a parsed number equal to the default
        /// cannot be told apart.
        /// </summary>
        public static double strToDbl(string str, double defVal = double.NaN, double min = double.MinValue, double max = double.MaxValue)
        {
            strToDbl(out var dVal, str, defVal, min, max);
            return dVal;
        }

        public static bool strToInt(out Int32 val, string str, Int32 defVal = 0, Int32 min = Int32.MinValue, Int32 max = Int32.MaxValue)
        {
            // Same contract as strToDbl, with 0 as the default. Text with a fraction, or beyond
            // Int32 range, fails to parse and gives defVal.
            if (!Int32.TryParse(str, out val))
            {
                val = defVal;
                return false;
            }
            if (val < min) val = min;
            if (val > max) val = max;
            return true;
        }
        public static Int32 strToInt(string str, Int32 defVal = 0, Int32 min = Int32.MinValue, Int32 max = Int32.MaxValue)
        {
            strToInt(out var iVal, str, defVal, min, max);
            return iVal;
        }
        public static bool strToBool(out bool val, string str, bool defVal = false)
        {
            // Accepts t/true and f/false in any case with surrounding spaces, then any integer,
            // where nonzero means true; e.g. "2" is true and "0" is false. Null, empty, or other
            // text such as "yes" gives defVal and false.
            val = defVal;
            if (String.IsNullOrEmpty(str)) return false;
            str = str.ToLower().Trim();

            if( (str == "t") || (str == "true"))
            {
                val = true;
                return true;
            }
            if ((str == "f") || (str == "false"))
            {
                val = false;
                return true;
            }

            Int32 iVal;
            if (!Int32.TryParse(str, out iVal))
            {
                val = defVal;
                return false;
            }
            val = iVal != 0;
            return true;
        }
        public static bool strToBool(string str, bool defVal = false)
        {
            strToBool(out var bVal, str, defVal);
            return bVal;
        }
        #endregion

        #region FindControl
        /// <summary>
        /// Returns the first match in name order, or defCntr when nothing matches.
        /// </summary>
        public static Control FindCntr(Control container, string prefix, string suffix, Control defCntr = null)
        {
            List<Control> cList = FindControls(container, prefix, suffix);
            if (cList == null) return defCntr;
            return cList.FirstOrDefault() ?? defCntr;
        }

        public static List<Control> FindControls(Control container,
            string preFix = "", string suffix = "", List<Control> controls = null)
        {
            // When a list is passed in, matches are appended to it and the same list is returned.
            // Recursive calls pass no list and merge their own results.
            List<Control> found;
            if (controls == null) found = new List<Control>();
            else found = controls;
            List<Control> ctnrCntrls;
            foreach (Control cntr in container.Controls)
            {
                // search controls on a tab page

                if (cntr.GetType() == typeof(TabPage))
                {
                    // Only exact TabPage and TabControl types are searched inside. Children of
                    // panels, group boxes and other containers are not visited.
                    ctnrCntrls = FindControls(cntr, preFix, suffix);

                    found.AddRange(ctnrCntrls);
                }

                // search controls on a tab control
                if (cntr.GetType() == typeof(TabControl))
                {
                    // Pages are walked through TabPages. The TabControl itself is still tested
                    // against the name filters below.
                    foreach(TabPage page in ((TabControl)cntr).TabPages)
                    {
                         ctnrCntrls = FindControls(page, preFix, suffix);
                         found.AddRange(ctnrCntrls);
                    }
                }

                // An empty prefix or suffix disables that filter, so with both empty every visited
                // control is returned.
                if ((preFix != "") && !cntr.Name.StartsWith(preFix))
                {
                    continue;
                }

                if ((suffix != "") && !cntr.Name.EndsWith(suffix))
                {
                    continue;
                }

                found.Add(cntr);

            }
            // Sorting by Name makes the order independent of the order controls were added.
            // FindCntr relies on this when it takes the first result.
            found.Sort(delegate (Control f1, Control f2)
            {
                return f1.Name.CompareTo(f2.Name);
            });
            return found;
        }
        #endregion

        /// <summary>
        /// Steps the size up from 4 points and keeps the largest size whose measured text fits
        /// inside the display area minus padding. An empty text argument measures the control's own
        /// Text, and buttons get only 90% of the area as a margin. If even 4 points does not fit,
        /// the font becomes 3 points; if every size up to 150 fits, 150 is used.
        /// </summary>
        public static void FontAutoSize(Control cntr, string text = "")
        {
            if (text == "") text = cntr.Text;
            if (text.Length == 0) return;
            int w = cntr.DisplayRectangle.Width - cntr.Padding.Horizontal;
            int h = cntr.DisplayRectangle.Height - cntr.Padding.Vertical;

            if (cntr is Button)
            {          
                w = (int) (w * 0.90);
                h = (int) (h * 0.90);
            }
            int nFontSize = 4;
            for (; nFontSize <= 150; nFontSize++)
            {
                using (Font testFont = new Font(cntr.Font.FontFamily, nFontSize))
                {
                    Size textSize = TextRenderer.MeasureText(text, testFont);

                    if ((textSize.Width > w) || (textSize.Height > h))
                    {
                        break;
                    }
                }
            }
            cntr.Font = new Font(cntr.Font.FontFamily, nFontSize - 1);
        }

        // CASE   String      format str
        //   1    "5.000"  -> "5.0000"
        //   2    "10.00"  -> "10.000"
        // case 1 uses strLen -2  (for '.' and seed digit) == 4 decimal places
        // case 2 uses 1 fewer decimal place

        public static string dblToFixedLen(double val, int strLen, bool signSpace = true, bool overFlowAllow = false)
        {
            // Chooses the number of decimals so the number fills strLen characters. It counts
            // integer digits, adds one for a sign column when signSpace is set or the value is
            // negative, and adds one for the point; what remains becomes the F format's decimals.
            // Example: 5.0 with strLen 8 gives 1 + 1 + 1 = 3, leaving 5 decimals, "5.00000". The
            // sign column is only reserved; no space is written.
            if (strLen == 0) return val.ToString();

            string fmtstr;
            int intChars;     // number of integer characters

            if (Math.Abs(val) > 999999.0) intChars = 7;
            else if (Math.Abs(val) > 99999.0) intChars = 6;
            else if (Math.Abs(val) > 9999.0) intChars = 5;
            else if (Math.Abs(val) >= 1000.0) intChars = 4;
            else if (Math.Abs(val) >= 100.0) intChars = 3;
            else if (Math.Abs(val) >= 10.0) intChars = 2;
            else intChars = 1;

            if (signSpace || (val < 0)) intChars++;
            int rjustPad;
            // Too many integer digits. With overFlowAllow the truncated integer is returned at its
            // full length. Otherwise the result is strLen - 1 nines behind a sign, e.g. 1234567 at
            // strLen 6 gives " 99999".
            if (intChars > strLen)
            {
                if (overFlowAllow) return ((int)val).ToString();
                string fillStr = "".PadLeft(strLen - 1, '9');

                if (val >= 0) return " " + fillStr;
                return "-" + fillStr;
            }

            // No room for a point, so the value is truncated toward zero, e.g. 12345.6 at strLen 6
            // gives "12345".
            if (intChars == strLen)
                return ((int)val).ToString();

            intChars++; // Account for the '.'

            // Room for the point but not for a digit after it, so the integer form is used here
            // too.
            if (intChars == strLen) return ((int)val).ToString();

            rjustPad = strLen - intChars;

            // More than 7 spare characters falls back to the general format, which does not pad to
            // strLen.
            switch (rjustPad)
            {
                case 1: fmtstr = "F1"; break;
                case 2: fmtstr = "F2"; break;
                case 3: fmtstr = "F3"; break;
                case 4: fmtstr = "F4"; break;
                case 5: fmtstr = "F5"; break;
                case 6: fmtstr = "F6"; break;
                case 7: fmtstr = "F7"; break;
                default: fmtstr = "G"; break;
            }
            return val.ToString(fmtstr);
        }

        #region miscelaneous utilities

        // calArrayUOM - calculates an array of distances in a single UOM with length in param> count
        //
        //   uom       - UOM for the entire array
        //   min...max - range of desired values
        //   rndDown   - true forces values to integer. Use false when low..high is 0..1
        //   log       - if true then interval increment log10 steps
        //   FirstPtOmit - if true, then the first array element is removed
        public static List<DistUOM> calArrayUOM(E_UOM uom, double min, double max, int count, bool rndDown = true, bool log = false, bool FirstPtOmit = false)
        {
            // Wraps each value from calArray in a DistUOM of the given unit, keeping the order and
            // count.
            double[] darr = calArray(min, max, count, rndDown, log, FirstPtOmit);

            List<DistUOM> dArray = new List<DistUOM>(darr.Length);
            for (int i = 0; i < darr.Length; i++)
                dArray.Add(new DistUOM(darr[i], uom));
            return dArray;
        }

        // calArray - again used for calibration steps
        public static double[] calArray(double min, double max, int count, bool rndDown = true, bool log = false, bool FirstPtOmit = false)
        {
            // Produces count values from min to max, evenly spaced, or evenly spaced in log10 when
            // log is set. rndDown floors each value, e.g. 0..10 with count 5 gives 0, 2, 5, 7, 10.
            // A count of 1 yields just max, and a count of 0 throws when the last element is
            // written.
            List<double> val = new List<double>();

            if (log)
            {
                if (min == 0) min = 1;     // log10 does not like zero

                // index calculation = Log10(index i) = Log10(max) - i * (Log10(max) - Log10(min)) / (count - 1)
                double lmax = Math.Log10(max);
                double lmin = Math.Log10(min);
                // Example: 1..1000 with count 4 steps the exponent through 0, 1, 2, 3 and gives 1,
                // 10, 100, 1000.
                double logrange = (lmax - lmin) / (count - 1);

                for (int i = 0; i < count; i++)
                {
                    double d = lmin + i * logrange;
                    d = Math.Pow(10, d);
                    if (rndDown) d = Math.Floor(d);
                    val.Add(d);
                }
            }
            else
            {
                double range = (max - min) / (count - 1);

                for (int i = 0; i < count; i++)
                {
                    double d = min + i * range;
                    if (rndDown) d = Math.Floor(d);
                    val.Add(d);
                }
            }
            // Forcing the last value to max keeps flooring or rounding from losing the end point.
            val[val.Count - 1] = max;  // min/max clipped

            // The first point is removed after the end point is set, so a count of 5 returns 4
            // values ending at max.
            if (FirstPtOmit) val.RemoveAt(0);

            return val.ToArray();
        }

        // what is the closest valA index to val
        // pass in an array (of attenuator settings)
        // return the index to the closest element in the array (to a passed value)
        public static int SelectClosestIndex(double[] valA, double val, ROUNDING rnd = ROUNDING.close)
        {
            // Returns -1 when no element qualifies: an empty array, no equal element for exact, or
            // none on the required side for up and down. Ties keep the earliest index, because
            // only a strictly smaller difference replaces the best. Example with {1, 5, 10} and 6:
            // close gives 1, up gives 2, down gives 1.
            int resultIndex = -1;
            double minDiff = double.MaxValue;

            for (int i = 0; i < valA.Count(); i++)
            {
                switch (rnd)
                {
                    case ROUNDING.exact:
                        // Returns the first equal element at once. Values must compare equal with
                        // ==, so computed values that differ by rounding do not match.
                        if (valA[i] == val) return i;
                        break;
                    case ROUNDING.close:
                        if (Math.Abs(valA[i] - val) < minDiff)
                        {
                            resultIndex = i;
                            minDiff = Math.Abs(valA[i] - val);
                        }
                        break;
                    case ROUNDING.up:
                        if ((Math.Abs(valA[i] - val) < minDiff) && (valA[i] >= val))
                        {
                            resultIndex = i;
                            minDiff = Math.Abs(valA[i] - val);
                        }
                        break;
                    case ROUNDING.down:
                        if ((Math.Abs(valA[i] - val) < minDiff) && (valA[i] <= val))
                        {
                            resultIndex = i;
                            minDiff = Math.Abs(valA[i] - val);
                        }
                        break;
                }
            }
            return resultIndex;
        }

        public static void swap<T>(ref T lhs, ref T rhs)
        {
            T temp;
            temp = lhs;
            lhs = rhs;
            rhs = temp;
        }

        // these two functions are attempts to be generic for both UInt32 and Int
        //
        // Returns value limited to the range min..max
        public static T Coerce<T>(T value, T min, T max) where T : IComparable<T>
        {
            // Clamps to min..max inclusive using CompareTo, e.g. Coerce(12, 0, 10) gives 10. The
            // upper bound is tested first, so if min exceeds max, a value above max comes back as
            // max.
            if (value.CompareTo(max) > 0)
                return max;
            else if (value.CompareTo(min) < 0)
                return min;
            else
                return value;
        }
        /// <summary>
        /// Selects how SelectClosestIndex picks a match: exact equality, nearest on either side,
        /// nearest at or above, or nearest at or below.
        /// </summary>
        public enum ROUNDING { exact, close, up, down }
        #endregion miscelaneous utilities

        #region TRANSLATE global char -> local char
        // serialization (decompilation?) routines

        // for encoding
        //
        public static Encoding enc { get; set; } = Encoding.GetEncoding(1252);

        // Clean up a string which has been decoded
        // Trim, remove CTRL chars, etc       
        public static string strCln(string str, int maxLen, bool trim = true)
        {
            // Trims if asked, cuts to maxLen characters, then keeps only printable ASCII from 0x20
            // to 0x7E, dropping control and non-ASCII characters. A cut input made only of spaces,
            // or an empty one, returns "".
            if (trim) str = str.Trim();
            // try byte for byte
            str = str.Substring(0, Math.Min(maxLen, str.Length));
            StringBuilder sb = new StringBuilder();
            bool bAllChars = true;          // test false for all spaces

            foreach (char ch in str)
            {
                if ((ch >= 0x20) && (ch <= 0x7E))
                    sb.Append(ch);

                if (ch != 0x20)
                    bAllChars = false;
            }
            if (bAllChars) return "";
            return sb.ToString();

        }
        /// <summary>
        /// Encodes s with enc, then undoes backslash escapes: a doubled backslash gives one
        /// backslash, backslash-L gives a line feed and backslash-Q gives a double quote. Any other
        /// character after a backslash is dropped together with the backslash, e.g. a, backslash,
        /// x, b gives "ab".
        /// </summary>
        public static byte[] QuotedBin(string s)
        {
            List<byte> ret = new List<byte>();
            byte[] b = enc.GetBytes(s);
            int i = 0;
            while (i < b.Length)
            {
                if (b[i] == '\\' && i + 1 < b.Length)     // a last lone backslash is kept as it is
                {
                    i++;
                    if (b[i] == '\\') ret.Add((byte)'\\');
                    if (b[i] == 'L') ret.Add((byte)'\n');
                    if (b[i] == 'Q') ret.Add((byte)'\"');
                }
                else ret.Add(b[i]);
                i++;
            }

            return ret.ToArray();

        }

        // C# version of lsplit() in dms_dd_framework
        //
        public static List<string> lineSplit(this string cmdLine)
        {
            // Splits on spaces and tabs outside double quotes. Quotes are removed, and their
            // content, spaces included, forms one argument: set "a b" 3 gives set, a b and 3. A
            // closing quote always emits an argument, so "" yields an empty string. Text just
            // before an opening quote joins the quoted part, so ab"c d" gives abc d. An unclosed
            // quote puts the rest of the line into the last argument.
            List<string> args = new List<string>();
            StringBuilder currentArg = new StringBuilder();
            bool insideQuotes = false;

            for (int i = 0; i < cmdLine.Length; i++)
            {
                char c = cmdLine[i];

                if (c == '"')
                {
                    // If we are at the end of a quoted string, add it as an argument
                    if (insideQuotes)
                    {
                        args.Add(currentArg.ToString());
                        currentArg.Clear();
                    }

                    insideQuotes = !insideQuotes; // Toggle insideQuotes flag
                }
                else if (!insideQuotes && (c == ' ' || c == '\t')) // Handle spaces outside quotes as argument separators
                {
                    if (currentArg.Length > 0)
                    {
                        args.Add(currentArg.ToString());
                        currentArg.Clear();
                    }
                }
                else // Regular characters
                {
                    currentArg.Append(c);
                }
            }

            // Add the last argument, if not empty
            if (currentArg.Length > 0)
                args.Add(currentArg.ToString());

            return args;
        }

        /// <summary>
        /// Returns the element right after the first element whose trimmed text equals key; that
        /// following element is returned untrimmed. The scan stops before the last element, so a
        /// key with no following element is not found. skip0 starts the scan at index 1. When
        /// nothing matches, def is returned, after a message box if msgbox is set.
        /// </summary>
        public static string keyToValStr(string key, List<string> lst, bool skip0 = false, string def = "", bool msgbox = false)
        {
            int i = 0;

            if (skip0) i = 1;      // entire file
            while (i < (lst.Count - 1))
            {
                if (lst[i].Trim() == key)
                    return lst[i + 1];
                i++;
            }
            if (msgbox) MessageBox.Show("key not found :keyToValStr:" + key);
            return def;
        }

        /// <summary>
        /// Same search as keyToValStr. The value is parsed with strToInt, so an unparseable value
        /// also returns def.
        /// </summary>
        public static int keyToValInt(string key, List<string> lst, bool skip0 = false, int def = 0, bool msgbox = false)
        {
            int i = 0;
            if (skip0) i = 1;

            Debug.WriteLine("keyToInt:" + lst.Count.ToString());
            while (i < (lst.Count - 1))
            {
                if (lst[i].Trim() == key)
                    return strToInt(lst[i + 1], def);
                i++;
            }
            Debug.WriteLine("keyToInt end:");
            if (msgbox) MessageBox.Show("key not found :keyToValInt:" + key);
            return def;
        }
        /// <summary>
        /// Splits the found value with lineSplit and converts each token with strToInt, so a
        /// non-numeric token becomes 0 rather than failing. Returns null, not an empty array, when
        /// the key is missing.
        /// </summary>
        public static int[] keyToValIntA(string key, List<string> lst, bool skip0 = false, bool msgbox = false)
        {
            int i = 0;
            if (skip0) i = 1;

            List<int> intVals = new List<int>();

            while (i < (lst.Count - 1))
            {
                if (lst[i].Trim() == key)
                {
                    string v = lst[i + 1];
                    List<string> tokens = lineSplit(v);
                    foreach (string t in tokens)
                    {
                        intVals.Add(strToInt(t));
                    }
                    return intVals.ToArray();
                }
                i++;
            }
            if (msgbox) MessageBox.Show("key not found :keyToValIntA:" + key);
            return null;
        }
        /// <summary>
        /// Same search as keyToValStr. A parse failure gives def through strToDbl, and the value is
        /// not clamped.
        /// </summary>
        public static double keyToValDbl(string key, List<string> lst, bool skip0 = false, double def = 0.0, bool msgbox = false)
        {
            int i = 0;
            if (skip0) i = 1;

            while (i < (lst.Count - 1))
            {
                if (lst[i].Trim() == key)
                    return strToDbl(lst[i + 1], def);
                i++;
            }
            if (msgbox) MessageBox.Show("key not found :keyToValDble:" + key);
            return def;
        }

        /// <summary>
        /// Reports str in a message box, or only to the debug output when debugWrite is set, and
        /// returns rtn. This lets a caller report and return in one statement, such as return
        /// "msg".bRtn().
        /// </summary>
        public static bool bRtn(this string str, bool debugWrite = false, bool rtn = false)
        {
            if (debugWrite) Debug.WriteLine(str);
            else MessageBox.Show(str);

            return rtn;

        }
        // does not work after return ocurs
        public static int iRtn(string str, int i = 0)
        {
            // Shows str modally and hands back i, so a caller can report and return in one
            // statement.
            MessageBox.Show(str);
            return i;
        }
        // does not work after return ocurs
        public static object oRtn(string str, object o = null)
        {
            MessageBox.Show(str);
            return o;
        }

        // returns true if any strings could not be converted.
        public static bool strToIntArray_dep(this string valStr, out int[] valA)
        {
            // Splits with lineSplit and parses each token; the array length equals the token
            // count. A token that fails to parse is replaced by a fixed fallback value and makes
            // the result true.
            bool bErr = false;
            string[] strArray = util.lineSplit(valStr).ToArray();
            valA = new int[strArray.Length];
            for (int i = 0; i < valA.Length; i++)
            {
                if (!int.TryParse(strArray[i], out valA[i]))
                {
                    bErr = true;
                    valA[i] = 19200;
                }
            }
            return bErr;
        }

        public static bool InRange<T>(this T number, T first, T second) where T : struct, IComparable<T>
        {
            // The bounds may be given in either order, and both ends are inclusive, e.g.
            // 5.InRange(10, 1) is true.
            T low = (first.CompareTo(second) < 0 ? first : second);
            T high = (first.CompareTo(second) > 0 ? first : second);
            return (number.CompareTo(low) >= 0) && (number.CompareTo(high) <= 0);
        }

        // object, property name, out       
        public static object strToProperty(object obj, string name)
        {
            // Looks up a public property by exact name through reflection and returns its value. A
            // null object or an unknown name shows a message box and returns null, which cannot be
            // told apart from a property whose value is null.
            if (obj == null) return oRtn("strToProperty(" + name + "):object not found");
            System.Reflection.PropertyInfo prop = obj.GetType().GetProperty(name);
            if (prop == null) return oRtn("strToProperty(" + name + "):property not found", null);
            return prop.GetValue(obj, null);
        }
        public static (string, object)[] allProperties(object obj)
        {
            // Returns each public property as a name/value pair, in the order GetProperties gives
            // them. A null object shows a message box and returns null.
            if (obj == null) { MessageBox.Show("strToProperty(null):object not found"); return null; }

            List<(string, object)> tList = new List<(string, object)>();
            System.Reflection.PropertyInfo[] props = obj.GetType().GetProperties();
            for (int j = 0; j < props.Length; j++)
            {
                tList.Add((props[j].Name, props[j].GetValue(obj)));
            }
            return tList.ToArray();
        }

        /// <summary>
        /// Tables match only if the column count, row count, column names and data types, and every
        /// cell agree position by position, so reordered rows or columns make them unequal. Names
        /// are compared case-sensitively. Cells are compared with object.Equals, so two DBNull
        /// cells count as equal.
        /// </summary>
        public static bool DTequal(DataTable table1, DataTable table2)
        {
            // Check if tables have the same number of columns and rows
            if (table1.Columns.Count != table2.Columns.Count)
                return false;

            if (table1.Rows.Count != table2.Rows.Count)
                return false;

            // Compare column names and data types
            for (int i = 0; i < table1.Columns.Count; i++)
            {
                if (table1.Columns[i].ColumnName != table2.Columns[i].ColumnName ||
                    table1.Columns[i].DataType != table2.Columns[i].DataType)
                {
                    return false;
                }
            }

            // Compare row values
            for (int i = 0; i < table1.Rows.Count; i++)
            {
                for (int j = 0; j < table1.Columns.Count; j++)
                {
                    if (!object.Equals(table1.Rows[i][j], table2.Rows[i][j]))
                    {
                        return false;
                    }
                }
            }

            // If all checks pass, the tables are equal
            return true;
        }

        /// <summary>
        /// Returns a new, fixed sample table with four points given in mI and preset channel,
        /// description, gain, RCgain and slot values.
        /// </summary>
        public static clsCalTable testCalTable()
        {
            clsCalTable cal = new clsCalTable();
            cal.AddPnt(0, E_UOM.mI, 0.01, 0);
            cal.AddPnt(10, E_UOM.mI, 0.1, 1);
            cal.AddPnt(20, E_UOM.mI, 0.2, 2);
            cal.AddPnt(30, E_UOM.mI, 0.3, 3);
            cal.Channel = 1;
            cal.Descr = "test cal10";
            cal.Gain = 25;
            cal.RCgain = 16123;
            cal.Slot = 10;

            return cal;
        }

        public static void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // As a KeyDown handler, makes Enter move focus to the next tab stop in the parent,
            // including nested controls and wrapping to the first. The sender must be a TextBox,
            // or the cast throws.
            TextBox SenderTextBox = (TextBox)sender;
            if (e.KeyCode == Keys.Return)
            {
                // Prevent beep sound :
                e.SuppressKeyPress = true;

                SenderTextBox.Parent.SelectNextControl((Control)sender, true, true, true, true);
            }
        }
        #endregion

        /// <summary>
        /// A shared, settable colour palette; changing a property affects every later reader in the
        /// program.
        /// </summary>
        public static class Colors
        {
            public static System.Drawing.Color Grey { get; set; } = System.Drawing.Color.LightGray;
            public static System.Drawing.Color Red { get; set; } = System.Drawing.Color.LightCoral;
            public static System.Drawing.Color Blue { get; set; } = System.Drawing.Color.RoyalBlue;
            public static System.Drawing.Color Yellow { get; set; } = System.Drawing.Color.Yellow;
            public static System.Drawing.Color LightYellow { get; set; } = System.Drawing.Color.LightYellow;
            public static System.Drawing.Color Green { get; set; } = System.Drawing.Color.LimeGreen;
        }

        #region Reflection
        /// <summary>
        /// Called with no argument, the compiler fills in the name of the calling member, e.g. from
        /// inside Load it returns "Load".
        /// </summary>
        public static string GetFuncName([System.Runtime.CompilerServices.CallerMemberName] string funcName = null)
        {
            return funcName;
        }
        #endregion



    }
}
