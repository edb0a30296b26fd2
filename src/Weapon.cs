/*
 * Describes one weapon, built from six parallel stat tables indexed by number from 0 to 5. Each
 * Generate overload sets number and then copies that row's stats. Level and exp come from the
 * current day count, or from saved values. Damage is always ceil(baseDamage × level ×
 * gm.damageCoeff). LevelUp merges another weapon's experience into this one. It relies on gm,
 * which only a Generate call sets.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

	public Sprite Image;
	GM gm;
	public bool isEquip;
	public string animation;
	
	[Header("Характеристики Оружия")]
	public int ID;
	public string type;
	public string weaponName;
	public int number;
	public int exp;
	public int baseDamage;
	public int Damage;
	public int level;
	
	public int shells;
	public float reload;
	public float speed;

	
	private string[] allTypes = new string[6] {"Handgun", 
		"Handgun", 
		"Machinegun", 
		"Machinegun", 
		"Machinegun", 
		"Shotgun" };
	private string[] allweaponNames = new string[6] {"Pistol", 
		"Revolver", 
		"Semi-Machinegun", 
		"Sub-Machinegun", 
		"Machinegun", 
		"Shotgun" };
	private int[] allBaseDamage = new int[6] {2, 
		6,
		3,
		4,
		4,
		6};
	private string[] allAnimation = new string[6] {"Pistol", 
		"Pistol", 
		"PP", 
		"PP", 
		"Automat", 
		"Droban"};
	private int[] allShells = new int[6] {10, 
		6,
		20,
		25,
		30,
		6};
	private float[] allReloads = new float[6] {1, 
		1.5f,
		1.3f,
		1.2f,
		1.5f,
		2.0f};
	private float[] allSpeeds = new float[6] {0.6f, 
		0.7f,
		0.2f,
		0.3f,
		0.35f,
		0.7f};

	public void Generate(){
		gm = FindObjectOfType<GM> ();
		ID = Random.Range (0, 100000);
		number = Random.Range (0, allTypes.Length);
		// Level is the whole part of the square root of the day count. For example, day 10 gives
		// level 3.
		level = (int)Mathf.Pow(gm.DaysNumber, 0.5f);
		exp = 100 * gm.DaysNumber;
		type = allTypes [number];
		weaponName = allweaponNames [number];
		animation = allAnimation [number];
		baseDamage = allBaseDamage [number];
		Damage = Mathf.CeilToInt(baseDamage * level * gm.damageCoeff);
		shells = allShells [number];
		reload = allReloads [number];
		speed = allSpeeds [number];
		Image = gm.WeaponsImages [number];
	}
	/// <summary>
	/// n must be from 0 to 5, because it indexes every table.
	/// </summary>
	public void Generate(int n){
		gm = FindObjectOfType<GM> ();
		ID = Random.Range (0, 100000);
		level = (int)Mathf.Pow(gm.DaysNumber, 0.5f);
		number = n;
		exp = 100 * gm.DaysNumber;
		type = allTypes [n];
		weaponName = allweaponNames [n];
		animation = allAnimation [n];
		baseDamage = allBaseDamage [n];
		Damage = Mathf.CeilToInt(baseDamage * level * gm.damageCoeff);
		shells = allShells [n];
		reload = allReloads [n];
		speed = allSpeeds [n];
		Image = gm.WeaponsImages [n];
	}
	public void Generate(int _number, int _Id, int _level, int _exp){
		gm = FindObjectOfType<GM> ();
		ID = _Id;
		level = _level;
		number = _number;
		exp = _exp;
		type = allTypes [_number];
		weaponName = allweaponNames [_number];
		animation = allAnimation [_number];
		baseDamage = allBaseDamage [_number];
		Damage = Mathf.CeilToInt(baseDamage * level * gm.damageCoeff);
		shells = allShells [_number];
		reload = allReloads [_number];
		speed = allSpeeds [_number];
		Image = gm.WeaponsImages [_number];
	}
	/// <summary>
	/// Adds the sacrificed weapon's total experience. That is the ceiling of (100·i)^1.05 for each
	/// of its levels i, plus its current exp. Then levels are gained while exp exceeds (level ×
	/// 100)^1.05. For example, absorbing a level-1 weapon with 100 exp adds 126 + 100 = 226. A
	/// level-1 weapon with 0 exp then reaches level 2 with 100 left over, below the next threshold
	/// of about 261.
	/// </summary>
	public void LevelUp(Weapon _wp){
		for (int i = 0; i < _wp.level; i++) {
			exp += Mathf.CeilToInt(Mathf.Pow((i + 1) * 100, 1.05f));
		}
		exp += _wp.exp;
		while (true) {
			if (exp > Mathf.Pow (level * 100, 1.05f)){
				exp -= Mathf.CeilToInt(Mathf.Pow (level * 100, 1.05f));
				level += 1;
			} else {
				break;
			}
		}
		
		Damage = Mathf.CeilToInt(baseDamage * level * gm.damageCoeff);
	}
}
