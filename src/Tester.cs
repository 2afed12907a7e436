/*
 * A debug overlay that applies the inspector's time scale on every GUI pass and prints the touch
 * count and two values from the player's RotateForFPS2.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Tester : MonoBehaviour
{
    public float timeMultiple = 1;
    public int touchiFireButtonCount;
    public GameObject player;
    private RotateForFPS2 rotate4FPS2;

    public virtual void Awake()
    {
        // The player object must carry RotateForFPS2, because it is looked up only once, here.
        rotate4FPS2 = (RotateForFPS2)player.GetComponent(typeof(RotateForFPS2));
    }

    public virtual void OnGUI()
    {
        Time.timeScale = timeMultiple;

        GUILayout.Label("touchCount : " + Input.touchCount);
        GUILayout.Label("Rotate4FPS2.targetId : " + rotate4FPS2.targetId);
        GUILayout.Label("Rotate4FPS2.deltaPos : " + rotate4FPS2.deltaPos);
    }

    public virtual void Main()
    {
    }
}
