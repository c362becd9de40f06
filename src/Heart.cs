/*
 * Speeds up the heart's animation as the player gets closer to the nearest of five characters.
 * Each frame it finds the spawned clones by name, takes the smallest player distance and picks
 * anim.speed 1 to 4 from the slow, midSlow and Fast thresholds. While frost is true the Frozen
 * animation plays instead, until frostTimer reads 0, when frost clears, the timer goes back to 5
 * and Frozen is turned off.
 */
using UnityEngine;

public class Heart : MonoBehaviour
{
    GameObject meeple1;
    GameObject meeple2;
    GameObject meeple3;
    GameObject meeple4;
    GameObject meeple5;
    GameObject player;
    float dist1;
    float dist2;
    float dist3;
    float dist4;
    float dist5;
    public float slow;
    public float midSlow;
    public float Fast;
    Animator anim;
    public bool frost;
    public int frostTimer;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        frostTimer = 5;
        frost = false;
    }

    // Update is called once per frame
    void Update()
    {
        meeple1 = GameObject.Find("Personaje1(Clone)");
        meeple2 = GameObject.Find("Personaje2(Clone)");
        meeple3 = GameObject.Find("Personaje3(Clone)");
        meeple4 = GameObject.Find("Personaje4(Clone)");
        meeple5 = GameObject.Find("Personaje5(Clone)");
        // GameObject.Find runs every frame, and the names must match the "(Clone)" suffix Unity
        // gives instantiated objects.
        player = GameObject.Find("FinalPlayer(Clone)");
        if (!frost) {
            dist1 = Mathf.Abs(Vector3.Distance(meeple1.transform.position, player.transform.position));
            dist2 = Mathf.Abs(Vector3.Distance(meeple2.transform.position, player.transform.position));
            dist3 = Mathf.Abs(Vector3.Distance(meeple3.transform.position, player.transform.position));
            dist4 = Mathf.Abs(Vector3.Distance(meeple4.transform.position, player.transform.position));
            dist5 = Mathf.Abs(Vector3.Distance(meeple5.transform.position, player.transform.position));

            float minimo = dist1;
            if (minimo > dist2) { minimo = dist2; }
            if (minimo > dist3) { minimo = dist3; }
            if (minimo > dist4) { minimo = dist4; }
            if (minimo > dist5) { minimo = dist5; }

            Debug.Log(minimo + "ESTE");

            // Thresholds are expected as slow > midSlow > Fast; for example with 10, 6 and 3, a
            // nearest distance of 4 gives speed 3 and 2 gives speed 4.
            if (minimo > slow)
            {
                anim.speed = 1;
            }
            else if (minimo < slow && minimo > midSlow)
            {
                anim.speed = 2;
            }
            else if (minimo < midSlow && minimo > Fast)
            {
                anim.speed = 3;
            }
            else if (minimo < Fast)
            {
                anim.speed = 4;
            }
        }
        else
        {
            anim.SetBool("Frozen", true);
            if (frostTimer == 0)
            {
                frost = false;
                frostTimer = 5;
                anim.SetBool("Frozen", false);
            }
        }

    }
}
