/*
 * Orders available network sessions for sorting: null entries go after every session, sessions
 * with more current gamers come first, and equal counts are decided by
 * AvailableNetworkSessionQOSComparer.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace CrossSums.Comparers
{
    public class AvailableNetworkSessionCurrentGamerCountComparer : IComparer<AvailableNetworkSession>
    {
        public int Compare(AvailableNetworkSession x, AvailableNetworkSession y)
        {
            if (x == null && y == null)
                return 0;
            if (x == null)
                return 1;
            if (y == null)
                return -1;

            // Returning 1 when x has fewer gamers places x later, which gives descending order;
            // for example, 2 gamers against 5 returns 1.
            if (x.CurrentGamerCount < y.CurrentGamerCount)
                return 1;
            else if (x.CurrentGamerCount == y.CurrentGamerCount)
                return new AvailableNetworkSessionQOSComparer().Compare(x, y);
            else
                return -1;
        }
    }
}
