using System.Linq;
using UnityEngine;
using Xunit;

public class FactoryTests
{
    [Fact]
    public void FactoriesSpawnHeroesMonstersAndDungeonsFromTheShippedData()
    {
        using Harness run = new Harness(start: false);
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
        Engine.Frame();

        Assert.Equal(new[] { "Bol", "Tom", "Valla", "Daisy" }, run.Party.Select(c => c.CharacterName));
        Assert.All(run.Party, c => Assert.True(c.CharacterLevel == 1 && c.CurrentHealth == c.Health && c.Health > 0));

        Monster bat = monsters.SpawnMonster("Bat", 3).GetComponent<Monster>();
        Assert.Equal(GameMathLibrary.GetMonsterHealth(3, 10, 0f), bat.Health);
        Assert.Equal(bat.Health, bat.CurrentHealth);

        Dungeon dungeon = dungeons.SpawnDungeon("Demon Carnival").GetComponent<Dungeon>();
        Assert.Equal(10, dungeon.rooms.Count);
        Assert.Equal(Enumerable.Range(11, 10), dungeon.rooms.Select(r => r.roomLevel));
        Assert.True(dungeon.rooms.Last().isBossRoom);
        Assert.Equal("Ringmaster", dungeon.nameOfBoss);
    }
}
