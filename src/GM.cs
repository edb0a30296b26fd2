/*
 * Runs one day of the game and keeps the weapon list. Awake either rebuilds the day, money,
 * weapons and soldiers from PlayerPrefs or gives each soldier a new starting weapon, then equips
 * the soldiers, builds one button per weapon, resets the shared static counters and spawns the
 * boss. Update ends the day: when no zombie is left it saves the next day and loads Game again,
 * and when the walls fall it opens Menu without saving. WeaponProfiler, UpgradeWeapon and
 * ChangeWeapon act on a chosen weapon and then refresh the profile text, the list or both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GM : MonoBehaviour {
	[Header("Солдаты на стенах, первый под управлением")]
	public Player[] players;
	public Player player;
	public AudioClip shooting;
	public AudioClip[] Zdeath;
	public Sprite[] WeaponsImages;
	public ParticleSystem[] dust;

	[Header("День")]
	public int DaysNumber = 1;
	public int money;
	public int zombiPerDay = 5;
	public int wallsHP = 200;
	public float damageCoeff = 1;
	public float zombiDamageCoeff = 1;
	public int healthIncreaseMultiplier = 10;
	public int dropWeaponChance = 20;
	public Transform zombiParent;

	[Header("Босс")]
	public GameObject zombieBossPrefab;
	public int zombieBossHpMultiplier = 10;
	public int zombieBossDamageMultiplier = 5;
	public int moneyForBoss = 50;
	public bool zombieBossAlive;
	public Slider BossHP;

	[Header("Оружие")]
	public GameObject weaponButton;
	public Transform weaponList;
	public Text profile;
	public bool isUpgrade;
	public bool isChange;
	public List<Weapon> weapons = new List<Weapon> ();
	public Weapon selected;

	/// <summary>
	/// Static fields are not reset when a scene loads again, so Awake sets each of them at the
	/// start of every day.
	/// </summary>
	public static int zombiCount;
	public static int aliveZombie;
	public static int DeathZombi;
	public static int BuildingsHP;

	void Awake () {
		if (PlayerPrefs.HasKey ("DaysNumber")) {
			DaysNumber = PlayerPrefs.GetInt ("DaysNumber");
			money = PlayerPrefs.GetInt ("money");
			// Weapons are rebuilt before the soldiers so that each soldier's saved weaponID can be
			// found in the list below.
			for (int i = 0; i < PlayerPrefs.GetInt ("weapons"); i++) {
				string[] w = PlayerPrefs.GetString ("weapon" + i).Split ('|');
				AddWeapon ().Generate (int.Parse (w [0]), int.Parse (w [1]), int.Parse (w [2]), int.Parse (w [3]));
			}
			for (int i = 0; i < players.Length; i++) {
				string[] p = PlayerPrefs.GetString ("player" + i).Split ('|');
				// Parts 0 to 11 go to Generate and part 12 is exp, in the order Save joins them; a
				// record with fewer parts makes the indexing throw.
				players [i].Generate (p [0], int.Parse (p [1]), int.Parse (p [2]), int.Parse (p [3]), float.Parse (p [4]), float.Parse (p [5]), float.Parse (p [6]), int.Parse (p [7]), int.Parse (p [8]), int.Parse (p [9]), int.Parse (p [10]), int.Parse (p [11]));
				players [i].exp = int.Parse (p [12]);
				players [i].wp = weapons.Find (w => w.ID == players [i].weaponID);
			}
		} else {
			foreach (Player p in players) {
				p.Generate ();
				p.wp = CreateWeapon (p.transform.position, false);
			}
		}
		// Both paths end here, so loaded and fresh soldiers are equipped and show their weapon
		// model the same way.
		foreach (Player p in players) {
			p.wp.isEquip = true;
			p.weaponID = p.wp.ID;
			p.ChangeWeapon (p.wp.number);
		}
		FillWeaponList ();

		zombiCount = zombiPerDay * DaysNumber;
		// The extra one is the boss spawned below: on day 1, 5 zombies per day give zombiCount 5
		// and aliveZombie 6.
		aliveZombie = zombiCount + 1;
		DeathZombi = 0;
		BuildingsHP = wallsHP;
		zombieBossAlive = true;
		(Instantiate (zombieBossPrefab) as GameObject).transform.SetParent (zombiParent);
	}

	void Update () {
		BossHP.gameObject.SetActive (zombieBossAlive);
		// A won day is checked first, so it wins if the walls fall in the same frame; DaysNumber
		// is raised before Save, so winning day 1 stores 2.
		if (aliveZombie <= 0) {
			DaysNumber++;
			Save ();
			Application.LoadLevel ("Game");
		} else if (BuildingsHP <= 0) {
			// A lost day saves nothing, so the stored day stays at the last one won.
			Application.LoadLevel ("Menu");
		}
	}

	void Save () {
		PlayerPrefs.SetInt ("DaysNumber", DaysNumber);
		PlayerPrefs.SetInt ("money", money);
		PlayerPrefs.SetInt ("weapons", weapons.Count);
		for (int i = 0; i < weapons.Count; i++) {
			PlayerPrefs.SetString ("weapon" + i, string.Join ("|", weapons [i].number, weapons [i].ID, weapons [i].level, weapons [i].exp));
		}
		for (int i = 0; i < players.Length; i++) {
			Player p = players [i];
			PlayerPrefs.SetString ("player" + i, string.Join ("|", p.Name, p.lvl, p.headId, p.accuracy, p.handgunSkill, p.machinegunSkill, p.shotgunSkill, p.skillPoints, p.specialAbilityIndex, p.specialAbilityValue, p.weaponID, p.position, p.exp));
		}
	}

	Weapon AddWeapon () {
		Weapon w = new GameObject ("Weapon").AddComponent<Weapon> ();
		weapons.Add (w);
		return w;
	}

	public Weapon CreateWeapon (Vector3 position, bool random) {
		Weapon w = AddWeapon ();
		w.transform.position = position;
		if (random) {
			w.Generate ();
		} else {
			w.Generate (0);
		}
		FillWeaponList ();
		return w;
	}

	/// <summary>
	/// One button per owned weapon. Each new button's Start shows the weapon as it is now.
	/// </summary>
	void FillWeaponList () {
		// Destroy waits until the frame ends, so childCount does not shrink during this loop;
		// until then the old buttons sit before the new ones.
		for (int i = 0; i < weaponList.childCount; i++) {
			Destroy (weaponList.GetChild (i).gameObject);
		}
		foreach (Weapon w in weapons) {
			GameObject b = Instantiate (weaponButton) as GameObject;
			b.transform.SetParent (weaponList);
			b.GetComponent<WeaponShop> ().Weapon = w;
		}
	}

	public void WeaponProfiler (Weapon w) {
		selected = w;
		profile.text = w.weaponName + " lvl." + w.level + "\nDamage: " + w.Damage + "\nShells: " + w.shells
			+ "\nReload: " + w.reload + "\nSpeed: " + w.speed + "\nExp: " + w.exp;
	}

	public void UpgradeWeapon (Weapon w) {
		// Nothing happens without a selection, for the selected weapon itself or for a weapon a
		// soldier holds, so this method never merges away an equipped weapon.
		if (selected == null || w == selected || w.isEquip) {
			return;
		}
		selected.LevelUp (w);
		weapons.Remove (w);
		Destroy (w.gameObject);
		FillWeaponList ();
		WeaponProfiler (selected);
	}

	public void ChangeWeapon (Weapon w) {
		// Only the controlled soldier changes weapon: the old one is unequipped first and the clip
		// is refilled to the new weapon's shells.
		player.wp.isEquip = false;
		player.wp = w;
		player.weaponID = w.ID;
		w.isEquip = true;
		player.currentAmmoCount = w.shells;
		player.ChangeWeapon (w.number);
		FillWeaponList ();
	}
}
