/*
 * Holds one party member's combat stats and clamps most of them to fixed ranges as they are set
 * through the exposed properties. Setting damage or critical stats keeps the damage-per-second
 * values in step. LevelUp rebuilds level-scaled stats from base values and scale factors through
 * GameMathLibrary. It strips equipment bonuses first and re-adds them afterwards, so bonuses are
 * never scaled. Equipment bonuses are flat amounts added to or taken from the stat fields. AutoHit
 * rolls the damage of a single attack, while the DPS fields hold an expected rate that blends in
 * critical hits.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Character : ExposableMonobehaviour {

	/// <summary>
	/// Bounds applied by the AttackSpeed setter: a value of 0 is stored as 0.25, and 6 is stored as
	/// 4.0.
	/// </summary>
	private const float CHARACTER_ATTACK_SPEED_MIN = 0.25f;
	private const float CHARACTER_ATTACK_SPEED_MAX = 4.0f;
	/// <summary>
	/// Dodge, critical chance and critical damage have only upper caps; their setters let any lower
	/// value through unchanged.
	/// </summary>
	private const float CHARACTER_DODGE_CHANCE_MAX = 0.90f;
	private const float CHARACTER_CRITICAL_CHANCE_MAX = 1.0f;
	private const float CHARACTER_CRITICAL_DAMAGE_MAX = 1000.0f;
	private const int CHARACTER_THREAT_MIN = 0;		// Threat should not go below 0.
	private const int CHARACTER_THREAT_MAX = 100;	// Threat should not go above 100.

	[HideInInspector]
	[SerializeField] private string characterName;
	[HideInInspector]
	[SerializeField] private int characterLevel;
	[HideInInspector]
	[SerializeField] private int goldToNextLevel;
	/// <summary>
	/// Maximum health. CurrentHealth is clamped to it, so Health must be set before CurrentHealth.
	/// </summary>
	[HideInInspector]
	[SerializeField] private int health;
	[HideInInspector]
	[SerializeField] private int currentHealth;
	[HideInInspector]
	[SerializeField] private float healthRegen;
	[HideInInspector]
	[SerializeField] private int physicalDamage;
	[HideInInspector]
	[SerializeField] private int magicalDamage;
	[HideInInspector]
	[SerializeField] private float attackSpeed;
	[HideInInspector]
	[SerializeField] private int armor;
	[HideInInspector]
	[SerializeField] private int resistance;
	[HideInInspector]
	[SerializeField] private float dodgeChance;
	[HideInInspector]
	[SerializeField] private float criticalChance;
	[HideInInspector]
	[SerializeField] private float criticalDamage;
	[HideInInspector]
	[SerializeField] private int threat;
	/// <summary>
	/// The DPS values are derived, not clamped, and recomputed whenever a damage or critical setter
	/// runs, so a direct write lasts only until then.
	/// </summary>
	[HideInInspector]
	[SerializeField] private float physicalDPS;
	[HideInInspector]
	[SerializeField] private float magicalDPS;
	[HideInInspector]
	[SerializeField] private float totalDPS;
	/// <summary>
	/// Base values and scale factors feed GameMathLibrary together with the level to produce the
	/// live stats in LevelUp.
	/// </summary>
	[HideInInspector]
	[SerializeField] private int basehealth;
	[HideInInspector]
	[SerializeField] private float healthScale;
	[HideInInspector]
	[SerializeField] private int basePhysicalDamage;
	[HideInInspector]
	[SerializeField] private float physicalScale;
	[HideInInspector]
	[SerializeField] private int baseMagicalDamage;
	[HideInInspector]
	[SerializeField] private float magicalScale;
	[HideInInspector]
	[SerializeField] private int baseArmor;
	[HideInInspector]
	[SerializeField] private float armorScale;
	[HideInInspector]
	[SerializeField] private int baseResistance;
	[HideInInspector]
	[SerializeField] private float resistanceScale;
	/// <summary>
	/// References to the items currently worn; ApplyEquipment and RevokeEquipment read the bonus
	/// amounts from these fields.
	/// </summary>
	[HideInInspector]
	[SerializeField] private Equipment equippedWeapon;
	[HideInInspector]
	[SerializeField] private Equipment equippedArmor;
	

	
	/// <summary>
	/// CharacterFactory sets this from data, and IDs 1 to 4 choose which saved current-health value
	/// it restores.
	/// </summary>
	public int characterID = 1;

	// Mutator/Accessor methods for the expose property.
	#region Mutator/Accessor methods for the expose property.
	[ExposePropertyAttribute]
	public string CharacterName
	{
		get { return this.characterName; }
		set { this.characterName = value; }
	}

	[ExposePropertyAttribute]
	public int CharacterLevel
	{
		get { return this.characterLevel; }
		set { this.characterLevel = value; }
	}

	[ExposePropertyAttribute]
	public int GoldToNextLevel
	{
		get { return this.goldToNextLevel; }
		set { 
			if (value < 0)
			{
				this.goldToNextLevel = 0;
			}
			else
			{
				this.goldToNextLevel = value;
			} 
		}
	}

	[ExposePropertyAttribute]
	public int Health
	{
		get { return this.health; }
		set { 
			if (value < 0)
			{
				this.health = 0;
			}
			else
			{
				this.health = value;
			} 
		}
	}

	[ExposePropertyAttribute]
	public int CurrentHealth
	{
		get { return this.currentHealth; }
		// Clamps to the range 0 to health. With health 50, setting 80 stores 50 and setting -5
		// stores 0.
		set { 
			if (value < 0)
			{
				this.currentHealth = 0;
			}
			else
			if (value > this.health)
			{
				this.currentHealth = this.health;
			}
			else
			{
				this.currentHealth = value;
			} 
		}
	}

	[ExposePropertyAttribute]
	public float HealthRegen
	{
		get { return this.healthRegen; }
		set { 
			if (value < 0.0f)
			{
				this.healthRegen = 0.0f;
			}
			else
			{
				this.healthRegen = value;
			} 
		}
	}

	[ExposePropertyAttribute]
	public int PhysicalDamage
	{
		get { return this.physicalDamage; }
		set { 
			if (value < 0)
			{
				this.physicalDamage = 0;
			}
			else
			{
				this.physicalDamage = value;
			} 
			// Recomputes physical and total DPS at once, using whatever attack speed and critical
			// stats are set at that moment.
			calculatePhysicalDPS();
		}
	}

	[ExposePropertyAttribute]
	public int MagicalDamage
	{
		get { return this.magicalDamage; }
		set { 
			if (value < 0)
			{
				this.magicalDamage = 0;
			}
			else
			{
				this.magicalDamage = value;
			} 
			calculateMagicalDPS();
		}
	}

	[ExposePropertyAttribute]
	public float AttackSpeed
	{
		get { return this.attackSpeed; }
		// Clamped to 0.25 to 4.0 but triggers no DPS recalculation. The DPS values pick up the new
		// speed the next time a damage or critical setter runs or TotalDPS is read.
		set { 
			if (value < CHARACTER_ATTACK_SPEED_MIN)
			{
				this.attackSpeed = CHARACTER_ATTACK_SPEED_MIN;
			}
			else 
			if (value > CHARACTER_ATTACK_SPEED_MAX)
			{
				this.attackSpeed = CHARACTER_ATTACK_SPEED_MAX;
			}
			else
			{
				this.attackSpeed = value;
			} 
		}
	}

	[ExposePropertyAttribute]
	public int Armor
	{
		get { return this.armor; }
		set { 
			if (value < 0)
			{
				this.armor = 0;
			}
			else
			{
				this.armor = value;
			} 
		}
	}

	[ExposePropertyAttribute]
	public int Resistance
	{
		get { return this.resistance; }
		set { 
			if (value < 0)
			{
				this.resistance = 0;
			}
			else
			{
				this.resistance = value;
			} 
		}
	}

	[ExposePropertyAttribute]
	public float DodgeChance
	{
		get { return this.dodgeChance; }
		set {
			if (value > CHARACTER_DODGE_CHANCE_MAX)
			{
				this.dodgeChance = CHARACTER_DODGE_CHANCE_MAX;
			}
			else
			{
				this.dodgeChance = value;
			}
		}
	}

	[ExposePropertyAttribute]
	public float CriticalChance
	{
		get { return this.criticalChance; }
		set {
			if (value > CHARACTER_CRITICAL_CHANCE_MAX)
			{
				this.criticalChance = CHARACTER_CRITICAL_CHANCE_MAX;
			}
			else
			{
				this.criticalChance = value;
			}
			// A critical change affects both damage types, so both DPS values are recomputed.
			calculateTotalDPS();
		}
	}

	[ExposePropertyAttribute]
	public float CriticalDamage
	{
		get { return this.criticalDamage; }
		set {
			if (value > CHARACTER_CRITICAL_DAMAGE_MAX)
			{
				this.criticalDamage = CHARACTER_CRITICAL_DAMAGE_MAX;
			}
			else
			{
				this.criticalDamage = value;
			}
			calculateTotalDPS();
		}
	}

	[ExposePropertyAttribute]
	public float PhysicalDPS
	{
		get { return this.physicalDPS; }
		set { 
			this.physicalDPS = value;
		}
	}
	
	[ExposePropertyAttribute]
	public float MagicalDPS
	{
		get { return this.magicalDPS; }
		set { 
			this.magicalDPS = value;
		}
	}
	
	[ExposePropertyAttribute]
	public float TotalDPS
	{
		get {
			// Reading TotalDPS refreshes both components first, so it reflects the current attack
			// speed even when only AttackSpeed changed since the last setter.
			calculateTotalDPS();
			return this.totalDPS;
		}
		set { 
			// Stores the value without recalculating, which lets the calculate methods write
			// through this setter without looping back into themselves.
			this.totalDPS = value;
		}
	}

	[ExposePropertyAttribute]
	public int Threat
	{
		get { return this.threat; }
		set { 
			if (value < CHARACTER_THREAT_MIN)
			{
				this.threat = CHARACTER_THREAT_MIN;
			}
			else 
			if (value > CHARACTER_THREAT_MAX)
			{
				this.threat = CHARACTER_THREAT_MAX;
			}
			else
			{
				this.threat = value;
			} 
		}
	}



	[ExposePropertyAttribute]
	public float HealthScale
	{
		get { return this.healthScale; }
		set {
			if (value < 0.0f)
			{
				this.healthScale = 0.0f;
			}
			else
			{
				this.healthScale = value;
			}
		}
	}

	[ExposePropertyAttribute]
	public float PhysicalScale
	{
		get { return this.physicalScale; }
		set {
			if (value < 0.0f)
			{
				this.physicalScale = 0.0f;
			}
			else
			{
				this.physicalScale = value;
			}
		}
	} 
	
	[ExposePropertyAttribute]
	public float MagicalScale
	{
		get { return this.magicalScale; }
		set {
			if (value < 0.0f)
			{
				this.magicalScale = 0.0f;
			}
			else
			{
				this.magicalScale = value;
			}
		}
	}

	[ExposePropertyAttribute]
	public float ArmorScale
	{
		get { return this.armorScale; }
		set {
			if (value < 0.0f)
			{
				this.armorScale = 0.0f;
			}
			else
			{
				this.armorScale = value;
			}
		}
	}

	[ExposePropertyAttribute]
	public float ResistanceScale
	{
		get { return this.resistanceScale; }
		set {
			if (value < 0.0f)
			{
				this.resistanceScale = 0.0f;
			}
			else
			{
				this.resistanceScale = value;
			}
		}
	}

	[ExposePropertyAttribute]
	public Equipment EquippedWeapon
	{
		get { return this.equippedWeapon; }
		set { this.equippedWeapon = value; }
	}
	
	[ExposePropertyAttribute]
	public Equipment EquippedArmor
	{
		get { return this.equippedArmor; }
		set { this.equippedArmor = value; }
	}

	[ExposePropertyAttribute]
	public int BaseHealth
	{
		get { return this.basehealth; }
		set { 
			if (value < 0)
			{
				this.basehealth = 0;
			}
			else
			{
				this.basehealth = value;
			} 
		}
	}

	[ExposePropertyAttribute]
	public int BasePhysicalDamage
	{
		get { return this.basePhysicalDamage; }
		set { 
			if (value < 0)
			{
				this.basePhysicalDamage = 0;
			}
			else
			{
				this.basePhysicalDamage = value;
			} 
		}
	}

	[ExposePropertyAttribute]
	public int BaseMagicalDamage
	{
		get { return this.baseMagicalDamage; }
		set { 
			if (value < 0)
			{
				this.baseMagicalDamage = 0;
			}
			else
			{
				this.baseMagicalDamage = value;
			} 
		}
	}

	[ExposePropertyAttribute]
	public int BaseArmor
	{
		get { return this.baseArmor; }
		set { 
			if (value < 0)
			{
				this.baseArmor = 0;
			}
			else
			{
				this.baseArmor = value;
			} 
		}
	}

	[ExposePropertyAttribute]
	public int BaseResistance
	{
		get { return this.baseResistance; }
		set { 
			if (value < 0)
			{
				this.baseResistance = 0;
			}
			else
			{
				this.baseResistance = value;
			} 
		}
	}
	#endregion





	// Automatically calculates physical dps when pDamage, critical chance, or critical damage is modified.
	private void calculatePhysicalDPS()
	{
		// Example: 10 damage at 1.5 attacks per second, with 0.2 critical chance and 2.0 critical
		// damage, gives 15 * (1 + 0.2) = 18.
		this.PhysicalDPS =  (this.physicalDamage * this.attackSpeed) * ( 1 + ((this.criticalDamage - 1) * this.criticalChance) );
		// calculateTotalDPS runs the magical step right after this one, so the sum written there
		// is the one that ends up current.
		this.TotalDPS = this.physicalDPS + this.magicalDPS;
	}

	private void calculateMagicalDPS()
	{
		// Uses the same expected-crit formula as the physical step. For example, 5 magical damage
		// at 2 attacks per second with 0.5 chance and 3.0 critical damage gives 10 * (1 + 2 * 0.5)
		// = 20.
		this.MagicalDPS =  (this.magicalDamage * this.attackSpeed) * ( 1 + ((this.criticalDamage - 1) * this.criticalChance) );
		this.TotalDPS = this.PhysicalDPS + this.MagicalDPS;
	}

	private void calculateTotalDPS()
	{
		// The magical step runs second, so its TotalDPS sum uses the freshly computed physical
		// value.
		calculatePhysicalDPS();
		calculateMagicalDPS();
	}

	/// <summary>
	/// A crit multiplies the combined physical and magical damage by the full CriticalDamage;
	/// otherwise the plain sum is used. For example, 10 + 5 with CriticalDamage 1.5 gives 22.5 on a
	/// crit, which rounds to 23.
	/// </summary>
	public int AutoHit()
	{
		float numberOutput = 0;
		if (UnityEngine.Random.Range(0.0f, 1.0f) <= this.CriticalChance)
		{
			numberOutput = ((this.PhysicalDamage + this.MagicalDamage) * (this.CriticalDamage));
		}
		else
		{
			numberOutput = this.PhysicalDamage + this.MagicalDamage;
		}
		// Adding 0.5 before truncating rounds non-negative values to the nearest integer, with
		// halves going up.
		return ((int)(numberOutput + 0.5f));
	}

	// Calculates HP, damage, armor, and such based on character level.
	public void LevelUp()
	{
		// The level goes up before the lookups below, so they compute values for the new level.
		this.characterLevel++;

		// Pull off equipment before re-calculating character stats.
		if (this.equippedWeapon != null) {RevokeEquipment(this.equippedWeapon);}
		if (this.equippedArmor != null) {RevokeEquipment(this.equippedArmor);}

		// Determine values for new level.
		this.goldToNextLevel = GameMathLibrary.GetGoldForLevelUp(this.characterLevel);
		// Writes go straight to the fields, skipping the property clamps and the DPS
		// recalculation. DPS catches up when TotalDPS is read or a damage or critical setter runs.
		this.health = GameMathLibrary.GetCharacterHealth(this.characterLevel, this.basehealth, this.healthScale);
		this.physicalDamage = GameMathLibrary.GetMonsterDamage(this.characterLevel, this.basePhysicalDamage, this.physicalScale);
		this.magicalDamage = GameMathLibrary.GetMonsterDamage(this.characterLevel, this.baseMagicalDamage, this.magicalScale);
		this.armor = GameMathLibrary.GetCharacterArmor(this.characterLevel, this.baseArmor, this.armorScale);
		// Resistance uses the same armor formula, fed its own base value and scale.
		this.resistance = GameMathLibrary.GetCharacterArmor(this.characterLevel, this.baseResistance, this.resistanceScale);

		// Re-apply equipment bonuses to the new stats.
		if (this.equippedWeapon != null) {ApplyEquipment(this.equippedWeapon);}
		// dodgeChance has no level formula, so the earlier revoke and this reapply cancel out for
		// it.
		if (this.equippedArmor != null) {ApplyEquipment(this.equippedArmor);}

		// Levelling restores current health to the new maximum.
		this.currentHealth = this.health;
	}

	// Applies bonuses of an Equipment to the character.
	public void ApplyEquipment(Equipment equip)
	{
		// If weapon.
		if (equip.ItemType_e == Equipment.itemType_e.WEAPON)
		{
			// Bonuses come from the equippedWeapon field, not from the argument. The argument only
			// chooses the branch by its item type, so the weapon must already be assigned to
			// EquippedWeapon.
			this.health += this.equippedWeapon.AddedHP;
			this.physicalDamage += this.equippedWeapon.AddedPhysicalDamage;
			this.magicalDamage += this.equippedWeapon.AddedMagicalDamage;
			this.armor += this.equippedWeapon.AddedArmor;
			this.resistance += this.equippedWeapon.AddedResistance;
			this.dodgeChance += this.equippedWeapon.AddedDodgeChance;
		}
		else
		// If armor.
		if (equip.ItemType_e == Equipment.itemType_e.ARMOR)
		{
			this.health += this.equippedArmor.AddedHP;
			this.physicalDamage += this.equippedArmor.AddedPhysicalDamage;
			this.magicalDamage += this.equippedArmor.AddedMagicalDamage;
			this.armor += this.equippedArmor.AddedArmor;
			this.resistance += this.equippedArmor.AddedResistance;
			this.dodgeChance += this.equippedArmor.AddedDodgeChance;
		}
		else
		{
			// Any other item type leaves the stats unchanged and only logs a message.
			Debug.Log("Are you trying to equip a Potion?");
		}
	}

	// Removes bonuses of an Equipment from the character.
	public void RevokeEquipment(Equipment equip)
	{
		// If weapon.
		if (equip.ItemType_e == Equipment.itemType_e.WEAPON)
		{
			// Subtracts the same amounts ApplyEquipment added. The item in EquippedWeapon must
			// therefore be the one whose bonuses were applied, or the stats will not return to
			// their earlier values.
			this.health -= this.equippedWeapon.AddedHP;
			if (this.currentHealth > this.health) {this.currentHealth = this.health;} // Make sure currentHealth doesn't exceed max health (in case the removed equipment provided health).
			this.physicalDamage -= this.equippedWeapon.AddedPhysicalDamage;
			this.magicalDamage -= this.equippedWeapon.AddedMagicalDamage;
			this.armor -= this.equippedWeapon.AddedArmor;
			this.resistance -= this.equippedWeapon.AddedResistance;
			this.dodgeChance -= this.equippedWeapon.AddedDodgeChance;
		}
		else
		// If armor.
		if (equip.ItemType_e == Equipment.itemType_e.ARMOR)
		{
			// The same rule holds for armor: EquippedArmor must still hold the item whose bonuses
			// are being removed.
			this.health -= this.equippedArmor.AddedHP;
			if (this.currentHealth > this.health) {this.currentHealth = this.health;} // Make sure currentHealth doesn't exceed max health (in case the removed equipment provided health).
			this.physicalDamage -= this.equippedArmor.AddedPhysicalDamage;
			this.magicalDamage -= this.equippedArmor.AddedMagicalDamage;
			this.armor -= this.equippedArmor.AddedArmor;
			this.resistance -= this.equippedArmor.AddedResistance;
			this.dodgeChance -= this.equippedArmor.AddedDodgeChance;
		}
		else
		{
			Debug.Log("Are you trying to unequip a Potion?");
		}
	}


    // Character state
    public bool IsAlive()
    {
        // Zero current health counts as dead; the CurrentHealth clamp keeps the value from going
        // negative.
        if (this.currentHealth > 0)
        {
            return true;
        }
        return false;
    }

	void Start () 
	{
		
	}

	void Update () 
	{
		
	}
}
