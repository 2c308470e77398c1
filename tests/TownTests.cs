using Xunit;

public class TownTests
{
    [Fact]
    public void LevelUpInTownNeedsMoreGoldThanTheCostAndRebuildsTheStats()
    {
        using Harness run = new Harness();
        run.Do("click Start", "click Continue");
        Character bol = run.Party[0];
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
}
