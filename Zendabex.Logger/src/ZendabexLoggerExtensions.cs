using System;

namespace Zendabex.Logger
{
    public static class ZendabexLoggerExtensions
    {
        /// <summary>
        /// Log the error in the text file, written as ex.LogException("Method").
        /// </summary>
        public static void LogException(this Exception ex, string methodName)
        {
            ZendabexLogger.LogException(ex, methodName);
        }
    }
}
