/*
 * Tests that the monster and dungeon factories read the shipped JSON data when built in a
 * one-frame scene alongside a character factory and Game Information. Heroes and monsters spawn at
 * full health, and a dungeon gets ten rooms ending in a boss room. A second test edits the data
 * files so one numeric key is missing, checks that reading stops there, and restores the files in
 * a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FactoryTests
{
    // A scene of the three factories and the Game Information they need; one frame starts them.
    private static (MonsterFactory, DungeonFactory) StartFactories()
    {
        // Both stay null until the scene callback runs on Engine.Start, which assigns them through
        // the lambda's captured locals.
        MonsterFactory monsters = null;
        DungeonFactory dungeons = null;
        Engine.RegisterScene("factories", () =>
        {
            new GameObject("Game Information") { tag = "Game Information" }.AddComponent<GameInformation>();
            CharacterFactory characters = new GameObject("Character Factory") { tag = "Character Factory" }.AddComponent<CharacterFactory>();
            characters.characterBase = Engine.MakePrefab("Character");
            characters.characterBase.AddComponent<Character>();
            monsters = new GameObject("Monster Factory").AddComponent<MonsterFactory>();
            monsters.monsterBase = Engine.MakePrefab("Monster");
            monsters.monsterBase.AddComponent<Monster>();
            dungeons = new GameObject("Dungeon Factory").AddComponent<DungeonFactory>();
            dungeons.dungeonBase = Engine.MakePrefab("Dungeon");
            dungeons.dungeonBase.AddComponent<Dungeon>();
            dungeons.roomBase = Engine.MakePrefab("Room");
            dungeons.roomBase.AddComponent<Room>();
        });
        Engine.Start("factories");
        // Tests spawn straight after this one frame, so the shipped data must already be loaded by
        // then.
        Engine.Frame();
        return (monsters, dungeons);
    }

    [Fact]
    public void FactoriesSpawnHeroesMonstersAndDungeonsFromTheShippedData()
    {
        using Harness run = new Harness(start: false);
        (MonsterFactory monsters, DungeonFactory dungeons) = StartFactories();

        // With start: false the host's own scene never runs, so this party comes only from the
        // factories' scene, in the order the tag search returns it.
        Assert.Equal(new[] { "Bol", "Tom", "Valla", "Daisy" }, run.Party.Select(c => c.CharacterName));
        Assert.All(run.Party, c => Assert.True(c.CharacterLevel == 1 && c.CurrentHealth == c.Health && c.Health > 0));

        Monster bat = monsters.SpawnMonster("Bat", 3).GetComponent<Monster>();
        Assert.Equal(GameMathLibrary.GetMonsterHealth(3, 10, 0f), bat.Health);
        Assert.Equal(bat.Health, bat.CurrentHealth);

        Dungeon dungeon = dungeons.SpawnDungeon("Demon Carnival").GetComponent<Dungeon>();
        Assert.Equal(10, dungeon.rooms.Count);
        // Room levels run from 11 to 20, one per room, in order.
        Assert.Equal(Enumerable.Range(11, 10), dungeon.rooms.Select(r => r.roomLevel));
        Assert.True(dungeon.rooms.Last().isBossRoom);
        Assert.Equal("Ringmaster", dungeon.nameOfBoss);
    }

    [Fact]
    public void FactoriesStopReadingAtTheFirstMissingIndex()
    {
        string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "Data");
        string monsterFile = Path.Combine(folder, "monsters.json"), dungeonFile = Path.Combine(folder, "dungeons.json");
        string monsterData = File.ReadAllText(monsterFile), dungeonData = File.ReadAllText(dungeonFile);
        try
        {
            // Renaming key 3 to 33, and key 2 to 22 in the dungeon file, leaves a gap: entries
            // before the gap still load, and the ones checked after it throw.
            File.WriteAllText(monsterFile, monsterData.Replace("\"3\":", "\"33\":"));
            File.WriteAllText(dungeonFile, dungeonData.Replace("\"2\":", "\"22\":"));
            using Harness run = new Harness(start: false);
            (MonsterFactory monsters, DungeonFactory dungeons) = StartFactories();

            Assert.Equal("Rat", monsters.SpawnMonster("Rat", 1).GetComponent<Monster>().MonsterType);
            Assert.Throws<KeyNotFoundException>(() => monsters.SpawnMonster("Cave Troll", 1));
            Assert.Equal(10, dungeons.SpawnDungeon("Cave of Harrowing-ness").GetComponent<Dungeon>().rooms.Count);
            Assert.Throws<KeyNotFoundException>(() => dungeons.SpawnDungeon("Umbragog's Zoo"));
        }
        finally
        {
            // The restore sits in finally so that a failed assertion does not leave the shipped
            // data broken for later tests.
            File.WriteAllText(monsterFile, monsterData);
            File.WriteAllText(dungeonFile, dungeonData);
        }
    }
}
