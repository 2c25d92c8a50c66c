using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job played through the scene as example/ builds it, with the example's own commands.
public class GameTests
{
    static Transform Find(string name) => GameObject.Find(name).transform;

    static void Run(params string[] commands)
    {
        foreach (string command in commands) Assert.Null(Program.Command(command));
    }

    [Fact]
    public void PlayingACardPutsItOnTheTabletop()
    {
        Program.Load();
        Assert.Equal(5, Find("Hand").childCount);
        Run("play 1");
        Assert.Equal(1, Find("Tabletop").childCount);
        Assert.Equal(4, Find("Hand").childCount);
    }
}
