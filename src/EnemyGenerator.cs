/*
 * After a first wait of 40 seconds and then every 30, fills the first empty slot in allenemies
 * with a new copy of enemyref at a random spawn point, so at most one enemy appears per check.
 */
using UnityEngine;

public class EnemyGenerator : MonoBehaviour
{
    public GameObject enemyref;
    public GameObject[] spawnposition;
    public GameObject[] allenemies;// Use this for initialization
    void Start()
    {
        Invoke("CheckSpawners", 40f);
    }


    void CheckSpawners()
    {
        Invoke("CheckSpawners", 30f);

        for(int i=0;i<allenemies.Length;i++)
        {
            if(allenemies[i]==null)
            {
                allenemies[i] = Instantiate(enemyref);
                allenemies[i].transform.position= spawnposition[UnityEngine.Random.Range(0, spawnposition.Length)].transform.position;
                print("EnemyGenerated..");
                break;
            }
        }
    }

}
