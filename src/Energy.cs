/*
 * Shows a five-cell energy bar by driving each cell's Animator "On" and "Off" bools from
 * totalEnergy. Every frame while totalEnergy is below 5, the cell matching the current value is
 * switched off, so values 4 down to 0 turn off energy1 through energy5 in that order. Replenish
 * sets the count back to 5 and relights the cells through a chain of coroutines, each waiting 0.5
 * s before lighting its cell and starting the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Energy : MonoBehaviour
{
    public GameObject energy1;
    public GameObject energy2;
    public GameObject energy3;
    public GameObject energy4;
    public GameObject energy5;
    /// <summary>
    /// Public so other components can lower it; this class only ever sets it to 5.
    /// </summary>
    public float totalEnergy;

    // Start is called before the first frame update
    void Start()
    {
        totalEnergy = 5f;    
    }

    // Update is called once per frame
    void Update()
    {
        // Only the cell for the current value is touched each frame; cells turned off at higher
        // values stay off because only Replenish relights them.
        if (totalEnergy < 5)
        {
            if (totalEnergy == 4)
            {
                energy1.GetComponent<Animator>().SetBool("Off", true);
                energy1.GetComponent<Animator>().SetBool("On", false);
            }else if (totalEnergy == 3)
            {
                energy2.GetComponent<Animator>().SetBool("Off", true);
                energy2.GetComponent<Animator>().SetBool("On", false);
            } else if (totalEnergy == 2)
            {
                energy3.GetComponent<Animator>().SetBool("Off", true);
                energy3.GetComponent<Animator>().SetBool("On", false);
            } else if (totalEnergy == 1)
            {
                energy4.GetComponent<Animator>().SetBool("Off", true);
                energy4.GetComponent<Animator>().SetBool("On", false);
            }else if(totalEnergy == 0)
            {
                energy5.GetComponent<Animator>().SetBool("Off", true);
                energy5.GetComponent<Animator>().SetBool("On", false);
            }
        }
    }

    /// <summary>
    /// Refills from energy5 back to energy1, the reverse of the drain order, with 0.5 s between
    /// cells; the last cell lights 2 s after the call. totalEnergy is set back to 5 at once.
    /// </summary>
    public void Replenish()
    {
        totalEnergy = 5f;
        energy5.GetComponent<Animator>().SetBool("On", true);
        energy5.GetComponent<Animator>().SetBool("Off", false);
        StartCoroutine(Replenish1());
    }

    /// <summary>
    /// First link of the refill chain; each coroutine starts the next only after its own wait, so
    /// the 0.5 s gaps add up in sequence rather than all firing together.
    /// </summary>
    IEnumerator Replenish1()
    {
        yield return new WaitForSeconds(0.5f);
        energy4.GetComponent<Animator>().SetBool("On", true);
        energy4.GetComponent<Animator>().SetBool("Off", false);
        StartCoroutine(Replenish2());
    }

    IEnumerator Replenish2()
    {
        yield return new WaitForSeconds(0.5f);
        energy3.GetComponent<Animator>().SetBool("On", true);
        energy3.GetComponent<Animator>().SetBool("Off", false);
        StartCoroutine(Replenish3());
    }

    IEnumerator Replenish3()
    {
        yield return new WaitForSeconds(0.5f);
        energy2.GetComponent<Animator>().SetBool("On", true);
        energy2.GetComponent<Animator>().SetBool("Off", false);
        StartCoroutine(Replenish4());
    }

    IEnumerator Replenish4()
    {
        yield return new WaitForSeconds(0.5f);
        energy1.GetComponent<Animator>().SetBool("On", true);
        energy1.GetComponent<Animator>().SetBool("Off", false);
    }


}
