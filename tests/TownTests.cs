/*
 * Drives the town screen through a Harness that runs text commands ("click", "wait", "show") and
 * returns a text dump of the screen. The tests also read and set the static GameInformation
 * counters and party Character fields directly. Each test opens its own Harness in a using block,
 * so it is disposed when the test ends, and HurtPartyInTown builds the shared starting state of a
 * hurt party back in town. Checks cover level-up cost, rest heals, paid heals, dungeon unlocks,
 * dungeon room levels and the gold and medal counters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TownTests
{
    [Fact]
    public void LevelUpInTownNeedsMoreGoldThanTheCostAndRebuildsTheStats()
    {
        using Harness run = new Harness();
        run.Do("click Start", "click Continue");
        Character bol = run.Party[0];
        // The second attempt with 10 gold leaves 1, so the cost from level 1 is 9, yet exactly 9
        // gold is refused here.
        GameInformation.Gold = 9;
        run.Do("click Level Up Bol");
        Assert.Equal(1, bol.CharacterLevel);

        GameInformation.Gold = 10;
        bol.CurrentHealth = 1;
        run.Do("click Level Up Bol");
        Assert.Equal(2, bol.CharacterLevel);
        Assert.Equal(1, GameInformation.Gold);
        Assert.Equal(GameMathLibrary.GetCharacterHealth(2, 100, 10f), bol.Health);
        Assert.Equal(bol.Health, bol.CurrentHealth);
        Assert.Equal(GameMathLibrary.GetMonsterDamage(2, 5, 2f), bol.PhysicalDamage);
        // As spawning from a save does, so armor stays the same across a load.
        Assert.Equal(GameMathLibrary.GetCharacterArmor(2, 5, 1f), bol.Armor);
        Assert.Equal(GameMathLibrary.GetCharacterArmor(2, 2, 1f), bol.Resistance);
        Assert.Equal(GameMathLibrary.GetGoldForLevelUp(2), bol.GoldToNextLevel);
    }

    // A town with a hurt party: Bol and Valla lose health in the battle, then the party quits to town.
    private static Harness HurtPartyInTown()
    {
        Harness run = new Harness();
        run.Do("click Start", "click Continue", "click Dungeons", "click Cave of Harrowing-ness", "click Menu");
        // Bol is one point short of full and Valla is at 10, so a single rest tick tops up Bol but
        // not Valla.
        run.Party[0].CurrentHealth = run.Party[0].Health - 1;
        run.Party[2].CurrentHealth = 10;
        run.Do("click Options Tab", "click Options Screen/Quit to Town");
        return run;
    }

    [Fact]
    public void RestHealsEachHeroByItsRestBonusEveryThirtySecondsUntilFull()
    {
        using Harness run = HurtPartyInTown();
        string resting = run.Do("wait 2", "show");
        // Two seconds into a thirty-second cycle leaves 28 on the countdown.
        Assert.Contains("text HP Bars/Rest Text: Time till next Rest Bonus Heal: 28", resting);
        // Valla's maximum is 71, and the dump rounds slider values to two decimals, so the
        // expected string is built with the same format.
        Assert.Contains("slider HP Bars/Health Bar 3: " + (10f / 71).ToString("0.##"), resting);

        string rested = run.Do("wait 28", "show");
        // After the full thirty seconds Valla goes from 10 to 11, so her rest bonus is 1, and
        // Bol's bar reads 1 because his single missing point was refilled.
        Assert.Contains("slider HP Bars/Health Bar 3: " + (11f / 71).ToString("0.##"), rested);
        Assert.Contains("slider HP Bars/Health Bar 1: 1", rested);
        Assert.Equal(11, run.Party[2].CurrentHealth);

        // At one point short, the next tick fills the whole party and the text switches to the
        // ready message.
        run.Party[2].CurrentHealth = 70;
        Assert.Contains("text HP Bars/Rest Text: Ready to Adventure!", run.Do("wait 30", "show"));
        Assert.All(run.Party, c => Assert.Equal(c.Health, c.CurrentHealth));
    }

    [Fact]
    public void PaidHealNeedsAHurtPartyAndTheMoney()
    {
        foreach (string money in new[] { "gold", "medal" })
        {
            using Harness run = HurtPartyInTown();
            GameInformation.Gold = 99;
            string poor = run.Do("show");
            Assert.Contains("button HP Bars/Heal Gold: off", poor);
            Assert.Contains("button HP Bars/Heal Medal: off", poor);
            Sound sound = GameObject.FindGameObjectWithTag("SoundSystem").GetComponent<Sound>();
            // MoneyHeal is called directly because the button is off; it must spend nothing, heal
            // no one and play the hurt sound instead.
            run.Get<HPBarsTown>("HP Bars").MoneyHeal(money);
            Assert.Equal(99, GameInformation.Gold);
            Assert.True(sound.monsterHurtSE.isPlaying);
            Assert.Equal(10, run.Party[2].CurrentHealth);

            GameInformation.Gold = 100;
            GameInformation.Medals = 1;
            run.Do("wait 0.1", "click Heal " + (money == "gold" ? "Gold" : "Medal"));
            // A gold heal costs 100 gold and leaves the medal untouched, while a medal heal costs
            // the one medal and leaves the gold untouched.
            Assert.Equal(money == "gold" ? 0 : 100, GameInformation.Gold);
            Assert.Equal(money == "gold" ? 1 : 0, GameInformation.Medals);
            Assert.All(run.Party, c => Assert.Equal(c.Health, c.CurrentHealth));
            Assert.True(sound.moneySpendSE.isPlaying);
            // After a paid heal the party is full, so the medal heal is off again.
            Assert.Contains("button HP Bars/Heal Medal: off", run.Do("show"));
        }
    }

    [Fact]
    public void EachDungeonOpensOnceTheOneBeforeIsBeaten()
    {
        using Harness run = new Harness();
        run.Do("click Start");
        // With dungeons 1 and 2 beaten, the first three entries show and the last two stay hidden.
        GameInformation.beatDungeon1 = true;
        GameInformation.beatDungeon2 = true;
        string closed = run.Do("click Continue", "show");
        Assert.Contains("music: townScreenMusic", closed);
        Assert.DoesNotContain("Dungeon List", closed);
        string town = run.Do("click Dungeons", "show");
        Assert.Contains("button Dungeon List/Cave of Harrowing-ness: on", town);
        Assert.Contains("button Dungeon List/Demon Carnival: on", town);
        Assert.Contains("button Dungeon List/Umbragog's Zoo: on", town);
        Assert.DoesNotContain("Elemental Dump", town);
        Assert.DoesNotContain("Lair of Dun-Umbragog", town);
        // A second click on Dungeons closes the list.
        Assert.DoesNotContain("Dungeon List", run.Do("click Dungeons", "show"));

        // A party with a fallen hero can't open the list.
        run.Party[3].CurrentHealth = 0;
        Assert.Contains("nothing to click", run.Do("wait 0.1", "click Dungeons"));
    }

    [Fact]
    public void EnteringADungeonBuildsItsRoomsFromItsBaseLevelAndStartsTheBattle()
    {
        using Harness run = new Harness();
        run.Do("click Start");
        // Beating all four earlier dungeons unlocks the fifth.
        GameInformation.beatDungeon1 = GameInformation.beatDungeon2 = GameInformation.beatDungeon3 = GameInformation.beatDungeon4 = true;
        Assert.Contains("scene: test", run.Do("click Continue", "click Dungeons", "click Lair of Dun-Umbragog", "show"));
        Dungeon dungeon = GameObject.FindGameObjectWithTag("Dungeon").GetComponent<Dungeon>();
        Assert.Equal("Lair of Dun-Umbragog", dungeon.dungeonName);
        // The fifth dungeon's ten rooms run from level 41 to 50, and only the last one is a boss
        // room.
        Assert.Equal(Enumerable.Range(41, 10), dungeon.rooms.Select(r => r.roomLevel));
        Assert.Equal(new[] { false, true }, dungeon.rooms.Select(r => r.isBossRoom).Distinct());
        Assert.True(dungeon.rooms[9].isBossRoom);

        DungeonFactory factory = GameObject.FindGameObjectWithTag("Dungeon Factory").GetComponent<DungeonFactory>();
        string[] names = { "Cave of Harrowing-ness", "Demon Carnival", "Umbragog's Zoo", "Elemental Dump" };
        // The final room of each earlier dungeon is at level 10, 20, 30 and 40, so dungeon levels
        // step by ten.
        Assert.Equal(new[] { 10, 20, 30, 40 }, names.Select(n => factory.SpawnDungeon(n).GetComponent<Dungeon>().rooms[9].roomLevel));
    }

    [Fact]
    public void CountersShowGoldAndMedalsAndAddGoldAddsFiftyThousand()
    {
        using Harness run = new Harness();
        // One Add Gold click from an empty purse shows 50000, and a second click brings it to
        // 100000.
        string town = run.Do("click Start", "click Continue", "click Add Gold", "show");
        Assert.Contains("text Gold Text: 50000 g", town);
        Assert.Contains("text Medal Text: 0 m", town);
        GameInformation.Medals = 3;
        Assert.Contains("text Medal Text: 3 m", run.Do("click Add Gold", "show"));
        Assert.Equal(100000, GameInformation.Gold);
    }
}
