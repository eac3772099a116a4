/*
 * Represents distances as a number paired with one of four units and converts between those units.
 * The DistUOM struct holds the value and its unit. Its arithmetic, comparison and formatting
 * members all go through UOMconvert, which maps any source unit to any target unit with fixed
 * factors. Text input becomes a DistUOM through DistUOMstr, which splits letters from digits and
 * hands the letters to UOMstrEnum; UOMenumStr goes the other way for display. Two helpers bind the
 * enum to a WinForms ComboBox and read the selection back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace TagState_v1
{
    // ------------------------------------------------------------
    // 
    //  Distance utiltities
    // 
    // ------------------------------------------------------------
    public static class clsUOM
    {
        #region Units opf measure
        // ---   unit of measure ------
        //
        public enum E_UOM
        {
            micron,
            mm,
            mI,        // mill inch
            inch
        };

        /// <summary>
        /// A value type: assigning or passing a DistUOM copies both fields. Mutators such as Set
        /// and SetUOM therefore change only the variable they are called on, and they return a copy
        /// of the result for chaining.
        /// </summary>
        public struct DistUOM : IComparable<DistUOM>
        {
            public double Scalar;
            public E_UOM UOM;

            public DistUOM(DistUOM distUOM)
            {
                Scalar = distUOM.Scalar;
                UOM = distUOM.UOM;
            }
            public DistUOM(double dist, E_UOM uom)
            {
                Scalar = dist;
                UOM = uom;
            }
            /// <summary>
            /// Returns a new value with a non-negative magnitude and the same unit; the instance
            /// itself is left unchanged.
            /// </summary>
            public DistUOM Abs()
            {
                DistUOM d = new DistUOM(this);
                d.Scalar = Math.Abs(d.Scalar);
                return d;
            }


            /// <summary>
            /// Overwrites both fields in place; with no arguments the value becomes 0 mm.
            /// </summary>
            public DistUOM Set(double scalar = 0, E_UOM uom = E_UOM.mm)
            {
                Scalar = scalar;
                UOM = uom;
                return this;
            }

            public DistUOM Set(DistUOM d)
            {
                Scalar = d.Scalar;
                UOM = d.UOM;
                return this;
            }

            /// <summary>
            /// Reads the value in another unit without changing the stored one. With no argument
            /// the result is in mm, e.g. 2 inch gives 50.8.
            /// </summary>
            public double ToDbl(E_UOM uom = E_UOM.mm)
            {
                return clsUOM.UOMconvert(Scalar, UOM, uom);
            }
            /// <summary>
            /// Converts to uom and formats through util.dblToFixedLen, so len is the target
            /// character count of the number alone, without a unit label.
            /// </summary>
            public string ToStr(E_UOM uom, int len = 8)
            {
                double d2 = clsUOM.UOMconvert(Scalar, UOM, uom);
                return util.dblToFixedLen(d2, len);
            }
            /// <summary>
            /// Unlike ToDbl this rewrites the stored value: 0.5 inch becomes 12.7 after
            /// SetUOM(E_UOM.mm).
            /// </summary>
            public DistUOM SetUOM(E_UOM uom)
            {
                Scalar = clsUOM.UOMconvert(Scalar, UOM, uom);
                UOM = uom;
                return this;
            }


            /// <summary>
            /// Uses the enum name as the label, e.g. "12.7 mm" or "5 micron", not the short symbol.
            /// </summary>
            public override string ToString()
            {
                return Scalar.ToString() + " " + clsUOM.UOMenumStr(UOM);
            }
            public string ToString(E_UOM uom)
            {
                return ToDbl(uom).ToString() + " " + clsUOM.UOMenumStr(uom);
            }
            /// <summary>
            /// Orders by the value in mm, so values in different units sort correctly, e.g. 1 inch
            /// (25.4 mm) sorts after 20 mm.
            /// </summary>
            public int CompareTo(DistUOM other)
            {
                return ToDbl().CompareTo(other.ToDbl());
            }

            #region operators
            /// <summary>
            /// The result keeps the left operand's unit: 1 mm + 1 inch converts the inch to 25.4 mm
            /// and returns 26.4 mm. Subtraction follows the same rule.
            /// </summary>
            public static DistUOM operator +(DistUOM d1, DistUOM d2)
            {
                DistUOM ret = new DistUOM(d1);
                ret.Scalar += clsUOM.UOMconvert(d2.Scalar, d2.UOM, ret.UOM);
                return ret;
            }
            public static DistUOM operator -(DistUOM d1, DistUOM d2)
            {
                DistUOM ret = new DistUOM(d1);
                ret.Scalar -= clsUOM.UOMconvert(d2.Scalar, d2.UOM, ret.UOM);
                return ret;
            }
            /// <summary>
            /// These four comparisons convert the right operand into the left operand's unit before
            /// comparing, so 1 inch &gt; 20 mm is true.
            /// </summary>
            public static bool operator >(DistUOM d1, DistUOM d2)
            {
                return d1.Scalar > clsUOM.UOMconvert(d2.Scalar, d2.UOM, d1.UOM);
            }
            public static bool operator <(DistUOM d1, DistUOM d2)
            {
                return d1.Scalar < clsUOM.UOMconvert(d2.Scalar, d2.UOM, d1.UOM);
            }
            public static bool operator >=(DistUOM d1, DistUOM d2)
            {
                return d1.Scalar >= clsUOM.UOMconvert(d2.Scalar, d2.UOM, d1.UOM);
            }
            public static bool operator <=(DistUOM d1, DistUOM d2)
            {
                return d1.Scalar <= clsUOM.UOMconvert(d2.Scalar, d2.UOM, d1.UOM);
            }
            /// <summary>
            /// Comparisons against a plain double use Scalar as stored, with no conversion; the
            /// double is taken to be in the DistUOM's own unit.
            /// </summary>
            public static bool operator >(DistUOM d1, double d2)
            {
                return d1.Scalar > d2;
            }
            public static bool operator <(DistUOM d1, double d2)
            {
                return d1.Scalar < d2;
            }
            public static bool operator >(double d1, DistUOM d2)
            {
                return d1 > d2.Scalar;
            }
            public static bool operator <(double d1, DistUOM d2)
            {
                return d1 < d2.Scalar;
            }
            /// <summary>
            /// Scaling keeps the unit of the DistUOM operand.
            /// </summary>
            public static DistUOM operator *(DistUOM d1, double d2)
            {
                return new DistUOM(d1.Scalar * d2, d1.UOM);
            }
            public static DistUOM operator *(double d1, DistUOM d2)
            {
                return new DistUOM(d1 * d2.Scalar, d2.UOM);
            }
            public static DistUOM operator /(DistUOM d1, double d2)
            {
                return new DistUOM(d1.Scalar / d2, d1.UOM);
            }
            /// <summary>
            /// Divides the number by the stored Scalar and keeps that operand's unit, e.g. 10 / (2
            /// mm) yields 5 mm.
            /// </summary>
            public static DistUOM operator /(double d1, DistUOM d2)
            {
                return new DistUOM(d1 / d2.Scalar, d2.UOM);
            }
            #endregion operators
        };

        // convert UOM
        // 
        public static double UOMconvert(double dist, E_UOM s_uom, E_UOM t_uom)
        {
            // Equal units return the input unchanged. Every other pair uses one fixed factor,
            // based on 25.4 mm per inch, 1000 microns per mm and 1000 mI per inch. For example, 2
            // mm to mI is 2 / 0.0254 = 78.74.
            if (s_uom == t_uom) return dist;
            switch (s_uom)
            {
                case E_UOM.micron:
                    switch (t_uom)
                    {
                        case E_UOM.micron: return dist;
                        case E_UOM.mm: return dist / 1000.0;
                        case E_UOM.mI: return dist / 25.4;
                        case E_UOM.inch: return dist / 25400.0;
                    }
                    break;
                case E_UOM.mm:
                    switch (t_uom)
                    {
                        case E_UOM.micron: return dist * 1000.0;
                        case E_UOM.mm: return dist;
                        case E_UOM.mI: return dist / 0.0254;
                        case E_UOM.inch: return dist / 25.4;
                    }
                    break;
                case E_UOM.mI:
                    switch (t_uom)
                    {
                        case E_UOM.micron: return dist * 25.4;
                        case E_UOM.mm: return dist * 0.0254;
                        case E_UOM.mI: return dist;
                        case E_UOM.inch: return dist / 1000.0;
                    }
                    break;
                case E_UOM.inch:
                    switch (t_uom)
                    {
                        case E_UOM.micron: return dist * 25400.0;
                        case E_UOM.mm: return dist * 25.4;
                        case E_UOM.mI: return dist * 1000;
                        case E_UOM.inch: return dist;
                    }
                    break;
            }
            // Reached only for an enum value outside the four named units, which yields 0.
            return 0;
        }

        /// <summary>
        /// Parses text such as "12.5 mm" into a DistUOM. The unit falls back to defUOM and the
        /// number falls back to 0.
        /// </summary>
        public static DistUOM DistUOMstr(string strUOM, E_UOM defUOM)
        {
            DistUOM res = new DistUOM(0.0, defUOM);
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[a-zA-Zµ]");
            // Text with no letters and no µ is a bare number in defUOM. If it does not parse,
            // TryParse leaves Scalar at 0.
            if (!regex.IsMatch(strUOM))
            {
                double.TryParse(strUOM, out res.Scalar);
                return res;
            }

            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("[^a-zA-Zµ]");
            System.Text.RegularExpressions.Regex rgxNum = new System.Text.RegularExpressions.Regex("[^-0-9.,]");

            // Letters go to the unit lookup, and only digits, '-', '.' and ',' are kept for the
            // number, e.g. "-3.5 mI" splits into "mI" and "-3.5". Every other character, spaces
            // included, is dropped from both parts.
            string str1 = rgx.Replace(strUOM, "");
            string str2 = rgxNum.Replace(strUOM, "").ToLower();
            res.UOM = clsUOM.UOMstrEnum(str1, defUOM);
            double.TryParse(str2, out res.Scalar);
            return res;
        }

        public static E_UOM UOMstrEnum(string strUOM)
        {
            return UOMstrEnum(strUOM, E_UOM.mm);
        }

        /// <summary>
        /// Matching is by suffix on the trimmed, lower-cased text, so the order of the checks
        /// matters: 'micron' is tested before 'mm', and 'mi' before the inch spellings. Unknown or
        /// empty text returns defUOM.
        /// </summary>
        public static E_UOM UOMstrEnum(string strUOM, E_UOM defUOM)
        {
            string str = strUOM.Trim().ToLower();

            if (str == "") return defUOM;
            if (str.StartsWith("UOM:")) str = str.Substring(4).Trim();

            if (str.EndsWith("micron")) return E_UOM.micron;
            if (str.EndsWith("mm")) return E_UOM.mm;
            if (str.EndsWith("mi")) return E_UOM.mI;
            // Text ending in "minch" or containing "milli" is kept from matching inch here, so the
            // checks below can map it to mI.
            if (str.EndsWith("inch") && !str.EndsWith("minch") && !str.Contains("milli")) return E_UOM.inch;

            if (str.EndsWith("um")) return E_UOM.micron;
            // Needed because "µm" does not end with the ASCII "um" tested above.
            if (str.EndsWith("µm")) return E_UOM.micron;
            if (str.EndsWith("milliinch")) return E_UOM.mI;
            if (str.EndsWith("milli-inch")) return E_UOM.mI;
            if (str.EndsWith("milli inch")) return E_UOM.mI;
            if (str.EndsWith("minch")) return E_UOM.mI;

            return defUOM;
        }

        /// <summary>
        /// With shortSymbol the result is a compact symbol such as "µm" or "in"; otherwise it is
        /// the enum name, e.g. "inch".
        /// </summary>
        public static string UOMenumStr(E_UOM uom, bool shortSymbol = false)
        {

            if (shortSymbol)
            {
                switch(uom)
                {
                    case E_UOM.micron:
                        return "µm";
                    case E_UOM.mm:
                        return "mm";
                    case E_UOM.mI:
                        return "mI";
                    case E_UOM.inch:
                        return "in";
                }
            }

            return Enum.GetName(typeof(E_UOM), uom);
        }

        /// <summary>
        /// Maps display labels of the form "UOM: &lt;unit&gt;" to units.
        /// </summary>
        public static Dictionary<string, E_UOM> dUOM = new Dictionary<string, E_UOM>()
            {{ "UOM: mm", E_UOM.mm },{ "UOM: micron", E_UOM.micron },{ "UOM: mI", E_UOM.mI },{ "UOM: Inch", E_UOM.inch }};

        /// <summary>
        /// The list holds the enum values themselves. DropDownList keeps the user from typing a
        /// unit that is not in the list.
        /// </summary>
        public static void UOMenumLoadCombo(ComboBox cmb, E_UOM def = E_UOM.mm)
        {
            cmb.DataSource = Enum.GetValues(typeof(E_UOM));
            cmb.SelectedItem = def;
            cmb.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        public static E_UOM UOMcomboToEnum(ComboBox cmb)
        {
            // Reads back the text of the selected value. If it does not parse, the default enum
            // value, micron, is returned.
            Enum.TryParse(cmb.SelectedValue.ToString(), out E_UOM e);
            return e;
        }
        #endregion //units of measure
    }
}
