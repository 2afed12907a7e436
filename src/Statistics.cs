/*
 * Fills text meshes from saved player preferences: lifetime kills and deaths, the kill streak, and
 * kill/death and win/loss ratios rounded to two decimals.
 */
using UnityEngine;

[System.Serializable]
public class Statistics : MonoBehaviour {

	public TextMesh kill;
	public TextMesh death;
	public TextMesh kd;
	public TextMesh wl;
	public TextMesh killSt;
	
	public virtual void  Start (){

		kill.text = PlayerPrefs.GetInt("AllTimeKill").ToString();
		death.text = PlayerPrefs.GetInt("AllTimeDeath").ToString();
		
		float KillFloat = PlayerPrefs.GetInt("Kill");
		float DeathFloat = PlayerPrefs.GetInt("Death");
		// A zero death count is treated as one so the ratio never divides by zero, e.g. 5 kills
		// and 0 deaths shows 5.
		if(DeathFloat==0)
			DeathFloat= 1;
			
		float KDPercentage = KillFloat/DeathFloat*100;
		// Scaling by 100, rounding, then dividing by 100 keeps two decimals, e.g. 7/3 gives
		// 233.33, then 233, then 2.33.
		KDPercentage = (Mathf.RoundToInt(KDPercentage))/100f;
		kd.text = KDPercentage.ToString();
		
		float WinFloat = PlayerPrefs.GetInt("Win");
		float LoseFloat = PlayerPrefs.GetInt("Lose");
		if(LoseFloat==0)
			LoseFloat= 1;
			
		float WLPercentage = WinFloat/LoseFloat*100;
		WLPercentage = (Mathf.RoundToInt(WLPercentage))/100f;
		wl.text = WLPercentage.ToString();
		
		killSt.text = PlayerPrefs.GetInt("KillStreak").ToString();
	}
	
	public virtual void  Main (){}
}
