// Stand-in for the Unity engine's low-level transport (UNet; not Unity's code): hosts by port in
// this process. Connecting to a loopback address and an open port queues a ConnectEvent at both
// ends, Send queues a DataEvent with the bytes at the peer, Receive takes the next event (Nothing
// when none); any other address sends nothing and ends in a DisconnectEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public enum QosType { Reliable, Unreliable }

    public enum NetworkEventType { DataEvent, ConnectEvent, DisconnectEvent, Nothing }

    public class ConnectionConfig
    {
        readonly List<QosType> channels = new List<QosType>();

        public byte AddChannel(QosType value)
        {
            channels.Add(value);
            return (byte)(channels.Count - 1);
        }
    }

    public class HostTopology
    {
        /// <summary>
        /// Both arguments are dropped in this stub, so nothing caps how many connections a host
        /// takes; Unity's HostTopology keeps the config and the maximum connection count.
        /// </summary>
        public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections) { }
    }

    public static class NetworkTransport
    {
        const byte Ok = 0, WrongConnection = 2;

        class Event
        {
            public int host, connection, channel;
            public NetworkEventType type;
            public byte[] data = new byte[0];
        }

        static readonly List<int> ports = new List<int>();
        static readonly Dictionary<(int, int), (int, int)> peers = new Dictionary<(int, int), (int, int)>();
        static readonly Queue<Event> events = new Queue<Event>();
        static int lastConnection;

        internal static bool Loopback(string address) { return address == "127.0.0.1" || address == "localhost" || address == "::1"; }

        public static void Init() { }

        public static int AddHost(HostTopology topology, int port)
        {
            if (ports.Contains(port)) return -1;
            ports.Add(port);
            return ports.Count - 1;
        }

        /// <summary>
        /// The exception connection id is ignored here, and so is the host's topology.
        /// </summary>
        public static int Connect(int hostId, string address, int port, int exeptionConnectionId, out byte error)
        {
            error = Ok;
            int id = ++lastConnection, peerHost = ports.IndexOf(port);
            if (Loopback(address) && peerHost >= 0)
            {
                int peerId = ++lastConnection;
                peers[(hostId, id)] = (peerHost, peerId);
                peers[(peerHost, peerId)] = (hostId, id);
                events.Enqueue(new Event { host = hostId, connection = id, type = NetworkEventType.ConnectEvent });
                events.Enqueue(new Event { host = peerHost, connection = peerId, type = NetworkEventType.ConnectEvent });
            }
            else events.Enqueue(new Event { host = hostId, connection = id, type = NetworkEventType.DisconnectEvent });
            return id;
        }

        public static bool Send(int hostId, int connectionId, int channelId, byte[] buffer, int size, out byte error)
        {
            (int, int) peer;
            error = peers.TryGetValue((hostId, connectionId), out peer) ? Ok : WrongConnection;
            if (error != Ok) return false;
            var data = new byte[size];
            Array.Copy(buffer, data, size);
            events.Enqueue(new Event { host = peer.Item1, connection = peer.Item2, channel = channelId, type = NetworkEventType.DataEvent, data = data });
            return true;
        }

        public static NetworkEventType Receive(out int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
        {
            Event e = events.Count > 0 ? events.Dequeue() : new Event { type = NetworkEventType.Nothing };
            hostId = e.host;
            connectionId = e.connection;
            channelId = e.channel;
            // A message longer than the buffer is cut to fit and still reported with error Ok
            // here; Unity reports a message-too-long error instead.
            receivedSize = Math.Min(e.data.Length, bufferSize);
            Array.Copy(e.data, buffer, receivedSize);
            error = Ok;
            return e.type;
        }

        internal static void Reset()
        {
            ports.Clear();
            peers.Clear();
            events.Clear();
            lastConnection = 0;
        }
    }
}
