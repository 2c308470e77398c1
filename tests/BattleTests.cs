using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public class BattleTests
{
    private static Harness NewBattle(int gold = 0)
    {
        Harness run = new Harness();
        run.Do("click Start", "click Continue");
        GameInformation.Gold = gold;
        run.Do("click Cave of Harrowing-ness");
        return run;
    }

    private static int MonstersShown(string screen)
    {
        return Regex.Matches(screen, @"button Monster \d: on").Count;
    }

    [Fact]
    public void HotkeysSelectHeroesUseReadyAbilitiesLevelUpAndMoveRooms()
    {
        using Harness run = NewBattle(gold: 1000);
        run.Do("wait 6");

        Assert.Contains("image Abilities/Ability 1: Art/Abilities/Tom/1", run.Do("key Alpha2", "show"));
        Assert.Matches(@"text Abilities/Ability 2 Text: 29\.\ds", run.Do("key W", "show"));
        run.Do("key Space");
        Assert.Equal(2, run.Party[1].CharacterLevel);
        Assert.Contains("text Room Number: Room 2/10", run.Do("key X", "show"));
        Assert.Contains("text Room Number: Room 1/10", run.Do("key Z", "show"));
    }

    [Fact]
    public void WhenTheLastHeroFallsTheGameIsOverAndTheTownButtonLeadsBack()
    {
        using Harness run = new Harness();
        run.Do("click Start", "click Continue");
        // A party of one living hero at 1 HP, against a first wave of two or more, whose attacks
        // come in the same frame.
        for (int tries = 0; ; tries++)
        {
            foreach (Character hero in run.Party) hero.CurrentHealth = hero.CharacterName == "Bol" ? 1 : 0;
            if (MonstersShown(run.Do("click Cave of Harrowing-ness", "show")) >= 2 || tries == 20) break;
            run.Do("click Menu", "click Options Tab", "click Options Screen/Quit to Town");
        }

        Task fight = Task.Run(() => run.Do("wait 5"));
        Assert.True(fight.Wait(TimeSpan.FromSeconds(30)), "the battle hung");
        string over = run.Do("show");
        Assert.Contains("scene: gameover", over);
        Assert.Contains("music: none", over);
        Assert.Contains("scene: town", run.Do("click Town", "show"));
    }
}
