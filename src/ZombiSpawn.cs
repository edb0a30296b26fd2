/*
 * Spawns zombies from this point at a fixed interval, each with a random head and jaw, a ±0.25
 * vertical offset and this spawner's sorting Layer.
 */
using UnityEngine;
using System.Collections;

public class ZombiSpawn : MonoBehaviour {
	public GameObject Zombi;
	public int Layer;
	[Header("Задержка между спавнами зомби")]
	public float delay;
	GM gm;
	GameObject go;

	void Start () {
		gm = FindObjectOfType<GM> ();
		StartCoroutine ("Spawner");
	}

	IEnumerator Spawner(){
		
		yield return new WaitForSeconds (delay);
		go = Instantiate (Zombi, new Vector3 (transform.position.x, transform.position.y + Random.Range (-0.25f, 0.25f), transform.position.z), transform.rotation) as GameObject;
		go.transform.SetParent (gm.zombiParent);
		go.GetComponent<ZombiController> ().Layer = Layer;
		go.GetComponent<ZombiController> ().SetHeadAndJaw (Random.Range (0, 5), Random.Range (0, 3));
		// The static GM.zombiCount is shared by all spawners and drops by one per respawn.
		// Spawning stops once it reaches 3, so a count of 6 yields four spawns from a single
		// spawner.
		if (GM.zombiCount > 3) {
			GM.zombiCount--;
			StartCoroutine ("Spawner");
		}
	}
}
