/*
 * Static extension helpers that turn an enum type or a flags value into lists or integer sums by
 * enumerating every declared value of the type argument T, plus a pass-through to EnumHelper. Each
 * generic method first rejects a T that is not an enum type by throwing ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Definitions;

namespace Sydefen.Utils.Enums
{
    public static class EnumUtils
    {
		#region GetFirstAttributeString
		public static string GetFirstAttributeString(Enum value)
		{
		 return EnumHelper.GetFirstAttributeString(value);   
		}
		#endregion

		/// <summary>
		/// Keeps each declared value of T whose bits are all set in mask, going by HasFlag. A
		/// member equal to zero is always included, and HasFlag throws if mask is not of type T.
		/// </summary>
		public static IEnumerable<T> MaskToList<T>(this Enum mask)
        {
            if (!typeof(T).IsSubclassOf(typeof(Enum)))
                throw new ArgumentException();

            return from Enum value in Enum.GetValues(typeof(T))
                   where mask.HasFlag(value)
                   select (T)(object)value;
        }
        /// <summary>
        /// The mask is not read: the result is every declared value of T, in the order
        /// Enum.GetValues returns them.
        /// </summary>
        public static IEnumerable<T> ToList<T>(this Enum mask)
        {
            if (!typeof(T).IsSubclassOf(typeof(Enum)))
                throw new ArgumentException();

            return Enum.GetValues(typeof(T))
                   .Cast<T>()
                   .ToList();
        }

        /// <summary>
        /// Adds the integer values of the members that pass the same HasFlag test as MaskToList.
        /// For members 1, 2 and 4 and mask 1|4, the result is 5. The unboxing cast only succeeds
        /// for enums whose underlying type is int.
        /// </summary>
        public static int MaskToSum<T>(this Enum mask)
        {
            if (!typeof(T).IsSubclassOf(typeof(Enum)))
                throw new ArgumentException();

            var integers = from Enum value in Enum.GetValues(typeof(T))
                           where mask.HasFlag(value)
                           select (int)(object)value;
            if (!integers.Any()) return 0;
            return integers.Sum();
        }

        /// <summary>
        /// Adds the integer values of every declared member of T and ignores mask. For members 0,
        /// 1, 2 and 4, the result is 7.
        /// </summary>
        public static int Sum<T>(this Enum mask)
        {
            if (!typeof(T).IsSubclassOf(typeof(Enum)))
                throw new ArgumentException();

            var integers = from int value in Enum.GetValues(typeof(T))
                           select value;
            if (!integers.Any()) return 0;
            return integers.Sum();
        }
    }
}
