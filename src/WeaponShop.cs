/*
 * Shop button for one weapon: it shows the weapon's image and "type lvl.N", and is tinted green
 * when equipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponShop : MonoBehaviour {
	public Weapon Weapon;
	public Sprite Image;
	public Sprite[] weaponImages;
	GM gm;
	// Use this for initialization
	void Start () {
		gm = FindObjectOfType<GM> ();
		// The GM flags select the action. Upgrade and change can both run on one click, an
		// equipped weapon is never changed to, and the profiler opens only when neither flag is
		// set.
		GetComponent<Button>().onClick.AddListener(() => {
			if(gm.isUpgrade){
				gm.UpgradeWeapon(Weapon);
			}
			if(gm.isChange){
				if(!Weapon.isEquip){
					gm.ChangeWeapon(Weapon);					
				}
			}
			if(!gm.isUpgrade && !gm.isChange){
				gm.WeaponProfiler(Weapon);
			}
		});
		
		transform.GetChild (1).GetComponent<Image> ().sprite = Weapon.Image;
		transform.GetChild (2).GetComponent<Text> ().text = Weapon.type + " lvl." + Weapon.level;
		if (Weapon.isEquip) {
			gameObject.GetComponent<Image>().color = new Color32(0, 255, 0, 255);
		} else {
			gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
		}
	}
}
