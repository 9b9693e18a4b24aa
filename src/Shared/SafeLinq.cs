/*
 * Extension and static helpers that mirror a few LINQ and List methods with explicit loops. Those
 * that build a collection return a new list or array rather than a lazy sequence.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// Plain loops in place of System.Linq, safe on AOT platforms.
	/// </summary>
	public static class SafeLinq
	{
		public static List<T> ToList<T>(IEnumerable<T> source)
		{
			return new List<T>(source);
		}

		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (T item in source)
				action(item);
		}

		public static List<T> FindAll<T>(this IEnumerable<T> source, Predicate<T> match)
		{
			var result = new List<T>();
			foreach (T item in source)
				if (match(item))
					result.Add(item);
			return result;
		}

		public static T Find<T>(this IEnumerable<T> source, Predicate<T> match)
		{
			foreach (T item in source)
				if (match(item))
					return item;
			// With no match the result is default(T), which is null for reference types, so a
			// caller cannot tell it from a matching default value.
			return default(T);
		}

		public static V FindInValues<K, V>(this Dictionary<K, V> source, Predicate<V> match)
		{
			return Find(source.Values, match);
		}

		/// <summary>
		/// The element with the largest key; the first of equal ones, default for an empty source.
		/// </summary>
		public static T Max<T>(IEnumerable<T> source, Func<T, int> key)
		{
			T best = default(T);
			bool found = false;
			foreach (T item in source)
			{
				// The found flag takes the first item without calling key on the default value.
				// The strict > keeps the earlier of equal keys, so keys 3, 5, 5 select the first
				// 5.
				if (!found || key(item) > key(best))
					best = item;
				found = true;
			}
			return best;
		}

		public static List<TR> Select<T, TR>(this T[] source, Func<T, TR> selector)
		{
			var result = new List<TR>(source.Length);
			foreach (T item in source)
				result.Add(selector(item));
			return result;
		}

		public static T Last<T>(this T[] source)
		{
			// An empty array throws IndexOutOfRangeException.
			return source[source.Length - 1];
		}

		public static T[] Concat<T>(this T[] first, T[] second)
		{
			T[] result = new T[first.Length + second.Length];
			first.CopyTo(result, 0);
			second.CopyTo(result, first.Length);
			return result;
		}

		public static T[] SubArray<T>(this T[] source, int start, int length)
		{
			T[] result = new T[length];
			// Array.Copy throws when start plus length runs past the end of the source.
			Array.Copy(source, start, result, 0, length);
			return result;
		}

		public static string Join(this string[] source, char separator)
		{
			return string.Join(separator.ToString(), source);
		}
	}
}
