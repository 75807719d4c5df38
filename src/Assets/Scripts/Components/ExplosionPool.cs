using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Взрыв из пула: проигрывает частицы и звук, по окончании возвращается в свой пул EngineLevel
/// </summary>
public class ExplosionPool : MonoBehaviour
{
	public ParticleSystem[] particles = new ParticleSystem[0];

	public AudioSource sound;

	// взрыв юнита (пул выбирается как в EngineLevel.ExplodeObject)
	public void Play(EngineDefine.UNIT_TYPE unitType, EngineDefine.WEAPON_TYPE weaponType)
	{
		EngineLevel engineLevel = Managers.engineLevel;
		switch (unitType)
		{
			case EngineDefine.UNIT_TYPE.HUMAN:
				switch (weaponType)
				{
					case EngineDefine.WEAPON_TYPE.LAZER:
					case EngineDefine.WEAPON_TYPE.LIGHTNING:
					case EngineDefine.WEAPON_TYPE.LIGHTNING_FIREBALL:
					case EngineDefine.WEAPON_TYPE.FLAME:
						StartCoroutine(Explode(engineLevel.ExplosionBlackPool, EngineDefine.EXPLOSION_HUMAN_TIME, unitType));
						break;
					default:
						StartCoroutine(Explode(engineLevel.ExplosionBloodPool, EngineDefine.EXPLOSION_HUMAN_TIME, unitType));
						break;
				}
				break;
			case EngineDefine.UNIT_TYPE.TANK:
			case EngineDefine.UNIT_TYPE.ROBOT:
			case EngineDefine.UNIT_TYPE.AIR:
				StartCoroutine(Explode(engineLevel.ExplosionHeavyPool, EngineDefine.EXPLOSION_TIME, unitType));
				break;
			default:
				StartCoroutine(Explode(engineLevel.ExplosionMediumPool, EngineDefine.EXPLOSION_TIME, unitType));
				break;
		}
	}

	// взрыв оружия
	public void Play(EngineDefine.WEAPON_TYPE weaponType)
	{
		EngineLevel engineLevel = Managers.engineLevel;
		List<ExplosionPool> pool = (weaponType == EngineDefine.WEAPON_TYPE.MISSLE) ? engineLevel.ExplosionMisslePool : engineLevel.ExplosionMortalPool;
		StartCoroutine(Explode(pool, EngineDefine.GetMaxTimeExplosion(weaponType), EngineDefine.UNIT_TYPE.WEAPON));
	}

	private IEnumerator Explode(List<ExplosionPool> pool, float time, EngineDefine.UNIT_TYPE soundType)
	{
		Dictionary<EngineDefine.UNIT_TYPE, int> soundCount = Managers.engineLevel.Dictionary_SoundExplosionCount;
		foreach (ParticleSystem particle in particles)
		{
			particle.Play();
		}
		// одновременно звучит не больше Dictionary_SoundExplosionCountMax взрывов одного типа
		bool isSound = sound != null && soundCount[soundType] < Managers.engineLevel.Dictionary_SoundExplosionCountMax[soundType];
		if (isSound)
		{
			soundCount[soundType]++;
			sound.Play();
		}
		yield return new WaitForSeconds(time);
		foreach (ParticleSystem particle in particles)
		{
			particle.Stop();
		}
		if (isSound)
		{
			soundCount[soundType]--;
		}
		gameObject.SetActive(false);
		pool.Add(this);
	}
}
