/*
 * Turns a left mouse click into a move request. The ray must hit a Clickable tile that is one of
 * the four neighbours of the player's current tile, and clicks are ignored while the player walks.
 * On success it clicks the tile, sets clickHappened and the board's clickedToken, and returns the
 * tile's cost; otherwise it returns 0.
 */
using UnityEngine;

public class ObjectClick : MonoBehaviour
{
    public Camera cam;
    public Board myBoard;
    /// <summary>
    /// GameManager clears this flag after it applies the clicked tile's card.
    /// </summary>
    public bool clickHappened = false;
    public int ClickOn()
    {
        int cost = 0;
        if (Input.GetMouseButtonDown(0) && !myBoard.playerMoving)
        {
            RaycastHit hit;
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                if (hit.collider.tag == "Clickable")
                {
                    // A null link next to the empty cell never matches a hit object, so only tiles
                    // that really are neighbours can be chosen.
                    if (myBoard.Player.GetComponent<Player>().myCurrentToken.GetComponent<Token>().North == hit.collider.gameObject || myBoard.Player.GetComponent<Player>().myCurrentToken.GetComponent<Token>().South == hit.collider.gameObject || myBoard.Player.GetComponent<Player>().myCurrentToken.GetComponent<Token>().East == hit.collider.gameObject || myBoard.Player.GetComponent<Player>().myCurrentToken.GetComponent<Token>().West == hit.collider.gameObject)
                    {
                        cost = hit.collider.GetComponent<Token>().Click();
                        clickHappened = true;
                        myBoard.clickedToken = hit.collider.GetComponent<Token>();
                    }
                }
            }
        }
        return cost;
    }
}
