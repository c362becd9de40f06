/*
 * Drives the game through the scene that GameScene builds, with input given as host clicks, mouse
 * moves and timed frames, and checks the board, turns, actions, energy, leaves, heart and the win
 * and loss paths. Every test starts from the constructor's Begin with seed 1, a fresh scene and
 * the console captured. Deal and PlaceFriend move a dealt card or a friend onto a chosen tile
 * before the click, so a test need not know where seed 1 put them. Clicks use a tile's world x and
 * z as the screen point, which the stub camera maps straight down onto that tile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in keeps the scene in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of shared/DESIGN.md, through the scene as the start builds it.</summary>
public class GameTests
{
    /// <summary>
    /// Receives Console output from Begin onwards, so the win and loss messages printed through
    /// Debug.Log can be searched for.
    /// </summary>
    readonly StringWriter console = new StringWriter();
    Board board;

    public GameTests() => Begin(1);

    /// <summary>
    /// sizeZ changes after Build but before Host.Start, so no behaviour has woken when the board
    /// reads it. Host.Reset first clears the previous scene, which lets a test call Begin again.
    /// </summary>
    void Begin(int seed, int sizeZ = 12)
    {
        Host.Reset();
        Console.SetOut(console);
        UnityEngine.Random.InitState(seed);
        GameScene.Build();
        board = GameObject.Find("Board").GetComponent<Board>();
        board.sizeZ = sizeZ;
        Host.Start();
        Host.Frame();
    }

    Token Tile(int x, int z) => board.GetToken(x, z)?.GetComponent<Token>();

    /// <summary>
    /// Walks x from 0 to 11 and, within each x, z over the board's rows, skipping empty cells; Deal
    /// relies on this order through Last.
    /// </summary>
    IEnumerable<Token> Tiles() =>
        from x in Enumerable.Range(0, 12) from z in Enumerable.Range(0, board.sizeZ) where Tile(x, z) != null select Tile(x, z);

    /// <summary>
    /// Null outside the 12 by 12 grid, which is the neighbour a tile on the edge should have.
    /// </summary>
    GameObject At(int x, int z) => x < 0 || z < 0 || x > 11 || z > 11 ? null : board.GetToken(x, z);

    Token Current => board.Player.GetComponent<Player>().myCurrentToken.GetComponent<Token>();

    static GameManager Game => GameObject.Find("GameManager").GetComponent<GameManager>();

    static bool Off(int cell) => GameObject.Find("energy" + cell).GetComponent<Animator>().GetBool("Off");

    /// <summary>
    /// Transform.Find looks only at direct children, hidden ones included, so a hidden leaf still
    /// resolves and reads false.
    /// </summary>
    static bool LeafShown(string name) => GameObject.Find("Hojas").transform.Find(name).gameObject.activeSelf;

    static int Leaves() => Enumerable.Range(0, 30).Count(i => LeafShown(i == 0 ? "Hoja" : $"Hoja ({i})"));

    // Moves a card, as SetCards dealt it, onto a tile.
    void Deal(Token.Cards card, Token to)
    {
        // The last tile in Tiles order that holds the card, other than the target, gives up its
        // card and reward. The target's own card is overwritten, and Last throws
        // InvalidOperationException when no other tile holds that card.
        var from = Tiles().Last(t => t.myCard == card && t != to);
        (to.myCard, to.reward, from.myCard) = (card, from.reward, Token.Cards.NONE);
    }

    // Moves the friend of tile [0, 4] onto a tile.
    void PlaceFriend(Token to)
    {
        // Only fields move: the target takes the person reference and loses any card, the source
        // stops being a person but keeps its person field, and the person's object stays where it
        // is.
        var from = Tile(0, 4);
        (to.isPerson, to.person, to.myCard, to.reward, from.isPerson) = (true, from.person, Token.Cards.NONE, false, false);
    }

    static void AsksForSceneOneAfterFiveSeconds()
    {
        // Frames rounds to whole frames. At 4.8 seconds, 240 frames, no scene has been asked for
        // yet; 0.2 seconds more, 10 frames, must bring the request for scene 1.
        Host.Frames(4.8f);
        Assert.Equal(-1, Host.SceneAskedFor);
        Host.Frames(0.2f);
        Assert.Equal(1, Host.SceneAskedFor);
    }

    static void Click(Token tile)
    {
        // One frame lets Update see the click.
        Host.Click(tile.transform.position.x, tile.transform.position.z);
        Host.Frame();
    }

    // One action: a click on a tile next to the player, which flips it or walks to it.
    void Act() => Click(new[] { Current.East, Current.South, Current.West, Current.North }.First(n => n != null).GetComponent<Token>());

    /// <summary>
    /// Five actions a second apart, which uses up one whole turn.
    /// </summary>
    void SpendTurn()
    {
        for (int i = 0; i < 5; i++)
        {
            Act();
            Host.Frames(1);
        }
    }

    static (int, int)[] FriendCells = { (0, 4), (11, 9), (8, 4), (6, 8), (10, 0) };

    [Fact]
    public void StartsAGame()
    {
        // Exactly one of the 144 cells has no tile, and it is off row 0 and column 0, which leaves
        // the 143 tiles counted next.
        var gaps = from x in Enumerable.Range(0, 12) from z in Enumerable.Range(0, 12) where Tile(x, z) == null select (x, z);
        Assert.True(gaps.Single() is var (gx, gz) && gx > 0 && gz > 0);
        Assert.Equal(143, Tiles().Count());
        // Each listed cell holds a friend whose character is not shown yet.
        Assert.All(FriendCells, c => Assert.True(Tile(c.Item1, c.Item2).isPerson && !Tile(c.Item1, c.Item2).person.GetComponent<MeshRenderer>().enabled));
        Assert.Equal(5, Tiles().Count(t => t.isPerson));
        var cards = Tiles().Where(t => t.myCard != Token.Cards.NONE).ToList();
        // Cards and friends never share a tile.
        Assert.DoesNotContain(cards, t => t.isPerson);
        Assert.Equal(new[] { 10, 5, 4, 8 }, new[] { Token.Cards.PLUS_ONE_TURN, Token.Cards.DOWN_TREE_TURNS, Token.Cards.VIEW_CARD, Token.Cards.NO_HEARTH }
            .Select(card => cards.Count(t => t.myCard == card)));
        // The player starts on [0, 0], which starts face up.
        Assert.True(Tile(0, 0).isFlipped);
        Assert.Same(board.GetToken(0, 0), board.Player.GetComponent<Player>().myCurrentToken);
        var follow = GameObject.Find("Main Camera").GetComponent<Camera_follow>();
        Assert.True(follow.enabled);
        Assert.Same(board.Player.transform, follow.follow);

        Begin(1, 10); // the smallest board that holds the friends' cells
        Assert.Equal(5, Tiles().Count(t => t.isPerson));
        // On the 10-row board the links still span the grid: South is the next z, so [0, 8]'s
        // South is [0, 9].
        Assert.Same(board.GetToken(0, 9), Tile(0, 8).South);
        Assert.Same(board.GetToken(0, 0), board.Player.GetComponent<Player>().myCurrentToken);
    }

    [Fact]
    public void FlipsATileNextToThePlayerOnly()
    {
        // [1, 0] is next to the start [0, 0], so one click flips it, spends one of five actions
        // and turns off energy cell 1.
        GameScene.Click(1, 0);
        Host.Frame();
        Assert.True(Tile(1, 0).isFlipped);
        Assert.Equal(4, Game.actions);
        Assert.True(Off(1));

        GameScene.Click(0, 4); // a friend's tile, far from the player
        Host.Frame();
        // A cell that is not a neighbour is neither flipped nor charged an action.
        Assert.False(Tile(0, 4).isFlipped);
        Assert.Equal(4, Game.actions);
        Assert.Equal(0, board.FriendsFound);
    }

    [Fact]
    public void WalksToAFaceUpNeighbour()
    {
        var camera = GameObject.Find("Main Camera").transform;
        // Two seconds pass before the camera's x is taken as the baseline.
        Host.Frames(2);
        float cameraX = camera.position.x;
        // The first click flips [1, 0] and the second walks onto it now that it is face up, so two
        // actions are gone when the count below reads 3.
        Click(Tile(1, 0));
        Click(Tile(1, 0));
        Assert.True(board.playerMoving);
        Click(Tile(0, 1)); // ignored during the walk
        Assert.False(Tile(0, 1).isFlipped);
        Assert.Equal(3, Game.actions);

        // After two more seconds the walk has ended on [1, 0] and the camera has moved more than
        // half a unit towards +x.
        Host.Frames(2);
        Assert.False(board.playerMoving);
        Assert.Same(Tile(1, 0), Current);
        Assert.True(camera.position.x > cameraX + 0.5f);
    }

    [Fact]
    public void TurnsWithTheMouseAndStillWalksStraight()
    {
        Host.MoveMouse(45); // x sensibility 2: a quarter turn
        Host.Frame();
        // The quarter turn leaves forward at x = 1 to three decimals.
        Assert.Equal(1, board.Player.transform.forward.x, 3);

        // A flip and a walk to [0, 1] while facing +x: the player still arrives within 0.4 of the
        // tile's point, so the walk heads for the tile, not along the heading.
        Click(Tile(0, 1));
        Click(Tile(0, 1));
        Host.Frames(3);
        Assert.Same(Tile(0, 1), Current);
        Assert.True(Vector3.Distance(board.Player.transform.position, Tile(0, 1).GetPoint()) <= 0.4f);
    }

    [Fact]
    public void EndsATurnAfterFiveActions()
    {
        var game = Game;
        // Four actions a second apart, then a fifth followed by a single frame, end the first
        // turn: 20 turns become 19 and Hoja (19), the twentieth leaf, is hidden.
        for (int i = 0; i < 4; i++)
        {
            Act();
            Host.Frames(1);
        }
        Act();
        Host.Frame();
        Assert.Equal(19, game.turns);
        Assert.False(LeafShown("Hoja (19)"));
        Host.Frames(0.9f);
        Act(); // input is still off
        Assert.Equal(5, game.actions);

        // 3.6 seconds after the fifth action the new turn has begun. All five energy cells are on
        // again, and every tile's links point at its grid neighbours, with North at z - 1 and East
        // at x + 1.
        Host.Frames(2.7f);
        Assert.Equal(5, GameObject.Find("Energy").GetComponent<Energy>().totalEnergy);
        Assert.DoesNotContain(Enumerable.Range(1, 5), Off);
        foreach (var (x, z) in from x in Enumerable.Range(0, 12) from z in Enumerable.Range(0, 12) where Tile(x, z) != null select (x, z))
        {
            var t = Tile(x, z);
            Assert.Equal(new[] { At(x, z - 1), At(x, z + 1), At(x + 1, z), At(x - 1, z) }, new[] { t.North, t.South, t.East, t.West });
        }
        // Input is back, so an action costs one of the five again.
        Act();
        Assert.Equal(4, game.actions);
    }

    [Fact]
    public void EnergyCellsGoOffOneByOneInTheSecondTurn()
    {
        // After one turn is spent and three seconds have passed, the first action of turn two
        // turns off cell 1 only, and an action a second later turns off cell 2.
        SpendTurn();
        Host.Frames(3);
        Act();
        Assert.True(Off(1));
        Assert.False(Off(2));
        Host.Frames(1);
        Act();
        Assert.True(Off(2));
    }

    [Fact]
    public void HeartBeatsFasterNearAFriendUntilFrozen()
    {
        var heart = GameObject.Find("Heart").GetComponent<Heart>();
        var beat = heart.GetComponent<Animator>();
        Assert.Equal(2, beat.speed); // the nearest friend is 4 away
        // Moving the first character's copy one unit from the player doubles the beat speed to 4.
        var friend = GameObject.Find("Personaje1(Clone)").transform;
        friend.position = board.Player.transform.position + new Vector3(1, 0, 0);
        Host.Frame();
        Assert.Equal(4, beat.speed);

        // While frost is on, the speed stays at 4 even with the friend far away, and the Frozen
        // flag is set; a frost timer of 0 ends the frost on the next frame.
        heart.frost = true;
        friend.position = new Vector3(50, 0, 50);
        Host.Frame();
        Assert.True(beat.GetBool("Frozen"));
        Assert.Equal(4, beat.speed);
        heart.frostTimer = 0;
        Host.Frame();
        Assert.False(heart.frost);
        Assert.False(beat.GetBool("Frozen"));
    }

    [Fact]
    public void FindsAFriend()
    {
        // With a friend placed on [1, 0], one click flips it. A frame later the character is
        // shown, the first friend is counted with sprite p1 on friend1, and the heart's frost
        // timer reads 4.
        PlaceFriend(Tile(1, 0));
        Click(Tile(1, 0));
        Host.Frame();
        Assert.True(Tile(1, 0).person.GetComponent<MeshRenderer>().enabled);
        var friends = GameObject.Find("Friends").GetComponent<Friends>();
        Assert.Equal(1, friends.num);
        Assert.Same(friends.p1, friends.friend1.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(4, GameObject.Find("Heart").GetComponent<Heart>().frostTimer);

        // Shuffle repeats until another tile sits at [8, 4]. The friend's character must follow
        // the moved tile's Point, and the test expects foundP3 once that tile is checked; [8, 4]
        // is the third entry of FriendCells.
        var moved = Tile(8, 4);
        while (board.GetToken(8, 4) == moved.gameObject) board.Shuffle(); // the board slides the friend's tile away
        Assert.True(Vector3.Distance(moved.GetPoint(), moved.person.transform.position) < 1e-4f);
        board.CheckTokenPerson(moved);
        Assert.True(friends.foundP3);
    }

    [Fact]
    public void PlusOneCardAddsATurnAndALeafOnce()
    {
        // From 20 turns the plus-one card gives 21 and shows a twenty-first leaf; a second click
        // on the now face-up tile a second later adds nothing.
        Deal(Token.Cards.PLUS_ONE_TURN, Tile(1, 0));
        Click(Tile(1, 0));
        Assert.Equal(21, Game.turns);
        Assert.Equal(21, Leaves());
        Host.Frames(1);
        Click(Tile(1, 0));
        Assert.Equal(21, Game.turns);
    }

    [Fact]
    public void MinusThreeCardTakesThreeTurnsAndLeaves()
    {
        // From 20 turns the card takes three, leaving 17 turns and 17 leaves.
        Deal(Token.Cards.DOWN_TREE_TURNS, Tile(1, 0));
        Click(Tile(1, 0));
        Assert.Equal(17, Game.turns);
        Assert.Equal(17, Leaves());
    }

    [Fact]
    public void RevealFlipsTheNeighboursAndCountsTheirFriends()
    {
        // The reveal on [1, 0] flips its neighbours [2, 0] and [1, 1] and counts the friend placed
        // on [2, 0].
        Deal(Token.Cards.VIEW_CARD, Tile(1, 0));
        PlaceFriend(Tile(2, 0));
        Click(Tile(1, 0));
        Assert.True(Tile(2, 0).isFlipped && Tile(1, 1).isFlipped);
        Assert.Equal(1, board.FriendsFound);
    }

    [Fact]
    public void TwoRevealsSideBySideEnd()
    {
        // [3, 0] is not next to [1, 0], so its flip shows that the second reveal, on [2, 0], ran
        // as well.
        Deal(Token.Cards.VIEW_CARD, Tile(1, 0));
        Deal(Token.Cards.VIEW_CARD, Tile(2, 0));
        Click(Tile(1, 0));
        Assert.True(Tile(3, 0).isFlipped);
    }

    [Fact]
    public void FrostCardFreezesTheHeart()
    {
        // Flipping the frost card sets the heart's Frozen flag by the next frame.
        Deal(Token.Cards.NO_HEARTH, Tile(1, 0));
        Click(Tile(1, 0));
        Host.Frame();
        Assert.True(GameObject.Find("Heart").GetComponent<Animator>().GetBool("Frozen"));
    }

    [Fact]
    public void LeavesMatchTheTurnsAfterALostTurnAndAPlusOne()
    {
        // After a full turn the leaves drop to 19, and a plus-one card on the first face-down
        // neighbour brings turns and leaves back to 20, with Hoja (19) shown again. Face-up
        // neighbours are skipped because a click on them walks instead of flipping.
        SpendTurn();
        Host.Frames(3);
        var next = new[] { Current.East, Current.South, Current.West, Current.North }
            .Select(n => n?.GetComponent<Token>()).First(t => t != null && !t.isFlipped);
        Deal(Token.Cards.PLUS_ONE_TURN, next);
        Click(next);
        Assert.Equal(20, Game.turns);
        Assert.Equal(20, Leaves());
        Assert.True(LeafShown("Hoja (19)"));
    }

    [Fact]
    public void CardsCanFallOnTheLastTile()
    {
        // Seeds 1 to 30 are tried, each with a fresh scene, until one deals a card onto [11, 11];
        // a missing tile there counts as no card.
        Assert.Contains(Enumerable.Range(1, 30), seed =>
        {
            Begin(seed);
            return (Tile(11, 11)?.myCard ?? Token.Cards.NONE) != Token.Cards.NONE;
        });
    }

    [Fact]
    public void FindingTheFifthFriendWins()
    {
        // With four friends already counted on both the board and Friends, finding one more wins:
        // Ganaste is printed, input stops and the Win image is fully shown.
        board.FriendsFound = 4;
        GameObject.Find("Friends").GetComponent<Friends>().num = 4;
        PlaceFriend(Tile(1, 0));
        Click(Tile(1, 0));
        Assert.Contains("Ganaste", console.ToString());
        Click(Tile(0, 1)); // input is off
        Assert.False(Tile(0, 1).isFlipped);
        Assert.Equal(1, GameObject.Find("Win").GetComponent<Image>().canvasRenderer.GetAlpha());
        AsksForSceneOneAfterFiveSeconds();
    }

    [Fact]
    public void RunningOutOfTurnsLoses()
    {
        // With one turn and one action left, a single action ends the last turn: Perdiste is
        // printed, the last leaf, Hoja, is hidden and input stops, with actions reading 5.
        var game = Game;
        (game.turns, game.actions) = (1, 1);
        Act();
        Host.Frame();
        Assert.Contains("Perdiste", console.ToString());
        Assert.False(LeafShown("Hoja"));
        Act(); // input is off
        Assert.Equal(5, game.actions);
        Assert.Equal(1, GameObject.Find("Lost").GetComponent<Image>().canvasRenderer.GetAlpha());
        AsksForSceneOneAfterFiveSeconds();
    }
}
