/*
 * Plays a one-shot entry effect: a sprite fades in to iFadeAmount and back out, while a ring grows
 * from vScale1 to vScale2 and fades from fRingFadeAmount to 0. Once the fade-out phase finds the
 * particle system no longer alive, the object destroys itself.
 */
using UnityEngine;

public class TabungSfx : MonoBehaviour {
	
	public tk2dSprite tk2dTabungSfxMasuk;
	public int iTimetoFadeTime;
	float fTabungFadeTime;
	public float iFadeAmount;

	public int iSwitchFadeInOut;

	public ParticleSystem psParticleSystem;
	public tk2dSprite tk2dRingSfxMasuk;
	float fTimeRingScale;
	public float fTimeRingScaleAmount;
	public Vector3 vScale1;
	public Vector3 vScale2;

	float fRingFadeTime;
	public float fRingFadeTimeAmount;
	public float fRingFadeAmount;

	// Use this for initialization
	void Start () {
		iSwitchFadeInOut = 0;
	}
	
	// Update is called once per frame
	void Update () {
		switch (iSwitchFadeInOut) {
		case 0:
			fTabungFadeTime += Time.deltaTime;
			Color tabungCol = tk2dTabungSfxMasuk.color;
			tabungCol.a = Mathf.Lerp(0, iFadeAmount, fTabungFadeTime * iTimetoFadeTime);
			tk2dTabungSfxMasuk.color = tabungCol;
			// Mathf.Lerp clamps t to 1 and then returns iFadeAmount exactly, so this equality
			// holds once fTabungFadeTime reaches 1/iTimetoFadeTime.
			if (tabungCol.a == iFadeAmount) {
				iSwitchFadeInOut ++;
				fTabungFadeTime = 0;
			}
			break;
		case 1:
			fTabungFadeTime += Time.deltaTime;
			Color tabungCol2 = tk2dTabungSfxMasuk.color;
			tabungCol2.a = Mathf.Lerp(iFadeAmount, 0, fTabungFadeTime * iTimetoFadeTime);
			tk2dTabungSfxMasuk.color = tabungCol2;

			if(!psParticleSystem.IsAlive ())
			{
				Destroy (this.gameObject);
				Resources.UnloadUnusedAssets ();
			}
			break;
		}


		//ring sfx==================
		fTimeRingScale += Time.deltaTime;
		//ring scale
		tk2dRingSfxMasuk.scale = Vector3.Lerp (vScale1, vScale2, fTimeRingScale * fTimeRingScaleAmount);
		
		//ring transparent
		fRingFadeTime += Time.deltaTime;
		Color ringCol = tk2dRingSfxMasuk.color;
		ringCol.a = Mathf.Lerp(fRingFadeAmount, 0, fRingFadeTime * fRingFadeTimeAmount);
		tk2dRingSfxMasuk.color = ringCol;
	}
}
