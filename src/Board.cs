/*
 * Builds a grid of randomly chosen terrain tiles with at most one empty cell, links each tile to
 * its four neighbours, hides five friends on fixed cells and deals reward cards over the remaining
 * tiles. Generate must fill the tokens array first; SetNeighbors, SetPersons and SetCards all read
 * it. During play, CheckClick walks the player toward the clicked tile and reveals any friend
 * there through CheckTokenPerson. Shuffle slides one tile into the empty cell and tracks that cell
 * in nullX and nullZ, so neighbour links must be rebuilt after every successful slide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class Board : MonoBehaviour
{
    public GameObject friend;
    public GameObject heart;
    public int sizeX;
    public int sizeZ;
    public GameObject tokenPiedra;
    public GameObject tokenLago;
    public GameObject tokenPasto;
    public GameObject vista;
    public GameObject corazon;
    public GameObject plus;
    public GameObject resta;
    public GameObject player;
    public float playerSpeed;
    /// <summary>
    /// Tile objects indexed [x, z]; at most one cell is null, and that empty cell is the one
    /// recorded in nullX and nullZ.
    /// </summary>
    private GameObject[,] tokens;
    public Camera cam;
    private bool sumFriends = false;
    public GameObject p1;
    public GameObject p2;
    public GameObject p3;
    public GameObject p4;
    public GameObject p5;
    /// <summary>
    /// Tile that ObjectClick last accepted; CheckClick clears it once the player arrives on that
    /// tile's point.
    /// </summary>
    public Token clickedToken = null;
    /// <summary>
    /// Raised once per revealed friend in CheckTokenPerson; GameManager declares the win when it
    /// reaches 5.
    /// </summary>
    public int FriendsFound = 0;
    public GameObject Player;
    private bool missingToken = false;
    /// <summary>
    /// True from the start of a walk until arrival; while it is set, ObjectClick ignores clicks and
    /// CheckClick keeps stepping the player.
    /// </summary>
    public bool playerMoving;
    /// <summary>
    /// Column of the empty cell; Shuffle moves it by one each time a tile slides in, and nullZ
    /// below does the same for the row.
    /// </summary>
    private int nullX;
    private int nullZ;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Polled every frame of the player's turn, so a walk advances one MovePlayer step per call and
    /// pauses whenever the turn is not active.
    /// </summary>
    public void CheckClick()
    {
        // A walk starts only on a flipped tile whose point marker is still visible; hiding the
        // marker right away stops the same tile from starting a second walk.
        if (clickedToken != null && clickedToken.isFlipped && clickedToken.point.activeSelf && !playerMoving)
        {
            playerMoving = true;
            clickedToken.point.SetActive(false);
        }
        if (playerMoving)
        {
            MovePlayer();

            // Arrival uses a 0.4-unit radius rather than an exact match, because each MovePlayer
            // step has length playerSpeed * deltaTime and seldom lands exactly on the point.
            if (Vector3.Distance(this.Player.transform.position, clickedToken.point.transform.position) <= 0.4f)
            {
                playerMoving = false;
                clickedToken = null;

            }
        }
        // Runs every frame with whatever is clicked, including null after arrival; the reward flag
        // inside CheckTokenPerson keeps a friend from being counted twice.
        CheckTokenPerson(clickedToken);
    }



    /// <summary>
    /// Reveals a hidden friend on the tile at most once, because reward is set once it is paid.
    /// Each find shows the friend's mesh, raises FriendsFound and the Friends count, takes one from
    /// the Heart's frostTimer and sets the foundP flag that matches the tile's creation cell.
    /// </summary>
    public void CheckTokenPerson(Token token)
    {
        if (token != null)
        {
            if (token.isPerson && !token.reward)
            {
                token.person.GetComponent<MeshRenderer>().enabled = true;
                FriendsFound++;
                friend.GetComponent<Friends>().num++;
                token.reward = true;
                heart.GetComponent<Heart>().frostTimer--;
                // A tile keeps its creation cell in x and z when Shuffle moves it; these must match
                // the cells used in SetPersons.
                if (token.x == 0 && token.z == 4)
                {
                    friend.GetComponent<Friends>().foundP1 = true;
                }
                else if (token.x == 11 && token.z == 9)
                {
                    friend.GetComponent<Friends>().foundP2 = true;
                }
                else if (token.x == 8 && token.z == 4)
                {
                    friend.GetComponent<Friends>().foundP3 = true;
                }
                else if (token.x == 6 && token.z == 8)
                {
                    friend.GetComponent<Friends>().foundP4 = true;
                }
                else if (token.x == 10 && token.z == 0)
                {
                    friend.GetComponent<Friends>().foundP5 = true;
                }
            }
        }
    }

    public void Generate()
    {
        // Size comes from the inspector values; SetPersons and SetNeighbors assume at least 12 by
        // 10.
        tokens = new GameObject[sizeX, sizeZ];
        for (int x = 0; x < sizeX; x++)
        {
            // y here is the z index of the grid.
            for (int y = 0; y < sizeZ; y++)
            {
                CreateToken(x, y);
            }
        }
        // The start tile is clicked before the player exists; the value Click returns is ignored.
        tokens[0, 0].GetComponent<Token>().Click();
        Player = Instantiate(player);
        // The player starts on the point of tile [0, 0], wherever the board size puts it.
        Player.transform.localPosition = tokens[0, 0].GetComponent<Token>().GetPoint();
        // The camera follower is switched on only after the player exists, because its FixedUpdate
        // reads follow every physics step.
        cam.GetComponent<Camera_follow>().enabled = true;
        cam.GetComponent<Camera_follow>().follow = this.Player.transform;
    }




    /// <summary>
    /// Creates the tile for cell [x, z], or leaves that cell empty the first time IsTokenMissing
    /// says so.
    /// </summary>
    private void CreateToken(int x, int z)
    {
        // The empty cell is never in column 0 or row 0, so [0, 0] always holds the start tile;
        // once a cell is left empty, the missingToken flag stops any further cells from being left
        // empty.
        if (!missingToken && x != 0 && z != 0)
        {
            if (IsTokenMissing())
            {
                missingToken = true;
                tokens[x, z] = null;
                nullX = x;
                nullZ = z;
                return;
            }
        }
        // The integer range is 0 to 29: 0 to 9 gives tokenPiedra, 10 to 19 gives tokenLago and 20
        // to 29 gives tokenPasto, so each is about one third likely.
        int type = Random.Range(0, 30);
        GameObject token = null;
        if (type < 10)
        {
            token = Instantiate(tokenPiedra);
        }
        else if (type < 20)
        {
            token = Instantiate(tokenLago);
        }
        else
        {
            token = Instantiate(tokenPasto);
        }
        tokens[x, z] = token;
        token.name = "Token " + x + "," + z;
        token.GetComponent<Token>().x = x;
        token.GetComponent<Token>().z = z;
        token.transform.parent = transform;
        // Centres the grid on the origin with one unit per cell; with sizeX = 12, x = 0 sits at
        // -5.5 and x = 11 at 5.5. Shuffle repeats this formula when it moves a tile.
        token.transform.position = new Vector3(x - sizeX * 0.5f + 0.5f, 0, z - sizeZ * 0.5f + 0.5f);
    }
    /// <summary>
    /// Returns null for the empty cell.
    /// </summary>
    public GameObject GetToken(int x, int z)
    {
        return tokens[x, z];
    }
    /// <summary>
    /// The float range 1 to 10 is missing only at 5 or below, a chance of 4 / 9; so cell [1, 1],
    /// the first one checked, ends up empty about 44% of the time.
    /// </summary>
    bool IsTokenMissing()
    {
        float random = Random.Range(1f, 10f);
        if (random > 5)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    void MovePlayer()
    {
        // Zeroing y keeps the player at its own height, and normalizing makes each step exactly
        // playerSpeed * deltaTime long in world space, whatever the distance left.
        var dir = clickedToken.GetPoint() - this.Player.transform.position;
        dir.y = 0;
        this.Player.transform.Translate(dir.normalized * playerSpeed * Time.deltaTime, Space.World);
    }
    /// <summary>
    /// Links each tile to its four neighbours (North is z - 1, South is z + 1); a link to the empty
    /// cell or off the board is null.
    /// </summary>
    public void SetNeighbors()
    {
        // Every link is cleared first, so a link to a cell that Shuffle has since emptied or
        // refilled does not carry over.
        foreach (GameObject token in tokens)
        {
            if (token != null)
            {
                Token links = token.GetComponent<Token>();
                links.North = links.South = links.East = links.West = null;
            }
        }
        // The four corners are linked first; each corner has only two possible neighbours.
        if (tokens[0, 0] != null)
        {
            //tokenos esquina superior izquierda
            tokens[0, 0].GetComponent<Token>().North = null;
            tokens[0, 0].GetComponent<Token>().West = null;
        }
        if (tokens[0, 0] != null && tokens[0, 1] != null)
        {
            tokens[0, 0].GetComponent<Token>().South = tokens[0, 1];
        }
        if (tokens[0, 0] != null && tokens[1, 0] != null)
            tokens[0, 0].GetComponent<Token>().East = tokens[1, 0];


        // Corner [sizeX - 1, 0]; like the other far corners, it reads index sizeX - 2 and so needs
        // at least two columns and two rows.
        if (tokens[sizeX - 1, 0] != null)
            tokens[sizeX - 1, 0].GetComponent<Token>().North = null;
        if (tokens[sizeX - 1, 0] != null && tokens[sizeX - 2, 0] != null)
            tokens[sizeX - 1, 0].GetComponent<Token>().West = tokens[sizeX - 2, 0];
        if (tokens[sizeX - 1, 0] != null && tokens[sizeX - 1, 1] != null)
            tokens[sizeX - 1, 0].GetComponent<Token>().South = tokens[sizeX - 1, 1];
        if (tokens[sizeX - 1, 0] != null)
            tokens[sizeX - 1, 0].GetComponent<Token>().East = null;


        // Corner [0, sizeZ - 1].
        if (tokens[0, sizeZ - 1] != null && tokens[0, sizeZ - 2] != null)
            tokens[0, sizeZ - 1].GetComponent<Token>().North = tokens[0, sizeZ - 2];
        if (tokens[0, sizeZ - 1] != null)
            tokens[0, sizeZ - 1].GetComponent<Token>().West = null;
        if (tokens[0, sizeZ - 1] != null)
            tokens[0, sizeZ - 1].GetComponent<Token>().South = null;
        if (tokens[0, sizeZ - 1] != null && tokens[1, sizeZ - 1] != null)
            tokens[0, sizeZ - 1].GetComponent<Token>().East = tokens[1, sizeZ - 1];


        // Corner [sizeX - 1, sizeZ - 1].
        if (tokens[sizeX - 1, sizeZ - 1] != null && tokens[sizeX - 1, sizeZ - 2] != null)
            tokens[sizeX - 1, sizeZ - 1].GetComponent<Token>().North = tokens[sizeX - 1, sizeZ - 2];
        if (tokens[sizeX - 1, sizeZ - 1] != null && tokens[sizeX - 2, sizeZ - 1] != null)
            tokens[sizeX - 1, sizeZ - 1].GetComponent<Token>().West = tokens[sizeX - 2, sizeZ - 1];
        if (tokens[sizeX - 1, sizeZ - 1] != null)
            tokens[sizeX - 1, sizeZ - 1].GetComponent<Token>().South = null;
        if (tokens[sizeX - 1, sizeZ - 1] != null)
            tokens[sizeX - 1, sizeZ - 1].GetComponent<Token>().East = null;


        //Tokens que estan en los costados
        for (int x = 1; x < Mathf.Max(sizeX, sizeZ) - 1; x++)
        {
            // Row edges: cells 1 to sizeX - 2 of row 0 and of row sizeZ - 1; the corners were
            // linked above.
            if (x < sizeX - 1)
            {
                //north
                if (tokens[x, 0] != null)
                    tokens[x, 0].GetComponent<Token>().North = null;
                //west
                if (tokens[x, 0] != null && tokens[x - 1, 0] != null)
                    tokens[x, 0].GetComponent<Token>().West = tokens[x - 1, 0];
                //south
                if (tokens[x, 0] != null && tokens[x, 1] != null)
                    tokens[x, 0].GetComponent<Token>().South = tokens[x, 1];
                //east
                if (tokens[x, 0] != null && tokens[x + 1, 0] != null)
                    tokens[x, 0].GetComponent<Token>().East = tokens[x + 1, 0];

                //north
                if (tokens[x, sizeZ - 1] != null && tokens[x, sizeZ - 2] != null)
                    tokens[x, sizeZ - 1].GetComponent<Token>().North = tokens[x, sizeZ - 2];
                //west
                if (tokens[x, sizeZ - 1] != null && tokens[x - 1, sizeZ - 1] != null)
                    tokens[x, sizeZ - 1].GetComponent<Token>().West = tokens[x - 1, sizeZ - 1];
                //south
                if (tokens[x, sizeZ - 1] != null)
                    tokens[x, sizeZ - 1].GetComponent<Token>().South = null;
                //east
                if (tokens[x, sizeZ - 1] != null && tokens[x + 1, sizeZ - 1] != null)
                    tokens[x, sizeZ - 1].GetComponent<Token>().East = tokens[x + 1, sizeZ - 1];
            }
            // The column edges run along z, so they stop at sizeZ.
            if (x < sizeZ - 1)
            {
                //north
                if (tokens[0, x] != null && tokens[0, x - 1] != null)
                    tokens[0, x].GetComponent<Token>().North = tokens[0, x - 1];
                //west
                if (tokens[0, x] != null)
                    tokens[0, x].GetComponent<Token>().West = null;
                //south
                if (tokens[0, x] != null && tokens[0, x + 1] != null)
                    tokens[0, x].GetComponent<Token>().South = tokens[0, x + 1];
                //east
                if (tokens[0, x] != null && tokens[1, x] != null)
                    tokens[0, x].GetComponent<Token>().East = tokens[1, x];

                //north
                if (tokens[sizeX - 1, x] != null && tokens[sizeX - 1, x - 1] != null)
                    tokens[sizeX - 1, x].GetComponent<Token>().North = tokens[sizeX - 1, x - 1];
                //west
                if (tokens[sizeX - 1, x] != null && tokens[sizeX - 2, x] != null)
                    tokens[sizeX - 1, x].GetComponent<Token>().West = tokens[sizeX - 2, x];
                //south
                if (tokens[sizeX - 1, x] != null && tokens[sizeX - 1, x + 1] != null)
                    tokens[sizeX - 1, x].GetComponent<Token>().South = tokens[sizeX - 1, x + 1];
                //east
                if (tokens[sizeX - 1, x] != null)
                    tokens[sizeX - 1, x].GetComponent<Token>().East = null;
            }
        }
        // Interior cells have all four neighbours on the board, so only the empty cell can leave a
        // link null.
        for (int x = 1; x < sizeX - 1; x++)
        {
            for (int z = 1; z < sizeZ - 1; z++)
            {
                //north
                if (tokens[x, z - 1] != null && tokens[x, z] != null)
                {
                    tokens[x, z].GetComponent<Token>().North = tokens[x, z - 1];
                }
                //west
                if (tokens[x - 1, z] != null && tokens[x, z] != null)
                    tokens[x, z].GetComponent<Token>().West = tokens[x - 1, z];
                //south
                if (tokens[x, z + 1] != null && tokens[x, z] != null)
                    tokens[x, z].GetComponent<Token>().South = tokens[x, z + 1];
                //east
                if (tokens[x + 1, z] != null && tokens[x, z] != null)
                    tokens[x, z].GetComponent<Token>().East = tokens[x + 1, z];
            }
        }
    }
    /// <summary>
    /// Places friends p1 to p5 on the fixed cells [0,4], [11,9], [8,4], [6,8] and [10,0]. These
    /// cells must exist and must not be the empty cell, since their tokens are used without a null
    /// check.
    /// </summary>
    public void SetPersons()
    {
        tokens[0, 4].GetComponent<Token>().isPerson = true;
        GameObject p1Copy = Instantiate(p1);
        // The friend is placed at the world position of the tile's point marker before it is
        // parented to the tile.
        p1Copy.transform.localPosition = tokens[0, 4].GetComponent<Token>().point.transform.position;
        tokens[0, 4].GetComponent<Token>().person = p1Copy;
        // The friend rides on its tile, so Shuffle moves both.
        p1Copy.transform.parent = tokens[0, 4].transform;
        // The friend stays hidden until CheckTokenPerson turns its renderer on.
        p1Copy.GetComponent<MeshRenderer>().enabled = false;

        tokens[11, 9].GetComponent<Token>().isPerson = true;
        GameObject p2Copy = Instantiate(p2);
        p2Copy.transform.localPosition = tokens[11, 9].GetComponent<Token>().point.transform.position;
        tokens[11, 9].GetComponent<Token>().person = p2Copy;
        p2Copy.transform.parent = tokens[11, 9].transform;
        p2Copy.GetComponent<MeshRenderer>().enabled = false;

        tokens[8, 4].GetComponent<Token>().isPerson = true;
        GameObject p3Copy = Instantiate(p3);
        p3Copy.transform.localPosition = tokens[8, 4].GetComponent<Token>().point.transform.position;
        tokens[8, 4].GetComponent<Token>().person = p3Copy;
        p3Copy.transform.parent = tokens[8, 4].transform;
        p3Copy.GetComponent<MeshRenderer>().enabled = false;

        tokens[6, 8].GetComponent<Token>().isPerson = true;
        GameObject p4Copy = Instantiate(p4);
        p4Copy.transform.localPosition = tokens[6, 8].GetComponent<Token>().point.transform.position;
        tokens[6, 8].GetComponent<Token>().person = p4Copy;
        p4Copy.transform.parent = tokens[6, 8].transform;
        p4Copy.GetComponent<MeshRenderer>().enabled = false;

        tokens[10, 0].GetComponent<Token>().isPerson = true;
        GameObject p5Copy = Instantiate(p5);
        p5Copy.transform.localPosition = tokens[10, 0].GetComponent<Token>().point.transform.position;
        tokens[10, 0].GetComponent<Token>().person = p5Copy;
        p5Copy.transform.parent = tokens[10, 0].transform;
        p5Copy.GetComponent<MeshRenderer>().enabled = false;

    }
    /// <summary>
    /// Tries to slide one neighbouring tile into the empty cell and returns whether a tile moved.
    /// The moved tile takes the empty cell's world position, and the cell it left becomes the new
    /// empty cell.
    /// </summary>
    public bool Shuffle()
    {
        bool up = false;
        bool down = false;
        bool right = false;
        bool left = false;
        // These flags mark which neighbours of the empty cell lie on the board.
        if (nullX > 0)
            left = true;
        if (nullX < sizeX - 1)
            right = true;
        if (nullZ > 0)
            up = true;
        if (nullZ < sizeZ - 1)
            down = true;
        // The float range 0 to 40 splits into four bands of 10: up, down, right and left. For
        // example, 23.7 picks right; if nullX < sizeX - 1, tile [nullX + 1, nullZ] moves into the
        // empty cell and nullX goes up by one.
        float random = Random.Range(0f, 40f);
        Player currentPlayer = this.Player.GetComponent<Player>();
        if (random < 10 && up != false)
        {
            // The tile the player stands on is never moved. In that case no other band matches the
            // same number, so the call returns false.
            if(currentPlayer.myCurrentToken != tokens[nullX, nullZ - 1])
            {
                tokens[nullX, nullZ] = tokens[nullX, nullZ - 1];
                tokens[nullX, nullZ].transform.position = new Vector3(nullX - sizeX * 0.5f + 0.5f, 0, nullZ - sizeZ * 0.5f + 0.5f);
                tokens[nullX, nullZ - 1] = null;
                nullZ--;
                return true;
            }
        }
        if (random < 20 && down != false && random >= 10)
        {
            if(currentPlayer.myCurrentToken != tokens[nullX, nullZ + 1])
            {
                tokens[nullX, nullZ] = tokens[nullX, nullZ + 1];
                tokens[nullX, nullZ].transform.position = new Vector3(nullX - sizeX * 0.5f + 0.5f, 0, nullZ - sizeZ * 0.5f + 0.5f);
                tokens[nullX, nullZ + 1] = null;
                nullZ++;
                return true;
            }
        }
        if (random < 30 && right != false && random >= 20)
        {
            if(currentPlayer.myCurrentToken != tokens[nullX + 1, nullZ])
            { 
                tokens[nullX, nullZ] = tokens[nullX + 1, nullZ];
                tokens[nullX, nullZ].transform.position = new Vector3(nullX - sizeX * 0.5f + 0.5f, 0, nullZ - sizeZ * 0.5f + 0.5f);
                tokens[nullX + 1, nullZ] = null;
                nullX++;
                return true;
            }
        }
        if (random < 40 && left != false && random >= 30)
        {
            if(currentPlayer.myCurrentToken != tokens[nullX - 1, nullZ])
            {
                tokens[nullX, nullZ] = tokens[nullX - 1, nullZ];
                tokens[nullX, nullZ].transform.position = new Vector3(nullX - sizeX * 0.5f + 0.5f, 0, nullZ - sizeZ * 0.5f + 0.5f);
                tokens[nullX - 1, nullZ] = null;
                nullX--;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Deals 10 plus-one, 5 minus-three, 4 reveal and 8 frost cards to distinct non-friend tiles,
    /// dealt in that order, each armed with reward to pay once.
    /// </summary>
    public void SetCards()
    {
        // The pool holds every cell, the empty cell's null included; a tile drawn for a card is
        // removed, so no tile gets two cards.
        List<GameObject> tokensInMatch = new List<GameObject>();
        for (int x = 0; x < sizeX; x++)
        {
            for (int z = 0; z < sizeZ; z++)
            {
                tokensInMatch.Add(tokens[x, z]);
            }
        }

        int token;
        int LIMITCARD1 = 10;
        int LIMITCARD2 = 5;
        int LIMITCARD3 = 4;
        int LIMITCARD4 = 8;

        while (LIMITCARD1 > 0 || LIMITCARD2 > 0 || LIMITCARD3 > 0 || LIMITCARD4 > 0)
        {
            // Tiles that fail the checks below stay in the pool and can be drawn again. The loop
            // ends only once all 27 cards are dealt, so the board needs at least 27 tiles without
            // a friend.
            token = Random.Range(0, tokensInMatch.Count);
            // The empty cell and friend tiles are passed over; on any pass, only the first card
            // type with cards left is dealt.
            if (tokensInMatch[token] != null)
            {
                if (LIMITCARD1 > 0 && !tokensInMatch[token].GetComponent<Token>().isPerson)
                {
                    tokensInMatch[token].GetComponent<Token>().myCard = Token.Cards.PLUS_ONE_TURN;
                    tokensInMatch[token].GetComponent<Token>().reward = true;
                    LIMITCARD1--;
                    tokensInMatch.Remove(tokensInMatch[token]);
                    continue;
                }
                else if (LIMITCARD2 > 0 && !tokensInMatch[token].GetComponent<Token>().isPerson)
                {
                    tokensInMatch[token].GetComponent<Token>().myCard = Token.Cards.DOWN_TREE_TURNS;
                    tokensInMatch[token].GetComponent<Token>().reward = true;
                    LIMITCARD2--;
                    tokensInMatch.Remove(tokensInMatch[token]);
                    continue;
                }
                else if (LIMITCARD3 > 0 && !tokensInMatch[token].GetComponent<Token>().isPerson)
                {
                    tokensInMatch[token].GetComponent<Token>().myCard = Token.Cards.VIEW_CARD;
                    tokensInMatch[token].GetComponent<Token>().reward = true;
                    LIMITCARD3--;
                    tokensInMatch.Remove(tokensInMatch[token]);
                    continue;
                }
                else if (LIMITCARD4 > 0 && !tokensInMatch[token].GetComponent<Token>().isPerson)
                {
                    tokensInMatch[token].GetComponent<Token>().myCard = Token.Cards.NO_HEARTH;
                    tokensInMatch[token].GetComponent<Token>().reward = true;
                    LIMITCARD4--;
                    tokensInMatch.Remove(tokensInMatch[token]);
                    continue;
                }
            }
        }
    }
    /// <summary>
    /// Puts token back into any cell whose tile has the same name; CreateToken builds that name
    /// from the creation cell, and the name stays the same when Shuffle moves the tile.
    /// </summary>
    void desesp(GameObject token)
    {
        for (int x = 0; x < sizeX; x++)
        {
            for (int y = 0; y < sizeZ; y++)
            {
                if (token.name == tokens[x, y].name)
                {
                    tokens[x, y] = token;

                }
            }
        }
    }
}
