/*
 * Tests loading a save written by one harness run into a fresh run that shares its folder. The
 * save is edited through BinaryFormatter to set fields and backdate its timestamp. The tests then
 * check levels, rest healing, gold, medals, unlocked dungeons, notification flags, and equipment
 * bonuses that survive later level ups.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class SaveTests
{
    // Rewrites the save as if it had been written minutes ago, with changes.
    private static void Backdate(string path, int minutes, params (string field, object value)[] changes)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        object data;
        using (FileStream file = File.OpenRead(path)) data = formatter.Deserialize(file);
        DateTime then = DateTime.Now.AddMinutes(-minutes);
        // The time fields go last, so they override any same-named change passed in.
        changes = [.. changes, ("year", then.Year), ("dayOfYear", then.DayOfYear), ("hours", then.Hour), ("minutes", then.Minute)];
        // Fields are looked up by name on the deserialized object, so each name must match a
        // public field of the save's type.
        foreach ((string field, object value) in changes) data.GetType().GetField(field).SetValue(data, value);
        using (FileStream file = File.Create(path)) formatter.Serialize(file, data);
    }

    // A game saved on quitting the town (Bol at level 2, Tom at 3), then backdated with changes.
    private static string SavedGame(int minutesAgo, params (string field, object value)[] changes)
    {
        using Harness first = new Harness();
        first.Do("click Start", "click Continue", "click Add Gold", "click Level Up Bol", "click Level Up Tom", "click Level Up Tom", "quit");
        Backdate(first.SavePath, minutesAgo, changes);
        // The first run is disposed only when this method returns, after the backdated save has
        // been written.
        return first.SaveFolder;
    }

    [Fact]
    public void LoadRestoresTheSavedGameWithTheRestRegainedWhileAway()
    {
        string folder = SavedGame(10, ("character1CurrentHP", 140), ("character2CurrentHP", 1), ("medals", 2), ("databeatDungeon1", true),
            ("notified11", true), ("notified21", true), ("notified31", true), ("notified41", true));

        using Harness run = new Harness(saveFolder: folder);
        string town = run.Do("click Load", "click Dungeons", "show");
        Character bol = run.Party[0], tom = run.Party[1];
        Assert.Equal(new[] { 2, 3, 1, 1 }, run.Party.ConvertAll(c => c.CharacterLevel));
        // Ten minutes of rest (eleven if the clock turned a minute meanwhile), never past full.
        Assert.Equal(142, bol.Health);
        Assert.Equal(142, bol.CurrentHealth);
        Assert.InRange(tom.CurrentHealth, 1 + 10 * GameMathLibrary.GetRestBonus(3), 1 + 11 * GameMathLibrary.GetRestBonus(3));
        // The level ups cost 9 for Bol, then 9 and 10 for Tom's two.
        Assert.Contains("text Gold Text: " + (50000 - 9 - 9 - 10) + " g", town);
        Assert.Contains("text Medal Text: 2 m", town);
        // The databeatDungeon1 flag set in the save unlocks Demon Carnival.
        Assert.Contains("button Dungeon List/Demon Carnival: on", town);
        // With every notified flag set, entering the dungeon prints no new-ability message.
        Assert.DoesNotContain("learned a new ability", run.Do("click Cave of Harrowing-ness", "show"));
    }

    [Fact]
    public void SavedEquipmentIsAppliedOnLoadAndKeptThroughLevelUps()
    {
        Equipment sword = new Equipment { ItemType_e = Equipment.itemType_e.WEAPON, AddedPhysicalDamage = 5, AddedHP = 20 };
        Equipment mail = new Equipment { ItemType_e = Equipment.itemType_e.ARMOR, AddedArmor = 3, AddedDodgeChance = 0.1f };
        string folder = SavedGame(0, ("character1Equip1", sword), ("character1Equip2", mail));

        using Harness run = new Harness(saveFolder: folder);
        run.Do("click Load");
        Character bol = run.Party[0];
        // Bol was saved at level 2, so the expected values are the level 2 formulas plus the item
        // bonuses.
        Assert.Equal(GameMathLibrary.GetMonsterDamage(2, 5, 2f) + 5, bol.PhysicalDamage);
        Assert.Equal(GameMathLibrary.GetCharacterArmor(2, 5, 1f) + 3, bol.Armor);

        run.Do("click Level Up Bol", "click Level Up Bol");
        Assert.Equal(GameMathLibrary.GetMonsterDamage(4, 5, 2f) + 5, bol.PhysicalDamage);
        Assert.Equal(GameMathLibrary.GetCharacterHealth(4, 100, 10f) + 20, bol.Health);
        Assert.Equal(GameMathLibrary.GetCharacterArmor(4, 5, 1f) + 3, bol.Armor);
        // Two level ups to level 4 keep each bonus counted once, so dodge is the 0.05 base plus
        // the mail's 0.1.
        Assert.Equal(0.05f + 0.1f, bol.DodgeChance, 4);
    }
}
