using System;
using System.Collections.Generic;

namespace Priredor.NortaRex.Client.Common.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The message of the exception and of each inner exception, one a line.
        /// </summary>
        public static string AllMessages(this Exception exception)
        {
            var messages = new List<string>();
            for (var e = exception; e != null; e = e.InnerException)
            {
                messages.Add(e.Message);
            }
            return string.Join(Environment.NewLine, messages);
        }
    }
}
