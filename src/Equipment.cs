/*
 * A plain serializable record of one item's type, name and the stat bonuses it adds. Every numeric
 * setter replaces a negative value with 0 and sets no upper limit, so a stored bonus is never
 * negative.
 */
using UnityEngine;

[System.Serializable]
public class Equipment{

	public enum itemType_e{
		ARMOR,
		WEAPON
	}

	/// <summary>
	/// These private backing fields are written only through the clamping setters below.
	/// </summary>
	private string equipmentName;
	private int addedHP;
	private int addedPhysicalDamage;
	private int addedMagicalDamage;
	private int addedArmor;
	private int addedResistance;
	private float addedDodgeChance;
	private int addedCriticalChance;

	public itemType_e ItemType_e {
		get;
		set;
	}

	public string EquipmentName {
		get {
			return this.equipmentName;
		}
		set {
			this.equipmentName = value;
		}
	}

	/// <summary>
	/// For example, setting -5 stores 0 and setting 40 stores 40.
	/// </summary>
	public int AddedHP {
		get {
			return this.addedHP;
		}
		set {
			if(value < 0)
			{
				addedHP = 0;
			}
			else{
				addedHP = value;
			}
		}
	}

	public int AddedPhysicalDamage {
		get {
			return this.addedPhysicalDamage;
		}
		set {
			if(value < 0)
			{
				this.addedPhysicalDamage = 0;
			}
			else{
				this.addedPhysicalDamage = value;
			}
		}
	}

	public int AddedMagicalDamage {
		get {
			return this.addedMagicalDamage;
		}
		set {
			if(value < 0)
			{
				this.addedMagicalDamage = 0;
			}
			else{
				this.addedMagicalDamage = value;
			}
		}
	}

	public int AddedArmor {
		get {
			return this.addedArmor;
		}
		set {
			if(value < 0)
			{
				this.addedArmor = 0;
			}
			else{
				this.addedArmor = value;
			}
		}
	}

	public int AddedResistance {
		get {
			return this.addedResistance;
		}
		set {
			if(value < 0)
			{
				this.addedResistance = 0;
			}
			else{
				this.addedResistance = value;
			}
		}
	}

	/// <summary>
	/// This is the only fractional bonus, and negatives such as -0.1 also become 0.
	/// </summary>
	public float AddedDodgeChance {
		get {
			return this.addedDodgeChance;
		}
		set {
			if(value < 0)
			{
				this.addedDodgeChance = 0;
			}
			else{
				this.addedDodgeChance = value;
			}
		}
	}

	/// <summary>
	/// This bonus is stored as an int, unlike the dodge bonus, so a float value needs an explicit
	/// cast before it is assigned.
	/// </summary>
	public int AddedCriticalChance {
		get {
			return this.addedCriticalChance;
		}
		set {
			if(value < 0)
			{
				this.addedCriticalChance = 0;
			}
			else{
				this.addedCriticalChance = value;
			}
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
