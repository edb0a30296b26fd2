/*
 * Controls one zombie. It walks right until a non-zombie trigger stops it, then attacks, taking
 * Damage from GM.BuildingsHP every 0.5 seconds. Health and damage grow with GM.DaysNumber, with
 * extra multipliers for a boss, whose health also drives the GM.BossHP slider. When health reaches
 * 0, the shooter gets 100 exp and money. The Death coroutine then removes the zombie, may drop a
 * weapon and updates GM's counters.
 */
using UnityEngine;
using System.Collections;

public class ZombiController : MonoBehaviour {
	public int Health;
	public int Damage;
	bool isAlive = true;
	bool isMoving = true;
	public int Layer;
	public bool zombieBoss;

	public Sprite[] Heads;
	public Sprite[] Jaws;
	public SpriteRenderer Head;
	public SpriteRenderer Jaw;
	 
	Animation anim;
	SpriteRenderer[] sr;

	[Header("Кровяка")]
	public EllipsoidParticleEmitter[] blood;

	GM gm;
	private float rndSpeed;
	
	internal float time = 0;

	public void SetHeadAndJaw(int H, int J){
		Head.sprite = Heads [H];
		Jaw.sprite = Jaws [J];
	}

	void Start () {
		anim = GetComponent<Animation> ();
		anim.Play ("ZombieWalk");
		sr = GetComponentsInChildren<SpriteRenderer>();
		gm = FindObjectOfType<GM> ();
		foreach (SpriteRenderer spriteRenderer in sr) {
			// Layer, set by the spawner before Start runs, shifts every child sprite's sorting
			// order so zombies on different rows overlap correctly.
			spriteRenderer.sortingOrder += Layer;
		}
		if (zombieBoss) {
			Health = gm.healthIncreaseMultiplier * gm.DaysNumber * gm.zombieBossHpMultiplier;
			gm.BossHP.maxValue = Health;
			gm.BossHP.value = Health;
		} else {
			Health = gm.healthIncreaseMultiplier * gm.DaysNumber;
		}
		if (zombieBoss) {
			Damage = Mathf.CeilToInt (gm.zombiDamageCoeff * gm.DaysNumber) * gm.zombieBossDamageMultiplier;
		} else {
			Damage = Mathf.CeilToInt (gm.zombiDamageCoeff * gm.DaysNumber);
		}
		
		// The random offset gives each zombie a walk speed from 0.7 to 1.3 units per second.
		rndSpeed = Random.Range (-0.3f, 0.3f);
	}

	public void ReceiveDamage(Player pl, int damage) {
		Health = Health - damage;

		if (zombieBoss) {
			gm.BossHP.value = Health;
		}

		StartCoroutine ("Blood");
		if (Health <= 0) {
			pl.AddExp (100);
			// Kill money is 5 plus the shooter's kill-money ability.
			gm.money += 5 + pl.ssList[5];
			StartCoroutine ("Death");
		}
	}
	IEnumerator Blood(){
		foreach (EllipsoidParticleEmitter  item in blood) {
			item.emit = true;
		}
		yield return new WaitForSeconds(0.1f);
		foreach (EllipsoidParticleEmitter  item in blood) {
			item.emit = false;
		}
	}

	void Update () {
		if (isAlive) {
			Moving ();
		}
	}

	void Moving(){
		if (isMoving) {
			transform.Translate (Vector3.right * Time.deltaTime * (1 + rndSpeed));
		} else {
			anim.Play ("ZombieAttack"); 
		}
	}
	IEnumerator Death(){
		anim.Play ("ZombieDeath");
		isAlive = false;
		GetComponent<BoxCollider2D> ().enabled = false;
		AudioSource.PlayClipAtPoint (gm.Zdeath [Random.Range (0, gm.Zdeath.Length)], new Vector3 (0, 0, -1), 0.5f);
		yield return new WaitForSeconds(2);
		// Destroy takes effect at the end of the frame, so the drop, the counter updates and the
		// boss reward below still run.
		Destroy (gameObject);
		// dropWeaponChance is a percentage compared with a roll from 0 to 99.
		if(Random.Range(0, 100) < gm.dropWeaponChance){
			gm.CreateWeapon(transform.position, true);
		}
		GM.aliveZombie--;
		GM.DeathZombi++;
		if (zombieBoss) {
			gm.money += gm.moneyForBoss;
			gm.zombieBossAlive = false;
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag != "zombi"){
			isMoving = false;
		}
	}
	void OnTriggerStay2D(Collider2D other){
		if (RateOfFire (0.5f)) {
			if(other.tag != "zombi"){
				GM.BuildingsHP -= Damage;
			}
		}
	}
	
	/// <summary>
	/// Unlike Player.RateOfFire, this version resets its own timer, so it returns true once per
	/// delay.
	/// </summary>
	bool RateOfFire(float delay){
		time += Time.deltaTime;
		if (time >= delay) {
			time = 0;
			return true;
		} else {
			return false;
		}
	}
}
