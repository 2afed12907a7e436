/*
 * Multiplies incoming damage by additionalValue in the same array, then forwards it to target.
 */
using UnityEngine;

public class DamageRecieverChild : MonoBehaviour {
	public float additionalValue = 1;
	public GameObject target;
	public void ApplyDamage(float[] dmgIndex){
		dmgIndex[0] = dmgIndex[0] * additionalValue;
		target.SendMessage("ApplyDamage",dmgIndex);
	}
}
