/*
 * Fades out and removes an effect after a lifetime set by InitEffectParticleControl. That call
 * must come before the first Update, since a lifetime left at zero is passed on the first frame.
 * Update adds frame time and destroys the object once the lifetime is exceeded. In the last
 * RemoveTermTime seconds, each child particle system's emission rate falls each second by its
 * starting rate.
 */
using UnityEngine;

public class EffectParticleControl : MonoBehaviour {
	
	float EffectStartTime;
	
	float EffectLifeTime;

	ParticleSystem[] _ParticleSystem;
	
	float[] RemoveEffectValue;
	
	float RemoveRate = 5F;
	float RemoveTermTime = 2.0F;
	float RemoveStartTime;
	
	bool bRemoveEffect;
	
	
	// Use this for initialization
	void Awake () {
		
		EffectStartTime = 0F;
		
	}

	// Update is called once per frame
	void Update () {
		
		
		EffectStartTime += Time.deltaTime;
		
		if(EffectStartTime > EffectLifeTime)
		{
			Destroy(this.gameObject);
		}
		
		EffectUpdate();
		
	}
	
		
	//updated
	void EffectUpdate()
	{
		if(bRemoveEffect == false)
		{
			if(EffectStartTime > RemoveStartTime)
			{
				bRemoveEffect = true;
			}
		}
		else
		{
			for(int i = 0; i < _ParticleSystem.Length; i++)
			{
				//이펙트시간 1초당 감소 갯수
				_ParticleSystem[i].emissionRate -= RemoveEffectValue[i] * Time.deltaTime;
			}				
		}
	}
	
	public void InitEffectParticleControl(float _effectLifeTime)
	{
		EffectLifeTime = _effectLifeTime;
		
		// For a 5-second lifetime, fading begins at 3 seconds.
		RemoveStartTime = EffectLifeTime - RemoveTermTime;
		
		_ParticleSystem = transform.GetComponentsInChildren<ParticleSystem>(true);
		
		RemoveEffectValue = new float[_ParticleSystem.Length];
		
		for(int i = 0; i < _ParticleSystem.Length; i++)
		{
			RemoveEffectValue[i] = _ParticleSystem[i].emissionRate;
		}		
	}
}
