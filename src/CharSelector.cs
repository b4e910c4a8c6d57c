/*
 * Dresses one character model in one of five preset outfits. It does this by switching head,
 * jacket and glove objects on or off and by swapping textures on their skinned mesh renderers.
 * ShowCharNo is the entry point: it calls ShowFaceTexture and ShowPant, which index the texture
 * arrays, and it records the preset in currentcharno. OnEnable reapplies currentcharno, so the
 * model restores its last preset whenever it is re-enabled.
 */
using UnityEngine;

public class CharSelector : MonoBehaviour
{
    [Header("Textures")]
    public Texture[] FaceTextures;
    public Texture[] PantTextures;
    public Texture[] jacket2texture;
    public Texture[] jacket3texture;
    [Header("HeadSection")]
    public GameObject FaceSkin;
    public GameObject FaceMask;
    public GameObject Helmetnspecs;
    public GameObject wintercap;
    public GameObject cowboycap;
    public GameObject milcap;
    public GameObject Hair;

    [Header("MiddleSection")]
    public GameObject Jacket1;
    public GameObject Jacket2;
    public GameObject Jacket3;
    public GameObject Jacket4;
    public GameObject FullGloves;
    public GameObject ShortGloves;

    [Header("BottomSection")]
    public GameObject PantObject;

    /// <summary>
    /// -1 means no preset. ShowCharNo, and so OnEnable, does nothing for -1 or for any number
    /// outside 1 to 5.
    /// </summary>
    public int currentcharno=-1;
    public bool CharNoHere=true;
    public static int playerselectedno=-1;

    void OnEnable()
    {
         ShowCharNo(this.currentcharno);
    }
    /// <summary>
    /// Objects that a branch does not mention keep their previous state. For example, preset 1 sets
    /// the ShortGloves texture but not whether the gloves are shown, so they stay as the previous
    /// preset left them. The arrays need enough entries for the indices used here: FaceTextures 5,
    /// PantTextures 4, jacket3texture 2 and jacket2texture 2. Otherwise the call throws an
    /// IndexOutOfRangeException.
    /// </summary>
    public void ShowCharNo(int no)
    {
        if(no==1)
        {
            ShowFaceTexture(1);
            ShowPant(0);
            Helmetnspecs.SetActive(false);
            cowboycap.SetActive(false);
            wintercap.SetActive(false);
            Jacket1.SetActive(true);
            Jacket2.SetActive(false);
            Jacket3.SetActive(false);
            Jacket4.SetActive(false);
            FullGloves.SetActive(false);
            milcap.SetActive(true);
            Hair.SetActive(false);

            // Reading .material gives this renderer its own material instance, so the texture swap
            // does not change the shared material asset.
            Jacket3.GetComponent<SkinnedMeshRenderer>().material.mainTexture = jacket3texture[0];

            ShortGloves.GetComponent<SkinnedMeshRenderer>().material.mainTexture = jacket3texture[0];


            currentcharno = 1;

        }
        if(no==2)
        {
            ShowFaceTexture(3);
            ShowPant(3);
            Jacket1.SetActive(false);
            Jacket2.SetActive(false);
            Jacket3.SetActive(true);
            wintercap.SetActive(true);
            cowboycap.SetActive(false);
            Helmetnspecs.SetActive(false);
            milcap.SetActive(false);
            Hair.SetActive(false);
            Jacket4.SetActive(false);
            Jacket3.GetComponent<SkinnedMeshRenderer>().material.mainTexture = jacket3texture[1];
            FullGloves.SetActive(true);
            // The full gloves take the second jacket2texture entry. The short gloves in the other
            // presets share the jacket3texture entry used by the jacket.
            FullGloves.GetComponent<SkinnedMeshRenderer>().material.mainTexture = jacket2texture[1];
            ShortGloves.SetActive(false);
            currentcharno = 2;
          
        }
        if(no==3)
        {
            ShowFaceTexture(0);
            ShowPant(1);
            wintercap.SetActive(false);
            Jacket1.SetActive(false);
            Jacket2.SetActive(true);
            // Jacket2 is given a jacket3texture entry, not one from jacket2texture.
            Jacket2.GetComponent<SkinnedMeshRenderer>().material.mainTexture = jacket3texture[1];
            ShortGloves.SetActive(true);
            ShortGloves.GetComponent<SkinnedMeshRenderer>().material.mainTexture = jacket3texture[1];
            FullGloves.SetActive(false);
            Jacket3.SetActive(false);
            Jacket4.SetActive(false);
            cowboycap.SetActive(false);
            milcap.SetActive(false);
            Hair.SetActive(false);
            Helmetnspecs.SetActive(false);
            currentcharno = 3;
        }
        if (no == 4)
        {
            ShowFaceTexture(4);
            ShowPant(2);
            wintercap.SetActive(false);
            cowboycap.SetActive(false);
            milcap.SetActive(true);
            Helmetnspecs.SetActive(false);
            Jacket1.SetActive(false);
            Jacket2.SetActive(false);
            Jacket3.SetActive(true);
            Jacket4.SetActive(false);
            FullGloves.SetActive(false);
            ShortGloves.SetActive(true);
            ShortGloves.GetComponent<SkinnedMeshRenderer>().material.mainTexture = jacket3texture[0];
            Hair.SetActive(true);
            Jacket3.GetComponent<SkinnedMeshRenderer>().material.mainTexture = jacket3texture[0];
            currentcharno = 4;
        }
        if (no == 5)
        {
            ShowFaceTexture(2);
            ShowPant(0);
            wintercap.SetActive(false);
            cowboycap.SetActive(true);
            milcap.SetActive(false);
            Helmetnspecs.SetActive(false);
            Jacket1.SetActive(false);
            Jacket2.SetActive(false);
            Jacket3.SetActive(false);
            Jacket4.SetActive(true);
            FullGloves.SetActive(false);
            Hair.SetActive(true);
            FullGloves.SetActive(false);
            ShortGloves.SetActive(false);
            currentcharno = 5;
        }

    }

    public void ShowFaceMask()
    {
        FaceMask.SetActive(true);
    }
    public void HideFaceMask()
    {
        FaceMask.SetActive(false);
    }
    public void ShowFaceTexture(int index)
    {
        FaceSkin.GetComponent<SkinnedMeshRenderer>().material.mainTexture = FaceTextures[index];
        // Only face index 0, used by preset 3, shows the face mask. Every other index hides it, so
        // switching presets always resets the mask.
        if (index==0)
        {
            ShowFaceMask();
        }
        else
        {
            HideFaceMask();
        }
    }

   
    public void ShowPant(int indx)
    {
        // indx must be a valid PantTextures index. The presets use 0 to 3.
        PantObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture = PantTextures[indx];
    }
}
