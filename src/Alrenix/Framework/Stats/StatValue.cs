/*
 * Wraps one boxed int, float, double, bool or string together with a type tag, giving stats a
 * single value type. The tag is inferred from the stored value's type, with every integer type
 * becoming an int, unless a type is given. GetValue, the comparison and arithmetic operators, and
 * the save and load helpers all switch on this tag. An Undefined tag marks an unset value:
 * comparisons treat it as Int 0, addition returns the other operand, and the other arithmetic
 * gives Undefined. Save and Load store the payload under an identifier and the tag under the
 * identifier plus "Type", so a value reads back with its own type.
 */
using System;
using Alrenix.Framework.Saving;

namespace Alrenix.Framework.Stats
{
    public struct StatValue
    {
        /// <summary>
        /// Tag read by every switch below; it must match the runtime type of value, or the unboxing
        /// casts throw.
        /// </summary>
        public StatValueType type;
        public object value;
        /// <summary>
        /// Saved as its int ordinal, so the order of the members is part of the saved data.
        /// </summary>
        public enum StatValueType
        {
            Undefined,
            Int,
            Float,
            Double,
            Bool,
            String
        }
        /// <summary>
        /// The default specifier makes SetValue infer the tag from the runtime type of the input.
        /// </summary>
        public StatValue(object input, StatValueType typeSpecifier = StatValueType.Undefined)
        {
            value = null;
            type = typeSpecifier;
            SetValue(input, type);
        }

        /// <summary>
        /// Infers the tag from the compile-time type T, not from the runtime type, so an
        /// object-typed T gets Undefined even when it holds a number.
        /// </summary>
        public void SetValue<T>(T input)
        {
            value = input;

            // SetValue(2.5f) tags Float, and SetValue(7L) stores Int 7.
            Type t = typeof(T);
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean:
                    {
                        type = StatValueType.Bool;
                        break;
                    }
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    {
                        // Every integer type is stored as an int, which the Int tag is read as.
                        value = Convert.ToInt32(input);
                        type = StatValueType.Int;
                        break;
                    }
                case TypeCode.Single:
                    {
                        type = StatValueType.Float;
                        break;
                    }
                case TypeCode.Double:
                    {
                        type = StatValueType.Double;
                        break;
                    }
                case TypeCode.String:
                    {
                        type = StatValueType.String;
                        break;
                    }
                default:
                    {
                        type = StatValueType.Undefined;
                        break;
                    }
            }
        }
        /// <summary>
        /// A given specifier is stored as is, without checking the input against it. Otherwise the
        /// tag comes from the runtime type, and a null input leaves the value null and Undefined.
        /// </summary>
        public void SetValue(object input, StatValueType typeSpecifier = StatValueType.Undefined)
        {
            if(typeSpecifier != StatValueType.Undefined)
            {
                type = typeSpecifier;
                value = input;
            }
            else
            {
                if(input == null)
                {
                    value = null;
                    type = StatValueType.Undefined;
                    return;
                }

                Type t = input.GetType();
                switch (Type.GetTypeCode(t))
                {
                    case TypeCode.Boolean:
                        {
                            type = StatValueType.Bool;
                            break;
                        }
                    case TypeCode.Int16:
                    case TypeCode.UInt16:
                    case TypeCode.Int32:
                    case TypeCode.UInt32:
                    case TypeCode.Int64:
                    case TypeCode.UInt64:
                        {
                            // Every integer type is stored as an int, which the Int tag is read as.
                            input = Convert.ToInt32(input);
                            type = StatValueType.Int;
                            break;
                        }
                    case TypeCode.Single:
                        {
                            type = StatValueType.Float;
                            break;
                        }
                    case TypeCode.Double:
                        {
                            type = StatValueType.Double;
                            break;
                        }
                    case TypeCode.String:
                        {
                            type = StatValueType.String;
                            break;
                        }
                    default:
                        {
                            type = StatValueType.Undefined;
                            break;
                        }
                }
                value = input;
            }
        }
        /// <summary>
        /// Gives the value the zero of the new type (null for String) and sets the tag; with
        /// Undefined the payload is kept and only the tag changes.
        /// </summary>
        public void SetType(StatValueType newType)
        {
            switch (newType)
            {
                case StatValueType.Int:
                    {
                        value = 0;
                        break;
                    }
                case StatValueType.Float:
                    {
                        value = (float)0;
                        break;
                    }
                case StatValueType.Double:
                    {
                        value = (double)0;
                        break;
                    }
                case StatValueType.Bool:
                    {
                        value = false;
                        break;
                    }
                case StatValueType.String:
                    {
                        value = null;
                        break;
                    }
            }

            type = newType;
        }
        /// <summary>
        /// Zeroes the payload for its current type but then marks it Undefined, so the operators
        /// treat it as unset: an Int 7 that is reset and then added to Int 3 gives Int 3, taken
        /// from the other operand.
        /// </summary>
        public void ResetValue()
        {
            switch (type)
            {
                case StatValueType.Int:
                    {
                        value = 0;
                        break;
                    }
                case StatValueType.Float:
                    {
                        value = (float)0;
                        break;
                    }
                case StatValueType.Double:
                    {
                        value = (double)0;
                        break;
                    }
                case StatValueType.Bool:
                    {
                        value = false;
                        break;
                    }
                case StatValueType.String:
                    {
                        value = null;
                        break;
                    }
            }

            type = StatValueType.Undefined;
        }

