/*
 * Copies a network game's puzzle settings between named fields and the numbered slots of an XNA
 * session-properties set. Slot 0 holds the game type as an int, 1 the solution ID, 2 width, 3
 * height and 4 rating; the constructors read and the WriteProperties overloads write, all in that
 * same order.
 */
using Microsoft.Xna.Framework.Net;
using CrossSums.Enumerations;

namespace CrossSums.Networking
{
    internal struct SessionProperties
    {
        public GameTypes GameType;
        public int SolutionID;
        public int Width;
        public int Height;
        public int Rating;

        public SessionProperties(ref NetworkSessionProperties sessionProperties)
        {
            // Each slot is read through Value, so slots 0 to 4 must all have been written first,
            // as WriteProperties does; the game type is cast back from its stored int.
            GameType = (GameTypes)sessionProperties[0].Value;
            SolutionID = sessionProperties[1].Value;
            Width = sessionProperties[2].Value;
            Height = sessionProperties[3].Value;
            Rating = sessionProperties[4].Value;

        }

        public SessionProperties(ref NetworkSession networkSession)
        {
            GameType = (GameTypes)networkSession.SessionProperties[0].Value;
            SolutionID = networkSession.SessionProperties[1].Value;
            Width = networkSession.SessionProperties[2].Value;
            Height = networkSession.SessionProperties[3].Value;
            Rating = networkSession.SessionProperties[4].Value;
        }

        public void WriteProperties(ref NetworkSession session)
        {
            session.SessionProperties[0] = (int)GameType;
            session.SessionProperties[1] = SolutionID;
            session.SessionProperties[2] = Width;
            session.SessionProperties[3] = Height;
            session.SessionProperties[4] = Rating;
        }

        public void WriteProperties(ref NetworkSessionProperties properties)
        {
            properties[0] = (int)GameType;
            properties[1] = SolutionID;
            properties[2] = Width;
            properties[3] = Height;
            properties[4] = Rating;
        }
    }
}
