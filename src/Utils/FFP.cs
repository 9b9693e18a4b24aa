/*
 * Fixed-point arithmetic on a long raw value scaled by 2^16: floats enter by rounding and leave by
 * division, and arithmetic and comparisons act on the raw integers.
 */
using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Fixed-point number for combat, so that every machine computes the same results. 16 bits of
	/// fraction.
	/// </summary>
	public struct FFP
	{
		const int FRACTION_BITS = 16;
		/// <summary>
		/// One whole unit in raw form is 65536, so 1.5f is stored as 98304.
		/// </summary>
		const long ONE = 1L << FRACTION_BITS;

		long raw;

		static FFP FromRaw(long raw)
		{
			FFP result;
			result.raw = raw;
			return result;
		}

		public static implicit operator FFP(float value) { return FromRaw((long)System.Math.Round(value * ONE)); }
		public static explicit operator float(FFP value) { return (float)value.raw / ONE; }
		/// <summary>
		/// Long division truncates toward zero, so -1.5 gives -1.
		/// </summary>
		public static explicit operator int(FFP value) { return (int)(value.raw / ONE); }

		public static FFP operator +(FFP a, FFP b) { return FromRaw(a.raw + b.raw); }
		public static FFP operator -(FFP a, FFP b) { return FromRaw(a.raw - b.raw); }
		public static FFP operator -(FFP a) { return FromRaw(-a.raw); }
		/// <summary>
		/// The raw product carries 32 fraction bits, and shifting right by 16 restores the scale:
		/// 1.5 × 2 is 98304 × 131072 &gt;&gt; 16 = 196608, which is 3.
		/// </summary>
		public static FFP operator *(FFP a, FFP b) { return FromRaw((a.raw * b.raw) >> FRACTION_BITS); }
		/// <summary>
		/// Shifting the dividend first keeps 16 fraction bits in the quotient; a zero divisor
		/// throws.
		/// </summary>
		public static FFP operator /(FFP a, FFP b) { return FromRaw((a.raw << FRACTION_BITS) / b.raw); }
		public static Vector3 operator *(FFP a, Vector3 v) { return v * (float)a; }
		public static Vector3 operator *(Vector3 v, FFP a) { return v * (float)a; }

		public static bool operator ==(FFP a, FFP b) { return a.raw == b.raw; }
		public static bool operator !=(FFP a, FFP b) { return a.raw != b.raw; }
		public static bool operator <(FFP a, FFP b) { return a.raw < b.raw; }
		public static bool operator >(FFP a, FFP b) { return a.raw > b.raw; }
		public static bool operator <=(FFP a, FFP b) { return a.raw <= b.raw; }
		public static bool operator >=(FFP a, FFP b) { return a.raw >= b.raw; }

		public FFP Clamp(FFP min, FFP max)
		{
			return this < min ? min : (this > max ? max : this);
		}

		public FFP Abs()
		{
			return raw < 0 ? -this : this;
		}

		public int RoundToInt()
		{
			// Math.Round rounds halves to even, so 2.5 gives 2.
			return (int)System.Math.Round((float)this);
		}

		public override bool Equals(object obj) { return obj is FFP && ((FFP)obj).raw == raw; }
		public override int GetHashCode() { return raw.GetHashCode(); }
		public override string ToString() { return ((float)this).ToString(); }
	}
}
