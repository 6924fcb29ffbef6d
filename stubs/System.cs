// Stand-in for Xamarin.iOS's System.nfloat (the native-width float) and the [Weak] attribute.
namespace System
{
	public struct nfloat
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
		public static explicit operator byte(nfloat value) => (byte)value.v;
		public static nfloat operator +(nfloat a, nfloat b) => new nfloat(a.v + b.v);
		public static nfloat operator -(nfloat a, nfloat b) => new nfloat(a.v - b.v);
		public static nfloat operator *(nfloat a, nfloat b) => new nfloat(a.v * b.v);
		public static nfloat operator /(nfloat a, nfloat b) => new nfloat(a.v / b.v);
		public static nfloat operator -(nfloat a) => new nfloat(-a.v);
		public static bool operator ==(nfloat a, nfloat b) => a.v == b.v;
		public static bool operator !=(nfloat a, nfloat b) => a.v != b.v;
		public static bool operator <(nfloat a, nfloat b) => a.v < b.v;
		public static bool operator >(nfloat a, nfloat b) => a.v > b.v;
		public static bool operator <=(nfloat a, nfloat b) => a.v <= b.v;
		public static bool operator >=(nfloat a, nfloat b) => a.v >= b.v;
		public override bool Equals(object obj) => obj is nfloat f && f.v == v;
		public override int GetHashCode() => v.GetHashCode();
		public override string ToString() => v.ToString();
	}

	/// <summary>Xamarin's marker for a weak reference to a native object; nothing to do on Mono.</summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class WeakAttribute : Attribute { }
}

/// <summary>The same marker as [Weak] in files that do not import System; Xamarin's marker for a weak reference to a native object; nothing to do on Mono.</summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
public sealed class WeakAttribute : System.Attribute { }
