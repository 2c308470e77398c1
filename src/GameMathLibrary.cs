/*
 * Turns levels and equipment bonuses into rounded integer game values. Most methods share one
 * curve, b + x^e·x·y, which is the same as b + y·x^(e+1). Equipment cost uses a separate curve, 10
 * + k^2.5.
 */
using UnityEngine;

public static class GameMathLibrary {

    //This formula gets the amount of gold needed to level up to whatever you're inputting
    public static int GetGoldForLevelUp(int levelValue) {
        // Level 1 costs exactly 9 because x becomes 0. Level 3 gives 9 + 2^1.3·2 ≈ 13.92, which
        // rounds to 14.
        return Mathf.RoundToInt(GetMagicFormulaFloat(9.0f, levelValue - 1, 1.3f));
    }

    public static int GetMonsterGoldDropped(int levelValue) {
        // Level 4 gives 2 + 2·4·2 = 18.
        return Mathf.RoundToInt(GetMagicFormulaFloat(2.0f, levelValue, 0.5f, 2.0f));
    }

    public static int GetMonsterHealth(int levelValue, int baseHealth, float healthScale) {
        return Mathf.RoundToInt(GetMagicFormulaFloat(baseHealth, levelValue, 0.5f, healthScale + 15f));
    }

    public static int GetCharacterHealth(int levelValue, int baseHealth, float healthScale) {
        return Mathf.RoundToInt(GetMagicFormulaFloat(baseHealth, levelValue, 0.5f, healthScale + 5f));
    }

    public static int GetRestBonus(int levelValue)
    {
        return Mathf.RoundToInt(GetMagicFormulaFloat(0.0f, levelValue, 0.1f, 1.0f));
    }

    //Return monster damage
    public static int GetMonsterDamage(int levelValue, int baseAttack, float damageScale) {
        return Mathf.RoundToInt(GetMagicFormulaFloat(baseAttack, levelValue, 0.5f, damageScale));
    }

    //Return character's armor
    public static int GetCharacterArmor(int levelValue, int baseArmor, float armorScale) {
        return Mathf.RoundToInt(GetMagicFormulaFloat(baseArmor, levelValue, 0.3f, armorScale));
    }

    //Given a piece of equipment, calculate the cost
    public static int GetEquipmentCost(Equipment equipment) {
        // Integer division truncates each part: bonuses summing to 24 give 4, and 19 HP gives 1.
        int temp = (equipment.AddedPhysicalDamage
            + equipment.AddedMagicalDamage
            + equipment.AddedArmor
            + equipment.AddedResistance
            + equipment.AddedCriticalChance) / 5;
        temp += equipment.AddedHP / 10;
        return Mathf.RoundToInt(GetMagicFormula2(temp));
    }

    static float GetMagicFormulaFloat(float b, float x, float e, float y = 1.0f) {
        return (b + Mathf.Pow(x, e) * x * y);
    }

    static float GetMagicFormula2(int k) {
        // k^0.5·k^2 is k^2.5, so k = 9 gives 10 + 3·81 = 253.
        return (10 + Mathf.Pow(k, 0.5f) * Mathf.Pow(k, 2));
    }
	
}
