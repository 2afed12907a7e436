/*
 * Each frame casts a ray along this object's forward axis and tells the parent's Weapons whether
 * the aim is on a layer-12 hit box, on a LockOn-tagged box within 40 units, or on nothing, setting
 * target and lockOnDamage. The reticle marker shows for either kind of target, and the target
 * marker follows only a locked one.
 */
using UnityEngine;
[System.Serializable]
public class AimAssist:
	MonoBehaviour{
		float range=40;
		public Camera orthographicCamera;
		public Transform tagetMarker;
		public Transform reticleMarker;
		public Transform reticleObject;
		Weapons weaponsScr;
		Transform myTransform;
		public Camera perspectiveCamera;
		public Transform targetObject;
		int layerMask=2048;
		/// <summary>
		/// Equal to ~2048, so every layer but 11: the first ray passes through layer-11 boxes to
		/// whatever lies behind.
		/// </summary>
		int dmgLayerMask=-2049;
		public virtual void Awake(){
			weaponsScr=(Weapons)transform.parent.GetComponent(typeof(Weapons));
			weaponsScr.aimAssist=true;
			myTransform=transform;
		}
		public virtual void LateUpdate(){
			RaycastHit hit;
			if (Physics.Raycast (transform.position, transform.forward, out hit, Mathf.Infinity, dmgLayerMask)){
				if(hit.transform.gameObject.layer==12){
					weaponsScr.target=null;
					targetObject = null;
					reticleMarker.renderer.enabled=true;
					weaponsScr.lockOnDamage=1;
					print("AimingHit");
				}else{
					LockOn();
				}
			}else{
				// Nothing hit through the mask: after LockOn, the same unmasked ray is cast again,
				// and a LockOn box in range sets lockOnDamage to 0.5 instead of LockOn's 0.8.
				LockOn();
				RaycastHit shot;
				if (Physics.Raycast (transform.position, transform.forward, out shot, Mathf.Infinity)){
					if(shot.distance < range && shot.transform.tag == "LockOn"){
						targetObject =shot.transform;
						weaponsScr.target=targetObject;
						reticleMarker.renderer.enabled=true;
						weaponsScr.lockOnDamage=0.5f;
					}else{
						weaponsScr.target=null;
						reticleMarker.renderer.enabled=false;
					}
				}else{
					weaponsScr.target=null;
						reticleMarker.renderer.enabled=false;
				}
			}
			// The marker goes where the target appears on the perspective camera's screen, read
			// back through the orthographic camera.
			if(targetObject)
				tagetMarker.position = orthographicCamera.ScreenToWorldPoint(perspectiveCamera.WorldToScreenPoint(targetObject.position));
			else
				tagetMarker.localPosition = new Vector3 (0, 0, 1);
		}
		public virtual void LockOn(){
			RaycastHit hit;
			if (Physics.Raycast (transform.position, transform.forward, out hit, Mathf.Infinity)){
				if(hit.distance < range  && hit.transform.tag == "LockOn"){
					targetObject=hit.transform;
					weaponsScr.target=targetObject;
					reticleMarker.renderer.enabled=true;
					weaponsScr.lockOnDamage=0.8f;
				}else{
					weaponsScr.target=null;
					targetObject=null;
					reticleMarker.renderer.enabled=false;
				}
			}else{
				weaponsScr.target=null;
				targetObject=null;
					reticleMarker.renderer.enabled=false;
			}
		}
		public virtual void Main(){}
}
