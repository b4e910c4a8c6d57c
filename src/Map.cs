/*
 * Keeps this object above the local player: each frame it copies the player's horizontal position
 * and heading, while keeping its own height and other rotation axes.
 */
using UnityEngine;

public class Map : MonoBehaviour {

    public static Map obj;

    public Sprite LocalPlayer;
    public Sprite EnemyPlayer;

    GameObject playr;


	// Use this for initialization
	void Start () {

        obj = this;
        UIManager.obj.ShowMap();
	}

    public void SetLocalPlayer(GameObject g)
    {
        playr = g;
    }

    Vector3 pos = Vector3.zero;
    

	void LateUpdate () {

        // Nothing moves until SetLocalPlayer supplies the player.
        if (playr==null)
        {
            return;
        }

        pos = playr.transform.position;
        pos.y = this.transform.position.y;
        this.transform.position = pos;

        this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, playr.transform.eulerAngles.y, this.transform.eulerAngles.z);
	}
}
