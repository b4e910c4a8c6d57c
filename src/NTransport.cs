/*
 * Sets up the raw NetworkTransport layer with one reliable and one unreliable channel and up to 10
 * connections, connects once at start, and polls for events every frame. Start stores the host and
 * connection IDs that SendData needs, so SendData only works after that setup; it runs once right
 * away and once more two seconds later.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using System.Text;
using UnityEngine.Analytics;
/// <summary>
/// Low-level transport test: opens a host on port 9999, connects to the peer address and sends a
/// text greeting.
/// </summary>
public class NTransport : MonoBehaviour
{

    int reliablechannel;
    int nonreliablechannel;
    int connectionid;
    int HostId;

    public string peerAddress = "192.168.100.224";

    void Start()
    {
        NetworkTransport.Init();
        ConnectionConfig cc = new ConnectionConfig();
        reliablechannel = cc.AddChannel(QosType.Reliable);

        nonreliablechannel = cc.AddChannel(QosType.Unreliable);
        // The second argument caps how many connections this host accepts, here 10.
        HostTopology top = new HostTopology(cc, 10);
        HostId = NetworkTransport.AddHost(top, 9999);
        byte error;
        connectionid = NetworkTransport.Connect(HostId, peerAddress, 9999, 0, out error);
        Invoke("SendData", 2f);
        SendData();

    }

    void SendData()
    {
        // The whole 1024-byte buffer is sent, with the UTF-8 text at the front and zero bytes
        // after it; the receiver trims those zeros.
        byte[] buffer = new byte[1024];
        Stream m = new MemoryStream(buffer);
        byte[] payload = Encoding.UTF8.GetBytes("HELLO WORLD");
        m.Write(payload, 0, payload.Length);
        byte error;

        NetworkTransport.Send(HostId, connectionid, reliablechannel, buffer, 1024, out error);
    }

    void Update()
    {
        byte[] recBuffer = new byte[1024];
        int bufferSize = 1024;
        int dataSize;
        byte error;
        int recHostId, recConnectionId, recChannelId;
        // Receive returns one event per call, so at most one event is handled per frame.
        NetworkEventType recData = NetworkTransport.Receive(out recHostId, out recConnectionId, out recChannelId, recBuffer, bufferSize, out dataSize, out error);
        switch (recData)
        {
            case NetworkEventType.Nothing:
                //Nothing Received..
                print("Nothing Received..");
                break;
            case NetworkEventType.ConnectEvent:
                //Client Connect
                print("Got connection event..");
                break;
            case NetworkEventType.DataEvent:
                print("Data Received..");
                // dataSize is clamped to the buffer length before decoding, and the trailing zero
                // bytes of the padded sender are removed.
                string message = Encoding.UTF8.GetString(recBuffer, 0, Mathf.Clamp(dataSize, 0, recBuffer.Length)).TrimEnd('\0');
                print("Received Data is:"+message);
                break;
            case NetworkEventType.DisconnectEvent:
                //Client Disconnect
                print("Disconnected Event");
                break;

        }
    }
}
