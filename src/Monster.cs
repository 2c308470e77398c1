/*
 * Holds one monster's combat stats, keeps each one within fixed bounds as it is set, and maintains
 * cached damage-per-second figures. The damage, armor and critical setters recompute the cached
 * DPS, but the attack speed setter does not, so the stored DPS reflects a new speed only after one
 * of those setters runs again. AutoHit turns the current damage and critical stats into the damage
 * of a single hit.
 */
using UnityEngine;

public class Monster : ExposableMonobehaviour {

	/// <summary>
	/// These are the bounds the setters apply. Chances are fractions of 1, as AutoHit compares crit
	/// chance with a roll from 0 to 1.
	/// </summary>
	private const float MONSTER_ATTACK_SPEED_MIN = 0.25f;
	private const float MONSTER_ATTACK_SPEED_MAX = 4f;
	private const float MONSTER_ARMOR_PERCENTAGE_MIN = -0.5f;
	private const float MONSTER_ARMOR_PERCENTAGE_MAX = 0.9f;
	private const float MONSTER_RESISTANCE_PERCENTAGE_MIN = -0.5f;
	private const float MONSTER_RESISTANCE_PERCENTAGE_MAX = 0.9f;
	private const float MONSTER_DODGE_CHANCE_MAX = 0.9f;
	private const float MONSTER_CRITICAL_CHANCE_MAX = 1f;
	private const float MONSTER_CRITICAL_DAMAGE_MAX = 1000f;
	private const int MONSTER_THREAT_MIN = 0;
	private const int MONSTER_THREAT_MAX = 100;

	/// <summary>
	/// SerializeField together with HideInInspector keeps these private fields saved with the
	/// object while hiding them from Unity's default inspector.
	/// </summary>
	[SerializeField][HideInInspector]
	private string monsterType;

	[SerializeField][HideInInspector]
	private int monsterLevel;

	[SerializeField][HideInInspector]
	private int goldDropped;

	[SerializeField][HideInInspector]
	private int health;

	[SerializeField][HideInInspector]
	private int currentHealth;

	[SerializeField][HideInInspector]
	private float healthRegen;

	[SerializeField][HideInInspector]
	private int physicalDamage;

	[SerializeField][HideInInspector]
	private int magicalDamage;

	[SerializeField][HideInInspector]
	private float attackSpeed;

	[SerializeField][HideInInspector]
	private float armorPercentage;

	[SerializeField][HideInInspector]
	private float resistancePercentage;

	[SerializeField][HideInInspector]
	private float dodgeChance;

	[SerializeField][HideInInspector]
	private float criticalChance;

	[SerializeField][HideInInspector]
	private float criticalDamage;

	[SerializeField][HideInInspector]
	private int threat;

	[SerializeField][HideInInspector]
	private float physicalDPS;

	[SerializeField][HideInInspector]
	private float magicalDPS;

	[SerializeField][HideInInspector]
	private float totalDPS;

	[ExposeProperty]
	public string MonsterType {
		get {
			return this.monsterType;
		}
		set {
			this.monsterType = value;	
		}
	}

	[ExposeProperty]
	public int MonsterLevel {
		get {
			return this.monsterLevel;
		}
		set {
			this.monsterLevel = value;
		}
	}

	[ExposeProperty]
	public int GoldDropped {
		get {
			return this.goldDropped;
		}
		// Gold drop never falls below 1: setting 0 or -3 stores 1.
		set {
			if(value < 1)
			{
				goldDropped = 1;
			}
			else{
				goldDropped = value;
			}
		}
	}

	[ExposeProperty]
	public int Health {
		get {
			return this.health;
		}
		set {
			if(value < 0)
			{
				this.health = 0;
			}
			else{
				this.health = value;
			}
		}
	}

	[ExposeProperty]
	public int CurrentHealth {
		get {
			return this.currentHealth;
		}
		set {
			if(value < 0)
			{
				this.currentHealth = 0;
			}
			else{
				this.currentHealth = value;
			}
		}
	}

	[ExposeProperty]
	public float HealthRegen {
		get {
			return this.healthRegen;
		}
		set {
			if(value < 0)
			{
				this.healthRegen = 0;
			}
			else{
				this.healthRegen = value;
			}
		}
	}

	[ExposeProperty]
	public int PhysicalDamage {
		get {
			return this.physicalDamage;
		}
		set {
			if(value < 0)
			{
				this.physicalDamage = 0;
			}
			else{
				this.physicalDamage = value;
			}
			calculatePhysicalDPS ();
		}
	}

	[ExposeProperty]
	public int MagicalDamage {
		get {
			return this.magicalDamage;
		}
		set {
			if(value < 0)
			{
				this.magicalDamage = 0;
			}
			else{
				this.magicalDamage = value;
			}
			calculateMagicalDPS ();
		}
	}

	[ExposeProperty]
	public float AttackSpeed {
		get {
			return this.attackSpeed;
		}
		set {
			// Speed is clamped to 0.25 to 4, so 6 stores 4 and 0.1 stores 0.25; no DPS recompute
			// happens here.
			if(value < MONSTER_ATTACK_SPEED_MIN)
			{
				this.attackSpeed = MONSTER_ATTACK_SPEED_MIN;
			}
			else if(value > MONSTER_ATTACK_SPEED_MAX)
			{
				this.attackSpeed = MONSTER_ATTACK_SPEED_MAX;
			}
			else{
				this.attackSpeed = value;
			}
		}
	}

