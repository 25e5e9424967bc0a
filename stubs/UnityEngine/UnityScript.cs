// Stand-in for the UnityScript runtime (UnityScript.Lang) and Boo's runtime services
// (Boo.Lang.Runtime) that the compiled scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
    /// <summary>The script language's growable, untyped array.</summary>
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();

        public delegate int Comparison(object lhs, object rhs);

        public Array() { }

        public Array(IEnumerable values) { foreach (object v in values) items.Add(v); }

        public static implicit operator Array(System.Array values) => values == null ? null : new Array(values);

        public int length => items.Count;

        public object this[int index] { get => items[index]; set => items[index] = value; }

        /// <summary>Adds the value and any further values passed with it; gives the new length.</summary>
        public int push(object value, params object[] more)
        {
            items.Add(value);
            items.AddRange(more);
            return items.Count;
        }

        public int Push(object value, params object[] more) => push(value, more);

        public void Sort(Comparison<object> comparison) => items.Sort(comparison);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object enumerable) => ((IEnumerable)enumerable).GetEnumerator();
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) => int.Parse(value, CultureInfo.InvariantCulture);
        public static float parseFloat(string value) => float.Parse(value, CultureInfo.InvariantCulture);
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>Gives the value as the type, converting it where it can; otherwise throws.</summary>
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
        }
    }
}
