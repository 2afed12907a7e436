/*
 * When the first touch begins over a layer 16 collider, found by a raycast from the main camera at
 * any distance, opens url through Application.OpenURL.
 */
using UnityEngine;

public class openURL : MonoBehaviour {
	public string url = "market://details?id=com.SolbeLix.Value";
 	void Update () {
        if(Input.touchCount == 0)return;
        Touch touch = Input.GetTouch(0);
        Vector2 touchPos = touch.position;
         
        Ray ray = Camera.main.ScreenPointToRay(touchPos);
        RaycastHit hit = new RaycastHit();
        if ((touch.phase == TouchPhase.Began) && Physics.Raycast(ray, out hit,Mathf.Infinity,1<<16))
		{
			Application.OpenURL(url);
		}
    }
}
