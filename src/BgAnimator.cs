/*
 * Scrolls three UI images to the right by one unit per frame as an endless strip. Each image sits
 * one image width, less 10 units of overlap, to the left of the one before it. An image whose
 * local x reaches the screen width jumps back behind the image that trails it.
 */
using UnityEngine;

public class BgAnimator : MonoBehaviour
{
    float _imgwid;
    Vector3 speed=new Vector3(1f,0f,0f);
    public GameObject[] spr;
    // Use this for initialization
    void Start()
    {
        
    }

    void OnEnable()
    {
        _imgwid = spr[0].GetComponent<RectTransform>().sizeDelta.x;
        spr[0].transform.localPosition = Vector3.zero;
        // With an image width of 500, spr[0] starts at 0, spr[1] at -490 and spr[2] at -980.
        spr[1].transform.localPosition = spr[0].transform.localPosition - new Vector3(_imgwid - 10, 0f, 0f);
        spr[2].transform.localPosition = spr[1].transform.localPosition - new Vector3(_imgwid - 10, 0f, 0f);

    }

    // Update is called once per frame
    void Update()
    {
        spr[0].transform.localPosition += speed ;
        spr[1].transform.localPosition += speed;
        spr[2].transform.localPosition += speed;
        if(spr[0].transform.localPosition.x>=Screen.width)
        {
            spr[0].transform.localPosition = spr[2].transform.localPosition - new Vector3(_imgwid - 10, 0f, 0f);
        }

        if(spr[1].transform.localPosition.x >= Screen.width)
        {
            spr[1].transform.localPosition = spr[0].transform.localPosition - new Vector3(_imgwid - 10, 0f, 0f);
        }
        if (spr[2].transform.localPosition.x >= Screen.width)
        {
            spr[2].transform.localPosition = spr[1].transform.localPosition - new Vector3(_imgwid - 10, 0f, 0f);
        }
    }
}
