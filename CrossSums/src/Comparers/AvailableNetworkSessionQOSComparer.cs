/*
 * Orders available network sessions by their measured average round-trip time, fastest first, so
 * sorting a list puts the lowest-latency session at the front.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Net;

namespace CrossSums.Comparers {
    public class AvailableNetworkSessionQOSComparer : IComparer<AvailableNetworkSession> {
        public int Compare(AvailableNetworkSession x, AvailableNetworkSession y) {
            // Null sessions sort after every real session, and two nulls compare equal.
            if (x == null && y == null)
                return 0;
            else if (x == null)
                return 1;
            else if (y == null)
                return -1;
            else {
                // Example: a 40 ms session against a 120 ms one returns -1, placing the 40 ms
                // session first.
                if (x.QualityOfService.AverageRoundtripTime < y.QualityOfService.AverageRoundtripTime)
                    return -1;
                else if (x.QualityOfService.AverageRoundtripTime == y.QualityOfService.AverageRoundtripTime)
                    return 0;
                else
                    return 1;

            }
        }
    }
}
