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
        changes = [.. changes, ("year", then.Year), ("dayOfYear", then.DayOfYear), ("hours", then.Hour), ("minutes", then.Minute)];
        foreach ((string field, object value) in changes) data.GetType().GetField(field).SetValue(data, value);
        using (FileStream file = File.Create(path)) formatter.Serialize(file, data);
    }

    [Fact]
    public void LoadRestoresTheSavedGameWithTheRestRegainedWhileAway()
    {
        string folder;
        using (Harness first = new Harness())
        {
            first.Do("click Start", "click Continue", "click Add Gold", "click Level Up Bol", "click Level Up Tom", "click Level Up Tom", "quit");
            folder = first.SaveFolder;
        }
        Equipment sword = new Equipment { EquipmentName = "Blood Sword", ItemType_e = Equipment.itemType_e.WEAPON, AddedPhysicalDamage = 5 };
        Backdate(Path.Combine(folder, "playerInfo.dat"), 10,
            ("character1CurrentHP", 100), ("character2CurrentHP", 1), ("character1Equip1", sword), ("medals", 2), ("databeatDungeon1", true));

        using Harness run = new Harness(saveFolder: folder);
        string town = run.Do("click Load", "show");

        Character bol = run.Party[0], tom = run.Party[1];
        Assert.Equal(new[] { 2, 3, 1, 1 }, run.Party.ConvertAll(c => c.CharacterLevel));
        // Ten minutes of rest, 2 HP a minute at level 2 (11 if the clock turned a minute meanwhile).
        Assert.InRange(bol.CurrentHealth, 120, 122);
        Assert.InRange(tom.CurrentHealth, 1 + 10 * GameMathLibrary.GetRestBonus(3), 1 + 11 * GameMathLibrary.GetRestBonus(3));
        Assert.Equal(GameMathLibrary.GetMonsterDamage(2, 5, 2f) + 5, bol.PhysicalDamage);
        Assert.Contains("text Gold Text: " + (50000 - 9 - 9 - 10) + " g", town);
        Assert.Contains("text Medal Text: 2 m", town);
        Assert.Contains("button Dungeon List/Demon Carnival: on", town);
    }
}
