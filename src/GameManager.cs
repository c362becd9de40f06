/*
 * Runs the turn loop. Awake sets up the board once; after that, each frame of the player's turn
 * charges accepted clicks against actions and applies the clicked tile's card. When actions run
 * out, three coroutines fire half a second apart, each trying one Shuffle and rebuilding neighbour
 * links after a move, then the turn is handed back and energy refilled. turns running out is the
 * loss and five friends is the win; either one only logs and stops input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public int actions = 5;
    public int turns = 20;
    public GameObject heart;
    public GameObject energy;
    public GameObject leaf;
    public Board board;
    public ObjectClick objectClick;
    private bool myTurn = true;
    public int count;
    private bool shuffle = false;

    /// <summary>
    /// Generate must come first; the second SetNeighbors call rebuilds the links after cards are
    /// dealt.
    /// </summary>
    private void Awake()
    {
        board.Generate();
        board.SetNeighbors();
        board.SetPersons();
        board.SetCards();
        board.SetNeighbors();
    }
    private void Update()
    {
        // Actions reset at once while myTurn stays false until stop3 runs, so no input is taken
        // during the three shuffles; one leaf is removed per lost turn.
        if (actions <= 0)
        {
            myTurn = false;
            StartCoroutine(stop());
            actions = 5;
            turns -= 1;
            leaf.GetComponent<Leafs>().DestroyLeaf(turns);
        }
        if (turns <= 0)
        {
            Debug.Log("Perdiste");
            myTurn = false;
        }

        if (myTurn)
        {

            // ClickOn returns the accepted click's cost, which is taken off both counters; a cost
            // of 1 turns 5 actions into 4.
            int actionValue = 0;
            actionValue -= objectClick.ClickOn();
            actions += actionValue;
            energy.GetComponent<Energy>().totalEnergy += actionValue;

            board.CheckClick();
            if (objectClick.clickHappened)
            {
                // clickedToken was set by ClickOn this frame, so its card applies right after the
                // click.
                CheckCards(board.clickedToken);
                objectClick.clickHappened = false;
            }
        }
        if (board.FriendsFound >= 5)
        {
            Debug.Log("Ganaste");
            myTurn = false;
        }
    }

    /// <summary>
    /// A card pays out once: reward is cleared after use, though frost does not check it.
    /// </summary>
    void CheckCards(Token temp)
    {
        if (temp != null)
        { 
            if (temp.myCard != Token.Cards.NONE)
            {
                if (temp.myCard == Token.Cards.PLUS_ONE_TURN)
                {
                    if (temp.reward)
                    {
                        turns += 1;
                        leaf.GetComponent<Leafs>().CreateLeaf(turns);
                        temp.reward = false;
                    }
                }
                else if (temp.myCard == Token.Cards.DOWN_TREE_TURNS)
                {
                    if (temp.reward)
                    {
                        // The three turns are removed one at a time so that the leaf for each new
                        // count is destroyed.
                        turns -= 1;
                        leaf.GetComponent<Leafs>().DestroyLeaf(turns);
                        turns -= 1;
                        leaf.GetComponent<Leafs>().DestroyLeaf(turns);
                        turns -= 1;
                        leaf.GetComponent<Leafs>().DestroyLeaf(turns);
                        temp.reward = false;
                    }
                }
                else if (temp.myCard == Token.Cards.NO_HEARTH)
                {
                    heart.GetComponent<Heart>().frost = true;
                }
                else if (temp.myCard == Token.Cards.VIEW_CARD)
                {
                    if (temp.reward)
                    {
                        temp.reward = false;
                        ViewCards(temp);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Flips the four neighbours and applies their friends and cards; a reveal next to another
    /// reveal spreads once, since each pays once.
    /// </summary>
    void ViewCards(Token token)
    {
        Token neighbor = null;
        if (token.North != null)
        {
            neighbor = token.North.GetComponent<Token>();
            neighbor.Flip();
            board.CheckTokenPerson(neighbor);
            CheckCards(neighbor);

        }
        if (token.South != null)
        {
            neighbor = token.South.GetComponent<Token>();
            neighbor.Flip();
            board.CheckTokenPerson(neighbor);
            CheckCards(neighbor);
        }
        if (token.East != null)
        {
            neighbor = token.East.GetComponent<Token>();
            neighbor.Flip();
            board.CheckTokenPerson(neighbor);
            CheckCards(neighbor);
        }
        if (token.West != null)
        {
            neighbor = token.West.GetComponent<Token>();
            neighbor.Flip();
            board.CheckTokenPerson(neighbor);
            CheckCards(neighbor);
        }
    }
    IEnumerator stop()
    {
        // Each link of the chain waits half a second and tries one shuffle; a failed Shuffle
        // leaves the links as they were.
        yield return new WaitForSeconds(0.5f);

        shuffle = board.Shuffle();
        if (shuffle) board.SetNeighbors();
        StartCoroutine(stop2());       
    }
    IEnumerator stop2()
    {
        yield return new WaitForSeconds(0.5f);

        shuffle = board.Shuffle();
        if (shuffle) board.SetNeighbors();
        StartCoroutine(stop3());       
    }
    IEnumerator stop3()
    {
        yield return new WaitForSeconds(0.5f);

        shuffle = board.Shuffle();
        if (shuffle) board.SetNeighbors();
        // Only the last link hands the turn back and refills energy.
        myTurn = true;
        energy.GetComponent<Energy>().Replenish();
    }
}
