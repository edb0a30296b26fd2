/*
 * Plays the game through Host the way a user would: each test opens the menu, mostly starts a new
 * game, runs frames with typed commands and then checks GM, the soldiers, the zombies or the
 * weapon buttons. Many tests also reach into the scene directly, moving the boss, setting GM's
 * statics, dealing damage or adding weapons, to get to a state quickly.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps its state in statics, so every test lives in this one class and runs alone.
public class GameTests {
	/// <summary>
	/// Do's Settle frames build the Game scene and send Awake and Start; soldiersOff then disables
	/// every Player so none gets Update.
	/// </summary>
	static GM NewGame (bool soldiersOff = false) {
		Host.Open ();
		Host.Do ("new");
		GM gm = Object.FindObjectOfType<GM> ();
		foreach (Player p in gm.players) p.enabled = !soldiersOff;
		return gm;
	}
	static ZombiController[] Zombies => Object.FindObjectsOfType<ZombiController> ();
	static ZombiController Boss => Zombies.Single (z => z.zombieBoss);
	static string Label (GM gm, int i) => Host.Label (Host.WeaponButtons (gm) [i]);
	static bool Green (GM gm, int i) => Host.Green (Host.WeaponButtons (gm) [i]);

	[Fact]
	public void NewGameWipesTheSaveAndArmsFreshSoldiersWithPistols () {
		PlayerPrefs.SetInt ("DaysNumber", 5);
		GM gm = NewGame ();
		Assert.False (PlayerPrefs.HasKey ("DaysNumber"));
		Assert.Equal (1, gm.DaysNumber);
		Assert.All (gm.players, p => Assert.True (p.lvl == 1 && p.Name != "" && p.wp.weaponName == "Pistol" && p.wp.isEquip && p.currentAmmoCount == 10));
	}

	[Fact]
	public void ContinueOpensTheSavedDayWithTheSameSoldiersAndWeapons () {
		NewGame ();
		// Winning saves day 2 and loads Game again, whose Awake reads that save; after losing to
		// the menu, Continue must bring back the same soldiers and weapons.
		GM.aliveZombie = 0;
		Host.Do ("run 0.02");
		GM gm = Object.FindObjectOfType<GM> ();
		string[] soldiers = gm.players.Select (p => p.Name + p.lvl + p.specialAbility + p.wp.ID).ToArray ();
		GM.BuildingsHP = 0;
		Host.Do ("run 0.02");
		Host.Do ("continue");
		gm = Object.FindObjectOfType<GM> ();
		Assert.Equal (2, gm.DaysNumber);
		Assert.Equal (soldiers, gm.players.Select (p => p.Name + p.lvl + p.specialAbility + p.wp.ID));
		Assert.All (gm.players, p => Assert.True (p.wp.isEquip && p.Weapons [p.wp.number].activeSelf));
	}

	[Theory]
	[InlineData (1024, 768, 0, 0.125f, 1, 0.75f)]
	[InlineData (2560, 1080, 0.125f, 0, 0.75f, 1)]
	public void MenuFitsEveryCameraTo16By9 (int width, int height, float x, float y, float w, float h) {
		Screen.width = width;
		Screen.height = height;
		Host.Open ();
		Rect r = Camera.main.rect;
		Assert.Equal (new[] { x, y, w, h }, new[] { r.x, r.y, r.width, r.height }, (a, b) => System.Math.Abs (a - b) < 1e-4);
	}

	[Fact]
	public void SpawnersBringTheDaysZombiesWalkingRight () {
		GM gm = NewGame (true);
		Host.Do ("run 8");
		Assert.Equal (gm.zombiPerDay, Zombies.Count (z => !z.zombieBoss));
		Assert.All (Zombies.Where (z => !z.zombieBoss), z => Assert.True (z.Health == gm.healthIncreaseMultiplier && z.transform.position.x > -15));
	}

	[Fact]
	public void ZombieAtTheWallsStopsAndTakesItsDamageOffThem () {
		GM gm = NewGame (true);
		// At x 10.9 the boss already overlaps the walls' trigger, reached past x 10.5; in 1.1 s it
		// must stay put and take two hits off the walls.
		Boss.transform.position = new Vector3 (10.9f, -5);
		Host.Do ("run 1.1");
		Assert.InRange (Boss.transform.position.x, 10.9f, 11);
		Assert.Equal (gm.wallsHP - 2 * Boss.Damage, GM.BuildingsHP);
		Assert.True (gm.dust [0].enableEmission && gm.dust [1].enableEmission);
	}

	[Fact]
	public void HeldMouseFiresAtTheZombieUnderTheCursor () {
		GM gm = NewGame ();
		gm.player.accuracy = 30;
		Vector3 at = Camera.main.WorldToScreenPoint (Boss.transform.position);
		Host.Do ($"aim {at.x} {at.y}");
		// The bots' angles are taken before firing and must not change: the mouse turns only the
		// controlled soldier.
		float[] bots = gm.players.Skip (1).Select (p => p.realbody.localEulerAngles.z).ToArray ();
		Host.Do ("hold");
		Host.Do ("run 1");
		Assert.True (Boss.Health < gm.BossHP.maxValue);
		Assert.True (gm.player.currentAmmoCount < 10);
		Assert.NotEqual (0, gm.player.realbody.localEulerAngles.z);
		Assert.Equal (bots, gm.players.Skip (1).Select (p => p.realbody.localEulerAngles.z));
		// One reload at a time: a second after it, the clip is emptying again.
		while (gm.player.currentAmmoCount > 0) Host.Do ("run 0.02");
		Host.Do ("run 2");
		Assert.InRange (gm.player.currentAmmoCount, 1, 8);
		Host.Do ("release");
	}

	[Fact]
	public void BotsKillZombiesOnTheLaneByThemselves () {
		GM gm = NewGame ();
		Host.Do ("run 12");
		Assert.True (gm.money > 0 && gm.players.Skip (1).Any (p => p.lvl > 1));
	}

	[Fact]
	public void KillPaysTheShooterAndDropsAWeapon () {
		GM gm = NewGame (true);
		gm.dropWeaponChance = 100;
		// A drop chance of 100 makes the kill drop a weapon; 3.1 s passes the spawners' 3 s delay,
		// so a zombie exists to kill.
		Host.Do ("run 3.1");
		Zombies.First (z => !z.zombieBoss).ReceiveDamage (gm.player, 100);
		Host.Do ("run 2.1");
		Assert.True (gm.player.lvl == 2 && gm.player.exp == 0 && gm.player.skillPoints == 1);
		Assert.Equal (5 + gm.player.ssList [5], gm.money);
		// aliveZombie starts at zombiPerDay + 1 = 6 with the boss, so one kill leaves 5; the four
		// buttons are three pistols and the drop.
		Assert.True (GM.DeathZombi == 1 && GM.aliveZombie == gm.zombiPerDay);
		Assert.Equal (4, Host.WeaponButtons (gm).Length);
	}

	[Fact]
	public void BossBarFollowsTheBossAndItsDeathPaysTheBounty () {
		GM gm = NewGame (true);
		Assert.True (Boss.Health == 100 && gm.BossHP.value == 100 && gm.BossHP.gameObject.activeSelf);
		// BossHP.value follows ReceiveDamage at once, with no frame run in between.
		Boss.ReceiveDamage (gm.player, 40);
		Assert.Equal (60, gm.BossHP.value);
		Boss.ReceiveDamage (gm.player, 60);
		Host.Do ("run 2.1");
		Assert.Equal (5 + gm.player.ssList [5] + gm.moneyForBoss, gm.money);
		Assert.False (gm.zombieBossAlive || gm.BossHP.gameObject.activeSelf);
	}

	[Fact]
	public void WonDaySavesTheNextDayAndFallenWallsOpenTheMenu () {
		NewGame ();
		GM.aliveZombie = 0;
		Host.Do ("run 0.02");
		Assert.Equal (2, Object.FindObjectOfType<GM> ().DaysNumber);
		Assert.Equal (2, PlayerPrefs.GetInt ("DaysNumber"));
		GM.BuildingsHP = 0;
		Host.Do ("run 0.02");
		Assert.NotNull (Object.FindObjectOfType<MM> ());
		Assert.Equal (2, PlayerPrefs.GetInt ("DaysNumber"));
	}

	[Fact]
	public void WeaponListShowsEachWeaponGreenWhenEquipped () {
		GM gm = NewGame ();
		Weapon drop = gm.CreateWeapon (Vector3.zero, true);
		Host.Do ("run 0.02");
		// Buttons 0 to 2 hold the soldiers' equipped pistols; the drop at index 3 is equipped by
		// no one.
		Assert.Equal (new[] { true, true, true, false }, Enumerable.Range (0, 4).Select (i => Green (gm, i)));
		Assert.Equal (drop.type + " lvl.1", Label (gm, 3));
	}

	[Fact]
	public void ClickShowsTheWeaponsProfile () {
		GM gm = NewGame ();
		Host.Do ("click 0");
		Assert.Equal ("Pistol lvl.1\nDamage: 2\nShells: 10\nReload: 1\nSpeed: 0.6\nExp: 100", gm.profile.text);
		Assert.Same (gm.players [0].wp, gm.selected);
	}

	[Fact]
	public void UpgradeMergesTheClickedWeaponIntoTheSelectedOne () {
		GM gm = NewGame ();
		gm.CreateWeapon (Vector3.zero, false);
		// With upgrade on, clicking the selected pistol or soldier 1's equipped one merges
		// nothing; clicking the spare pistol at index 3 merges it, leaving 3 buttons and damage 2
		// raised to 4.
		Host.Do ("click 0");
		Host.Do ("upgrade on");
		Host.Do ("click 0");
		Host.Do ("click 1");
		Assert.Equal (4, gm.weapons.Count);
		Host.Do ("click 3");
		Assert.Equal (3, Host.WeaponButtons (gm).Length);
		Assert.True (gm.selected.level == 2 && gm.selected.Damage == 4);
		Assert.Equal ("Handgun lvl.2", Label (gm, 0));
	}

	[Fact]
	public void ChangeEquipsTheClickedWeaponOnThePlayer () {
		GM gm = NewGame ();
		Weapon old = gm.player.wp, drop = gm.CreateWeapon (Vector3.zero, true);
		Host.Do ("change on");
		// With change on, clicking soldier 1's equipped weapon keeps the player's; clicking the
		// drop equips it, refills the clip and shows model drop.number.
		Host.Do ("click 1");
		Assert.Same (old, gm.player.wp);
		Host.Do ("click 3");
		Assert.True (gm.player.wp == drop && drop.isEquip && !old.isEquip && gm.player.currentAmmoCount == drop.shells);
		Assert.Equal (drop.number, System.Array.FindIndex (gm.player.Weapons, w => w.activeSelf));
		Assert.True (Green (gm, 3) && !Green (gm, 0));
	}
}
