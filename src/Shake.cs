/*
 * While shake is positive, moves the object to a random local offset within shakeAmount each
 * frame, reducing shake by decreaseFactor per second.
 */
using UnityEngine;
[System.Serializable]
public class Shake:
	MonoBehaviour{
		public float shake;
		public float shakeAmount=0.01f;
		public float decreaseFactor=0.01f;
		public virtual void Update(){
			if(shake<=0)
				shake=0;
			if(shake>0){
				transform.localPosition = Random.insideUnitSphere * shakeAmount;
				shake -= Time.deltaTime * decreaseFactor; 
			}else{
				shake=0;
			}
		}
		public virtual void Main(){}
}
