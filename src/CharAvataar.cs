/*
 * Recolours the top and trouser materials from button numbers, then loads the Offlinescene scene.
 */
using UnityEngine;

public class CharAvataar : MonoBehaviour
{
    public Material topmaterial;
    public Material pantmaterial;
    // Start is called before the first frame update
    void Start()
    {
        
    }

  

    /// <summary>
    /// Maps 1, 2 and 3 to red, blue and green. Any other number leaves the colour unchanged. Every
    /// renderer using this material changes with it.
    /// </summary>
    public void TopClick(int no)
    {
        if(no==1)
        {
            topmaterial.color = Color.red;
        }
        if (no == 2)
        {
            topmaterial.color = Color.blue;
        }
        if (no == 3)
        {
            topmaterial.color = Color.green;
        }

    }

    public void BotClick(int no)
    {
        if (no == 1)
        {
            pantmaterial.color = Color.red;
        }
        if (no == 2)
        {
            pantmaterial.color = Color.blue;
        }
        if (no == 3)
        {
            pantmaterial.color = Color.green;
        }

    }
    public void NextClick()
    {
        // Loads by scene name, so that scene must be in the build settings.
        Application.LoadLevel("Offlinescene");
    }

    
}
