/*
 * Logging contract: info, warning and error messages with arguments, plus fatal exception
 * reporting.
 */
using System;

namespace Common
{
    public interface ILogger
    {
        void Info(string msg, params object[] args);
        void Warning(string msg, params object[] args);
        void Error(string msg, params object[] args);
        void FatalException(Exception ex);
    }
}
