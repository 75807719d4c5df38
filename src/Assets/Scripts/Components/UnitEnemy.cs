using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Юнит противника: идёт по своей полосе дороги, получает урон, горит, замерзает,
/// погибает или, дойдя до конца дороги, отнимает здоровье игрока и возвращается в пул
/// </summary>
public class UnitEnemy : MonoBehaviour
{
	// скорость поворота юнита (градусов в секунду)
	private const float ROTATION_VELOSITY = 360f;

	public Transform UnitEnemyTransform;

	public SpriteRenderer sprite;

	public SpriteRenderer spriteShadow;

	public SpriteRenderer spriteLeg1;

	public SpriteRenderer spriteLeg2;

	public Animator AnimatorUnit;

	// полоска здоровья: localScale.x - доля здоровья
	public Transform progressBarHealth;

	public SpriteRenderer spriteAnimate;

	public GameObject spriteObject;

	public GameObject spriteShadowObject;

	public GameObject spriteObjectLeft;

	public GameObject spriteObjectRight;

	public ParticleSystem[] particleEffectList = new ParticleSystem[0];

	public UnitStatus status { get; private set; }

	public Vector2 VirtualPosition { get; set; }

	public float VirtualAngle { get; set; }

	public EngineDefine.UNIT_TYPE UnitType { get; private set; }

	public EngineDefine.PATH_TYPE PathLevelType { get; set; }

	public string PathLevelName { get; set; }

	public int PathNumber { get; set; }

	public float DistanceTraveled { get; set; }

	// оружие, которое последним нанесло урон
	public EngineDefine.WEAPON_TYPE WeaponEnemyType { get; set; }

	// башня, которая подожгла юнита
	public Tower TowerLastDamage { get; set; }

	// урон от уже выпущенного по юниту оружия
	public float theoreticalDamage { get; set; }

	public float HealthFull { get; set; }

	public float HealthCurrent { get; set; }

	public float ArmorCurrent { get; set; }

	public float MaxVelosity { get; set; }

	public float PlayerDamage { get; set; }

	public float VelosityCoeff { get; set; }

	public float PlayerMoney { get; set; }

	public float PlayerScore { get; set; }

	public float BurningLifeTime { get; set; }

	// урон от горения в секунду
	public float BurningPower { get; set; }

	public float FrozenTime { get; set; }

	public float FrozenVelosityCoeff { get; set; }

	// сколько ещё юнит виден после гибели (догорают шлейфы частиц)
	public float DisableDelayTimeLeft { get; set; }

	public int Seed { get; set; }

	public int createSoldierCount { get; set; }

	public bool isBoss { get; set; }

	public string UnitName { get; set; }

	public string UniqueName { get; set; }

	public string StrikeBonusName { get; set; }

	public Vector2 PhysicsOffset { get; set; }

	public Vector2 PhysicsSize { get; set; }

	// смещение юнита от полосы (место в строю группы)
	public Vector2 RandomOffsetVector { get; set; }

	// смещения взрывов при гибели
	public Vector2[] ExplosionPosition { get; set; }

	public Sprite[] AnimationFrame { get; set; } = new Sprite[0];

	public int AnimationFrameIndex { get; set; }

	public float AnimationTime { get; set; }

	private float AnimationTimeLeft;

	private PathLevel pathLevel;

	private void Awake()
	{
		UnitEnemyTransform = transform;
	}

	public void SetUnitType(EngineDefine.UNIT_TYPE unitType)
	{
		UnitType = unitType;
	}

	public void Init()
	{
		status = UnitStatus.Working;
		WeaponEnemyType = EngineDefine.WEAPON_TYPE.BULLET;
		TowerLastDamage = null;
		pathLevel = Managers.dataLevel.DictionaryPathLevel[PathLevelName];
		VirtualPosition = GetPathPoint(DistanceTraveled) + RandomOffsetVector;
		Vector2 direction = GetPathPoint(DistanceTraveled + 0.5f) - GetPathPoint(DistanceTraveled);
		if (direction.sqrMagnitude > 0f)
		{
			VirtualAngle = GetAngle(direction);
		}
		AnimationTimeLeft = AnimationTime;
		UpdateTransform();
		UpdateProgressBar();
	}

	public void AddDamage(Tower tower, float power, float armorDestructionForce)
	{
		if (status != UnitStatus.Working)
		{
			return;
		}
		// оружие сначала разрушает броню, оставшаяся броня поглощает свою долю урона (0..1)
		ArmorCurrent = Mathf.Max(ArmorCurrent - armorDestructionForce, 0f);
		theoreticalDamage = Mathf.Max(theoreticalDamage - power, 0f);
		ApplyDamage(tower, power * (1f - Mathf.Clamp01(ArmorCurrent)));
	}

	private void ApplyDamage(Tower tower, float damage)
	{
		if (damage > HealthCurrent)
		{
			damage = HealthCurrent;
		}
		HealthCurrent -= damage;
		if (tower != null)
		{
			tower.DamageLog += damage;
		}
		UpdateProgressBar();
		if (HealthCurrent <= 0f)
		{
			Destroyed();
		}
	}

