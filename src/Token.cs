/*
 * A board tile that flips and may hold a card. Click always returns 1: the first call plays the
 * Click animation, marks the tile flipped and logs any card, and later calls show the point object
 * instead. Flip only sets the animation and flag, with no log or points.
 */
using UnityEngine;

public class Token : MonoBehaviour
{
    public int x; //indice para extraer la X
    public int z; //indice para extraer la Z
    public Material test;
    MeshRenderer rnd;
    public GameObject point;
    public bool isFlipped;
    public bool reward;
    public GameObject North;
    public GameObject South;
    public GameObject East;
    public GameObject West;
    public Animator animator;
    public bool isPerson;
    public bool isGood;
    public GameObject person;

    /// <summary>
    /// NONE is the default, so Click logs only tiles given another card.
    /// </summary>
    public enum Cards { NONE, PLUS_ONE_TURN, DOWN_TREE_TURNS, VIEW_CARD, NO_HEARTH };

    public Cards myCard = Cards.NONE;

    // Start is called before the first frame update
    void Start()
    {
        rnd = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public int Click()
    {
        int points = 0;
        if (isFlipped == false)
        {
            animator.SetBool("Click", true);
            isFlipped = true;
            if (myCard != Cards.NONE)
                Debug.Log(myCard);
            points = points + 1;
        }
        else
        {
            point.SetActive(true);
            points = points + 1;
        }
        return points;
    }

    public void Flip()
    {
        animator.SetBool("Click", true);
        isFlipped = true;
    }

    public Vector3 GetPoint()
    {
        return point.transform.position;
    }
}
