/*
 * Main-menu handlers that fit cameras to the screen and load the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MM : MonoBehaviour {
	void Start () {
		AspectRatio.GetAspectRatio(Screen.width, Screen.height, FindObjectsOfType<Camera>());
	}
	public void StartFrom1Lvl(){
		// Clearing every saved preference makes the game start from level one.
		PlayerPrefs.DeleteAll();
		Application.LoadLevel("Game");
	}
	public void StartLoadingGame(){
		Application.LoadLevel("Game");
	}
}
