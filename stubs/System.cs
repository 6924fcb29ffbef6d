// Stand-in for Xamarin.iOS's System.nfloat (the native-width float) and the [Weak] attribute.
namespace System
{
	[Serializable]
	public struct nfloat : IComparable, IComparable<nfloat>, IEquatable<nfloat>, IFormattable
	{
		readonly double v;
		public nfloat(double value) { v = value; }
		public static implicit operator nfloat(int value) => new nfloat(value);
		public static implicit operator nfloat(long value) => new nfloat(value);
		public static implicit operator nfloat(float value) => new nfloat(value);
		public static implicit operator nfloat(double value) => new nfloat(value);
		public static implicit operator double(nfloat value) => value.v;
		public static explicit operator float(nfloat value) => (float)value.v;
		public static explicit operator int(nfloat value) => (int)value.v;
		public static explicit operator long(nfloat value) => (long)value.v;
		public static explicit operator uint(nfloat value) => (uint)value.v;
		public static explicit operator byte(nfloat value) => (byte)value.v;
		public static explicit operator nint(nfloat value) => (nint)value.v;
		public static nfloat operator +(nfloat a, nfloat b) => new nfloat(a.v + b.v);
		public static nfloat operator -(nfloat a, nfloat b) => new nfloat(a.v - b.v);
		public static nfloat operator *(nfloat a, nfloat b) => new nfloat(a.v * b.v);
		public static nfloat operator /(nfloat a, nfloat b) => new nfloat(a.v / b.v);
		public static nfloat operator %(nfloat a, nfloat b) => new nfloat(a.v % b.v);
		public static nfloat operator -(nfloat a) => new nfloat(-a.v);
		public static nfloat operator ++(nfloat a) => new nfloat(a.v + 1);
		public static nfloat operator --(nfloat a) => new nfloat(a.v - 1);
		public static bool operator ==(nfloat a, nfloat b) => a.v == b.v;
		public static bool operator !=(nfloat a, nfloat b) => a.v != b.v;
		public static bool operator <(nfloat a, nfloat b) => a.v < b.v;
		public static bool operator >(nfloat a, nfloat b) => a.v > b.v;
		public static bool operator <=(nfloat a, nfloat b) => a.v <= b.v;
		public static bool operator >=(nfloat a, nfloat b) => a.v >= b.v;
		public static readonly nfloat MaxValue = double.MaxValue;
		public static readonly nfloat MinValue = double.MinValue;
		public static nfloat Parse(string s) => double.Parse(s);
		public override bool Equals(object obj) => obj is nfloat f && f.v == v;
		public bool Equals(nfloat other) => other.v == v;
		public override int GetHashCode() => v.GetHashCode();
		public int CompareTo(object obj) => obj is nfloat f ? v.CompareTo(f.v) : 1;
		public int CompareTo(nfloat other) => v.CompareTo(other.v);
		public override string ToString() => v.ToString();
		public string ToString(string format, IFormatProvider provider) => v.ToString(format, provider);
	}

	/// <summary>Xamarin's marker for a weak reference to a native object; nothing to do on Mono.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class WeakAttribute : Attribute { }
}

/// <summary>The same marker as [Weak] in files that do not import System; Xamarin's marker for a weak reference to a native object; nothing to do on Mono.</summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public sealed class WeakAttribute : System.Attribute { }
