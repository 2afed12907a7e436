/*
 * A weapon's figures, which the player's Weapons copies when it takes the weapon, and its rounds.
 * Each trigger pull ("Shot") uses one round, from mag first and then the chambered one; a pull with
 * none left turns the player's Weapons.mag false, so that shot and the ones after it do no damage.
 * A knife never runs out. "Reload" refills mag to magSize after reloadTime (the chamber keeps its
 * round), then lets Weapons fire again. The ammo text, Weapons.changeButton, shows the rounds left,
 * mag + chamber, as a plain number such as "31", or "-" for a knife.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Gun : MonoBehaviour {

	public bool knife;
	public float fireRate = 0.25f;
	public float damage = 10;
	public float recoil;
	public int oneShotValue = 1;
	public float range = 1000;
	public Vector3 ADSPos;
	public float ADSFOV = 40;
	public float ADSSpeed = 1;
	public float sensitivityDef = 22.5f;
	public float sensitivityADS = 7.5f;
	public int mag = 30;
	public int chamber = 1;
	public int magSize = 30;
	public float reloadTime = 2;

	private Weapons weapons;

	public virtual IEnumerator Start (){
		// Weapons picks the held weapon in its own Start, so the count waits a frame for it.
		yield return null;
		Weapons owner = Owner();
		if(owner.weapons[owner.nowWeapon] == gameObject) ShowCount();
	}

	public virtual void Shot (){
		if(!knife){
			if(mag > 0) mag--;
			else if(chamber > 0) chamber--;
			// Weapons casts its ray after this message, so only the pull that finds the gun
			// empty loses its damage.
			else Owner().mag = false;
		}
		ShowCount();
	}

	public virtual void Reload (){
		StartCoroutine(Reloading());
	}

	public virtual IEnumerator Reloading (){
		yield return new WaitForSeconds(reloadTime);
		if(!knife) mag = magSize;
		Weapons owner = Owner();
		owner.mag = true;
		owner.reloading = false;
		ShowCount();
	}

	public virtual void BulletText (){
		ShowCount();
	}

	public virtual void ShowCount (){
		Owner().changeButton.text = knife ? "-" : (mag + chamber).ToString();
	}

	// The weapon sits under weaponsBase, which sits under the camera holding Weapons.
	private Weapons Owner (){
		for(Transform t = transform.parent; !weapons && t; t = t.parent)
			weapons = (Weapons)t.GetComponent(typeof(Weapons));
		return weapons;
	}
}
