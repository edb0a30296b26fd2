// The example host: it builds the Menu and Game scenes in code (Unity would load them from scene files,
// which are not part of the project), plays frames on the stand-in engine and turns typed commands into
// the user's mouse and clicks. Art and sound are blank placeholders.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host {
	/// <summary>
	/// "run" divides its seconds by this frame length and rounds, so "run 1.1" plays 55 frames and
	/// "run 0.02" plays one.
	/// </summary>
	const float Step = 0.02f;

	static void Main (string[] args) {
		// Exactly two arguments set the screen width and height in pixels before any scene is
		// built; otherwise the 1280 by 720 default stays.
		if (args.Length == 2) {
			Screen.width = int.Parse (args [0]);
			Screen.height = int.Parse (args [1]);
		}
		Open ();
		Console.Write (Status ());
		// A failing command prints its message and the loop goes on; the status is printed after
		// every line either way.
		for (string line; (line = Console.ReadLine ()) != null;) {
			try {
				Do (line);
			} catch (Exception e) {
				Console.WriteLine ("error: " + e.Message);
			}
			Console.Write (Status ());
		}
	}

	/// <summary>
	/// LoadLevel only records the name, and a requested scene is built at the end of a frame, so
	/// the Menu exists only after Settle.
	/// </summary>
	public static void Open () {
		Application.scenes ["Menu"] = Menu;
		Application.scenes ["Game"] = Game;
		Application.LoadLevel ("Menu");
		Settle ();
	}

	/// <summary>Two frames with no game time: a loaded scene wakes and starts, a click's changes show.</summary>
	static void Settle () {
		Application.Frame (0);
		Application.Frame (0);
	}

	public static void Do (string line) {
		// A blank line gives no words, so the switch returns before Settle; gm is null in the
		// menu, so upgrade, change and click throw there and Main prints the error.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		GM gm = Object.FindObjectOfType<GM> ();
		switch (w.FirstOrDefault ()) {
		case null: return;
		case "new": Click ("New game"); break;
		case "continue": Click ("Continue"); break;
		case "aim": Input.mousePosition = new Vector3 (float.Parse (w [1]), float.Parse (w [2])); break;
		case "hold": Input.mouseButtons [0] = true; break;
		case "release": Input.mouseButtons [0] = false; break;
		case "run":
			for (int i = 0; i < Math.Round (float.Parse (w [1]) / Step); i++) Application.Frame (Step);
			break;
		case "upgrade": gm.isUpgrade = w [1] == "on"; break;
		case "change": gm.isChange = w [1] == "on"; break;
		case "click": WeaponButtons (gm) [int.Parse (w [1])].onClick.Invoke (); break;
		default: throw new ArgumentException ("unknown command " + w [0]);
		}
		// These frames finish what the command started: buttons destroyed by a list refill leave
		// weaponList at the first frame's end, and a scene requested meanwhile is built.
		Settle ();
	}

	/// <summary>
	/// First throws when no live button has that name, such as "new" while the Game scene is up.
	/// </summary>
	static void Click (string name) => Object.FindObjectsOfType<Button> ().First (b => b.gameObject.name == name).onClick.Invoke ();

	public static Button[] WeaponButtons (GM gm) =>
		Enumerable.Range (0, gm.weaponList.childCount).Select (i => gm.weaponList.GetChild (i).GetComponent<Button> ()).ToArray ();

	/// <summary>
	/// Child 2 is the Label object, after Frame and Icon in the button prefab built in Game.
	/// </summary>
	public static string Label (Button b) => b.transform.GetChild (2).GetComponent<Text> ().text;
	/// <summary>
	/// Green means the Image's red channel is exactly 0, as in Color.green (0, 1, 0, 1); an Image
	/// starts white, with red 1.
	/// </summary>
	public static bool Green (Button b) => b.GetComponent<Image> ().color.r == 0;

	public static string Status () {
		var s = new StringBuilder ();
		GM gm = Object.FindObjectOfType<GM> ();
		if (gm == null) {
			foreach (Camera c in Object.FindObjectsOfType<Camera> ())
				s.AppendLine ($"Menu: camera rect x {c.rect.x:0.###} y {c.rect.y:0.###} width {c.rect.width:0.###} height {c.rect.height:0.###}");
			return s.ToString ();
		}
		s.AppendLine ($"Day {gm.DaysNumber}, money {gm.money}, walls HP {GM.BuildingsHP}, zombies alive {GM.aliveZombie}, killed {GM.DeathZombi}"
			+ (gm.BossHP.gameObject.activeSelf ? $", boss HP {gm.BossHP.value}/{gm.BossHP.maxValue}" : ""));
		foreach (Player p in gm.players)
			s.AppendLine ($"{(p == gm.player ? "*" : " ")} {p.Name} lvl {p.lvl} exp {p.exp} skill points {p.skillPoints}, {p.specialAbility} {p.specialAbilityValue},"
				+ $" {p.wp.weaponName} lvl {p.wp.level} damage {p.wp.Damage}, ammo {p.currentAmmoCount}, body {p.realbody.localEulerAngles.z:0}");
		foreach (ZombiController z in Object.FindObjectsOfType<ZombiController> ().Where (z => z.Health > 0)) {
			// These are screen pixels, the units "aim" takes, so a printed position can be typed
			// back to aim at that zombie.
			Vector3 at = Camera.main.WorldToScreenPoint (z.transform.position);
			s.AppendLine ($"  {(z.zombieBoss ? "boss" : "zombie")} HP {z.Health} at ({at.x:0}, {at.y:0})");
		}
		Button[] buttons = WeaponButtons (gm);
		for (int i = 0; i < buttons.Length; i++)
			s.AppendLine ($"  [{i}] {Label (buttons [i])}{(Green (buttons [i]) ? " (green)" : "")}");
		return s.AppendLine (gm.profile.text).ToString ();
	}

	/// <summary>
	/// The parent is set before the position, so x and y are relative to the parent, or world
	/// coordinates without one.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0) {
		var g = new GameObject (name);
		g.transform.SetParent (parent?.transform);
		g.transform.localPosition = new Vector3 (x, y);
		return g;
	}

	static Sprite[] Sprites (int count) => Enumerable.Range (0, count).Select (i => new Sprite ()).ToArray ();

	static void MakeCamera () {
		GameObject c = Make ("Camera");
		c.transform.position = new Vector3 (0, 0, -10);
		// At 1280 by 720 with a full rect, size 10 gives 720 / 20 = 36 pixels per world unit
		// around (640, 360), so the point (-15, -5) shows at (100, 180).
		c.AddComponent<Camera> ().orthographicSize = 10;
	}

	static void Menu () {
		MakeCamera ();
		MM mm = Make ("MM").AddComponent<MM> ();
		Make ("New game").AddComponent<Button> ().onClick.AddListener (mm.StartFrom1Lvl);
		Make ("Continue").AddComponent<Button> ().onClick.AddListener (mm.StartLoadingGame);
	}

	static void Game () {
		MakeCamera ();
		// All GM fields are filled before Awake, which the engine sends only after this builder
		// returns; GM.Awake uses the players, the boss prefab and the weapon list at once.
		GM gm = Make ("GM").AddComponent<GM> ();
		gm.players = Enumerable.Range (0, 3).Select (Soldier).ToArray ();
		gm.player = gm.players [0];
		gm.shooting = new AudioClip ();
		gm.Zdeath = new [] { new AudioClip (), new AudioClip () };
		gm.WeaponsImages = Sprites (6);
		gm.dust = new [] { Make ("Dust").AddComponent<ParticleSystem> (), Make ("Dust").AddComponent<ParticleSystem> () };
		gm.zombiParent = Make ("Zombies").transform;
		gm.zombieBossPrefab = Zombie (true);
		gm.BossHP = Make ("BossHP").AddComponent<Slider> ();
		gm.weaponList = Make ("Weapon list").transform;
		gm.profile = Make ("Profile").AddComponent<Text> ();

		GameObject button = Make ("Weapon button");
		// As a prefab this template and its children are never live; GM copies it under weaponList
		// for each weapon.
		button.prefab = true;
		button.AddComponent<Image> ();
		button.AddComponent<Button> ();
		button.AddComponent<WeaponShop> ();
		Make ("Frame", button);
		Make ("Icon", button).AddComponent<Image> ();
		Make ("Label", button).AddComponent<Text> ();
		gm.weaponButton = button;

		GameObject zombie = Zombie (false);
		for (int i = 0; i < 3; i++) {
			ZombiSpawn spawn = Make ("Spawn", null, -15, -4.4f - 0.6f * i).AddComponent<ZombiSpawn> ();
			spawn.Zombi = zombie;
			spawn.Layer = 10 * i;
			spawn.delay = 3;
		}

		// The trigger spans x 11 to 14 and y -8 to -2; a zombie's 1 by 2 box meets it once its
		// centre passes x 10.5, as |12.5 - x| * 2 must be under 3 + 1.
		GameObject walls = Make ("Walls", null, 12.5f, -5);
		BoxCollider2D box = walls.AddComponent<BoxCollider2D> ();
		box.isTrigger = true;
		box.size = new Vector2 (3, 6);
		walls.AddComponent<WallsController> ();
	}

	static Player Soldier (int i) {
		GameObject s = Make ("Soldier", null, 12.5f, -3 - 2 * i);
		s.AddComponent<Animation> ();
		Player p = s.AddComponent<Player> ();
		p.isPlayer = i == 0;
		p.Bullet = s.AddComponent<ParticleSystem> ();
		// The muzzle sits 2 units left of the soldier, at world x 10.5, on the zombies' side.
		p.weaponPosition = Make ("Muzzle", s, -2).transform;
		p.falsebody = Make ("Aim", s).transform;
		p.realbody = Make ("Body", s).transform;
		p.Weapons = Enumerable.Range (0, 6).Select (n => Make ("Weapon", s)).ToArray ();
		foreach (GameObject w in p.Weapons) Make ("Flash", w).SetActive (false);
		p.Heads = Enumerable.Range (0, 5).Select (n => Make ("Head", s)).ToArray ();
		foreach (GameObject h in p.Heads) h.AddComponent<SpriteRenderer> ().sprite = new Sprite ();
		return p;
	}

	static GameObject Zombie (bool boss) {
		GameObject z = Make (boss ? "Boss" : "Zombie", null, -15, -5);
		z.prefab = true;
		z.tag = "zombi";
		z.AddComponent<Animation> ();
		z.AddComponent<BoxCollider2D> ().size = new Vector2 (1, 2);
		ZombiController c = z.AddComponent<ZombiController> ();
		c.zombieBoss = boss;
		c.Heads = Sprites (5);
		c.Jaws = Sprites (3);
		c.Head = Make ("Head", z).AddComponent<SpriteRenderer> ();
		c.Jaw = Make ("Jaw", z).AddComponent<SpriteRenderer> ();
		c.blood = new [] { Make ("Blood", z).AddComponent<EllipsoidParticleEmitter> (), Make ("Blood", z).AddComponent<EllipsoidParticleEmitter> () };
		return z;
	}
}