	[ExposeProperty]
	public float ArmorPercentage {
		get {
			return this.armorPercentage;
		}
		set {
			if(value < MONSTER_ARMOR_PERCENTAGE_MIN)
			{
				this.armorPercentage = MONSTER_ARMOR_PERCENTAGE_MIN;
			}
			else if(value > MONSTER_ARMOR_PERCENTAGE_MAX)
			{
				this.armorPercentage = MONSTER_ARMOR_PERCENTAGE_MAX;
			}
			else{
				this.armorPercentage = value;
			}
			// Armor is not part of the DPS formula, yet this setter still refreshes both DPS
			// values.
			calculateTotalDPS ();
		}
	}

	[ExposeProperty]
	public float ResistancePercentage {
		get {
			return this.resistancePercentage;
		}
		set {
			if(value < MONSTER_RESISTANCE_PERCENTAGE_MIN)
			{
				this.resistancePercentage = MONSTER_RESISTANCE_PERCENTAGE_MIN;
			}
			else if(value > MONSTER_RESISTANCE_PERCENTAGE_MAX)
			{
				this.resistancePercentage = MONSTER_RESISTANCE_PERCENTAGE_MAX;
			}
			else{
				this.resistancePercentage = value;
			}
		}
	}

	[ExposeProperty]
	public float DodgeChance {
		get {
			return this.dodgeChance;
		}
		set {
			// Only an upper cap applies here, so a negative dodge chance is stored as given.
			if(value > MONSTER_DODGE_CHANCE_MAX)
			{
				this.dodgeChance = MONSTER_DODGE_CHANCE_MAX;
			}
			else{
				this.dodgeChance = value;
			}
		}
	}

	[ExposeProperty]
	public float CriticalChance {
		get {
			return this.criticalChance;
		}
		set {
			// Capped at 1 with no lower bound; any change refreshes both DPS values, since crit
			// chance scales them.
			if(value > MONSTER_CRITICAL_CHANCE_MAX)
			{
				this.criticalChance = MONSTER_CRITICAL_CHANCE_MAX;
			}
			else{
				this.criticalChance = value;
			}
			calculateTotalDPS ();
		}
	}

	[ExposeProperty]
	public float CriticalDamage {
		get {
			return this.criticalDamage;
		}
		// Crit damage is a multiplier capped at 1000. A value of 1 makes the crit factor in the
		// DPS formula equal 1, so crits add nothing.
		set {
			if(value > MONSTER_CRITICAL_DAMAGE_MAX)
			{
				this.criticalDamage = MONSTER_CRITICAL_DAMAGE_MAX;
			}
			else{
				this.criticalDamage = value;
			}
			calculateTotalDPS ();
		}
	}

	[ExposeProperty]
	public float PhysicalDPS {
		get {
			return this.physicalDPS;
		}
		// Written by the calculate methods; a value set here directly is overwritten by the next
		// recompute.
		set {
			this.physicalDPS = value;
		}
	}

	[ExposeProperty]
	public float MagicalDPS {
		get {
			return this.magicalDPS;
		}
		set {
			this.magicalDPS = value;
		}
	}

	[ExposeProperty]
	public float TotalDPS {
		get {
			return this.totalDPS;
		}
		set {
			this.totalDPS = value;
		}
	}

	[ExposeProperty]
	public int Threat {
		get {
			return this.threat;
		}
		set {
			// Threat is clamped to 0 to 100, so 150 stores 100.
			if(value < MONSTER_THREAT_MIN){
				this.threat = MONSTER_THREAT_MIN;
			}
			else if(value > MONSTER_THREAT_MAX)
			{
				this.threat = MONSTER_THREAT_MAX;
			}
			else{
				this.threat = value;
			}
		}
	}

	/// <summary>
	/// Expected damage per second counting crits is damage * speed * (1 + (critDamage - 1) *
	/// critChance). For example, 10 damage at speed 2 with crit chance 0.25 and crit damage 2 gives
	/// 10 * 2 * 1.25 = 25.
	/// </summary>
	private void calculatePhysicalDPS ()
	{
		PhysicalDPS = physicalDamage * attackSpeed * (1 + ((criticalDamage - 1) * criticalChance));
		TotalDPS = physicalDPS + magicalDPS;
	}
	/// <summary>
	/// Uses the same formula as the physical version, applied to magical damage. Both methods
	/// refresh TotalDPS as the sum of the two cached values.
	/// </summary>
	private void calculateMagicalDPS ()
	{
		MagicalDPS = magicalDamage * attackSpeed * (1 + ((criticalDamage - 1) * criticalChance));
		TotalDPS = PhysicalDPS + MagicalDPS;
	}
	/// <summary>
	/// Physical DPS is computed first and magical DPS second, so the TotalDPS written last sums two
	/// up-to-date values.
	/// </summary>
	private void calculateTotalDPS (){
		calculatePhysicalDPS ();
		calculateMagicalDPS ();
	}

    /// <summary>
    /// Ignores attack speed, armor and dodge. One roll from 0 to 1 that is at or below
    /// CriticalChance multiplies the summed damage by CriticalDamage. For example, 8 physical plus
    /// 4 magical with crit damage 1.5 gives 18 on a crit and 12 otherwise. A crit chance of 1
    /// always crits, since the float roll never exceeds 1.
    /// </summary>
    public int AutoHit() {
        float damageDealt = 0;
        
            if (Random.Range(0f, 1f) <= CriticalChance) {
                damageDealt = (PhysicalDamage + MagicalDamage) * CriticalDamage;
            }
            else {
                damageDealt = (PhysicalDamage + MagicalDamage);
            }
        

        return (int)(damageDealt + 0.5f);   //the +0.5f is to fix the implicitly flooring of the conversion
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}



}
