/*
 * Receives exceptions, and messages paired with one string argument such as a path.
 */
using System;

namespace Storage {
    public interface ILog {
        void LogException(Exception e);
        void LogMessage(string message, string argument);
    }
}
