/*
 * Provides guard helpers that throw when a condition or argument check fails, plus a helper that
 * truncates a number to a set count of decimals.
 */
using System;
using UnityEngine;

namespace Utils
{
	public static class GeneralUtils
	{
		/// <summary>
		/// Throws a plain Exception whose message wraps expressionName in bars.
		/// </summary>
		public static void Assert(bool condition, string expressionName)
		{
			if (!condition)
				throw new Exception("Assert on |" + expressionName + "|");
		}

		public static void AssertArgumentNotNull(string argumentName, object value)
		{
			if (value == null)
			{
				throw new ArgumentException("Argument {" + argumentName + "} cannot be null.");
			}
		}

		/// <summary>
		/// Null is reported by the null check first, so the empty-array message appears only for a
		/// non-null array of length 0.
		/// </summary>
		public static void AssertArrayNotNullOrEmpty(string argumentName, System.Object[] value)
		{
			AssertArgumentNotNull(argumentName, value);
			
			if (value.Length == 0)
			{
				throw new ArgumentException("Argument array {" + argumentName + "} cannot be empty.");
			}
		}
		
		public static void AssertStringNotNullOrEmpty(string argumentName, string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentException("Argument string {" + argumentName + "} cannot be null or empty.");
			}
		}

		public static void AssertArgumentNonNegative(string argumentName, int value)
		{
			if (value < 0)
			{
				throw new ArgumentException("Argument {" + argumentName + "} of value " + value + " cannot be less than zero.");
			}
		}

		public static void AssertArgumentNonNegative(string argumentName, float value)
		{
			if (value < 0)
			{
				throw new ArgumentException("Argument {" + argumentName + "} of value " + value + " cannot be less than zero.");
			}
		}

		/// <summary>
		/// Truncates toward negative infinity at `number` decimals: 3.14159 with 2 gives
		/// floor(314.159) / 100 = 3.14, and -1.234 with 1 gives floor(-12.34) / 10 = -1.3.
		/// </summary>
		public static float AbsByNumber(float value, int number)
		{
			return Mathf.FloorToInt(value * Mathf.Pow(10, number)) / Mathf.Pow(10, number);
		}
	}
}
