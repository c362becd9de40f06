/*
 * Turns the player about its vertical axis by horizontal mouse movement and remembers the last
 * "Clickable" trigger it entered as myCurrentToken.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public Camera cam;
    public GameObject myCurrentToken;
    public int numberOfAccion;
    public int x;
    public int z;
    public List<Token> path;
    public float sensibility;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        RotateAt();

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Clickable")
        {
            myCurrentToken = other.gameObject;
        }
    }

    public void RotateAt()
    {
        cam = GetComponentInChildren<Camera>();
        // Mouse X is this frame's horizontal mouse delta, so a delta of 0.5 with sensibility 4
        // turns the player by 2 degrees.
        float rotationNumber = Input.GetAxis("Mouse X")*sensibility;
        transform.Rotate(0, rotationNumber, 0);
    }

    bool reachDestination(int current, int target)
    {
        if (target - current == 0) return true; else return false;
    }

    /// <summary>
    /// A zero difference counts as positive, so equal values return true.
    /// </summary>
    bool isPositive(int current, int target)
    {
        if (target - current < 0)
            return false;
        else
            return true;
    }
}