	private void FixedUpdate()
	{
		if (status == UnitStatus.Remove)
		{
			DisableDelayTimeLeft -= Time.fixedDeltaTime;
			if (DisableDelayTimeLeft <= 0f)
			{
				ReturnToPool();
			}
			return;
		}
		if (status != UnitStatus.Working || !Managers.isGameWork_cached)
		{
			return;
		}
		float dt = Time.fixedDeltaTime;
		if (BurningLifeTime > 0f)
		{
			BurningLifeTime -= dt;
			WeaponEnemyType = EngineDefine.WEAPON_TYPE.FLAME;
			// огонь броню не учитывает
			ApplyDamage(TowerLastDamage, BurningPower * dt);
			if (status != UnitStatus.Working)
			{
				return;
			}
		}
		if (FrozenTime > 0f)
		{
			FrozenTime -= dt;
			if (FrozenTime <= 0f)
			{
				FrozenTime = 0f;
				FrozenVelosityCoeff = 1f;
			}
		}
		DistanceTraveled += MaxVelosity * VelosityCoeff * FrozenVelosityCoeff * dt;
		if (DistanceTraveled >= pathLevel.DistanceLength[PathNumber])
		{
			ReachedEnd();
			return;
		}
		Vector2 position = GetPathPoint(DistanceTraveled) + RandomOffsetVector;
		Vector2 direction = position - VirtualPosition;
		if (direction.sqrMagnitude > 0f)
		{
			Turn(GetAngle(direction), dt);
		}
		VirtualPosition = position;
		UpdateTransform();
		Animate(dt);
	}

	private Vector2 GetPathPoint(float distance)
	{
		return pathLevel.GetPoint(distance / pathLevel.DistanceLength[PathNumber], PathNumber);
	}

	private static float GetAngle(Vector2 direction)
	{
		return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
	}

	// поворот к направлению движения не быстрее ROTATION_VELOSITY
	private void Turn(float targetAngle, float dt)
	{
		float delta = Mathf.DeltaAngle(VirtualAngle, targetAngle);
		VirtualAngle += Mathf.Clamp(delta, -ROTATION_VELOSITY * dt, ROTATION_VELOSITY * dt);
	}

	private void UpdateTransform()
	{
		UnitEnemyTransform.position = VirtualPosition;
		UnitEnemyTransform.eulerAngles = new Vector3(0f, 0f, VirtualAngle);
		spriteShadowObject.transform.position = VirtualPosition + Managers.engineLevel.shadowVector;
	}

	private void UpdateProgressBar()
	{
		progressBarHealth.localScale = new Vector3(HealthFull > 0f ? HealthCurrent / HealthFull : 0f, 1f, 1f);
	}

	private void Animate(float dt)
	{
		if (AnimationFrame.Length == 0)
		{
			return;
		}
		AnimationTimeLeft -= dt;
		if (AnimationTimeLeft <= 0f)
		{
			AnimationTimeLeft = AnimationTime;
			AnimationFrameIndex = (AnimationFrameIndex + 1) % AnimationFrame.Length;
			SpriteRenderer target = (spriteAnimate != null) ? spriteAnimate : sprite;
			target.sprite = AnimationFrame[AnimationFrameIndex];
		}
	}

	private void Destroyed()
	{
		status = UnitStatus.Remove;
		EngineLevel engineLevel = Managers.engineLevel;
		if (ExplosionPosition != null && ExplosionPosition.Length > 0)
		{
			foreach (Vector2 offset in ExplosionPosition)
			{
				engineLevel.ExplodeObject(UnitType, WeaponEnemyType, VirtualPosition + (Vector2)(UnitEnemyTransform.rotation * offset));
			}
		}
		else
		{
			engineLevel.ExplodeObject(UnitType, WeaponEnemyType, VirtualPosition);
		}
		if (StrikeBonusName.Length > 0)
		{
			Managers.engineStrike.CreateStrikeBonus(StrikeBonusName, VirtualPosition);
		}
		engineLevel.EnemyRemove(this, true);
		Hide();
	}

	private void ReachedEnd()
	{
		status = UnitStatus.Remove;
		Managers.engineLevel.EnemyRemove(this, false);
		Managers.engineLevel.SubHealth(Mathf.CeilToInt(PlayerDamage));
		Hide();
	}

	private void Hide()
	{
		progressBarHealth.gameObject.SetActive(false);
		spriteObject.SetActive(false);
		spriteShadowObject.SetActive(false);
		if (spriteAnimate != null)
		{
			spriteAnimate.gameObject.SetActive(false);
		}
		if (spriteObjectLeft != null)
		{
			spriteObjectLeft.SetActive(false);
		}
		if (spriteObjectRight != null)
		{
			spriteObjectRight.SetActive(false);
		}
		if (AnimatorUnit != null)
		{
			AnimatorUnit.enabled = false;
		}
		DisableDelayTimeLeft = 0f;
		foreach (ParticleSystem particle in particleEffectList)
		{
			if (particle.gameObject.activeSelf)
			{
				particle.Stop();
				DisableDelayTimeLeft = EngineDefine.EXPLOSION_TIME;
			}
		}
		if (DisableDelayTimeLeft <= 0f)
		{
			ReturnToPool();
		}
	}

	// в пул, из которого юнита берёт EngineLevel.CreateUnitEnemy
	private void ReturnToPool()
	{
		EngineLevel engineLevel = Managers.engineLevel;
		List<UnitEnemy> pool = engineLevel.UnitEnemyGroundPool;
		switch (PathLevelType)
		{
			case EngineDefine.PATH_TYPE.AIR:
				pool = engineLevel.UnitEnemyAirPool;
				break;
			case EngineDefine.PATH_TYPE.SEA:
				pool = engineLevel.UnitEnemySeaPool;
				break;
			default:
				if (UnitType == EngineDefine.UNIT_TYPE.ROBOT)
				{
					pool = engineLevel.UnitEnemyGroundMechVehiclesPool;
				}
				else if (UnitType == EngineDefine.UNIT_TYPE.TANK)
				{
					string[] frames = engineLevel.Dictionary_UnitEnemyData[UnitName].AnimateFrame;
					if (frames != null && frames.Length > 0)
					{
						pool = engineLevel.UnitEnemyGroundTrackedVehiclesPool;
					}
				}
				break;
		}
		gameObject.SetActive(false);
		pool.Add(this);
	}
}
