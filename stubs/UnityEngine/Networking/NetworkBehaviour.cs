// Stand-in for the Unity engine's networking (UNet; not Unity's code): network identities,
// behaviours and the messages of commands and RPCs. A command or RPC sent through the internal
// senders is really written, read back and run by the delegate registered for its hash on the
// object with that netId; in one process the server and the host's own client are both here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Networking
{
    public struct NetworkInstanceId
    {
        public readonly uint Value;

        public NetworkInstanceId(uint value) { Value = value; }
    }

    public class NetworkIdentity : MonoBehaviour
    {
        internal static readonly Dictionary<uint, GameObject> spawned = new Dictionary<uint, GameObject>();
        static uint last;
        NetworkInstanceId id;

        public NetworkInstanceId netId { get { return id; } }

        void Awake()
        {
            // In this stub every identity gets a netId as soon as it wakes; in UNet the netId is
            // given by the server when the object is spawned.
            id = new NetworkInstanceId(++last);
            spawned[id.Value] = gameObject;
        }

        void OnDestroy() { spawned.Remove(id.Value); }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);

        static readonly Dictionary<int, KeyValuePair<Type, CmdDelegate>> invokers = new Dictionary<int, KeyValuePair<Type, CmdDelegate>>();
        uint dirtyBits;

        public bool isServer { get { return NetworkServer.active; } }
        public bool isLocalPlayer { get; internal set; }
        public NetworkConnection connectionToClient { get; internal set; }
        public short playerControllerId { get; internal set; }
        protected uint syncVarDirtyBits { get { return dirtyBits; } }

        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
        {
            if (EqualityComparer<T>.Default.Equals(value, fieldValue)) return;
            fieldValue = value;
            // Dirty bits set here are never cleared in this stub, unlike UNet, which clears them
            // once the server has sent the changed values.
            dirtyBits |= dirtyBit;
        }

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }

        public virtual void OnNetworkDestroy() { }

        public virtual void OnStartLocalPlayer() { }

        protected static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            invokers[cmdHash] = new KeyValuePair<Type, CmdDelegate>(invokeClass, func);
        }

        protected static void RegisterRpcDelegate(Type invokeClass, int rpcHash, CmdDelegate func)
        {
            invokers[rpcHash] = new KeyValuePair<Type, CmdDelegate>(invokeClass, func);
        }

        protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName) { Deliver(writer, cmdName); }

        /// <summary>
        /// The RPC runs at once, and only on the one object with that netId, and the channel is
        /// ignored; UNet sends it on that channel to every client's copy of the object.
        /// </summary>
        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName) { Deliver(writer, rpcName); }

        static void Deliver(NetworkWriter writer, string name)
        {
            var reader = new NetworkReader(writer);
            reader.ReadInt16();
            reader.ReadInt16();
            int hash = (int)reader.ReadPackedUInt32();
            GameObject target = reader.ReadGameObject();
            KeyValuePair<Type, CmdDelegate> invoker;
            if (!invokers.TryGetValue(hash, out invoker) || !target || target.GetComponent(invoker.Key) == null)
            {
                Debug.LogError("Found no receiver for incoming " + name);
                return;
            }
            invoker.Value((NetworkBehaviour)target.GetComponent(invoker.Key), reader);
        }
    }

    public class NetworkWriter
    {
        internal readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter w;

        public NetworkWriter() { w = new BinaryWriter(stream); }

        public void Write(short value) { w.Write(value); }

        public void Write(float value) { w.Write(value); }

        public void Write(Vector3 value)
        {
            w.Write(value.x);
            w.Write(value.y);
            w.Write(value.z);
        }

        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }

        /// <summary>An object travels as its netId; 0 when it has no identity.</summary>
        public void Write(GameObject value)
        {
            NetworkIdentity identity = value ? value.GetComponent<NetworkIdentity>() : null;
            WritePackedUInt32(identity ? identity.netId.Value : 0);
        }

        public void WritePackedUInt32(uint value)
        {
            for (; value >= 0x80; value >>= 7) w.Write((byte)(value | 0x80));
            w.Write((byte)value);
        }
    }

    public class NetworkReader
    {
        readonly BinaryReader r;

        public NetworkReader(NetworkWriter writer) { r = new BinaryReader(new MemoryStream(writer.stream.ToArray())); }

        public short ReadInt16() { return r.ReadInt16(); }

        public float ReadSingle() { return r.ReadSingle(); }

        public Vector3 ReadVector3() { return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }

        public NetworkInstanceId ReadNetworkId() { return new NetworkInstanceId(ReadPackedUInt32()); }

        public GameObject ReadGameObject()
        {
            GameObject g;
            return NetworkIdentity.spawned.TryGetValue(ReadPackedUInt32(), out g) ? g : null;
        }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = r.ReadByte();
                value |= (uint)(b & 0x7f) << shift;
                if (b < 0x80) return value;
            }
        }
    }
}
