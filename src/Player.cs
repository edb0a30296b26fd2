/*
 * Drives one shooter, either the player or a bot, and holds its generated stats. Each frame Update
 * advances the fire-rate timer. The player fires toward the mouse while the button is held; a bot
 * fires along a fixed ray. A shot spends ammo, shows a flash and plays a sound, and on a hit
 * passes ResultDamage's value to ZombiController.ReceiveDamage; an empty clip starts the Reloading
 * coroutine. Generate either rolls a random character or restores saved values. Start must run
 * before any shot, because it caches GM, the Animation and the clip size from wp.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	public bool isPlayer;
	public bool isOnSciene;

	GM gm;

	[Header("Оружие")]
	public Weapon wp;
	public Transform weaponPosition;
	public GameObject selecter;
	[Header("Оружие")]
	public GameObject[] Weapons;
	public ParticleSystem Bullet;
	
	[Header("Бошки")]
	public GameObject[] Heads;
	public Sprite Head;

	public int currentAmmoCount;
	bool isCanShoot;
	bool isReloading;
	Animation anim;
	 
	[Header("Характеристики персонажа")]
	public string Name;
	public int exp;
	public int lvl;
	public int Health;
	public int accuracy;
	public int baseAccuracy = 70;
	public int skillPoints;
	public int headId;
	public float handgunSkill;
	public float machinegunSkill;
	public float shotgunSkill;
	public int weaponID;
	public int position;
	public string specialAbility;
	[HideInInspector] public string[] ssName = {"Additional pistol skill", "Additional submachine gun skill",
		"Additional machine gun skill", "Additional short gun skill", "Additional damage for all weapons",
		"Additional killing money", "Additional crit rate", "Additional reloading speed", "Favorite floor",
		"Additional damage on boss"};
	/// <summary>
	/// Ability bonuses, indexed like ssName: 0 to 3 add crit chance per weapon class, 4 adds flat
	/// damage, 5 adds kill money, 6 adds crit chance for every weapon, and 7 shortens reloads in
	/// hundredths of a second.
	/// </summary>
	public int[] ssList = new int[10];
	public int specialAbilityIndex; 
	public int specialAbilityValue;
	public Transform selfTransform;
	public Transform falsebody;
	public Transform realbody;

	/// <summary>
	/// Generate joins one random entry from here and one from surnames into Name.
	/// </summary>
	string[] names = new string[30] {"Darrel", "Jesse","Angel","Abel","Gerardo","Rodney","Paul","Louis","Jimmie","Ramon","Jimmy",
		"Allen","Philip", "Tommy","Dustin","Julio","Phillip","Steve","Ricky","Levi","Joe","Terence","Jerome","Wendell","Albert","Rufus","Percy","Ignacio","Alfred","Eugene"};
	string[] surnames = new string[30]{"Sharp","Soto","Mccormick","Wagner", "Franklin","Bowers","Rice","Ray","Barber","Andrews","Osborne","Allen",
		"Mason", "Leonard","Gill","Wilson","Hudson","Warren","Martinez","Fernandez","Wright","Schultz","Baldwin","Guerrero","Ross","Curry","Hall","Wong","Simmons","Carr"};


	// Use this for initialization
	void Start () {
			selfTransform = transform;
			gm = FindObjectOfType<GM> ();
			anim = GetComponent<Animation>();
			// The clip starts full, so wp must already be assigned when Start runs.
			currentAmmoCount = wp.shells;
	}

	Vector3 hitPoint;

	internal float time = 0;


	// Update is called once per frame
	void Update () {
		// The timer advances every frame even when nothing fires, so a shot is ready as soon as
		// the button is pressed.
		RateOfFire(wp.speed);
		if (!isPlayer) {
			ShootingBot();
		}
	
		if (Input.GetMouseButton (0) && isPlayer) {
			// Adding 1 on z gives ScreenToWorldPoint a depth in front of the camera when aiming.
			Shooting(Input.mousePosition + new Vector3(0f, 0f, 1f));
		}
	}

	public void Shooting(Vector3 mousePos){
		if (currentAmmoCount > 0) {
			
			if (RateOfFire (wp.speed)) {
				// The timer resets only on an actual shot, so holding the button fires once per
				// wp.speed seconds.
				time = 0;
				// The direction is a screen-space offset from the weapon's screen position to the
				// mouse, used directly as a 2D world direction with a range of 100.
				RaycastHit2D hit = Physics2D.Raycast (weaponPosition.position, mousePos - Camera.main.WorldToScreenPoint (weaponPosition.position), 100);
				Debug.DrawRay (weaponPosition.position, mousePos - Camera.main.WorldToScreenPoint (weaponPosition.position), Color.green);
				if (!anim.isPlaying) {
					anim.Play(wp.animation);
				}
				currentAmmoCount--;
				StartCoroutine ("ShootingFlash");
				// The accuracy roll passes when baseAccuracy + accuracy exceeds a value from 0 to
				// 99. For example, 70 + 3 hits on rolls 0 to 72, a 73% chance. ResultDamage then
				// makes its own roll.
				if (hit && hit.collider.CompareTag ("zombi") && baseAccuracy + accuracy > Random.Range (0, 100)) {
					hit.transform.GetComponent<ZombiController> ().ReceiveDamage (this, ResultDamage(wp));
				}
			}
		} else {
			StartCoroutine ("Reloading");
		}

		// falsebody only measures the aim angle. Its local x angle is copied to realbody's z
		// rotation, offset by 17 degrees, but only in the ranges 300–360 and 0–40. For example, x
		// = 20 gives z = -37, and x = 330 gives z = -347, which equals 13 degrees.
		falsebody.transform.LookAt (Camera.main.ScreenToWorldPoint (mousePos));
		if (falsebody.localEulerAngles.x > 300 && falsebody.localEulerAngles.x < 360) {
			realbody.localEulerAngles = new Vector3 (0, 0, -falsebody.localEulerAngles.x - 17);
		}

		if (falsebody.localEulerAngles.x > 0 && falsebody.localEulerAngles.x < 40) {
			realbody.localEulerAngles = new Vector3 (0, 0, -falsebody.localEulerAngles.x - 17);
		}
	}

	/// <summary>
	/// A bot fires only when a zombi is on its fixed ray, so no ammo is wasted on empty air.
	/// </summary>
	private void ShootingBot(){
		if (currentAmmoCount > 0) {
			
			if (RateOfFire (wp.speed)) {
				time = 0;
				// The ray starts at (-13, -5) and runs 25 units to the right, whatever the bot's
				// own position is.
				RaycastHit2D hit = Physics2D.Raycast (new Vector2 (-13f, -5f), Vector2.right, 25f);
				Debug.DrawRay (new Vector2 (-13f, -4f), Vector2.right, Color.green);
				if (hit && hit.collider.CompareTag ("zombi")) {
					if (!anim.isPlaying) {
						anim.Play (wp.animation);
					}
					currentAmmoCount--;
					StartCoroutine ("ShootingFlash");
					// The hit point is stored because a bot keeps aiming at its last target
					// between shots.
					this.hitPoint = hit.point;
					hit.transform.GetComponent<ZombiController> ().ReceiveDamage (this, ResultDamage (wp));
				}
			}
		} else {
			StartCoroutine ("Reloading");
		}

		falsebody.transform.LookAt (hitPoint);
		if (falsebody.localEulerAngles.x > 300 && falsebody.localEulerAngles.x < 360) {
			realbody.localEulerAngles = new Vector3 (0, 0, -falsebody.localEulerAngles.x - 17);
		}
		
		if (falsebody.localEulerAngles.x > 0 && falsebody.localEulerAngles.x < 40) {
			realbody.localEulerAngles = new Vector3 (0, 0, -falsebody.localEulerAngles.x - 17);
		}
	}

	/// <summary>
	/// Returns 0 on a failed accuracy roll. Otherwise it returns wp.Damage + ssList[4], doubled on
	/// a crit. The crit chance, in percent, is the ability for this weapon's class plus ssList[6].
	/// For example, Damage 6 with ssList[4] = 2 gives 8, or 16 on a crit.
	/// </summary>
	int ResultDamage(Weapon _wp){
		if (baseAccuracy + accuracy > Random.Range (0, 100)) {
				if (_wp.weaponName == "Pistol") {
						if (ssList [0] + ssList [6] > Random.Range (0, 100)) {
								return (_wp.Damage + ssList [4]) * 2;
						} else {
								return (_wp.Damage + ssList [4]);
						}
				} else if (_wp.weaponName == "Revolver") {
						if (ssList [0] + ssList [6] > Random.Range (0, 100)) {
								return (_wp.Damage + ssList [4]) * 2;
						} else {
								return (_wp.Damage + ssList [4]);
						}
				} else if (_wp.weaponName == "Semi-Machinegun") {
						if (ssList [1] + ssList [6] > Random.Range (0, 100)) {
								return (_wp.Damage + ssList [4]) * 2;
						} else {
								return (_wp.Damage + ssList [4]);
						}
				} else if (_wp.weaponName == "Sub-Machinegun") {
						if (ssList [1] + ssList [6] > Random.Range (0, 100)) {
								return (_wp.Damage + ssList [4]) * 2;
						} else {
								return (_wp.Damage + ssList [4]);
						}
				} else if (_wp.weaponName == "Machinegun") {
						if (ssList [2] + ssList [6] > Random.Range (0, 100)) {
								return (_wp.Damage + ssList [4]) * 2;
						} else {
								return (_wp.Damage + ssList [4]);
						}
				} else if (_wp.weaponName == "Shotgun") {
						if (ssList [3] + ssList [6] > Random.Range (0, 100)) {
								return (_wp.Damage + ssList [4]) * 2;
						} else {
								return (_wp.Damage + ssList [4]);
						}
				} else {
						return (_wp.Damage + ssList [4]);
				}
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Child 0 of the active weapon model is the muzzle flash, shown for 0.1 seconds with one
	/// bullet particle.
	/// </summary>
	IEnumerator ShootingFlash(){
		Weapons [wp.number].transform.GetChild (0).gameObject.SetActive (true);
		Bullet.Emit (1);
		AudioSource.PlayClipAtPoint (gm.shooting, transform.position, 0.5f);
		yield return new WaitForSeconds (0.1f);
		Weapons [wp.number].transform.GetChild (0).gameObject.SetActive (false);
	}
	IEnumerator Reloading(){
		// One reload at a time: it is asked for on every frame while the clip is empty.
		if (isReloading) yield break;
		isReloading = true;
		// Each ability point cuts 0.01 seconds, and the cut is capped at one second. For example,
		// a 1.5-second reload with ssList[7] = 4 takes 1.46 seconds.
		yield return new WaitForSeconds (wp.reload - Mathf.Clamp(ssList [7]/100f, 0f, 1f));
		currentAmmoCount = wp.shells;
		isReloading = false;
	}

	/// <summary>
	/// Returns true once time reaches delay. It never resets time itself; the caller sets time to 0
	/// after firing.
	/// </summary>
	bool RateOfFire(float delay){
		if (time < delay) {
			time += Time.deltaTime;
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Rolls a fresh level-1 character. One of the ten abilities gets a value from 1 to 4, and
	/// accuracy and the three skills each get 1 to 4. Health is 100 × lvl², so 100 here.
	/// </summary>
	public void Generate(){
		selfTransform = transform;
		specialAbilityIndex = Random.Range(0, ssList.Length);
		ssList[specialAbilityIndex] = Random.Range(1, 5); 
		specialAbility = ssName [specialAbilityIndex];
		specialAbilityValue = ssList[specialAbilityIndex];
		lvl = 1;
		Name = names[Random.Range(0, names.Length)] + " " + surnames[Random.Range(0, surnames.Length)];
		Health = 100 * (int)Mathf.Pow(lvl, 2);
		accuracy = Random.Range(1,5);
		handgunSkill = Random.Range(1, 5);
		machinegunSkill = Random.Range(1, 5);
		shotgunSkill = Random.Range(1, 5);
		
		Head = RandomHead();
	}

	/// <summary>
	/// Restores a saved character. _specialAbilityIndex must be between 0 and 9, because it indexes
	/// both ssList and ssName.
	/// </summary>
	public void Generate(string _name, int _lvl, int _headId, int _accuracy, float _HGS, float MGS, float SGS, int _skillPoints, int _specialAbilityIndex, int _specialAbilityValue, int _weaponId, int _position){
		selfTransform = transform;
		specialAbilityIndex = _specialAbilityIndex;
		ssList[specialAbilityIndex] = _specialAbilityValue; 
		
		specialAbility = ssName [specialAbilityIndex];
		specialAbilityValue = _specialAbilityValue;
		lvl = _lvl;
		Name = _name;
		skillPoints = _skillPoints;
		Health = 100 * (int)Mathf.Pow(lvl, 2);
		accuracy = _accuracy;
		handgunSkill = _HGS;
		machinegunSkill = MGS;
		shotgunSkill = SGS;
		weaponID = _weaponId;
		position = _position;
		
		Head = RandomHead(_headId);
	}

	/// <summary>
	/// Picks head 0 to 4, so Heads needs at least five entries. Only the chosen head stays active,
	/// and its sprite is returned.
	/// </summary>
	Sprite RandomHead(){
		headId = Random.Range(0, 5);

		for (int i = 0; i < this.Heads.Length; i++) {
			if (i == headId) {
				Heads[i].SetActive(true);
			} else {
				Heads[i].SetActive(false);
			}
		}
		return Heads [headId].GetComponent<SpriteRenderer>().sprite;
	} 

	/// <summary>
	/// Same as the random version, but with a stored head index.
	/// </summary>
	Sprite RandomHead(int num){
		headId = num;

		for (int i = 0; i < this.Heads.Length; i++) {
			if (i == headId) {
				Heads[i].SetActive(true);
			} else {
				Heads[i].SetActive(false);
			}
		}
		
		return Heads [headId].GetComponent<SpriteRenderer>().sprite;
	} 

	 
	/// <summary>
	/// At most one level is gained per call, with a threshold of 100 × lvl². For example, at lvl 2
	/// with 350 exp, adding 100 gives 450 ≥ 400: one skill point, exp 50, lvl 3.
	/// </summary>
	public void AddExp(int _exp){
		exp += _exp;
		if (exp >= 100 * Mathf.Pow (lvl, 2)) {
				skillPoints++;
				exp -= 100 * (int)Mathf.Pow(lvl, 2);
				lvl++;
		}
	}

	/// <summary>
	/// Only the model at index number stays active.
	/// </summary>
	public void ChangeWeapon(int number){
		for (int i = 0; i < Weapons.Length; i++) {
			if (i != number) {
				Weapons[i].SetActive(false);
			} else {
				Weapons [i].SetActive (true);
			}
		}
	}
}
