/*
 * Unit checks on the game rules without the harness. They cover fixed values from the math library
 * formulas and stat clamping and damage figures on freshly added Character and Monster components.
 * They also check that equipment bonuses stay applied exactly once across level ups and come off
 * on revoke.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void GameMathFormulasScaleWithLevel()
    {
        Assert.Equal(9, GameMathLibrary.GetGoldForLevelUp(1));
        Assert.Equal(14, GameMathLibrary.GetGoldForLevelUp(3));
        Assert.Equal(4, GameMathLibrary.GetMonsterGoldDropped(1));
        Assert.Equal(18, GameMathLibrary.GetMonsterGoldDropped(4));
        Assert.Equal(25, GameMathLibrary.GetMonsterHealth(1, 10, 0f));
        Assert.Equal(10 + 8 * 16, GameMathLibrary.GetMonsterHealth(4, 10, 1f));
        Assert.Equal(100 + 8 * 15, GameMathLibrary.GetCharacterHealth(4, 100, 10f));
        Assert.Equal(1, GameMathLibrary.GetRestBonus(1));
        Assert.Equal(13, GameMathLibrary.GetRestBonus(10));
        Assert.Equal(5 + 8 * 2, GameMathLibrary.GetMonsterDamage(4, 5, 2f));
        Assert.Equal(7, GameMathLibrary.GetCharacterArmor(2, 5, 1f));
        // Integer division: a stat sum of 14 gives 2 and AddedHP 25 gives 2, so 10 + 4^2.5.
        Assert.Equal(42, GameMathLibrary.GetEquipmentCost(new Equipment { AddedPhysicalDamage = 10, AddedArmor = 4, AddedHP = 25 }));
        Assert.Equal(10, GameMathLibrary.GetEquipmentCost(new Equipment()));
    }

    [Fact]
    public void CharacterClampsItsStatsAndComputesDpsAndHits()
    {
        Character hero = new GameObject("Hero").AddComponent<Character>();
        hero.AttackSpeed = 10f;
        // Attack speed is clamped to 0.25–4, dodge to at most 0.9, threat to at most 100, and
        // current health to the maximum.
        Assert.Equal(4f, hero.AttackSpeed);
        hero.AttackSpeed = 0.1f;
        Assert.Equal(0.25f, hero.AttackSpeed);
        hero.DodgeChance = 2f;
        Assert.Equal(0.9f, hero.DodgeChance);
        hero.Threat = 150;
        Assert.Equal(100, hero.Threat);
        hero.Health = 100;
        hero.CurrentHealth = 150;
        Assert.Equal(100, hero.CurrentHealth);
        hero.CurrentHealth = -1;
        // Current health below zero reads as not alive.
        Assert.False(hero.IsAlive());

        hero.PhysicalDamage = 10;
        hero.AttackSpeed = 1.5f;
        hero.CriticalDamage = 2f;
        hero.CriticalChance = 0.2f;
        // The expected 18 is 10 damage at 1.5 attacks, raised by a 20% chance of double damage: 15
        // × (1 + 0.2 × (2 − 1)).
        Assert.Equal(18f, hero.TotalDPS, 3);

        hero.PhysicalDamage = 7;
        hero.MagicalDamage = 4;
        hero.CriticalDamage = 1.5f;
        hero.CriticalChance = 1f;
        // Physical and magical damage add up to 7 + 4 = 11. A certain crit of 1.5 gives 16.5,
        // which is expected as 17, while a negative chance never crits and leaves 11.
        Assert.Equal(17, hero.AutoHit());
        hero.CriticalChance = -1f;
        Assert.Equal(11, hero.AutoHit());
    }

    [Fact]
    public void MonsterClampsItsStatsAndComputesDpsAndHits()
    {
        Monster monster = new GameObject("Monster").AddComponent<Monster>();
        monster.ArmorPercentage = 2f;
        Assert.Equal(0.9f, monster.ArmorPercentage);
        monster.ResistancePercentage = -1f;
        // Unlike Character, Monster lets current health exceed Health. Armor caps at 0.9,
        // resistance floors at −0.5, gold at 1, and attack speed caps at 4.
        Assert.Equal(-0.5f, monster.ResistancePercentage);
        monster.GoldDropped = 0;
        Assert.Equal(1, monster.GoldDropped);
        monster.Health = 100;
        monster.CurrentHealth = 500;
        Assert.Equal(500, monster.CurrentHealth);
        monster.AttackSpeed = 9f;
        Assert.Equal(4f, monster.AttackSpeed);

        monster.AttackSpeed = 2f;
        monster.PhysicalDamage = 10;
        monster.CriticalDamage = 2f;
        monster.CriticalChance = 0.25f;
        // Ten damage at 2 attacks is 20, and 20 × (1 + 0.25 × (2 − 1)) gives 25.
        Assert.Equal(25f, monster.PhysicalDPS, 3);

        monster.MagicalDamage = 5;
        monster.CriticalDamage = 1.5f;
        monster.CriticalChance = 1f;
        // (10 + 5) × 1.5 = 22.5, which is expected as 23.
        Assert.Equal(23, monster.AutoHit());
    }

    [Fact]
    public void EquipmentBonusesComeOffBeforeALevelUpAndGoBackOnOnce()
    {
        Character hero = new GameObject("Hero").AddComponent<Character>();
        hero.BaseHealth = 100;
        hero.HealthScale = 10f;
        hero.BasePhysicalDamage = 5;
        hero.PhysicalScale = 2f;
        hero.CharacterLevel = 1;
        Equipment sword = new Equipment { ItemType_e = Equipment.itemType_e.WEAPON, AddedHP = 20, AddedPhysicalDamage = 5, AddedDodgeChance = 0.1f };
        hero.EquippedWeapon = sword;
        hero.ApplyEquipment(sword);

        // Two level ups take the hero from level 1 to level 3.
        hero.LevelUp();
        hero.LevelUp();
        Assert.Equal(GameMathLibrary.GetCharacterHealth(3, 100, 10f) + 20, hero.Health);
        Assert.Equal(hero.Health, hero.CurrentHealth);
        Assert.Equal(GameMathLibrary.GetMonsterDamage(3, 5, 2f) + 5, hero.PhysicalDamage);
        // Had the bonus been added again without first coming off, dodge would read 0.3 rather
        // than 0.1.
        Assert.Equal(0.1f, hero.DodgeChance, 4);

        hero.RevokeEquipment(sword);
        Assert.Equal(GameMathLibrary.GetCharacterHealth(3, 100, 10f), hero.Health);
        // After the revoke, current health still equals the reduced maximum.
        Assert.Equal(hero.Health, hero.CurrentHealth);
        Assert.Equal(GameMathLibrary.GetMonsterDamage(3, 5, 2f), hero.PhysicalDamage);
        Assert.Equal(0f, hero.DodgeChance, 4);
    }
}
