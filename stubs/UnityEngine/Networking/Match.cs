// Stand-in for the Unity engine's matchmaker (UNet; not Unity's code): one matchmaker in this
// process serves every NetworkMatch component. Requests are answered on a later frame, as a
// server's would be; a join fails when the match is full or unknown.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong { Invalid = ulong.MaxValue }

    public enum NodeID : ushort { Invalid = 0 }

    public class NetworkAccessToken { }
}

namespace UnityEngine.Networking.Match
{
    public delegate void BasicResponseDelegate(bool success, string extendedInfo);

    public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

    public class MatchInfo
    {
        public NetworkID networkId;
        public NodeID nodeId;
        public NetworkAccessToken accessToken = new NetworkAccessToken();
    }

    public class MatchInfoSnapshot
    {
        public NetworkID networkId;
        public string name;
        public int maxSize;
        public int currentSize;
        public bool isPrivate;
    }

    public class NetworkMatch : MonoBehaviour
    {
        class Room
        {
            public NetworkID id;
            public string name, password;
            public int size;
            public bool advertise;
            public readonly List<NodeID> nodes = new List<NodeID>();
        }

        static readonly List<Room> rooms = new List<Room>();
        static ulong lastRoom;
        static ushort lastNode;

        void Answer(System.Action answer) { Engine.Post(() => { if (this) answer(); }); }

        static MatchInfo Enter(Room room)
        {
            var node = (NodeID)(++lastNode);
            room.nodes.Add(node);
            return new MatchInfo { networkId = room.id, nodeId = node };
        }

        public void CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress,
                                string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            Answer(() =>
            {
                var room = new Room { id = (NetworkID)(++lastRoom), name = matchName, password = matchPassword, size = (int)matchSize, advertise = matchAdvertise };
                rooms.Add(room);
                callback(true, "", Enter(room));
            });
        }

        public void ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults,
                                int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
        {
            Answer(() => callback(true, "", rooms
                .Where(r => r.advertise && r.name.Contains(matchNameFilter ?? "") && !(filterOutPrivateMatchesFromResults && !string.IsNullOrEmpty(r.password)))
                .Skip(startPageNumber * resultPageSize).Take(resultPageSize)
                .Select(r => new MatchInfoSnapshot { networkId = r.id, name = r.name, maxSize = r.size, currentSize = r.nodes.Count, isPrivate = !string.IsNullOrEmpty(r.password) })
                .ToList()));
        }

        /// <summary>
        /// The password is never compared here, so a join succeeds whenever the room exists and has
        /// space; the UNet matchmaker refuses a wrong password for a private match.
        /// </summary>
        public void JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress,
                              int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            Answer(() =>
            {
                Room room = rooms.Find(r => r.id == netId);
                if (room == null) callback(false, "Match not found", null);
                else if (room.nodes.Count >= room.size) callback(false, "Match is full", null);
                else callback(true, "", Enter(room));
            });
        }

        public void DropConnection(NetworkID netId, NodeID dropNodeId, int requestDomain, BasicResponseDelegate callback)
        {
            Answer(() =>
            {
                Room room = rooms.Find(r => r.id == netId);
                callback(room != null && room.nodes.Remove(dropNodeId), "");
            });
        }

        public void DestroyMatch(NetworkID netId, int requestDomain, BasicResponseDelegate callback)
        {
            Answer(() => callback(rooms.RemoveAll(r => r.id == netId) > 0, ""));
        }

        internal static void Reset()
        {
            rooms.Clear();
            lastRoom = 0;
            lastNode = 0;
        }
    }
}
