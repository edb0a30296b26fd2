/*
 * Switches on both GM dust emitters while something stays inside this trigger. A self-restarting
 * coroutine switches them off once per second.
 */
using UnityEngine;
using System.Collections;

public class WallsController : MonoBehaviour {
	GM gm;

	void Start () {
		gm = FindObjectOfType<GM> ();
		StartCoroutine ("DustShutDown");
	}
	void OnTriggerStay2D(Collider2D other){
		gm.dust [0].enableEmission = true;
		gm.dust [1].enableEmission = true;
	}

	IEnumerator DustShutDown(){
		yield return new WaitForSeconds (1);
		gm.dust [0].enableEmission = false;
		gm.dust [1].enableEmission = false;
		// Restarting the coroutine makes the shutdown repeat for the object's whole life.
		StartCoroutine ("DustShutDown");
	}
}
