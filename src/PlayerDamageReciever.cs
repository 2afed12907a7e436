/*
 * Tracks player health and shows damage as the alpha of a full-screen blood texture: ApplyDamage
 * lowers HP and restarts SetBlood, which fades the overlay in, waits, regenerates HP to its
 * starting value and fades out.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerDamageReciever : MonoBehaviour
{
	public float HP = 100;
	public float rechargeHPPerSec = 5;
	public float rechargeHPSec = 10;
	private float defHP;
	public GUITexture bloodTex;
	private float alpha;
	
	public virtual void Start()
	{
		defHP = HP;
		Rect newInset = new Rect(-(Screen.width / 2), -(Screen.height / 2), Screen.width, Screen.height);
		bloodTex.pixelInset = newInset;
	}
	
	public virtual void ApplyDamage(float damage)
	{
		HP -= damage;
		// Restarting cancels any running regeneration, so each hit resets the rechargeHPSec wait.
		StopAllCoroutines();
		StartCoroutine(SetBlood());
		if (HP < 0)
		{
			Destroy();
		}
	}
	
	public virtual IEnumerator SetBlood()
	{
		// Fraction of HP lost, e.g. 60 of 100 left gives 0.4.
		float toAlpha = (defHP - HP) / defHP;
		while (alpha < toAlpha - 0.01f)
		{
			alpha = Mathf.Lerp(alpha, toAlpha, Time.deltaTime * 50);
			Color bloodColor = bloodTex.color;
			bloodColor.a = alpha;
			bloodTex.color = bloodColor;
			yield return null;
		}
		if (rechargeHPPerSec != 0)
		{
			yield return new WaitForSeconds(rechargeHPSec);
			// Regenerates at rechargeHPPerSec, clamped to defHP so the loop can end.
			while (HP != defHP)
			{
				HP += rechargeHPPerSec * Time.deltaTime;
				if (HP > defHP)
				{
					HP = defHP;
				}
				alpha = Mathf.Lerp(alpha, (defHP - HP) / defHP, Time.deltaTime);
				Color rechargeColor = bloodTex.color;
				rechargeColor.a = alpha;
				bloodTex.color = rechargeColor;
				yield return null;
			}
			while (alpha != 0)
			{
				alpha = Mathf.Lerp(alpha, 0, Time.deltaTime);
				Color fadeColor = bloodTex.color;
				fadeColor.a = alpha;
				bloodTex.color = fadeColor;
				yield return null;
			}
		}
	}
	
	public virtual void Destroy()
	{
		print("You Are Dead");
	}
	
	public virtual void Main()
	{
	}
}
