using System;

namespace Impression
{
    /// <summary>
    /// Reports the framework's errors.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Writes the message to standard error.
        /// </summary>
        public static void LogError(string message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
