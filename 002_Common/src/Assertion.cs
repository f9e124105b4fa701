/*
 * Throws a plain Exception carrying the caller's message when a condition or non-null check fails.
 */
using System;

namespace Common
{
    public static class Assertion
    {
        public static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new Exception(message);
            }
        }

        public static void NotNull(object obj, string message)
        {
            if (obj == null)
            {
                throw new Exception(message);
            }
        }

        /// <summary>
        /// Only writes the message to debug output and never throws; Debug.WriteLine calls are
        /// dropped from builds without DEBUG defined.
        /// </summary>
        public static void Fail(string message)
            => System.Diagnostics.Debug.WriteLine(message);
    }
}
