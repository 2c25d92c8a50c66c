/*
 * Plays the game through Program.Command as typed lines and checks hand, tabletop and GameManager
 * state afterwards. Every test starts with Load, which builds the scene anew; given a card name,
 * Only makes every Deck field that one prefab and calls NextCard, and it is called again mid-game
 * to change the card from then on. Keep removes cards with Destroy and then waits, so the game
 * scripts see the hands shrink as a card's effect would make them. Time only passes through wait
 * commands and the frames each command runs, so the asserted numbers follow from the waits.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job played through the scene as example/ builds it, with the example's own commands.
public class GameTests
{
    /// <summary>
    /// Looked up on each use because every Load builds a new GameManager.
    /// </summary>
    static GameManager Manager => GameObject.Find("GameManager").GetComponent<GameManager>();
    static Transform Find(string name) => GameObject.Find(name).transform;
    static int Cards(string hand) => Find(hand).childCount;
    static readonly string[] Others = { "Player 2 Hand", "Player 3 Hand", "Player 4 Hand" };

    static void Run(params string[] commands)
    {
        // A non-null return is the reason the command failed, and Assert.Null shows it in the
        // failure message.
        foreach (string command in commands) Assert.Null(Program.Command(command));
    }

    // Loads the Game scene; with a card's name, the Deck's eight card fields point at that prefab before the deal.
    static void Load(string card = null) => Program.Load(card == null ? null : () => Only(card));

    /// <summary>
    /// Finds the prefab by name among the card back's siblings under Prefabs; First throws when no
    /// prefab has that name.
    /// </summary>
    static void Only(string card)
    {
        Deck d = GameObject.Find("GameManager").GetComponent<Deck>();
        GameObject c = Manager.cardBack.transform.parent.Cast<Transform>().First(t => t.gameObject.name == card).gameObject;
        d.blackHole = d.casimirEffect = d.teleportation = d.PLACEHOLDERCARD = d.cloning = d.uncertaintyPrinciple = d.entanglement = d.radioactiveDecay = c;
        d.NextCard();
    }

    // Takes cards out of hands as a card's effect would, keeping the first n.
    static void Keep(int n, params string[] hands)
    {
        foreach (string hand in hands)
            for (int i = n; i < Cards(hand); i++) UnityEngine.Object.Destroy(Find(hand).GetChild(i).gameObject);
        // Lets the removals happen and the game scripts react, such as showing the win or draw
        // screen.
        Run("wait 0.1");
    }

    // How many cards of the hand show the part: 0 the highlight, 2 the outline.
    static int Showing(string hand, int part) => Find(hand).Cast<Transform>().Count(c => c.GetChild(part).gameObject.activeSelf);

    [Fact]
    public void DealGivesFiveCardsToEachPlayer()
    {
        Load();
        Assert.Equal(5, Cards("Hand"));
        Assert.All(Find("Hand").Cast<Transform>(), c => Assert.NotNull(c.GetComponent<CardActivate>()));
        Assert.All(Others, h => Assert.Equal(5, Cards(h)));
    }

    [Fact]
    public void PlayingACardPutsItOnTheTabletopOncePerTurn()
    {
        Load("Casimir Effect");
        // Released outside a drop zone, the card stays in the hand and nothing is played.
        Run("drag 1");
        Assert.Equal(5, Cards("Hand"));
        Assert.Equal(0, Cards("Tabletop"));

        // The drag placeholder in the hand is skipped, not taken for a card.
        var errors = new StringWriter();
        // Captures standard error during the play, where the test looks for the word Exception; a
        // new auto-flushing writer on the real standard error then replaces the capture.
        Console.SetError(errors);
        Run("play 1");
        Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        Assert.DoesNotContain("Exception", errors.ToString());
        Assert.Equal(4, Cards("Hand"));
        Assert.Equal(1, Cards("Tabletop"));

        // A second play in the same turn is refused; the turn passes to player 2 only after about
        // 3 s.
        Run("play 1");
        Assert.Equal(4, Cards("Hand"));
        Assert.Equal(1, Cards("Tabletop"));
        Assert.Equal(1, Manager.turnPlayer);
        Run("wait 3.1");
        Assert.Equal(2, Manager.turnPlayer);
    }

    // Card effects when the player plays them.

    [Fact]
    public void BlackHoleMakesEachComputerPlayerDiscard()
    {
        Load("Black Hole");
        Run("play 1");
        Assert.True(Manager.blackHoleEffect.activeSelf);
        Run("wait 3.1");
        Assert.All(Others, h => Assert.Equal(4, Cards(h)));
        Assert.True(Manager.blackHoleEffect.activeSelf);
        Run("wait 1");
        Assert.False(Manager.blackHoleEffect.activeSelf);
    }

    [Fact]
    public void CasimirEffectOnlySounds()
    {
        Load("Casimir Effect");
        Run("play 1", "wait 1");
        Assert.Equal(4, Cards("Hand"));
        Assert.All(Others, h => Assert.Equal(5, Cards(h)));
    }

    [Fact]
    public void TeleportationDrawsTwo()
    {
        Load("Teleportation");
        Run("play 1", "wait 1");
        // 5 - 1 played + 2 drawn = 6.
        Assert.Equal(6, Cards("Hand"));
    }

    [Fact]
    public void PlaceholderDrawsOne()
    {
        Load("PLACEHOLDER");
        Run("play 1", "wait 1");
        // 5 - 1 played + 1 drawn = 5.
        Assert.Equal(5, Cards("Hand"));
    }

    [Fact]
    public void CloningCopiesThePreviousCard()
    {
        Load("Cloning");
        // With players 3 and 4 emptied, player 2's turn is the only one before the player's; the
        // tabletop then holds the player's Cloning and player 2's PLACEHOLDER.
        Keep(0, "Player 3 Hand", "Player 4 Hand");
        Only("PLACEHOLDER");
        Run("play 1", "wait 7");
        Assert.Equal(2, Cards("Tabletop"));
        Run("play 1");
        Assert.Equal(4, Cards("Tabletop"));
        // The copy of child 1, PLACEHOLDER(Clone), gets another (Clone) from Instantiate; the
        // copied PLACEHOLDER's draw makes the hand 5 - 2 played + 1 = 4.
        Assert.Equal("PLACEHOLDER(Clone)(Clone)", Find("Tabletop").GetChild(3).gameObject.name);
        Run("wait 1");
        Assert.Equal(4, Cards("Hand"));

        // A Cloning right after a Cloning copies nothing, for a computer player and for the player.
        Load("Cloning");
        Keep(0, "Player 3 Hand", "Player 4 Hand");
        Run("play 1", "wait 7");
        Assert.Equal(2, Cards("Tabletop"));
        Run("play 1");
        // Three: the two Clonings of the first round and the player's second one, with no copy
        // added.
        Assert.Equal(3, Cards("Tabletop"));
    }

    [Fact]
    public void UncertaintyPrincipleBecomesAnotherCard()
    {
        Load("Uncertainty Principle");
        Only("PLACEHOLDER");
        Run("play 1");
        // Child 1 is the card it became, after player 2's card... rather, after the card at child
        // 0; the hand is 5 - 1 played + 1 drawn = 5.
        Assert.Equal("PLACEHOLDER(Clone)", Find("Tabletop").GetChild(1).gameObject.name);
        Run("wait 1");
        Assert.Equal(5, Cards("Hand"));

        // Turned into a Cloning, it copies nothing.
        Load("Uncertainty Principle");
        Only("Cloning");
        Run("play 1");
        Assert.Equal(1, Cards("Tabletop"));
    }

    [Fact]
    public void EntanglementGivesTheNextPlayerAnExtraTurn()
    {
        Load("Entanglement");
        Only("Casimir Effect");
        // Player 2 plays twice and players 3 and 4 once each, all Casimir Effects, giving 3, 4 and
        // 4, and the turn is back with the player.
        Run("play 1", "wait 20");
        Assert.Equal(new[] { 3, 4, 4 }, Others.Select(Cards));
        Assert.Equal(1, Manager.turnPlayer);
    }

    [Fact]
    public void RadioactiveDecayDiscardsTwoFromTheLargestHands()
    {
        Load("Radioactive Decay");
        Run("play 1");
        // Child 2, the outline, marks the two cards chosen in each computer hand; after 2.6 s
        // those are gone, leaving 5 - 2 = 3 and no outline.
        Assert.All(Others, h => Assert.Equal(2, Showing(h, 2)));
        Run("wait 2.6");
        Assert.Equal(4, Cards("Hand"));
        Assert.All(Others, h => Assert.Equal(3, Cards(h)));
        Assert.All(Others, h => Assert.Equal(0, Showing(h, 2)));
    }

    [Fact]
    public void RadioactiveDecayWithOneOtherCardPassesTheTurn()
    {
        Load("Radioactive Decay");
        // The player keeps two and plays one; with every hand at one card, the discards empty all
        // four, so the draw screen shows.
        Keep(2, "Hand");
        Keep(1, Others);
        Run("play 1", "wait 3.5");
        Assert.Equal(0, Cards("Hand"));
        Assert.True(Manager.draw.activeSelf);
    }

    // Computer players' turns, turn order and extra turns.

    [Fact]
    public void ComputerPlayersPlayInTurnThreeSecondsApart()
    {
        Load("Teleportation");
        Run("play 1", "wait 6.1");
        // Each computer player plays a Teleportation, 5 - 1 + 2 = 6, and the next one does so 3.1
        // s later.
        Assert.Equal(new[] { 6, 5, 5 }, Others.Select(Cards));
        Run("wait 3.1");
        Assert.Equal(new[] { 6, 6, 5 }, Others.Select(Cards));
        Run("wait 3.1");
        Assert.Equal(new[] { 6, 6, 6 }, Others.Select(Cards));
        Assert.Equal(1, Manager.turnPlayer);
        Assert.All(Find("Hand").Cast<Transform>(), c => Assert.True(c.GetComponent<Draggable>().isDraggable));
    }

    [Fact]
    public void PlayersOutOfCardsAreSkippedAndExtraTurnsTaken()
    {
        Load("Casimir Effect");
        Keep(0, "Player 3 Hand");
        Run("play 1");
        Only("Entanglement");
        Run("wait 6.1");
        // Player 3, with no cards, is passed over after player 2.
        Assert.Equal(4, Manager.turnPlayer);
        Run("wait 3.1");
        Assert.Equal(1, Manager.turnPlayer);
        Run("play 1", "play 1", "play 1");
        // Two of the three plays are taken: the hand goes from 4 to 2 and the tabletop from 3 to
        // 5.
        Assert.Equal(2, Cards("Hand"));
        Assert.Equal(5, Cards("Tabletop"));
        Run("wait 3.1");
        Assert.Equal(2, Manager.turnPlayer);

        // With no card left for the extra turn, it passes 3 s later.
        Load("Casimir Effect");
        Keep(2, "Hand");
        Keep(0, "Player 3 Hand");
        Run("play 1");
        Only("Entanglement");
        Run("wait 9.2", "play 1", "wait 3.1");
        Assert.True(Manager.lose.activeSelf);

        // A card drawn on the extra turn can be played on it.
        Load("Teleportation");
        Keep(0, "Player 3 Hand");
        Run("play 1");
        Only("Entanglement");
        // The hand is 5 - 1 + 2 = 6, then 6 - 1 + 2 = 7 after the second Teleportation, so play 7
        // plays the card drawn on the extra turn, leaving 6; the tabletop holds both
        // Teleportations, players 2 and 4's cards and this one.
        Run("wait 9.2", "play 1", "wait 1", "play 7");
        Assert.Equal(6, Cards("Hand"));
        Assert.Equal(5, Cards("Tabletop"));
    }

    // End of game.

    [Fact]
    public void WinWhenTheComputerPlayersAreOut()
    {
        Load();
        Keep(0, Others);
        // Win shows as soon as all three computer hands are empty.
        Assert.True(Manager.win.activeSelf);

        // Out of cards after the win is no draw.
        Keep(0, "Hand");
        Assert.False(Manager.draw.activeSelf);
    }

    [Fact]
    public void LoseWhenThePlayerIsOutAtTheTurnChange()
    {
        Load("Casimir Effect");
        Run("play 1");
        Keep(0, "Hand");
        Assert.False(Manager.lose.activeSelf);
        Run("wait 3.1");
        Assert.True(Manager.lose.activeSelf);

        // The computer players play on; when they are out too, it is still no draw.
        Keep(0, Others);
        Run("wait 3.1");
        Assert.False(Manager.draw.activeSelf);
    }

    [Fact]
    public void DrawWhenAllAreOut()
    {
        Load();
        Keep(0, "Hand", "Player 2 Hand", "Player 3 Hand", "Player 4 Hand");
        Assert.True(Manager.draw.activeSelf);
        Assert.False(Manager.win.activeSelf || Manager.lose.activeSelf);
    }

    [Fact]
    public void LoseWhenPlayerFourTakesThePlayersLastCard()
    {
        Load("Casimir Effect");
        Keep(2, "Hand");
        // Only is called once players 2 and 3 have played, so the card player 4 plays is a Black
        // Hole, which takes the player's one remaining card.
        Run("play 1", "wait 9.1");
        Only("Black Hole");
        Run("wait 3.5");
        Assert.Equal(0, Cards("Hand"));
        Assert.True(Manager.lose.activeSelf);
    }

    [Fact]
    public void PlayingTheLastCardIsNoLossWhenItDraws()
    {
        Load("Teleportation");
        Keep(1, "Hand");
        Run("play 1");
        Assert.Equal(1, Cards("Tabletop"));
        Run("wait 3.1");
        // 1 - 1 played + 2 drawn = 2, so the hand is not empty when the turn changes.
        Assert.Equal(2, Cards("Hand"));
        Assert.Equal(2, Manager.turnPlayer);
        Assert.False(Manager.lose.activeSelf);

        // With the drawn cards, the turn comes back to the player.
        Run("wait 9.1");
        // Three computer turns of about 3 s each.
        Assert.Equal(1, Manager.turnPlayer);
    }

    // Menu, scenes, card look and sound.

    [Fact]
    public void EscapeShowsTheMenuAndCloseHidesIt()
    {
        Load();
        Run("esc");
        Assert.True(Manager.menu.activeSelf);
        Run("close");
        Assert.False(Manager.menu.activeSelf);
    }

    [Fact]
    public void SceneButtonsLoadKnownScenesAndQuit()
    {
        Load("Casimir Effect");
        Run("play 1", "scene Nope");
        Assert.Equal(1, Cards("Tabletop"));
        Run("scene Game");
        Assert.Equal(0, Cards("Tabletop"));
        Assert.Equal(5, Cards("Hand"));
        Run("quit");
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void PointedCardGrowsAndTheTurnsHandIsHighlighted()
    {
        Load("Casimir Effect");
        Run("point 2");
        // Only the pointed card, the second, is scaled to 1.1.
        Assert.Equal(new[] { 1, 1.1f, 1, 1, 1 }, Find("Hand").Cast<Transform>().Select(c => c.localScale.x));
        Run("play 1", "wait 3.1");
        // Once the turn is player 2's, all five of player 2's cards are highlighted and no other
        // hand's are.
        Assert.Equal(new[] { 0, 5, 0, 0 }, new[] { "Hand" }.Concat(Others).Select(h => Showing(h, 0)));
    }

    [Fact]
    public void DrawSoundsAreGoneAfterTwoSeconds()
    {
        Load();
        Func<int> sounds = () => PlayerLoop.rootObjects.Count(t => t.gameObject.name == "Draw Sound(Clone)");
        Run("wait 1.9");
        // The five draw sounds from the deal are still there at 1.9 s and gone by 2.1 s.
        Assert.Equal(5, sounds());
        Run("wait 0.2");
        Assert.Equal(0, sounds());
    }
}
