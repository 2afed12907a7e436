/*
 * Waits awakeTime seconds, then activates the held soldier object, detaches it and destroys this
 * timer object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ToAwakeTimer : MonoBehaviour {
	
	public float awakeTime;
	public GameObject awakeOBJ;
	public int soldierIndex;

	public virtual IEnumerator  Start (){

		// An index of zero leaves the soldier's own index unchanged.
		if(soldierIndex != 0) ((NavFollowSoldier3)awakeOBJ.GetComponent(typeof(NavFollowSoldier3))).soldierIndex = soldierIndex;

		yield return new WaitForSeconds(awakeTime);
		awakeOBJ.active = true;
		// Unparenting first keeps the soldier alive when this object is destroyed.
		awakeOBJ.transform.parent = null;
		Destroy(gameObject);
	}
	
	public virtual void  Main (){}
}
