/*
 * Drives one networked player character. On the owning client, Update reads the touch joystick and
 * the keyboard and turns them into jump, crouch, movement and fire calls on CharacterMotor.
 * Changed movement, aim and fire are sent to the server through commands. On other clients, Update
 * replays the synced movement and look position instead. OnStartLocalPlayer must run before
 * joystick input works, because it finds the joystick objects and attaches the pointer-down
 * listeners that Update relies on.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
namespace CoverShooter
{
	[RequireComponent(typeof(CharacterMotor))]
	public class PlayerController : NetworkBehaviour
	{
		/// <summary>
		/// The owner sets this and currentselectedchar in Start and pushes them through
		/// CmdupdateDataOnServer. A value of -1 means the character number has not been received
		/// yet.
		/// </summary>
		[SyncVar]
		public string UserName = string.Empty;
		[SyncVar]
		int currentselectedchar = -1;

		/// <summary>
		/// Finger id currently steering the joystick; -10 means no finger. It is reset whenever
		/// that finger lifts or no touches remain.
		/// </summary>
		int fid=-10;
		public GameObject joystick,jstickdir,fire;
		bool _wasSpaceDown;
		Vector3 _lastDirection;
		/// <summary>
		/// Screen position of the joystick when the drag began. Drag angles are measured from it,
		/// and the joystick returns to it on release.
		/// </summary>
		Vector3 ipos;
		bool isForward=false,isBackward=false,isRight=false,isLeft=false;

		/// <summary>
		/// These are static, so every PlayerController instance shares them; they are reset to
		/// these sentinels together with fid.
		/// </summary>
		public static int globaltouchid=-100;
		public static int firebuttontouch=-50;

		public static GameObject mainplayer;
		public static float starttime;
		/// <summary>
		/// Last movement this owner sent. Update issues CmdServerMomentUpdate only when direction
		/// or magnitude differ from it, so only changes go over the network.
		/// </summary>
		CharacterMovement cmt = default(CharacterMovement);
		/// <summary>
		/// Written on the server by CmdServerMomentUpdate and synced. Non-local copies feed it to
		/// their motor every frame.
		/// </summary>
		[SyncVar]
		CharacterMovement charnetworkmoment = default(CharacterMovement);

		[SyncVar]
		public Vector3 CharNetworkLookPos;

		void Start()
		{
			starttime=Time.time;
			GameManager.Paused = false;
			
			if(isLocalPlayer)
			{
				mainplayer=gameObject;

				UserName = UIManager.UserName;
				currentselectedchar = GameManager.currentchar;
				SetNameAndCharNo();
				
				CmdupdateDataOnServer(gameObject,UserName,currentselectedchar);

				// The owner hides child 0, which SetNameAndCharNo uses as the name label.
				transform.GetChild(0).gameObject.SetActive(false);

				if(Map.obj)
				{
					Map.obj.SetLocalPlayer(gameObject);
					
					transform.Find("MiniMapIcon").GetComponent<SpriteRenderer>().sprite = Map.obj.LocalPlayer;
				}
			}
			else
			{
				// Remote copies can start before the synced character number arrives, so this
				// polls until it is set.
				SetNonLocalPlayerData();
				if(!GetComponent<AIController>() && Map.obj)
				{
					transform.Find("MiniMapIcon").GetComponent<SpriteRenderer>().sprite = Map.obj.EnemyPlayer;
					
				}
			}
		}

		/// <summary>
		/// Hides the character by zero scale and freezes its physics locally, then asks the server
		/// and clients to do the same.
		/// </summary>
		public void SetPause()
		{
			transform.localScale = Vector3.zero;
			GetComponent<Rigidbody>().isKinematic = true;

			CmdPlayerPaused(gameObject);
			RpcPlayerPaused(gameObject);
		}
		
		public void SetUnPause()
		{
			transform.localScale = Vector3.one;
		GetComponent<Rigidbody>().isKinematic = false;

			CmdPlayerUnPaused(gameObject);
			RpcPlayerUnPaused(gameObject);
		}

		[Command]
		void CmdPlayerPaused(GameObject pl)
		{
			// The command acts only on the object it was sent from.
			if(pl != gameObject)
				return;

			pl.transform.localScale = Vector3.zero;
			pl.GetComponent<Rigidbody>().isKinematic = true;
		}

		[Command]
		void CmdPlayerUnPaused(GameObject pl)
		{
			if(pl != gameObject)
				return;

			pl.transform.localScale = Vector3.one;
			pl.GetComponent<Rigidbody>().isKinematic = false;
		}

		[ClientRpc]
		void RpcPlayerPaused(GameObject pl)
		{
			pl.transform.localScale = Vector3.zero;
			pl.GetComponent<Rigidbody>().isKinematic = true;
			CmdPlayerPaused(pl);
		}
		
		[ClientRpc]
		void RpcPlayerUnPaused(GameObject pl)
		{
			CmdPlayerUnPaused(pl);
			pl.transform.localScale = Vector3.one;
			pl.GetComponent<Rigidbody>().isKinematic = false;
		}

		[Command]
		void CmdupdateDataOnServer(GameObject g,string uname,int charno)
		{
			if(g != gameObject)
				return;

			g.GetComponent<PlayerController>().UserName = uname;
			g.GetComponent<PlayerController>().currentselectedchar = charno;
		}

		void SetNonLocalPlayerData()
		{
			// Retries itself once a second through Invoke while currentselectedchar is still -1.
			if(!isLocalPlayer)
			{
				if(currentselectedchar==-1)
					Invoke("SetNonLocalPlayerData",1);
				else
					SetNameAndCharNo();
			}

			
		}

		void SetNameAndCharNo()
		{
			transform.GetChild(0).GetComponent<TextMesh>().text = UserName.ToString();
			gameObject.GetComponent<CharSelector>().ShowCharNo(currentselectedchar);
			// Static field, so whichever instance calls this last decides its value.
			CharSelector.playerselectedno = currentselectedchar;
		}

		/// <summary>
		/// Called on pointer down over the joystick. It adopts the finger of every touch in Began
		/// phase this frame, so if there are several, the last one wins.
		/// </summary>
		public void JoystickClick()
		{
			print("Clicked on joystick");
			for(int i=0;i<Input.touchCount;++i)
			{
				if(Input.GetTouch(i).phase==TouchPhase.Began)
				{	
					globaltouchid = fid=Input.GetTouch(i).fingerId;
					ipos = joystick.transform.position;
					
				}
					
			}
		}
		
		void Update()
		{
			// Don't allow input while paused.
			if(GameManager.Paused)
				return;
			
			if(isLocalPlayer){
			// With no touches at all, every tracked id and direction flag is cleared, so the
			// character stops.
			if(Input.touchCount==0){
				fid=-10;
					globaltouchid=-100;
					firebuttontouch=-50;
					isForward=isBackward=isRight=isLeft=false;
			}
			else{
			for(int i=0;i<Input.touchCount;++i)
			{
				Touch t = Input.GetTouch(i);
					if(t.phase == TouchPhase.Ended)
					{
						// Any lifted finger resets the direction indicator, but only the joystick
						// finger resets the joystick and the flags.
						jstickdir.transform.localPosition = new Vector3(-22f,0,0);
						jstickdir.transform.eulerAngles = Vector3.zero;

						if(t.fingerId==fid)
						{
						joystick.transform.position = ipos;
						fid=-10;
							globaltouchid = -100;
							firebuttontouch=-50;
							isForward=isBackward=isRight=isLeft=false;
						}
					}

					if(t.phase == TouchPhase.Began)
					{
						if(t.fingerId==fid)
						{
							jstickdir.transform.localPosition = Vector3.zero;
							jstickdir.transform.eulerAngles = Vector3.zero;
						}
						
					}

				if(t.phase == TouchPhase.Moved)
				{
					if(t.fingerId==fid)
					{
						// Angle of the drag from ipos, in degrees and moved into [0,360). Example:
						// dx=-10, dy=10 gives 135°, which falls in (112,157] and sets isForward
						// and isLeft.
						float rot = Mathf.Atan2(t.position.y-ipos.y,t.position.x-ipos.x);
						
						rot = Mathf.Rad2Deg * rot;
						if(rot<0)
							rot+=360f;
						
						jstickdir.transform.eulerAngles = new Vector3(0,0,rot);

						// Eight sectors about 45° wide, centred on the right, forward-right,
						// forward and so on. Each boundary angle belongs to the lower sector.
						if((rot>=0&&rot<=22)||(rot>337&&rot<=360))
						{//Right
						isForward = false;
						isRight = true;
						isLeft = false;
						isBackward = false;
						}
						if(rot>22&&rot<=67)
						{//Forwardright
						isForward = true;
						isRight = true;
						isLeft = false;
						isBackward = false;
						}
						if(rot>67&&rot<=112)
						{//Forward
						isForward = true;
						isRight = false;
						isLeft = false;
						isBackward = false;
							}
						if(rot>112&&rot<=157)
						{//Forwardleft
						isForward = true;
						isRight = false;
						isLeft = true;
						isBackward = false;
							}
						if(rot>157&&rot<=202)
						{//Left
						isForward = false;
						isRight = false;
						isLeft = true;
						isBackward = false;
							}
						if(rot>202&&rot<=247)
						{//Leftbackward
						isForward = false;
						isRight = false;
						isLeft = true;
						isBackward = true;
							}
						if(rot>247&&rot<=292)
						{//backward
						isForward = false;
						isRight = false;
						isLeft = false;
						isBackward = true;
							}
						if(rot>292&&rot<=337)
						{//backwardright
						isForward = false;
						isRight = true;
						isLeft = false;
						isBackward = true;
							}
					}
				}		
				}
			}

			// Jump/Crouch.
			var space = Input.GetKey(KeyCode.Space);

			// Space counts only on the frame it goes down; while it stays held, later frames read
			// false.
			if (_wasSpaceDown)
			{
				if (!space)
					_wasSpaceDown = false;
				else
					space = false; // Remove the frame immediately after, so that telelop doesn't get confused.
			}
			else
				_wasSpaceDown = space;

			var cm = GetComponent<CharacterMotor>();
			
			if (cm == null) // Pawn has died.
				return;
			
			if (space)
				cm.InputSpace();

			if (Input.GetKey(KeyCode.LeftControl))
				cm.InputCrouch();
			
			// Movement.
			var m = new CharacterMovement();
			// Flags build a local vector, with x for right and z for forward. Example: forward
			// plus right gives (1,0,1).
			Vector3 p = Vector3.zero;
			if(isForward)
				p.z+=1f;
			if(isBackward)
				p.z-=1f;
			if(isRight)
				p.x+=1;
			if(isLeft)
				p.x-=1;

				// When opposing flags are both set, the axis keeps last frame's value instead of
				// cancelling to zero.
				if(isForward && isBackward)
					p.z=_lastDirection.z;
				if(isLeft && isRight)
					p.x=_lastDirection.x;

				_lastDirection=p;
			
			// Rotates the normalized input about Y by the motor's LookAngle, so forward follows
			// the look direction. With zero input, Direction stays at its default.
			if (p.magnitude > float.Epsilon)
				m.Direction = Quaternion.Euler(0, cm.LookAngle, 0) * p.normalized;
			
			// Zoomed movement runs at half magnitude.
			if (cm.IsZoomed)
				m.Magnitude = 0.5f;
			else if (cm.Gun != null)
				m.Magnitude =  1.0f;
			else
				m.Magnitude = 1.0f;
				
				cm.InputMovement(m);

				if(cmt.Direction!=m.Direction || cmt.Magnitude!=m.Magnitude )
					CmdServerMomentUpdate(m);

					cmt=m;
			}
			else
			{
				// Non-local copy: replays the synced movement and aim from the owner.
				var cm = GetComponent<CharacterMotor>();
				if (cm == null) // Pawn has died.
				{				
					return;
				}

				cm.InputMovement(charnetworkmoment);
				cm.SetLookTarget(CharNetworkLookPos);
			}
		}

		public void ResetMoment()
		{
			// Sends a zero-direction movement before deactivating, so the motor does not keep the
			// last input.
			var cm = GetComponent<CharacterMotor>();
			
			if (cm == null) // Pawn has died.
				return;
				var m = new CharacterMovement();
				m.Direction = Vector3.zero;
				cm.InputMovement(m);

				gameObject.SetActive(false);
			
		}

		[Command]
		void CmdServerMomentUpdate(CharacterMovement cm)
		{
			// Commands run on the server; this guard returns if called anywhere else.
			if(!isServer)
			{
				return;
			}

			charnetworkmoment = cm;
		}

		[Command]
		void CmdPlayerAimUpdate(Vector3 tgt)
		{
			if(!isServer)
			{
				return;
			}

			CharNetworkLookPos = tgt;
		}

		
		/// <summary>
		/// Sends the aim point only while active. The server stores it in CharNetworkLookPos, which
		/// remote copies use as their look target.
		/// </summary>
		public void CamMovUpdater(Vector3 pos)
		{
			if(gameObject.activeInHierarchy)
				CmdPlayerAimUpdate(pos);
		}

		[Command]
		public void CmdServerOnHit(GameObject ob,float dam)
		{
			if(!isServer)
			{
				return;
			}
		}

		public override void OnNetworkDestroy()
		{
			base.OnNetworkDestroy();
			print("NETWORK DESTROY FROM PLAYERCONTROLER..");
		}

		/// <summary>
		/// Kept so OnDestroy removes only the listeners this instance added to the scene's UI
		/// triggers.
		/// </summary>
		EventTrigger trigger, trigger2;
		EventTrigger.Entry entry, entry2;

		void OnDestroy()
		{
			if(trigger)
				trigger.triggers.Remove(entry);
			if(trigger2)
				trigger2.triggers.Remove(entry2);
		}

		public override void OnStartLocalPlayer ()
		{
			// Needs a ThirdPersonCamera and objects named Shoot and JStick with EventTrigger
			// components in the scene.
			ThirdPersonCamera cam = FindObjectOfType<ThirdPersonCamera>();
			cam.Target = this.gameObject;
			
			trigger = GameObject.Find("Shoot").GetComponent<EventTrigger>();
			entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerDown;
			entry.callback.AddListener((data) => { OnPointerDownDel((PointerEventData)data); });
			trigger.triggers.Add(entry);

			if(MainController.obj)
			{
			MainController.obj.MyPlayer = this.gameObject;
			MainController.obj.MyCamera = cam.gameObject;
			}
			joystick = GameObject.Find("JStick").gameObject;

			// Child 0 of the joystick is the direction indicator that Update rotates and
			// repositions.
			jstickdir = joystick.transform.GetChild(0).gameObject;

			trigger2 = joystick.GetComponent<EventTrigger>();
			entry2 = new EventTrigger.Entry();
			entry2.eventID = EventTriggerType.PointerDown;
			entry2.callback.AddListener((data) => { OnPointerDownJoystick((PointerEventData)data); });
			trigger2.triggers.Add(entry2);
		}

		void OnPointerDownDel(PointerEventData data)
		{
			FireClick();
		}

		void OnPointerDownJoystick(PointerEventData data)
		{
			JoystickClick();
		}

		[Command]
		public void CmdDestroyMe(GameObject me)
		{
			if(!isServer)
			{
				return;
			}

			if(me != gameObject)
			{
				return;
			}

			// The connection is read before Destroy. A fresh player prefab spawned at
			// LCChecker.respawnlocation then takes over that connection.
			NetworkConnection connectionToClient = me.GetComponent<PlayerController>().connectionToClient;
			GameObject go = Instantiate(NetworkManager.singleton.playerPrefab, LCChecker.respawnlocation, Quaternion.identity);
			Destroy(me);

			NetworkServer.ReplacePlayerForConnection (connectionToClient, go, playerControllerId);
			GameManager.Paused = false;
		}		

		static int tempgunsaver = -1;

		[Command]
		void CmdCallFireOnNet(int no)
		{
			if(!isServer)
			{
				return;
			}
			
			// The RPC runs on every client, so each copy of this player selects the weapon and
			// fires.
			RpcCallLocalFire(no);
		}

		[ClientRpc]
		void RpcCallLocalFire(int no)
		{
			var cm = GetComponent<CharacterMotor>();
			
			if (cm == null) // Pawn has died.
				return;

			// The number passed in is a motor slot; the callers pass GameManager.currentweapon+2.
			cm.InputWeapon(no);
			cm.InputFire();
		}

		public void SetWeapon(int no)
		{
			// Single-player only. tempgunsaver == -1 means the saved gun is not swapped out; any
			// other value holds the weapon to restore.
			if(ModeSelect.selectedmode!="singleplayer")
				return;
			if(tempgunsaver==-1)
			{
				tempgunsaver = GameManager.currentweapon;
				// With missiles, this sets weapon 5 and motor slot 7. With none but coins over
				// 1000, it adds 3 missiles without switching. tempgunsaver stays saved in both
				// cases, so the next call restores.
				if(GameManager.Missiles>0)
				{
					GameManager.currentweapon = 5;
					var cm = GetComponent<CharacterMotor>();
					
					if (cm == null) // Pawn has died.
						return;
					
					cm.InputWeapon(7);
				}
				else
				{
					if(GameManager.Coins>1000)
					{
						GameManager.Missiles+=3;
					}
					else{
						GameManager.currentweapon = tempgunsaver;
						var cm = GetComponent<CharacterMotor>();
				
					if (cm == null) // Pawn has died.
						return;
					
					
					cm.InputWeapon(GameManager.currentweapon+2);
					}
				}
			}
			else
			{
				// Second toggle: restores the saved gun and marks nothing saved.
				GameManager.currentweapon = tempgunsaver;
				tempgunsaver=-1;
				var cm = GetComponent<CharacterMotor>();
				
				if (cm == null) // Pawn has died.
					return;
				
				cm.InputWeapon(GameManager.currentweapon+2);
			}

			UIManager.obj.UpdateMissileText();
			
		}

		public void AutoShoot()
		{
			if(isLocalPlayer)
			{
			var cm = GetComponent<CharacterMotor>();
			
			if (cm == null) // Pawn has died.
				return;

			cm.InputFire();
			// Fires locally, then relays the same slot through the server to the other copies.
			CmdCallFireOnNet(GameManager.currentweapon+2);
			}
		}

		private void PointerUp()
		{
			
		}

		public void FireClick()
		{
			if(isLocalPlayer)
			{
				// Fires once for each touch in Began phase this frame; firebuttontouch stores that
				// touch's index.
				for(int i=0;i<Input.touchCount;++i)
				{
					if(Input.GetTouch(i).phase==TouchPhase.Began)
					{
						firebuttontouch = i;

						var cm = GetComponent<CharacterMotor>();
	
						if (cm == null) // Pawn has died.
							return;

						cm.InputWeapon(GameManager.currentweapon+2);
			cm.InputFire();
			CmdCallFireOnNet(GameManager.currentweapon+2);
					}
				}
			
			}
			else
			{

			}
			
			
		}
	}
}
