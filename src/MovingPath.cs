/*
 * Drives an object with two rotors along a path. Once started, the rotors spin faster every frame,
 * and when their speed passes 20 the object moves to Points[0], then to Points[1]. After that it
 * pauses the game and shows the mission-fail page.
 */
using UnityEngine;
using CoverShooter;

public class MovingPath : MonoBehaviour {

    public bool isstarted;

    float speed;
    public GameObject rotor1;
    public GameObject rotor2;

    public Transform[] Points;
    bool _movestarted;

    int _indx;

    // Update is called once per frame
    void Update () {

        if(isstarted)
        {
            rotor1.transform.Rotate(0,speed,0);
            rotor2.transform.Rotate(speed, 0, 0);

            // Speed grows by 0.01 per frame from zero, so passing 20 takes about 2000 frames.
            speed += 0.01f;

            if(speed>20 && !_movestarted)
            {
                iTween.MoveTo(this.gameObject, iTween.Hash("position",Points[_indx].position, "time",25f, "easeType", iTween.EaseType.easeInOutSine, "OnComplete", "MoveFar", "OnCompleteTarget", this.gameObject));
                // Rotation toward the first point starts 10 s into the 25 s move.
                iTween.RotateTo(this.gameObject, iTween.Hash("rotation", Points[_indx].eulerAngles, "time",20, "easeType", iTween.EaseType.easeInOutSine, "delay", 10));
                _movestarted = true;
            }
        }
	}

    void MoveFar()
    {
        // Points needs at least two entries for this second move.
        _indx++;
        iTween.MoveTo(this.gameObject, iTween.Hash("position", Points[_indx].position, "time", 20, "easeType", iTween.EaseType.easeInSine, "OnComplete", "SayFail"));
    }

    void SayFail()
    {
        GameManager.Paused = true;
        UIManager.obj.ShowMissionFail();
    }
}
