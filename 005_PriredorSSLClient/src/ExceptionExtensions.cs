/*
 * Generic helper that always throws ArgumentNullException, so it can stand where a T value is
 * expected.
 */
using System;

namespace Priredor.SSL.Client
{
    public class ExceptionExtensions
    {
        public static T ThrowArgumentNullException<T>(string paramName)
        {
            throw new ArgumentNullException(paramName);
        }
    }
}
