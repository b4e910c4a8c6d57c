/*
 * Tracks a networked character's health and kill count as UNet SyncVars, and drives death
 * handling, the health bar and a blood overlay on the camera. Hits arrive through OnHit, which
 * either subtracts damage directly or sends the hit to the server through CmdUpdateHitOnServer. On
 * the server, ShottedMe applies the damage, then an RPC replays the hit reactions on clients.
 * LateUpdate checks Health every frame and runs death handling once when it reaches zero,
 * crediting the last attacker with a kill. Writes go through NetworkHealth and NetworkIKilledCount
 * so their dirty bits reach OnSerialize.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

namespace CoverShooter
{
    public class CharacterHealth : NetworkBehaviour
   {
        
        /// <summary>
        /// Kills credited to this character; synced under dirty bit 2.
        /// </summary>
        [SyncVar]
        public int IKilledCount;

		/// <summary>
		/// Synced under dirty bit 1; assign through NetworkHealth so the change is marked for
		/// sending.
		/// </summary>
		[SyncVar]
        [Range(0, 1000), Tooltip("Current health of the character.")]
        public float Health = 100f;

        [Range(0, 1000), Tooltip("Max health to regenerate to.")]
        public float MaxHealth = 100f;

        [Tooltip("Amount of health regenerated per second.")]
        public float Regeneration;
		
        public Image healthBar;
        public Sprite RedBar;
        public Sprite GreyBar;


        /// <summary>
        /// Latch that keeps the death block in LateUpdate from running more than once.
        /// </summary>
        bool _isdead;
        /// <summary>
        /// Replaced in Start by whether a PlayerController component is present.
        /// </summary>
        bool isplayer =true;

        /// <summary>
        /// The local player's instance, set in Start; commands on behalf of other characters are
        /// sent through it.
        /// </summary>
        public static CharacterHealth MainPlayer;
       
        GameObject camblood;
        SpriteRenderer img1, img2, img3, img4;

        public GameObject EnemyScaleHealthNew;

        /// <summary>
        /// Message ids written by the Call methods and registered with their handlers in the static
        /// constructor.
        /// </summary>
        private static int kCmdCmdUpdateKillCount;
        private static int kCmdCmdUpdateHitOnServer;
        private static int kRpcRpcUpdateHitOnServer;

        public override void OnStartLocalPlayer()
        {
        }
        public override void OnNetworkDestroy()
        {
            base.OnNetworkDestroy();
            print("Network DDESTROYED..............................................got from player");
        }
            
        void Start()
        {
            // The implicit bool conversion of the returned component makes this true only when a
            // PlayerController is attached.
            isplayer = gameObject.GetComponent<PlayerController>();

            if (isplayer && isLocalPlayer)
            {
                
                // The bar Image is the first child of the scene object named "Health".
                GameObject healthbarpos = GameObject.Find("Health").transform.GetChild(0).gameObject;
                if (healthbarpos)
                {
                    healthBar = healthbarpos.GetComponent<Image>();
                }

                _isdead = false;
                gameObject.name = "LocalCommando";
                MainPlayer = this.GetComponent<CharacterHealth>();
                GetBloodImg();
            }
        }

        /// <summary>
        /// Retries once a second via Invoke until a ThirdPersonCamera with a child exists, then
        /// caches the four sprite renderers under that child for SetAlphaForImg.
        /// </summary>
        void GetBloodImg()
        {
            ThirdPersonCamera cam = FindObjectOfType<ThirdPersonCamera>();
            camblood = cam ? cam.transform.GetChild(0).gameObject : null;
            
            if (camblood == null)
            {
                Invoke("GetBloodImg", 1);
            }
            else
            {
                img1 = camblood.transform.GetChild(0).GetComponent<SpriteRenderer>();
                img2 = camblood.transform.GetChild(1).GetComponent<SpriteRenderer>();
                img3 = camblood.transform.GetChild(2).GetComponent<SpriteRenderer>();
                img4 = camblood.transform.GetChild(3).GetComponent<SpriteRenderer>();
            }
        }

        /// <summary>
        /// Raises the count through the sync property; a client that is not the server also sends
        /// the new value through MainPlayer's command, because SyncVars only flow from server to
        /// clients.
        /// </summary>
        public void AddKillCount()
        {
            NetworkIKilledCount = IKilledCount + 1;

            if(!isServer)
            MainPlayer.CallCmdUpdateKillCount(gameObject,IKilledCount);
            
            
        }

        public void IKilledBy(GameObject playr)
        {
            playr.GetComponent<CharacterHealth>().AddKillCount();
        }
        /// <summary>
        /// Runs on the server and sets the count on plyr's component, which the SyncVar then pushes
        /// to every client.
        /// </summary>
        [Command]
        public void CmdUpdateKillCount(GameObject plyr, int cnt)
        {
            plyr.GetComponent<CharacterHealth>().NetworkIKilledCount = cnt;
        }
        /// <summary>
        /// Last attacker recorded by OnHit; credited with the kill when this character dies.
        /// </summary>
        GameObject myattacker;
        
        void LateUpdate()
        {
            // Death handling, run at most once thanks to _isdead.
            if (Health <= 0 && !_isdead)
            { 
                GetComponent<CharacterMotor>().OnDead();
				transform.Find ("MiniMapIcon").GetComponent<SpriteRenderer> ().sprite = null;
                Invoke("DelayFailPage", 3);
                _isdead = true;
                // Turns the stored start timestamp into elapsed survival time; for example start
                // 30 and death at 95 gives 65.
                if (isplayer && isLocalPlayer)
                    PlayerController.starttime = Time.time - PlayerController.starttime;
                if (GetComponent<AIController>()){
                    GameManager.enemieskilled++;
                }


                // The death position becomes the respawn location.
                LCChecker.respawnlocation = gameObject.transform.position;
                if (LCChecker.singleton)
                {
                    LCChecker.singleton.RemoveCurrentDest(gameObject);
                }
                
                if (myattacker){
                    IKilledBy(myattacker);
                }
              
                
            }
            // Only the local player regenerates and updates the on-screen bar.
            if (isplayer && isLocalPlayer)
            {
                NetworkHealth = Mathf.Clamp(Health + Regeneration * Time.deltaTime, 0f, MaxHealth);

                if (healthBar != null)
                {
                    healthBar.fillAmount = Health / MaxHealth;
                    // The red sprite is used at 20 or below only when both sprites are assigned;
                    // otherwise GreyBar is assigned.
                    if (Health <= 20 && GreyBar != null && RedBar != null)
                    {
                        healthBar.sprite = RedBar;
                    }
                    else
                    {
                        healthBar.sprite = GreyBar;
                    }
                }
            }
            
            // Shrinks the bar on x to the health fraction, for example 40/100 gives 0.4, and hides
            // its parent once that reaches zero or less.
            if (EnemyScaleHealthNew)
            {
                Vector3 sc = EnemyScaleHealthNew.transform.localScale;
                sc.x = Health / MaxHealth;
                EnemyScaleHealthNew.transform.localScale = sc;

                if (sc.x <= 0)
                {
                    EnemyScaleHealthNew.transform.parent.gameObject.SetActive(false);
                }
            }
        }
        public void OnHit(Hit hit)
        {
            myattacker = hit.Attacker;

            // On a remote player's copy, the hit is forwarded through MainPlayer so the server
            // applies it.
            if (isplayer == true && !isLocalPlayer)
            {
                if (MainPlayer)
                {
                    MainPlayer.CallCmdUpdateHitOnServer(gameObject, hit);
                }
            }
            else if (this.GetComponent<AIController>())
            {
                // AI characters subtract damage directly through the sync property.
                NetworkHealth = Health - hit.Damage;
            }



            else if (hit.Attacker.GetComponent<AIController>())
            {
               HittedByAi(hit);
            }
            
            // The blood overlay plays for the local player whichever branch ran above.
            if (isplayer == true && isLocalPlayer)
            {
                ShowBloodStains();
            }
        }
        
        public void HittedByAi(Hit ht)
        {
            CallCmdUpdateHitOnServer(this.gameObject, ht);
        }
        
        /// <summary>
        /// Called on the server. It plays the motor and hit-effect reactions there and subtracts
        /// the damage through the sync property; for example Health 80 and Damage 25 gives 55.
        /// </summary>
        public void ShottedMe(GameObject cplayr,Hit hit)
        {
            cplayr.GetComponent<CharacterMotor>().OnHit(hit);
            cplayr.GetComponent<HitEffect>().OnHit(hit);
            CharacterHealth hlth = cplayr.GetComponent<CharacterHealth>();
            hlth.NetworkHealth = hlth.Health - hit.Damage;
        }
        

       
        /// <summary>
        /// Applies the hit on the server, then broadcasts it so clients play only the reactions,
        /// since health reaches them through the SyncVar.
        /// </summary>
        [Command]
        public void CmdUpdateHitOnServer(GameObject playr, Hit _hit)
        {
            playr.GetComponent<CharacterHealth>().ShottedMe(playr, _hit);
            CallRpcUpdateHitOnServer(playr, _hit);
        }

        /// <summary>
        /// Runs on clients and plays hit reactions only; it does not change health.
        /// </summary>
        [ClientRpc]
        public void RpcUpdateHitOnServer(GameObject playr, Hit _hit)
        {
            playr.GetComponent<CharacterMotor>().OnHit(_hit);
            playr.GetComponent<HitEffect>().OnHit(_hit);

        }

        /// <summary>
        /// Shows the overlay and tweens alpha from 1 to 0 over 0.5 s, calling SetAlphaForImg on
        /// each update. It relies on GetBloodImg having found the camera.
        /// </summary>
        void ShowBloodStains()
        {
            camblood.gameObject.SetActive(true);
            iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", .5f, "onupdate", "SetAlphaForImg"));
        }

        /// <summary>
        /// All four images get img1's colour with the new alpha.
        /// </summary>
        void SetAlphaForImg(float val)
        {
            Color c = img1.color;
            c.a = val;
            img1.color = c;
            img2.color = c;
            img3.color = c;
            img4.color = c;
        }

        /// <summary>
        /// Runs 3 s after death. In multiplayer and singleplayer, the local player sees the fail
        /// popup and AI objects are destroyed 4 s later. In practice mode, the local player pauses
        /// the game and any other character is destroyed.
        /// </summary>
        void DelayFailPage()
        {
            if (ModeSelect.selectedmode == "multiplayer" || ModeSelect.selectedmode == "singleplayer")
            {
                if (GetComponent<PlayerController>() && this.isLocalPlayer)
                {
                    FailPopup.FailType = "dead";
                    UIManager.obj.ShowFail();
                }
                else if (GetComponent<AIController>())
                {
                    Destroy(gameObject, 4f);
                }

            }
            else if (ModeSelect.selectedmode == "practise")
            {
                if (GetComponent<PlayerController>() && this.isLocalPlayer)
                {
                    GameManager.Paused = true;
                    UIManager.obj.ShowPractiseFailPage();
                }
                else
                {
                    Destroy(gameObject, 4f);
                }
            }
        }

	private void UNetVersion() {}

	/// <summary>
	/// The setter goes through SetSyncVar with bit 1 so OnSerialize includes Health.
	/// </summary>
	public float NetworkHealth{
		get { return Health; }
		set { SetSyncVar(value, ref Health, 1); }
	}

	/// <summary>
	/// The setter goes through SetSyncVar with bit 2 so OnSerialize includes IKilledCount.
	/// </summary>
	public int NetworkIKilledCount{
		get { return IKilledCount; }
		set { SetSyncVar(value, ref IKilledCount, 2); }
	}

	/// <summary>
	/// Server-side handler; reads arguments in the same order CallCmdUpdateKillCount wrote them and
	/// refuses to run when no server is active.
	/// </summary>
	protected static void InvokeCmdCmdUpdateKillCount(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active) {
			Debug.LogError ("Command CmdUpdateKillCount called on client.");
			return;
		}
		((CharacterHealth)obj).CmdUpdateKillCount(reader.ReadGameObject(), (int)reader.ReadPackedUInt32());
	}

	protected static void InvokeCmdCmdUpdateHitOnServer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active) {
			Debug.LogError ("Command CmdUpdateHitOnServer called on client.");
			return;
		}
		((CharacterHealth)obj).CmdUpdateHitOnServer(reader.ReadGameObject(), Unity.GeneratedNetworkCode._ReadHit_None(reader));
	}

	/// <summary>
	/// A host runs the command directly. Otherwise it writes two header shorts, the message id,
	/// netId and the arguments, in the order the matching Invoke handler reads them.
	/// </summary>
	public void CallCmdUpdateKillCount(GameObject plyr,int cnt)
	{
		if (!NetworkClient.active) {
			Debug.LogError ("Command function CmdUpdateKillCount called on server.");
			return;
		}

		if (isServer) {
			CmdUpdateKillCount (plyr, cnt);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)5);
		networkWriter.WritePackedUInt32 ((uint)kCmdCmdUpdateKillCount);
		networkWriter.Write (GetComponent<NetworkIdentity> ().netId);
		networkWriter.Write (plyr);
		networkWriter.WritePackedUInt32 ((uint)cnt);
		SendCommandInternal (networkWriter, 0, "CmdUpdateKillCount");
	}

	public void CallCmdUpdateHitOnServer(GameObject playr,Hit _hit)
	{
		if (!NetworkClient.active) {
			Debug.LogError ("Command function CmdUpdateHitOnServer called on server.");
			return;
		}

		if (isServer) {
			CmdUpdateHitOnServer (playr, _hit);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)5);
		networkWriter.WritePackedUInt32 ((uint)kCmdCmdUpdateHitOnServer);
		networkWriter.Write (GetComponent<NetworkIdentity> ().netId);
		networkWriter.Write (playr);
		Unity.GeneratedNetworkCode._WriteHit_None (networkWriter, _hit);
		SendCommandInternal (networkWriter, 0, "CmdUpdateHitOnServer");
	}

	/// <summary>
	/// Client-side handler; reads the target and Hit in the order CallRpcUpdateHitOnServer wrote
	/// them.
	/// </summary>
	protected static void InvokeRpcRpcUpdateHitOnServer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcUpdateHitOnServer called on server.");
			return;
		}
		((CharacterHealth)obj).RpcUpdateHitOnServer(reader.ReadGameObject(), Unity.GeneratedNetworkCode._ReadHit_None(reader));
	}

	/// <summary>
	/// Server only; same layout as the command senders but with a different second header short,
	/// sent to clients.
	/// </summary>
	public void CallRpcUpdateHitOnServer(GameObject playr,Hit _hit)
	{
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcUpdateHitOnServer called on client.");
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcUpdateHitOnServer);
		networkWriter.Write (GetComponent<NetworkIdentity> ().netId);
		networkWriter.Write (playr);
		Unity.GeneratedNetworkCode._WriteHit_None (networkWriter, _hit);
		SendRPCInternal (networkWriter, 0, "RpcUpdateHitOnServer");
	}

	/// <summary>
	/// Registers each message id with its handler, so the ids written by the Call methods must
	/// match these.
	/// </summary>
	static CharacterHealth()
	{
		kCmdCmdUpdateKillCount = -728698941;
		NetworkBehaviour.RegisterCommandDelegate(typeof(CharacterHealth), kCmdCmdUpdateKillCount, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdUpdateKillCount));
		kCmdCmdUpdateHitOnServer = -989067865;
		NetworkBehaviour.RegisterCommandDelegate(typeof(CharacterHealth), kCmdCmdUpdateHitOnServer, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdUpdateHitOnServer));
		kRpcRpcUpdateHitOnServer = 404441233;
		NetworkBehaviour.RegisterRpcDelegate(typeof(CharacterHealth), kRpcRpcUpdateHitOnServer, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcUpdateHitOnServer));
		NetworkCRC.RegisterBehaviour("CharacterHealth", 0);
	}
    /// <summary>
    /// With forceAll, both fields are written with no mask. Otherwise the mask is written once,
    /// followed by only the dirty fields in bit order; for example mask 2 is followed by
    /// IKilledCount alone. With nothing dirty, the mask is still written and the method returns
    /// false.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        if (forceAll)
        {
            writer.Write(Health);
            writer.WritePackedUInt32((uint)IKilledCount);
            return true;
        }
        bool wroteDirtyBits = false;
        if ((base.syncVarDirtyBits & 1u) != 0u)
        {
            if (!wroteDirtyBits)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                wroteDirtyBits = true;
            }
            writer.Write(Health);
        }
        if ((base.syncVarDirtyBits & 2u) != 0u)
        {
            if (!wroteDirtyBits)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                wroteDirtyBits = true;
            }
            writer.WritePackedUInt32((uint)IKilledCount);
        }
        if (!wroteDirtyBits)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return wroteDirtyBits;
    }

    /// <summary>
    /// Mirrors OnSerialize: the initial state reads both fields, and later updates read the mask
    /// and then each flagged field in the same order.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            Health = reader.ReadSingle();
            IKilledCount = (int)reader.ReadPackedUInt32();
            return;
        }
        int dirtyBits = (int)reader.ReadPackedUInt32();
        if ((dirtyBits & 1) != 0)
        {
            Health = reader.ReadSingle();
        }
        if ((dirtyBits & 2) != 0)
        {
            IKilledCount = (int)reader.ReadPackedUInt32();
        }
    }
}



}
