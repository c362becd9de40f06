using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in keeps the scene in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of shared/DESIGN.md, through the scene as the start builds it.</summary>
public class GameTests
{
    readonly StringWriter console = new StringWriter();
    Board board;

    public GameTests() => Begin(1);

    void Begin(int seed)
    {
        Host.Reset();
        Console.SetOut(console);
        UnityEngine.Random.InitState(seed);
        GameScene.Build();
        Host.Start();
        Host.Frame();
        board = GameObject.Find("Board").GetComponent<Board>();
    }

    Token Tile(int x, int z) => board.GetToken(x, z)?.GetComponent<Token>();

    IEnumerable<Token> Tiles() =>
        from x in Enumerable.Range(0, 12) from z in Enumerable.Range(0, 12) where Tile(x, z) != null select Tile(x, z);

    static (int, int)[] FriendCells = { (0, 4), (11, 9), (8, 4), (6, 8), (10, 0) };

    [Fact]
    public void StartsAGame()
    {
        var gaps = from x in Enumerable.Range(0, 12) from z in Enumerable.Range(0, 12) where Tile(x, z) == null select (x, z);
        Assert.True(gaps.Single() is var (gx, gz) && gx > 0 && gz > 0);
        Assert.Equal(143, Tiles().Count());
        Assert.All(FriendCells, c => Assert.True(Tile(c.Item1, c.Item2).isPerson && !Tile(c.Item1, c.Item2).person.GetComponent<MeshRenderer>().enabled));
        Assert.Equal(5, Tiles().Count(t => t.isPerson));
        var cards = Tiles().Where(t => t.myCard != Token.Cards.NONE).ToList();
        Assert.DoesNotContain(cards, t => t.isPerson);
        Assert.Equal(new[] { 10, 5, 4, 8 }, new[] { Token.Cards.PLUS_ONE_TURN, Token.Cards.DOWN_TREE_TURNS, Token.Cards.VIEW_CARD, Token.Cards.NO_HEARTH }
            .Select(card => cards.Count(t => t.myCard == card)));
        Assert.True(Tile(0, 0).isFlipped);
        Assert.Same(board.GetToken(0, 0), board.Player.GetComponent<Player>().myCurrentToken);
        var follow = GameObject.Find("Main Camera").GetComponent<Camera_follow>();
        Assert.True(follow.enabled);
        Assert.Same(board.Player.transform, follow.follow);
    }
}
