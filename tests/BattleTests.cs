/*
 * Battle-scene tests that drive the game through a Harness: each Do call runs text commands such
 * as click, key, enter, exit and wait, and "show" returns the screen as lines like "button Path:
 * on" or "slider Path: value", which the asserts search. The helpers build on one another:
 * NewBattle enters the first dungeon from a fresh game, StrongParty raises all four heroes to
 * level 20, and AtTheBoss walks that party room by room to the boss. Game state lives in statics
 * that the tests read and set directly, among them GameInformation's gold, medals and flags,
 * CombatSystem.pause and limitDamage, and AbilityManager.timeModifier. Tests that count exact
 * health set CombatSystem.pause first; timed effects such as regeneration and Valla's third
 * ability still land while it is set.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Gold is set after Continue and before the dungeon opens; tests pass 9, the price of Bol's
    /// first level-up, or 1000 to buy several.
    /// </summary>
    private static Harness NewBattle(int gold = 0)
    {
        Harness run = new Harness();
        run.Do("click Start", "click Continue");
        GameInformation.Gold = gold;
        run.Do("click Dungeons", "click Cave of Harrowing-ness");
        return run;
    }

    /// <summary>
    /// Finds the battle's CombatSystem through the object named Combat System, which gives tests
    /// its monsters, slots and ability flags.
    /// </summary>
    private static CombatSystem Combat(Harness run)
    {
        return run.Get<CombatSystem>("Combat System");
    }

    // A level 20 party: in town, twice Add Gold, then nineteen level-ups each.
    private static Harness StrongParty()
    {
        Harness run = new Harness();
        run.Do("click Start", "click Continue", "click Add Gold", "click Add Gold");
        foreach (string hero in new[] { "Bol", "Tom", "Valla", "Daisy" })
        {
            // Nineteen clicks take each hero from level 1 to 20, the level the boss test expects
            // to stay sealed.
            run.Do(Enumerable.Repeat("click Level Up " + hero, 19).ToArray());
        }
        return run;
    }

    // Moves on as each room is cleared, up to the boss room.
    private static Harness AtTheBoss()
    {
        Harness run = StrongParty();
        run.Do("click Dungeons", "click Cave of Harrowing-ness");
        // Each try waits 0.2 seconds and clicks Next Room, which moves only from a cleared room;
        // after 200 tries, 40 seconds of game time, it returns wherever the party is and leaves
        // the rest to the caller's asserts.
        for (int tries = 0; tries < 200 && !run.Do("show").Contains("Room 10/10"); tries++) run.Do("wait 0.2", "click Next Room");
        return run;
    }

    // Waits, a fifth of a second at a time, until the screen shows the text; then one more frame
    // for what starts there.
    private static string WaitFor(Harness run, string text)
    {
        // At most 100 tries of 0.2 seconds, so 20 seconds of game time; if the text never shows,
        // the screen is still returned and the caller's asserts fail.
        for (int tries = 0; tries < 100 && !run.Do("show").Contains(text); tries++) run.Do("wait 0.2");
        return run.Do("wait 0.02", "show");
    }

    private static int MonstersShown(string screen)
    {
        // The single \d matches slots 1 to 9; a monster whose button is off is not counted.
        return Regex.Matches(screen, @"button Monster \d: on").Count;
    }

    // Enters the first dungeon until its first wave has two monsters or more, whose attacks come in
    // the same frame.
    private static void EnterForAWaveOfTwo(Harness run)
    {
        // The count is taken right after entering, so the caller always ends up in battle;
        // quitting to town between tries brings a new wave, and on the twenty-first entry (tries
        // 20) it returns even with one monster.
        for (int tries = 0; ; tries++)
        {
            if (MonstersShown(run.Do("click Dungeons", "click Cave of Harrowing-ness", "show")) >= 2 || tries == 20) return;
            run.Do("click Menu", "click Options Tab", "click Options Screen/Quit to Town");
        }
    }

    [Fact]
    public void WavesSpawnTheDungeonsMonstersAtTheRoomsLevel()
    {
        using Harness run = new Harness();
        run.Do("click Start");
        // The first dungeon counts as beaten before Continue, and the test then enters Demon
        // Carnival, whose first room uses art folder 2, room 1.
        GameInformation.beatDungeon1 = true;
        string battle = run.Do("click Continue", "click Dungeons", "click Demon Carnival", "show");
        Assert.Contains("image Room BG: Art/Dungeon/2/1", battle);
        // The backreference \1 ties each health text to the bar with the same slot number; group 2
        // is the monster's name.
        MatchCollection labels = Regex.Matches(battle, @"text Monster Health Bar (\d)/Monster Health Text \1: Lvl 11 (\w+)");
        Assert.NotEmpty(labels);
        // One label for each monster whose button is on, so every shown monster has its own
        // level-11 label.
        Assert.Equal(MonstersShown(battle), labels.Count);
        foreach (Match label in labels)
        {
            Assert.Contains(label.Groups[2].Value, new[] { "Imp", "Clown", "Hellhound" });
            // Art file names are the lower-cased monster names, e.g. Imp gives Art/Monsters/imp.
            Assert.Contains("image Monster " + label.Groups[1].Value + ": Art/Monsters/" + label.Groups[2].Value.ToLower(), battle);
            Assert.Contains("slider Monster Health Bar " + label.Groups[1].Value + ": ", battle);
        }
    }

    [Fact]
    public void ClickingAMonsterDealsTheHerosDamageFillsTheLimitAndAppliesTheWeapon()
    {
        using Harness run = NewBattle();
        CombatSystem.pause = true;
        Monster monster = Combat(run).currentMonsters[0];
        monster.CurrentHealth = 10000;
        Character bol = run.Party[0];

        run.Do("click Monster 1");
        // A level-1 Bol hits for 7, and each click adds 0.01 to the limit bar.
        Assert.Equal(10000 - 7, monster.CurrentHealth);
        Assert.Contains("slider Limit/Limit Slider: 0.01", run.Do("show"));

        bol.PhysicalDamage = 100;
        bol.CurrentHealth = 50;
        bol.EquippedWeapon = new Equipment { EquipmentName = "Blood Sword", ItemType_e = Equipment.itemType_e.WEAPON };
        run.Do("click Monster 1");
        // The Blood Sword gives back health on a hit: 5 for this 100-damage click.
        Assert.Equal(55, bol.CurrentHealth);

        bol.EquippedWeapon = new Equipment { EquipmentName = "Freelancer's Rapier", ItemType_e = Equipment.itemType_e.WEAPON };
        run.Do("click Monster 1", "click Monster 1");
        // Two Rapier clicks leave it with 10 added damage and 10 added armour, yet after the first
        // 7 the monster lost exactly 100 on each of the three clicks, so the Rapier's gain does
        // not raise these hits.
        Assert.Equal(10, bol.EquippedWeapon.AddedPhysicalDamage);
        Assert.Equal(10, bol.EquippedWeapon.AddedArmor);
        Assert.Equal(10000 - 7 - 100 * 3, monster.CurrentHealth);
    }

    [Fact]
    public void AFullLimitBarDoublesClickDamageAndCooldownSpeedForSixSeconds()
    {
        using Harness run = NewBattle();
        CombatSystem.pause = true;
        Monster monster = Combat(run).currentMonsters[0];
        monster.CurrentHealth = 10000;
        // A hundred ticks of 0.01f add up to just under 1, so the 101st click fills the bar.
        run.Do(Enumerable.Repeat("click Monster 1", 100).ToArray());
        // A hundred hits of 7; limitDamage is still 1 because the bar is not yet full.
        Assert.Equal(10000 - 100 * 7, monster.CurrentHealth);
        Assert.Equal(1, CombatSystem.limitDamage);

        run.Do("click Ability 1", "click Monster 1");
        // Heroic Strike (Ability 1) followed by the 101st click, which fills the bar, takes 28:
        // four times a plain 7.
        Assert.Equal(10000 - 100 * 7 - (7 * 2 + 7 * 2), monster.CurrentHealth);
        Assert.Equal(2, AbilityManager.timeModifier);
        // The full bar turns yellow; the expected value is compared as a Color, to which Color32
        // converts.
        Assert.Equal((Color)new Color32(255, 255, 0, 255), run.Get<Image>("Limit Bar").color);
        // Heroic Strike shows 9.x seconds right after use in the ability test, so one second at
        // double speed brings it to about 7.8.
        Assert.Matches(@"text Abilities/Ability 1 Text: 7\.[78]s", run.Do("wait 1", "show"));

        // 1 + 4.5 = 5.5 seconds after the bar filled, the effect still holds; by 6 seconds it has
        // ended, the bar is empty and both multipliers are back to 1.
        string active = run.Do("wait 4.5", "show");
        Assert.Contains("slider Limit/Limit Slider: 1", active);
        Assert.Equal(2, CombatSystem.limitDamage);
        string over = run.Do("wait 0.5", "show");
        Assert.Contains("slider Limit/Limit Slider: 0", over);
        Assert.Equal(1, CombatSystem.limitDamage);
        Assert.Equal(1, AbilityManager.timeModifier);
    }

    [Fact]
    public void NextOnlyFromAClearedRoomPreviousNotFromTheFirst()
    {
        using Harness run = NewBattle();
        string first = run.Do("show");
        Assert.Contains("text Room Number: Room 1/10", first);
        Assert.Contains("button Previous Room: off", first);
        Assert.Contains("button Next Room: off", first);
        // Called directly while the room is not yet cleared, MoveToNextRoom leaves the party in
        // room 1.
        Combat(run).MoveToNextRoom();
        Assert.Contains("text Room Number: Room 1/10", run.Do("show"));

        // The battle is not paused here, so the party clears the room on its own and Next Room
        // turns on.
        WaitFor(run, "button Next Room: on");
        string second = run.Do("click Next Room", "show");
        Assert.Contains("text Room Number: Room 2/10", second);
        Assert.Contains("button Previous Room: on", second);
        // A newly entered room starts uncleared, so Next Room is off again while Previous Room is
        // on.
        Assert.Contains("button Next Room: off", second);
        Assert.Contains("text Room Number: Room 1/10", run.Do("click Previous Room", "show"));
    }

    [Fact]
    public void TheBossRoomHoldsTheBossAloneSealsLevelsAndItsDefeatIsAVictory()
    {
        using Harness run = AtTheBoss();
        CombatSystem.pause = true;
        string boss = run.Do("show");
        Assert.Equal(1, MonstersShown(boss));
        Assert.Contains("text Monster Health Bar 1/Monster Health Text 1: Lvl 10 Cave Troll", boss);
        Assert.Contains("music: bossThemeMusic", boss);
        Assert.Contains("button Next Room: off", boss);
        // During the boss fight a level-up is refused with a notice, so Bol stays at 20.
        string sealedLevel = run.Do("click Character Button 1/Level Up Button", "show");
        Assert.Contains("text Notification/Notification Text: The Boss has sealed your level.", sealedLevel);
        Assert.Equal(20, run.Party[0].CharacterLevel);
        Combat(run).currentMonsters[0].CurrentHealth = 1000000;
        CombatSystem.pause = false;
        Assert.Contains("music: battleThemeMusic", run.Do("click Previous Room", "show"));
        Assert.Contains("music: bossThemeMusic", run.Do("click Next Room", "show"));

        string victory = WaitFor(run, "Victory!");
        Assert.Contains("music: victoryThemeMusic", victory);
        // Beating the boss grants one medal, marks the first dungeon beaten and pauses the battle.
        Assert.Equal(1, GameInformation.Medals);
        Assert.True(GameInformation.beatDungeon1);
        Assert.True(CombatSystem.pause);

        // A weaker party, so the boss outlives the first moments of the new fight.
        run.Party.ForEach(hero => { hero.PhysicalDamage = 1; hero.MagicalDamage = 0; });
        string again = run.Do("click Fight Again", "wait 0.2", "show");
        Assert.False(CombatSystem.pause);
        Assert.Contains("text Monster Health Bar 1/Monster Health Text 1: Lvl 10 Cave Troll", again);
        Assert.Contains("music: bossThemeMusic", again);

        // The panel reopens with its group; Start does not run again, so no second medal.
        Combat(run).currentMonsters[0].CurrentHealth = 1;
        string second = run.Do("click Monster 1", "show");
        Assert.Contains("text Victory Group/Victory Text: Victory!", second);
        Assert.Contains("button Victory Group/Fight Again: on", second);
        Assert.Contains("button Victory Group/Quit to Town: on", second);
        Assert.Equal(1, GameInformation.Medals);
        Assert.Contains("scene: town", run.Do("click Quit to Town", "show"));
    }

    [Fact]
    public void EachAbilityButtonHasItsEffectCooldownAndTooltip()
    {
        using Harness run = NewBattle();
        CombatSystem combat = Combat(run);
        CombatSystem.pause = true;
        Monster monster = combat.currentMonsters[0];
        monster.Health = 10000;
        monster.CurrentHealth = 10000;
        // Setting the level directly leaves the damage stats as they were at level 1 (Bol still
        // hits for 7), but every hero can use all three abilities.
        foreach (Character hero in run.Party) hero.CharacterLevel = 10;
        Character bol = run.Party[0], tom = run.Party[1], valla = run.Party[2], daisy = run.Party[3];

        Assert.Contains("text Ability Tooltip/Ability Tooltip Text: Heroic Strike", run.Do("click Character Button 1", "enter Ability 1", "show"));
        Assert.DoesNotContain("Ability Tooltip", run.Do("exit Ability 1", "show"));
        bol.CurrentHealth = 50;
        run.Do("click Ability 1", "click Monster 1");
        // Heroic Strike makes the next click hit three times over, 7 * 3 = 21, and heals Bol by
        // 23.
        Assert.Equal(10000 - 7 * 3, monster.CurrentHealth);
        Assert.Equal(50 + 23, bol.CurrentHealth);
        string bolUsed = run.Do("click Ability 2", "click Ability 3", "show");
        Assert.True(combat.c12ability && combat.c13ability);
        // Cooldowns right after use are about 10, 30 and 45 seconds, and a cooling ability's
        // button is off.
        Assert.Matches(@"text Abilities/Ability 1 Text: 9\.\ds", bolUsed);
        Assert.Matches(@"text Abilities/Ability 2 Text: 29\.\ds", bolUsed);
        Assert.Matches(@"text Abilities/Ability 3 Text: 44\.\ds", bolUsed);
        Assert.Contains("button Abilities/Ability 1: off", bolUsed);

        monster.CurrentHealth = 6000;
        tom.CurrentHealth = 50;
        run.Do("click Character Button 2", "click Ability 1", "click Monster 1");
        Assert.Equal(6000 - 8 - 20 - 1000, monster.CurrentHealth);
        // Counted before Abilities 2 and 3 so Tom's heal can be predicted: 7.5 per living monster,
        // cut to a whole number, so three living give 22.
        int living = combat.currentMonsters.Count(m => m.CurrentHealth > 0);
        run.Do("click Ability 2", "click Ability 3");
        Assert.True(combat.c22ability);
        Assert.Equal(6000 - 1028 - 48, monster.CurrentHealth);
        Assert.Equal(50 + (int)(living * 7.5f), tom.CurrentHealth);

        monster.CurrentHealth = 6000;
        run.Do("click Character Button 3", "click Ability 1", "click Monster 1", "click Ability 2");
        // Valla's Ability 1 with one click, then Ability 2 at once, take 44: four of her 11-damage
        // hits.
        Assert.Equal(6000 - 11 * 4, monster.CurrentHealth);
        Assert.True(combat.c32ability);
        run.Do("click Ability 3", "wait 1");
        // Ability 3 keeps hitting over time: one second of waiting adds two more hits of 11, even
        // with the battle paused.
        Assert.Equal(6000 - 44 - 11 * 2, monster.CurrentHealth);

        // Valla is dead, so the test can show Daisy's heals passing her by until Ability 3 brings
        // her back at 35.
        valla.CurrentHealth = 0;
        tom.CurrentHealth = 10;
        daisy.CurrentHealth = 10;
        string daisyUsed = run.Do("click Character Button 4", "click Ability 1", "show");
        Assert.Equal(10 + 27, tom.CurrentHealth);
        Assert.Equal(0, valla.CurrentHealth);
        Assert.Matches(@"text Abilities/Ability 1 Text: 7\.\ds", daisyUsed);
        run.Do("click Ability 2", "wait 0.5");
        Assert.Equal(10 + 27 + 4, tom.CurrentHealth);
        run.Do("click Ability 3");
        Assert.Equal(35, valla.CurrentHealth);
        Assert.Equal(41 + 46, tom.CurrentHealth);
        // 0.5 + 7.5 = 8 seconds since Daisy's Ability 1, longer than the 7.x its text showed, so
        // it reads Ready.
        string ready = run.Do("wait 7.5", "show");
        Assert.Contains("text Abilities/Ability 1 Text: Ready", ready);
        Assert.Contains("slider Abilities/Ability 1 Slider: 1", ready);
        Assert.Contains("button Abilities/Ability 1: on", ready);
    }

    [Fact]
    public void PartyPanelShowsEachHeroAndMarksLowHealthAndTheDead()
    {
        using Harness run = NewBattle();
        string panel = run.Do("show");
        Assert.Contains("text Characters/Character Button 1/Character Name Text: Bol", panel);
        Assert.Contains("text Characters/Character Button 1/Character Level Text: Lvl 1", panel);
        Assert.Contains("text Characters/Character Button 3/Character Damage Text: 11 DMG", panel);
        Assert.Contains("text Characters/Character Button 2/Character DPS Text: " + run.Party[1].TotalDPS.ToString("0.0") + " DPS", panel);
        // Daisy's current health may already have changed, so only her maximum of 82 is pinned.
        Assert.Matches(@"text Characters/Character Button 4/Character Health Text: \d+ / 82 HP", panel);

        run.Party[1].CurrentHealth = 20;
        // After a frame, Tom's low health tints his button red; selecting him replaces that with
        // the selection colour.
        Assert.Contains("button Characters/Character Button 2: on (223,20,20)", run.Do("wait 0.1", "show"));
        Assert.Contains("button Characters/Character Button 2: on (245,71,255)", run.Do("click Character Button 2", "show"));

        run.Do("click Character Button 1");
        run.Party[0].CurrentHealth = 0;
        string dead = run.Do("wait 0.1", "show");
        // When the selected Bol dies, his button turns off and Tom's shows the selection colour
        // again, so the selection has passed to Tom; clicking Bol then finds nothing.
        Assert.Contains("button Characters/Character Button 1: off", dead);
        Assert.Contains("button Characters/Character Button 2: on (245,71,255)", dead);
        Assert.Contains("nothing to click", run.Do("click Character Button 1"));
    }

    [Fact]
    public void LevelUpInBattleTakesGoldAtLeastTheCostAndShowsItInItsTooltip()
    {
        using Harness run = NewBattle(gold: 9);
        Assert.Contains("text Level Up Tooltip 1/Text: 9 G", run.Do("enter Character Button 1/Level Up Button", "show"));
        Assert.DoesNotContain("Level Up Tooltip 1", run.Do("exit Character Button 1/Level Up Button", "show"));
        run.Do("click Character Button 1/Level Up Button");
        Assert.Equal(2, run.Party[0].CharacterLevel);
        // The gold falls below 9, the price the tooltip showed.
        Assert.True(GameInformation.Gold < 9);
        GameInformation.Gold = 0;
        // With no gold left, the level-up button turns off after the next frame.
        Assert.Contains("button Characters/Character Button 1/Level Up Button: off", run.Do("wait 0.1", "show"));
    }

    [Fact]
    public void QuitToTownFromTheMenuOrTheVictoryKeepsHealth()
    {
        using (Harness run = NewBattle())
        {
            run.Do("click Menu");
            run.Party[0].CurrentHealth = 60;
            string town = run.Do("click Options Tab", "click Options Screen/Quit to Town", "show");
            Assert.Contains("scene: town", town);
            // At level 1 one regeneration tick is worth 1, as Tom's rise from 10 to 11 in the
            // regeneration test shows, so 60 or 61.
            Assert.InRange(run.Party[0].CurrentHealth, 60, 61);
            // Bol's maximum is 115, so the town bar shows current / 115 to at most two decimals;
            // for example, 60 gives 0.52.
            Assert.Contains("slider HP Bars/Health Bar 1: " + (run.Party[0].CurrentHealth / 115f).ToString("0.##"), town);
        }
        using (Harness run = AtTheBoss())
        {
            WaitFor(run, "Victory!");
            run.Party[3].CurrentHealth = 100;
            string town = run.Do("click Quit to Town", "show");
            Assert.Contains("scene: town", town);
            Assert.Contains("music: townScreenMusic", town);
            // Regeneration may have come in the last frame of the battle.
            Assert.InRange(run.Party[3].CurrentHealth, 100, 100 + GameMathLibrary.GetRestBonus(20));
            // Leaving from the victory screen clears the pause that the victory set.
            Assert.False(CombatSystem.pause);
        }
    }

    [Fact]
    public void MenuPausesOnTheStatusTabAndLevelsUpForMoreGoldThanTheCost()
    {
        using Harness run = NewBattle();
        string status = run.Do("click Menu", "show");
        Assert.True(CombatSystem.pause);
        Assert.Contains("text Menu Window/Menu Screens/Status Screen/Characters/Character 3/Name Text: Valla", status);
        Assert.Contains("text Menu Window/Menu Screens/Status Screen/Characters/Character 1/HP Text: 115 / 115 HP", status);
        // Daisy's physical 2 and magical 6, as the party panel shows them.
        Assert.Contains("Characters/Character 4/DMG Text: DMG: 8", status);
        Assert.Contains("Characters/Character 4/DPS Text: DPS: " + run.Party[3].TotalDPS, status);
        Assert.DoesNotContain("Options Screen", status);
        Assert.DoesNotContain("Status Screen", run.Do("click Abilities Tab", "show"));
        Assert.Contains("button Menu Window/Menu Screens/Options Screen/Music", run.Do("click Options Tab", "show"));

        run.Do("click Status Tab");
        GameInformation.Gold = 9;
        // Nine gold, the price, is not enough in the menu; ten buys level 2 and leaves 1, so the
        // menu needs more than the price but takes only the price.
        run.Do("click Character 1/Level Up");
        Assert.Equal(1, run.Party[0].CharacterLevel);
        GameInformation.Gold = 10;
        Assert.Contains("Character 1/Level Text: Lv: 2", run.Do("click Character 1/Level Up", "show"));
        Assert.Equal(1, GameInformation.Gold);
        GameInformation.Gold = 100;
        run.Party[1].CurrentHealth = 0;
        // A dead hero is not levelled, even with 100 gold.
        run.Do("click Character 2/Level Up");
        Assert.Equal(1, run.Party[1].CharacterLevel);

        Assert.DoesNotContain("Menu Window", run.Do("click Menu", "show"));
        Assert.False(CombatSystem.pause);
    }

    [Fact]
    public void AbilityIconsFollowTheSelectedHeroAndItsLevelWithANoticeOnce()
    {
        using Harness run = NewBattle(gold: 1000);
        string start = run.Do("show");
        Assert.Contains("image Abilities/Ability 1: Art/Abilities/Bol/1", start);
        Assert.Contains("button Abilities/Ability 2: off", start);
        Assert.DoesNotContain("image Abilities/Ability 2", start);
        Assert.Contains("image Abilities/Ability 1: Art/Abilities/Valla/1", run.Do("click Character Button 3", "show"));

        // Notices last six seconds, so after 6.1 seconds the opening notice is gone and any notice
        // shown next is a new one.
        run.Do("click Character Button 1", "wait 6.1");
        string learned = run.Do("click Character Button 1/Level Up Button", "click Character Button 1/Level Up Button",
            "click Character Button 1/Level Up Button", "click Character Button 1/Level Up Button", "show");
        // Four level-ups from level 1 reach level 5, where Bol learns his second ability; the
        // third stays hidden.
        Assert.Equal(5, run.Party[0].CharacterLevel);
        Assert.Contains("text Notification/Notification Text: Bol learned a new ability!", learned);
        Assert.Contains("image Abilities/Ability 2: Art/Abilities/Bol/2", learned);
        Assert.DoesNotContain("image Abilities/Ability 3", learned);
        Assert.True(GameInformation.notified12);

        // Once the first notice has hidden, another level-up shows no second one, since notified12
        // records that it was given.
        Assert.DoesNotContain("learned a new ability", run.Do("wait 6.1", "click Character Button 1/Level Up Button", "show"));
    }

    [Fact]
    public void RegenerationHealsTheRestBonusEvery360FramesNeverPastFull()
    {
        using Harness run = NewBattle();
        // The menu pauses the battle, yet regeneration still runs.
        run.Do("click Menu");
        Character bol = run.Party[0], tom = run.Party[1];
        bol.CharacterLevel = 10;
        // Bol is 5 below full, and one tick must fill him exactly, never beyond; Tom, at level 1,
        // gains 1 per tick.
        bol.CurrentHealth = bol.Health - 5;
        tom.CurrentHealth = 10;
        // No tick by 5.5 seconds and one by 6, so the 360 frames fall in between.
        run.Do("wait 5.5");
        Assert.Equal(10, tom.CurrentHealth);
        run.Do("wait 0.5");
        Assert.Equal(bol.Health, bol.CurrentHealth);
        Assert.Equal(11, tom.CurrentHealth);
    }

    [Fact]
    public void ANoticeScrollsHidesAfterSixSecondsAndANewOneReplacesIt()
    {
        using Harness run = NewBattle();
        // Daisy's ability notice is shown on entry; the room's unlock notice later replaces it.
        Assert.Contains("text Notification/Notification Text: Daisy learned a new ability!", run.Do("show"));
        WaitFor(run, "Next Room Unlocked!");
        Transform text = run.Host.Find("Notification Text").transform;
        // Taken when Next Room Unlocked! appears; 5.2 seconds later the text has moved left and is
        // still shown, and by 6.1 seconds it is hidden.
        float x = text.position.x;
        Assert.Contains("Next Room Unlocked!", run.Do("wait 5.2", "show"));
        Assert.True(text.position.x < x);
        Assert.DoesNotContain("Notification Text", run.Do("wait 0.9", "show"));
    }

    [Fact]
    public void HotkeysSelectHeroesUseReadyAbilitiesLevelUpAndMoveRooms()
    {
        using Harness run = NewBattle(gold: 1000);
        run.Do("wait 6");

        // Alpha2 selects the second hero, Tom; W uses his Ability 2, and Space levels up whoever
        // is selected.
        Assert.Contains("image Abilities/Ability 1: Art/Abilities/Tom/1", run.Do("key Alpha2", "show"));
        Assert.Matches(@"text Abilities/Ability 2 Text: 29\.\ds", run.Do("key W", "show"));
        run.Do("key Space");
        Assert.Equal(2, run.Party[1].CharacterLevel);
        // The six-second wait cleared room 1, so X moves to the next room and Z moves back.
        Assert.Contains("text Room Number: Room 2/10", run.Do("key X", "show"));
        Assert.Contains("text Room Number: Room 1/10", run.Do("key Z", "show"));
    }

    [Fact]
    public async Task WhenTheLastHeroFallsTheGameIsOverAndTheTownButtonLeadsBack()
    {
        using Harness run = new Harness();
        run.Do("click Start", "click Continue");
        EnterForAWaveOfTwo(run);
        // One living hero at 1 HP.
        run.Party.ForEach(hero => hero.CurrentHealth = hero.CharacterName == "Bol" ? 1 : 0);

        // Runs on a worker with a 30-second real-time limit, so a hang when two monster attacks
        // meet the last hero in one frame fails the test instead of stalling it.
        Task fight = Task.Run(() => run.Do("wait 5"));
        Assert.True(await Task.WhenAny(fight, Task.Delay(TimeSpan.FromSeconds(30))) == fight, "the battle hung");
        string over = run.Do("show");
        Assert.Contains("scene: gameover", over);
        Assert.Contains("music: none", over);
        string town = run.Do("click Town", "show");
        Assert.Contains("scene: town", town);
        Assert.Contains("music: townScreenMusic", town);
    }

    [Fact]
    public void AutoAttacksHitOnlyTheLivingAndArmorTakesItsShare()
    {
        using Harness run = new Harness();
        run.Do("click Start", "click Continue");
        EnterForAWaveOfTwo(run);
        CombatSystem combat = Combat(run);
        foreach (Monster monster in combat.currentMonsters)
        {
            monster.PhysicalDamage = 30;
            monster.MagicalDamage = 0;
            // A negative critical chance keeps every hit at its plain size, which the modulo check
            // below relies on.
            monster.CriticalChance = -1f;
            monster.CurrentHealth = 100000;
        }
        // The first monster is dead but given 1000 damage: a hit from it would take 992 after
        // armour, not a multiple of 22, so the check below would catch it.
        combat.currentMonsters[0].CurrentHealth = 0;
        combat.currentMonsters[0].PhysicalDamage = 1000;
        combat.monsterPositions[0].enabled = false;
        Character bol = run.Party[0];
        bol.Health = 10000;
        bol.CurrentHealth = 10000;
        bol.Armor = 20;
        bol.DodgeChance = 0f;
        // Only Bol is alive, so every hit that lands must land on him.
        foreach (Character hero in run.Party.Skip(1)) hero.CurrentHealth = 0;
        GameInformation.Gold = 0;

        run.Do("wait 3");
        // Each hit of 30 loses 20 / 2.5 to armor; a fallen monster neither hits nor is hit again,
        // or it would pay its gold again.
        int lost = 10000 - bol.CurrentHealth;
        // 30 - 8 = 22 per hit, and lost > 0 shows that the living monster did attack.
        Assert.True(lost > 0 && lost % 22 == 0, "lost " + lost);
        Assert.All(run.Party.Skip(1), hero => Assert.Equal(0, hero.CurrentHealth));
        Assert.Equal(0, GameInformation.Gold);
    }
}
