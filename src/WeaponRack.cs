/*
 * Keeps the weapon slot choices and aim settings in statics that survive scene loads, and on wake
 * restores aim smoothing and sensitivity from saved preferences.
 */
using UnityEngine;

[System.Serializable]
public class WeaponRack : MonoBehaviour {



    [System.NonSerialized]
    public static int priWep = 1;

    [System.NonSerialized]
    public static int secWep = 6;

    [System.NonSerialized]
    public static int terWep = 7;

    [System.NonSerialized]
    public static float adjustSensi = 1;

    [System.NonSerialized]
    public static bool aimSmoothing = true;

	public virtual void Awake (){


		DontDestroyOnLoad(transform.gameObject);
		
		if(PlayerPrefs.GetInt("SquadStrike.AimSoothing")==1)
			aimSmoothing = true;
		else
			aimSmoothing = false;
			
		// When the saved sensitivity is zero or was never stored, sensitivity falls back to 1 and
		// smoothing is forced on, overriding the stored flag.
		if(PlayerPrefs.GetFloat("SquadStrike.AdjustSensi")!=0)
			adjustSensi = PlayerPrefs.GetFloat("SquadStrike.AdjustSensi");
		else{

			adjustSensi = 1;
			aimSmoothing = true;
		}
	}
	
	public virtual void  Main (){}
}