        public T GetValue<T>()
        {
            // An unset value reads as default(T), which is 0, false or null.
            if(type == StatValueType.Undefined)
            {
                return default(T);
            }

            Type t = typeof(T);
            // Integer and float reads convert between Int and Float; a Float read as int truncates
            // toward zero, so 2.9 gives 2 and -2.9 gives -2.
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    {
                        if (type == StatValueType.Float)
                        {
                            float preConversionValue = (float)value;
                            int returnValue = (int)preConversionValue;
                            return (T)((object)returnValue);
                        }
                        break;
                    }
                case TypeCode.Single:
                    {
                        if (type == StatValueType.Int)
                        {
                            int preConversionValue = (int)value;
                            float returnValue = (float)preConversionValue;
                            return (T)((object)returnValue);
                        }
                        break;
                    }

            }
            // Every other read unboxes directly, so T must be the stored type itself; reading an
            // Int as double throws InvalidCastException.
            switch (type)
            {
                case StatValueType.Int:
                    {
                        return (T)value;
                    }
                case StatValueType.Float:
                    {
                        return (T)value;
                    }
                case StatValueType.Double:
                    {
                        return (T)value;
                    }
                case StatValueType.Bool:
                    {
                        return (T)value;
                    }
                case StatValueType.String:
                    {
                        return (T)value;
                    }
                default:
                    {
                        return default(T);
                    }
            }
        }

        public override string ToString()
        {
            return ToString(null);
        }

        /// <summary>
        /// With a format, numeric types use it and Bool ignores it; String returns the payload even
        /// when it is null.
        /// </summary>
        public string ToString(string formatSpecifier = null)
        {
            if (formatSpecifier != null)
            {
                switch (type)
                {
                    case StatValueType.Int:
                        {
                            return ((int)value).ToString(formatSpecifier);
                        }
                    case StatValueType.Float:
                        {
                            return ((float)value).ToString(formatSpecifier);
                        }
                    case StatValueType.Double:
                        {
                            return ((double)value).ToString(formatSpecifier);
                        }
                    case StatValueType.Bool:
                        {
                            return ((bool)value).ToString();
                        }
                    case StatValueType.String:
                        {
                            return ((string)value);
                        }
                }
            }
            else
            {
                switch (type)
                {
                    case StatValueType.Int:
                        {
                            return ((int)value).ToString();
                        }
                    case StatValueType.Float:
                        {
                            return ((float)value).ToString();
                        }
                    case StatValueType.Double:
                        {
                            return ((double)value).ToString();
                        }
                    case StatValueType.Bool:
                        {
                            return ((bool)value).ToString();
                        }
                    case StatValueType.String:
                        {
                            return ((string)value);
                        }
                }
            }
            

            // Reached only for tags not handled above, such as Undefined: a value cleared by
            // ResetValue still holds its zero and prints it, and a null payload prints "Null".
            if (value != null)
                return value.ToString();
            else
                return "Null";
        }

        /// <summary>
        /// T is not used. The saved tag picks which typed read runs, and an Undefined tag gives a
        /// value with a null payload that stays Undefined.
        /// </summary>
        public static StatValue Load<T>(string identifier)
        {
            StatValueType type = (StatValueType)SaveManager.Load<int>(identifier + "Type");
            object value = null;
            switch (type)
            {
                case StatValueType.Int:
                    {
                        value = SaveManager.Load<int>(identifier);
                        break;
                    }
                case StatValueType.Float:
                    {
                        value = SaveManager.Load<float>(identifier);
                        break;
                    }
                case StatValueType.Double:
                    {
                        value = SaveManager.Load<double>(identifier);
                        break;
                    }
                case StatValueType.Bool:
                    {
                        value = SaveManager.Load<bool>(identifier);
                        break;
                    }
                case StatValueType.String:
                    {
                        value = SaveManager.Load<string>(identifier);
                        break;
                    }
            }

            // The explicit tag keeps the saved type instead of inferring it again.
            return new StatValue(value, type);
        }

        /// <summary>
        /// Reads the tag written by SaveArray, loads the matching typed array and boxes each
        /// element; the constructor then infers the same tag from each boxed element.
        /// </summary>
        public static StatValue[] LoadArray<T>(string identifier)
        {
            StatValueType type = (StatValueType)SaveManager.Load<int>(identifier + "Type");

            object[] value = null;
            switch (type)
            {
                case StatValueType.Int:
                    {
                        int[] arr = SaveManager.LoadArray<int>(identifier);
                        value = new object[arr.Length];
                        for (int i = 0; i < arr.Length; i++)
                        {
                            value[i] = arr[i];                            
                        }
                        break;
                    }
                case StatValueType.Float:
                    {
                        float[] arr = SaveManager.LoadArray<float>(identifier);
                        value = new object[arr.Length];
                        for (int i = 0; i < arr.Length; i++)
                        {
                            value[i] = arr[i];
                        }
                        break;
                    }
                case StatValueType.Double:
                    {
                        double[] arr = SaveManager.LoadArray<double>(identifier);
                        value = new object[arr.Length];
                        for (int i = 0; i < arr.Length; i++)
                        {
                            value[i] = arr[i];
                        }
                        break;
                    }
                case StatValueType.Bool:
                    {
                        bool[] arr = SaveManager.LoadArray<bool>(identifier);
                        value = new object[arr.Length];
                        for (int i = 0; i < arr.Length; i++)
                        {
                            value[i] = arr[i];
                        }
                        break;
                    }
                case StatValueType.String:
                    {
                        string[] arr = SaveManager.LoadArray<string>(identifier);
                        value = new object[arr.Length];
                        for (int i = 0; i < arr.Length; i++)
                        {
                            value[i] = arr[i];
                        }
                        break;
                    }
            }

            // An Undefined tag and an empty saved array both give null, which StatManager.ToList
            // turns into an empty list.
            if (value == null)
                return null;

            if (value.Length <= 0)
                return null;

            StatValue[] returnValue = new StatValue[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                returnValue[i] = new StatValue(value[i]);
            }

            return returnValue;
        }

        /// <summary>
        /// Entry point without a type argument; the T of Save&lt;T&gt; does not affect what is
        /// written.
        /// </summary>
        public static void Save(StatValue sv, string identifier)
        {
            Save<object>(sv, identifier);
        }

        /// <summary>
        /// Maps the tag to a TypeCode, writes the payload under the identifier, then writes the tag
        /// ordinal under identifier+"Type". An Undefined value writes no payload but still records
        /// tag 0, which Load reads back as a null, Undefined value.
        /// </summary>
        public static void Save<T>(StatValue sv, string identifier)
        { 
            TypeCode tc = TypeCode.Empty;
            StatValueType svType = sv.type;
            switch (svType)
            {
                case StatValueType.Int:
                    {
                        tc = TypeCode.Int32;
                        break;
                    }
                case StatValueType.Float:
                    {
                        tc = TypeCode.Single;
                        break;
                    }
                case StatValueType.Double:
                    {
                        tc = TypeCode.Double;
                        break;
                    }
                case StatValueType.Bool:
                    {
                        tc = TypeCode.Boolean;
                        break;
                    }
                case StatValueType.String:
                    {
                        tc = TypeCode.String;
                        break;
                    }
            }

            switch (tc)
            {
                case TypeCode.Boolean:
                    {
                        SaveManager.Save<bool>((bool)sv.value, identifier);
                        break;
                    }
                case TypeCode.Int32:
                    {
                        SaveManager.Save<int>((int)sv.value, identifier);
                        break;
                    }
                case TypeCode.Single:
                    {
                        SaveManager.Save<float>((float)sv.value, identifier);
                        break;
                    }
                case TypeCode.Double:
                    {
                        SaveManager.Save<double>((double)sv.value, identifier);
                        break;
                    }
                case TypeCode.String:
                    {
                        SaveManager.Save<string>((string)sv.value, identifier);
                        break;
                    }
            }

            SaveManager.Save<int>((int)svType, identifier + "Type");
        }

        public static void SaveArray(StatValue[] sv, string identifier)
        {
            SaveArray<object>(sv, identifier);
        }

        /// <summary>
        /// Null or empty arrays write nothing, not even the tag. The first element's tag types the
        /// whole array, so every element must hold that type or its cast throws
        /// InvalidCastException.
        /// </summary>
        public static void SaveArray<T>(StatValue[] sv, string identifier)
        {
            if (sv == null)
                return;

            if (sv.Length <= 0)
                return;

            TypeCode tc = TypeCode.Empty;
            StatValueType svType = sv[0].type;
            switch (svType)
            {
                case StatValueType.Int:
                    {
                        tc = TypeCode.Int32;
                        break;
                    }
                case StatValueType.Float:
                    {
                        tc = TypeCode.Single;
                        break;
                    }
                case StatValueType.Double:
                    {
                        tc = TypeCode.Double;
                        break;
                    }
                case StatValueType.Bool:
                    {
                        tc = TypeCode.Boolean;
                        break;
                    }
                case StatValueType.String:
                    {
                        tc = TypeCode.String;
                        break;
                    }
            }
            // The tag is written before the payload, even for an Undefined first element, which
            // then gets no payload.
            SaveManager.Save<int>((int)svType, identifier + "Type");
            switch (tc)
            {
                case TypeCode.Boolean:
                    {
                        bool[] arr = new bool[sv.Length];
                        for (int i = 0; i < sv.Length; i++)
                        {
                            arr[i] = (bool)sv[i].value;
                        }

                        SaveManager.SaveArray<bool>(arr, identifier);
                        break;
                    }
                case TypeCode.Int32:
                    {
                        int[] arr = new int[sv.Length];
                        for (int i = 0; i < sv.Length; i++)
                        {
                            arr[i] = (int)sv[i].value;
                        }

                        SaveManager.SaveArray<int>(arr, identifier);
                        break;
                    }
                case TypeCode.Single:
                    {
                        float[] arr = new float[sv.Length];
                        for (int i = 0; i < sv.Length; i++)
                        {
                            arr[i] = (float)sv[i].value;
                        }

                        SaveManager.SaveArray<float>(arr, identifier);
                        break;
                    }
                case TypeCode.Double:
                    {
                        double[] arr = new double[sv.Length];
                        for (int i = 0; i < sv.Length; i++)
                        {
                            arr[i] = (double)sv[i].value;
                        }

                        SaveManager.SaveArray<double>(arr, identifier);
                        break;
                    }
                case TypeCode.String:
                    {
                        string[] arr = new string[sv.Length];
                        for (int i = 0; i < sv.Length; i++)
                        {
                            arr[i] = (string)sv[i].value;
                        }

                        SaveManager.SaveArray<string>(arr, identifier);
                        break;
                    }
            }
        }

        /// <summary>
        /// Compares the argument against the bare payload, so Equals(5) on an Int 5 is true.
        /// </summary>
        public override bool Equals(object x)
        {
            return x.Equals(value);
        }
        /// <summary>
        /// Hashes the payload alone, giving 0 when it is null.
        /// </summary>
        public override int GetHashCode()
        {
            return value != null ? value.GetHashCode() : 0;
        }

        /// <summary>
        /// Values of two different defined types never compare greater, and Bool and String never
        /// order. An Undefined side is compared as Int 0: Undefined &gt; Int -1 is true, but
        /// Undefined &gt; Float -1 is false because Int and Float differ.
        /// </summary>
        public static bool operator > (StatValue x, StatValue y)
        {
            if (x.type != y.type)
            {
                if(x.type != StatValueType.Undefined && y.type != StatValueType.Undefined)
                {
                    return false;
                }
            }

            // A single Undefined operand is replaced by Int 0 and the comparison is run again; two
            // Undefined operands end as Int 0 > Int 0, which is false.
            if (x.type == StatValueType.Undefined)
                return (StatValue)0 > y;
            if (y.type == StatValueType.Undefined)
                return x > (StatValue)0;

            // Past this point both tags match, so y is cast by x's type.
            switch (x.type)
            {
                case StatValueType.Int:
                    {
                        return (int)x.value > (int)y.value;
                    }
                case StatValueType.Float:
                    {
                        return (float)x.value > (float)y.value;
                    }
                case StatValueType.Double:
                    {
                        return (double)x.value > (double)y.value;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        /// <summary>
        /// Mirrors &gt;, with the same handling of mixed and Undefined operands.
        /// </summary>
        public static bool operator <(StatValue x, StatValue y)
        {
            if (x.type != y.type)
            {
                if (x.type != StatValueType.Undefined && y.type != StatValueType.Undefined)
                {
                    return false;
                }
            }

            if (x.type == StatValueType.Undefined)
                return (StatValue)0 < y;
            if (y.type == StatValueType.Undefined)
                return x < (StatValue)0;

            switch (x.type)
            {
                case StatValueType.Int:
                    {
                        return (int)x.value < (int)y.value;
                    }
                case StatValueType.Float:
                    {
                        return (float)x.value < (float)y.value;
                    }
                case StatValueType.Double:
                    {
                        return (double)x.value < (double)y.value;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        /// <summary>
        /// Undefined equals Int 0, so a value cleared by ResetValue compares equal to 0, while
        /// mixed defined types are never equal.
        /// </summary>
        public static bool operator == (StatValue x, StatValue y)
        {
            if (x.type != y.type)
            {
                if (x.type != StatValueType.Undefined && y.type != StatValueType.Undefined)
                {
                    return false;
                }
            }

            if (x.type == StatValueType.Undefined)
                return (StatValue)0 == y;
            if (y.type == StatValueType.Undefined)
                return x == (StatValue)0;

            // Payloads compare with object.Equals, which for boxed numbers needs the same runtime
            // type and the same value.
            return object.Equals(x.value, y.value);
        }
        /// <summary>
        /// Mixed defined types are always unequal; otherwise this is the negation of ==.
        /// </summary>
        public static bool operator != (StatValue x, StatValue y)
        {

            if (x.type != y.type)
            {
                if (x.type != StatValueType.Undefined && y.type != StatValueType.Undefined)
                {
                    return true;
                }
            }

            if (x.type == StatValueType.Undefined)
                return (StatValue)0 != y;
            if (y.type == StatValueType.Undefined)
                return x != (StatValue)0;

            return !object.Equals(x.value, y.value);
        }

        /// <summary>
        /// Here return null converts through the implicit string operator into a value with a null
        /// payload and the Undefined tag, so Int 2 + Float 1.5 yields Undefined.
        /// </summary>
        public static StatValue operator + (StatValue x, StatValue y)
        {
            if (x.type != y.type)
            {
                if (x.type != StatValueType.Undefined && y.type != StatValueType.Undefined)
                {
                    return null;
                }
            }

            // An unset or null-payload side returns the other operand unchanged, so a cleared
            // total takes the first amount added to it.
            if (x.value == null || x.type == StatValueType.Undefined)
                return y;

            if (y.value == null || y.type == StatValueType.Undefined)
                return x;

            
            // Bool and String sums fall to the default branch and give Undefined.
            switch (y.type)
            {
                case StatValueType.Int:
                    {
                        return (int)x.value + (int)y.value;
                    }
                case StatValueType.Float:
                    {
                        return (float)x.value + (float)y.value;
                    }
                case StatValueType.Double:
                    {
                        return (double)x.value + (double)y.value;
                    }
                default:
                    {
                        return null;
                    }
            }
        }
        /// <summary>
        /// Unlike +, subtraction gives Undefined when either side is Undefined or when the types
        /// differ.
        /// </summary>
        public static StatValue operator -(StatValue x, StatValue y)
        {
            if (x.type != y.type)
            {
                return null;
            }
            if (x.type == StatValueType.Undefined)
            {
                return null;
            }
            if (y.type == StatValueType.Undefined)
            {
                return null;
            }

            switch (x.type)
            {
                case StatValueType.Int:
                    {
                        return (int)x.value - (int)y.value;
                    }
                case StatValueType.Float:
                    {
                        return (float)x.value - (float)y.value;
                    }
                case StatValueType.Double:
                    {
                        return (double)x.value - (double)y.value;
                    }
                default:
                    {
                        return null;
                    }
            }
        }
        /// <summary>
        /// Same rules as subtraction: both operands must share one defined numeric type.
        /// </summary>
        public static StatValue operator *(StatValue x, StatValue y)
        {
            if (x.type != y.type)
            {
                return null;
            }

            if (x.type == StatValueType.Undefined)
            {
                return null;
            }

            if (y.type == StatValueType.Undefined)
            {
                return null;
            }

            switch (x.type)
            {
                case StatValueType.Int:
                    {
                        return (int)x.value * (int)y.value;
                    }
                case StatValueType.Float:
                    {
                        return (float)x.value * (float)y.value;
                    }
                case StatValueType.Double:
                    {
                        return (double)x.value * (double)y.value;
                    }
                default:
                    {
                        return null;
                    }
            }
        }
        /// <summary>
        /// Same rules again. Int division truncates, so 7 / 2 gives 3, and an Int divisor of zero
        /// throws DivideByZeroException, while Float and Double give infinity or NaN.
        /// </summary>
        public static StatValue operator /(StatValue x, StatValue y)
        {
            if (x.type != y.type)
            {

                return null;
            }
            if (x.type == StatValueType.Undefined)
            {
                return null;
            }
            if (y.type == StatValueType.Undefined)
            {
                return null;
            }

            switch (x.type)
            {
                case StatValueType.Int:
                    {
                        return (int)x.value / (int)y.value;
                    }
                case StatValueType.Float:
                    {
                        return (float)x.value / (float)y.value;
                    }
                case StatValueType.Double:
                    {
                        return (double)x.value / (double)y.value;
                    }
                default:
                    {
                        return null;
                    }
            }
        }
        /// <summary>
        /// Each conversion goes through the constructor, so the tag is inferred: 0 gives Int and 0f
        /// gives Float.
        /// </summary>
        public static implicit operator StatValue(int x)
        {
            return new StatValue(x);
        }
        public static implicit operator StatValue(bool x)
        {
            return new StatValue(x);
        }
        public static implicit operator StatValue (float x)
        {
            return new StatValue(x);
        }
        public static implicit operator StatValue(double x)
        {
            return new StatValue(x);
        }
        /// <summary>
        /// A null string gives a null payload with the Undefined tag; this is the conversion behind
        /// the operators' return null.
        /// </summary>
        public static implicit operator StatValue(string x)
        {
            return new StatValue(x);
        }
    }
}
