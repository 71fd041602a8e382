// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net, which MonoGame does not have. Only a
// Local session can be had, and it lives wholly in this process; any other session type fails
// with NetworkNotAvailableException. The remaining types are what the comparers and packets
// name.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        Local,
        SystemLink,
        PlayerMatch,
        Ranked,
    }

    public enum NetworkSessionState
    {
        Lobby,
        Playing,
        Ended,
    }

    public enum NetworkSessionJoinError
    {
        SessionNotFound,
        SessionNotJoinable,
        SessionFull,
    }

    public class NetworkException : Exception
    {
        public NetworkException(string message) : base(message) { }
    }

    public class NetworkNotAvailableException : NetworkException
    {
        public NetworkNotAvailableException() : base("The network is not available.") { }
    }

    public class NetworkSessionJoinException : NetworkException
    {
        public NetworkSessionJoinException(NetworkSessionJoinError joinError) : base(joinError.ToString())
        {
            JoinError = joinError;
        }

        public NetworkSessionJoinError JoinError { get; private set; }
    }

    /// <summary>Eight integer slots that describe a session; an unset slot is null.</summary>
    public class NetworkSessionProperties
    {
        private readonly int?[] values = new int?[8];

        public int? this[int index]
        {
            get { return values[index]; }
            set { values[index] = value; }
        }
    }

    public class LocalNetworkGamer
    {
        internal LocalNetworkGamer(SignedInGamer signedInGamer)
        {
            SignedInGamer = signedInGamer;
        }

        public SignedInGamer SignedInGamer { get; private set; }
    }

    public class InviteAcceptedEventArgs : EventArgs
    {
        public InviteAcceptedEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    public class NetworkSession : IDisposable
    {
        private readonly List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();

        private NetworkSession(IEnumerable<SignedInGamer> gamers, NetworkSessionProperties properties)
        {
            foreach (SignedInGamer gamer in gamers)
                localGamers.Add(new LocalNetworkGamer(gamer));
            SessionProperties = properties ?? new NetworkSessionProperties();
            SessionState = NetworkSessionState.Lobby;
        }

        /// <summary>Never raised here: there is no one to invite this player.</summary>
        public static event EventHandler<InviteAcceptedEventArgs> InviteAccepted;

        public NetworkSessionProperties SessionProperties { get; private set; }
        public NetworkSessionState SessionState { get; private set; }
        public bool AllowJoinInProgress { get; set; }
        public bool IsDisposed { get; private set; }

        public ReadOnlyCollection<LocalNetworkGamer> LocalGamers
        {
            get { return localGamers.AsReadOnly(); }
        }

        /// <summary>Creates a Local session at once; the result is already complete.</summary>
        public static IAsyncResult BeginCreate(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers,
            int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties,
            AsyncCallback callback, object asyncState)
        {
            CompletedResult result = sessionType == NetworkSessionType.Local
                ? new CompletedResult(asyncState, new NetworkSession(localGamers, sessionProperties))
                : new CompletedResult(asyncState, null) { Error = new NetworkNotAvailableException() };
            if (callback != null)
                callback(result);
            return result;
        }

        public static NetworkSession EndCreate(IAsyncResult result)
        {
            CompletedResult completed = (CompletedResult)result;
            if (completed.Error != null)
                throw completed.Error;
            return (NetworkSession)completed.Value;
        }

        /// <summary>
        /// Only moves the state to Playing. XNA's StartGame throws unless the caller is the host
        /// and the session is in the Lobby state, but this stub accepts any state.
        /// </summary>
        public void StartGame()
        {
            SessionState = NetworkSessionState.Playing;
        }

        /// <summary>A local session has no packets to pump; it only refuses use after disposal.</summary>
        public void Update()
        {
            if (IsDisposed)
                throw new ObjectDisposedException("NetworkSession");
        }

        public void Dispose()
        {
            SessionState = NetworkSessionState.Ended;
            IsDisposed = true;
        }
    }

    public class QualityOfService
    {
        public TimeSpan AverageRoundtripTime { get; internal set; }
    }

    public class AvailableNetworkSession
    {
        public int CurrentGamerCount { get; internal set; }
        public QualityOfService QualityOfService { get; internal set; }
    }

    /// <summary>
    /// The reader wraps an empty stream that nothing ever fills, so any read here hits the end of
    /// the stream. In XNA, LocalNetworkGamer.ReceiveData fills a PacketReader.
    /// </summary>
    public class PacketReader : BinaryReader
    {
        public PacketReader() : base(new MemoryStream()) { }
    }

    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : base(new MemoryStream()) { }
    }
}
