/*
 * Builds the game's objects in code, wiring each game script's fields directly or, for numbered
 * fields such as energy1 or p3, by reflection, then offers a cell click and a text view of the
 * running game. Build only creates objects, so the caller must run Host.Start afterwards for the
 * behaviours to wake with every field already set. The tile kinds, the player and the five
 * characters are taken out of the scene as prefabs, so only copies made from them take part in
 * frames. Click and View look objects up by name each time, so they work only while the built
 * scene is loaded. Click centres the board on the world origin: on the 12 by 12 board, cell [1, 0]
 * becomes screen point (-4.5, -5.5).
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene that the Unity project held (shared/DESIGN.md), clicks board cells and shows a
/// text view of the game; the start and the tests both use it.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        var manager = new GameObject("GameManager");
        var camera = new GameObject("Main Camera");
        var cam = camera.AddComponent<Camera>();
        var follow = camera.AddComponent<Camera_follow>();
        // Left off here; StartsAGame finds it enabled and following the player's transform after
        // the first frame.
        follow.enabled = false;
        follow.offset = new Vector3(0, 4, -4);
        camera.transform.position = new Vector3(0, 12, -8);

        var heart = new GameObject("Heart");
        var beat = heart.AddComponent<Heart>();
        (beat.slow, beat.midSlow, beat.Fast) = (6, 3, 1.5f);
        heart.AddComponent<Animator>();

        var energy = new GameObject("Energy");
        var cells = energy.AddComponent<Energy>();
        // Set fills the fields energy1 to energy5 with children of the same names, and each child
        // gets the Animator whose Off flag View reads.
        for (int i = 1; i <= 5; i++)
            Set(cells, "energy" + i, Child(energy, "energy" + i)).AddComponent<Animator>();

        var win = new GameObject("Win").AddComponent<Image>();
        var lost = new GameObject("Lost").AddComponent<Image>();

        var leaves = new GameObject("Hojas");
        leaves.AddComponent<Leafs>().lost = lost;
        // Thirty leaves named Hoja, Hoja (1) up to Hoja (29), of which the first 20 start shown: i
        // = 19 gives the active Hoja (19), and i = 20 gives the hidden Hoja (20).
        for (int i = 0; i < 30; i++)
            Child(leaves, i == 0 ? "Hoja" : $"Hoja ({i})").SetActive(i < 20);

        var friends = new GameObject("Friends");
        var found = friends.AddComponent<Friends>();
        found.win = win;
        for (int i = 1; i <= 5; i++)
        {
            // Each friendN child gets a SpriteRenderer and the field pN gets a fresh Sprite;
            // FindsAFriend expects p1 to end up on friend1's renderer.
            Set(found, "friend" + i, Child(friends, "friend" + i)).AddComponent<SpriteRenderer>();
            Set(found, "p" + i, new Sprite());
        }

        var board = new GameObject("Board").AddComponent<Board>();
        (board.sizeX, board.sizeZ, board.playerSpeed) = (12, 12, 2);
        (board.cam, board.friend, board.heart) = (cam, friends, heart);
        (board.tokenPiedra, board.tokenLago, board.tokenPasto) = (Tile("Piedra"), Tile("Lago"), Tile("Pasto"));
        // board.player stays a template outside the scene; View and the tests reach the live
        // player through board.Player.
        board.player = new GameObject("FinalPlayer");
        board.player.AddComponent<Player>().sensibility = 2;
        board.player.AddComponent<MeshRenderer>();
        var body = board.player.AddComponent<BoxCollider>();
        (body.isTrigger, body.size) = (true, new Vector3(0.5f, 0.5f, 0.5f));
        Host.Prefab(board.player);
        for (int i = 1; i <= 5; i++)
            Host.Prefab(Set(board, "p" + i, new GameObject("Personaje" + i))).AddComponent<MeshRenderer>();

        var game = manager.AddComponent<GameManager>();
        (game.board, game.heart, game.energy, game.leaf) = (board, heart, energy, leaves);
        game.objectClick = manager.AddComponent<ObjectClick>();
        (game.objectClick.cam, game.objectClick.myBoard) = (cam, board);
    }

    /// <summary>
    /// A tile prefab tagged Clickable. Its flat box is what the stub camera's downward ray hits,
    /// and its Point child, hidden at first, sits just above the tile's centre.
    /// </summary>
    static GameObject Tile(string name)
    {
        var tile = new GameObject(name) { tag = "Clickable" };
        var token = tile.AddComponent<Token>();
        token.animator = tile.AddComponent<Animator>();
        tile.AddComponent<MeshRenderer>();
        tile.AddComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);
        token.point = Child(tile, "Point");
        token.point.transform.localPosition = new Vector3(0, 0.223f, 0);
        token.point.SetActive(false);
        return Host.Prefab(tile);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Writes the public field with that name through reflection and returns the value so the call
    /// can chain. Type.GetField returns null for a name that is not a public field, so the next
    /// call then throws NullReferenceException.
    /// </summary>
    static T Set<T>(object script, string field, T value)
    {
        script.GetType().GetField(field).SetValue(script, value);
        return value;
    }

    /// <summary>
    /// Looked up on every use, because GameObject.Find sees only active objects in the current
    /// scene list.
    /// </summary>
    static Board Board => GameObject.Find("Board").GetComponent<Board>();

    /// <summary>The mouse goes to the centre of board cell [col, row] and clicks.</summary>
    public static void Click(int col, int row) =>
        Host.Click(col - Board.sizeX * 0.5f + 0.5f, row - Board.sizeZ * 0.5f + 0.5f);

    public static string View()
    {
        var board = Board;
        var game = GameObject.Find("GameManager").GetComponent<GameManager>();
        var energy = GameObject.Find("Energy").GetComponent<Energy>();
        var heart = GameObject.Find("Heart").GetComponent<Heart>();
        var leaves = GameObject.Find("Hojas").transform;
        var player = board.Player.GetComponent<Player>();
        var camera = GameObject.Find("Main Camera").transform.position;
        var forward = player.transform.forward;
        // A cell counts as lit until its Animator's Off flag is set; a flag that was never set
        // reads false, so all five count before any action.
        int lit = new[] { energy.energy1, energy.energy2, energy.energy3, energy.energy4, energy.energy5 }
            .Count(cell => !cell.GetComponent<Animator>().GetBool("Off"));
        int shown = Enumerable.Range(0, 30).Count(i => leaves.Find(i == 0 ? "Hoja" : $"Hoja ({i})").gameObject.activeSelf);
        var rows = new StringBuilder();
        // Stays ? when the player's current token is in no cell of the grid.
        string cell = "?";
        // Rows run by z and each ends with a newline, so row z = 0 prints first.
        for (int z = 0; z < board.sizeZ; z++, rows.AppendLine())
            for (int x = 0; x < board.sizeX; x++)
            {
                var tile = board.GetToken(x, z);
                if (tile != null && tile == player.myCurrentToken) cell = $"[{x},{z}]";
                rows.Append(Mark(tile, player));
            }
        // Heading is atan2(x, z) of the player's forward in degrees, shifted into 0 to 360:
        // forward (1, 0, 0) prints 90, (0, 0, -1) prints 180 and (-1, 0, 0) prints 270.
        return $"turns {game.turns}  actions {game.actions}  energy {lit}  leaves {shown}  friends {board.FriendsFound}  " +
            $"heart {heart.GetComponent<Animator>().speed}{(heart.frost ? " frozen" : "")}  player {cell} heading " +
            $"{(Math.Atan2(forward.x, forward.z) * 180 / Math.PI + 360) % 360:0}  camera ({camera.x:0.0}, {camera.y:0.0}, {camera.z:0.0})\n{rows}";
    }

    /// <summary>
    /// Checks run in this order, so the player's tile shows @ even though it is face up, and a
    /// face-down tile hides both a friend and a card. A face-up card tile shows the character at
    /// its card's enum value in the string, and the space at index 0 shows as a dot.
    /// </summary>
    static char Mark(GameObject tile, Player player)
    {
        if (tile == null) return ' ';
        var token = tile.GetComponent<Token>();
        if (tile == player.myCurrentToken) return '@';
        if (!token.isFlipped) return '#';
        if (token.isPerson) return 'F';
        return " +-v*"[(int)token.myCard] is var card && card != ' ' ? card : '.';
    }
}
