/*
 * Hosts or joins a matchmaker room through a NetworkMatch that Awake adds. Creating a room opens a
 * public four-player match. On success the server listens through the returned MatchInfo and the
 * access token is registered. ListRooms and JoinARoom both request the first page of up to 20
 * matches and join the first one returned. A join is ignored on an instance that has already
 * created a match; otherwise a new NetworkClient connects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
public class HostGame : MonoBehaviour {
	private NetworkMatch _networkmatch;
	private bool _matchcreated;
	private List<MatchInfoSnapshot> _matchlist=new List<MatchInfoSnapshot> ();
	// Use this for initialization
	void Awake()
	{
		_networkmatch = gameObject.AddComponent<NetworkMatch> ();
	}
	public void OnCreateRoomClick()
	{
		string _roomName = string.Empty;
		uint _roomSize = 4;
		// The empty _roomName is passed in the password position, so the match has no password.
		_networkmatch.CreateMatch ("MyMatch", _roomSize, true, _roomName, string.Empty, string.Empty, 0, 0, OnCreateRoomCallBack);
	}

	private void OnCreateRoomCallBack(bool suc,string extendedinfo,MatchInfo minfo)
	{
		if (suc) {
			print ("Success created");
			_matchcreated = true;
			NetworkServer.Listen (minfo, 9000);
			Utility.SetAccessTokenForNetwork (minfo.networkId, minfo.accessToken);
		} else {
			print ("Failed to create");
		}
	}
	public void ListRooms()
	{
		_networkmatch.ListMatches (0, 20, string.Empty, true, 0, 0, OnListRoomCallBack);
	}
	private void OnListRoomCallBack(bool suc,string inf,List<MatchInfoSnapshot> _matchlistlocal)
	{
		if (suc) {
			print ("***********LIST OF ROOMS AVAILABLE****************");
			print ("Total Matches found: "+_matchlistlocal.Count);
			foreach (MatchInfoSnapshot ms in _matchlistlocal) {
				print ("Name: "+ms.name);
			}
		}

		if (suc) {
			// An empty or null list means no join is attempted.
			if (_matchlistlocal != null && _matchlistlocal.Count > 0) {
				_networkmatch.JoinMatch (_matchlistlocal [0].networkId, string.Empty, string.Empty, string.Empty, 0, 0, MatchJoinResponse);
			} 
		}
	}

	private void MatchJoinResponse(bool suc,string exinfo,MatchInfo inf)
	{
		if (suc) {
			// _matchcreated is set only in OnCreateRoomCallBack, so the host never joins its own
			// listing as a client.
			if (_matchcreated) {
				print ("MatchAlready created.. exiting");
				return;
			}
			print ("JOINED SUCCESS");
			Utility.SetAccessTokenForNetwork (inf.networkId, inf.accessToken);
			NetworkClient client = new NetworkClient ();
			client.RegisterHandler (MsgType.Connect, OnConnectHandler);
			client.Connect (inf);
		}
	}
		
	private void OnConnectHandler(NetworkMessage msg)
	{
		print ("CONNECTED CLIENT >>>>");
	}

	public void JoinARoom()
	{
		_networkmatch.ListMatches (0, 20, string.Empty, true, 0, 0, OnListRoomCallBack);
	}
}
