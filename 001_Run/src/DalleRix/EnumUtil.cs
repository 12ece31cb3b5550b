/*
 * Lists every value of enum type E; a non-enum E throws ArgumentException.
 */
using System;
using System.Collections.Generic;

namespace DalleRix
{
    public static class EnumUtil
    {
        public static IEnumerable<E> GetValues<E>()
        {
            return (E[])Enum.GetValues(typeof(E));
        }
    }
}
