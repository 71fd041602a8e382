/*
 * Turns an exception from a network operation into a message box. The constructor passes the
 * exception to a static mapper, which logs it and then picks a resource string by exception type.
 * Privilege and join failures are tested first, then network availability, then any other network
 * error; anything else gets the unknown-error text.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace CrossSums
{
    /// <summary>
    /// Helper for converting a network exception into a user friendly
    /// message (although one which is still not entirely friendly!).
    /// </summary>
    internal class NetworkErrorScreen : MessageBoxScreen
    {
        /// <summary>
        /// GetErrorMessage must be static because it runs inside the base-constructor call, before
        /// the instance exists.
        /// </summary>
        public NetworkErrorScreen(Exception exception)
            : base(GetErrorMessage(exception), false)
        {
        }

        /// <summary>
        /// Converts a network exception into a displayable string.
        /// </summary>
        static string GetErrorMessage(Exception exception)
        {
            Trace.WriteLine("Network operation threw " + exception);

            if (exception is GamerPrivilegeException)
            {
                // A privilege failure during a trial gets its own message; otherwise the general
                // privilege message is shown.
                if (Guide.IsTrialMode)
                    return Resources.ErrorTrialMode;
                else
                    return Resources.ErrorGamerPrivilege;
            }
            else if (exception is NetworkSessionJoinException)
            {
                // Join errors other than the three listed leave the switch without returning and
                // fall through to the checks below.
                switch (((NetworkSessionJoinException)exception).JoinError)
                {
                    case NetworkSessionJoinError.SessionFull:
                        return Resources.ErrorSessionFull;

                    case NetworkSessionJoinError.SessionNotFound:
                        return Resources.ErrorSessionNotFound;

                    case NetworkSessionJoinError.SessionNotJoinable:
                        return Resources.ErrorSessionNotJoinable;
                }
            }

            // Tested before the general NetworkException branch so the more specific message wins
            // when both would match.
            if (exception is NetworkNotAvailableException)
            {
                return Resources.ErrorNetworkNotAvailable;
            }
            else if (exception is NetworkException)
            {
                return Resources.ErrorNetwork;
            }

            return Resources.ErrorUnknown;
        }
    }
}
