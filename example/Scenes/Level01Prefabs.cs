using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

// The prefabs the `Level 01` scene's fields name (kept out of the live scene).
public static partial class Level01Builder
{
	static void BuildPrefabs(EngineLevel el, EngineTower et, EngineStrike es)
	{
		el.DataManagerPrefab = LevelSceneBuilder.DataManagerPrefab();

		// enemies: blank sprites named as the enemy data asks
		List<Sprite> sprites = new List<Sprite>();
		using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(Resources.Load<TextAsset>("Data/enemies").text)))
		{
			while (reader.Read())
			{
				foreach (string key in new[] { "image", "leg1", "leg2", "frames" })
				{
					string value = reader.NodeType == XmlNodeType.Element ? reader.GetAttribute(key) : null;
					foreach (string n in value == null ? new string[0] : value.Split(' '))
					{
						if (n.Length > 0 && !sprites.Exists(s => s.name == n))
						{
							sprites.Add(new Sprite(n));
						}
					}
				}
			}
		}
		el.SpriteUnitEnemyList = sprites.ToArray();
		el.UnitEnemyGroundPrefab = Enemy("UnitEnemyGround", true, false, false, 0);
		el.UnitEnemyGroundTrackedVehiclesPrefab = Enemy("UnitEnemyGroundTrackedVehicles", false, true, false, 0);
		el.UnitEnemyGroundMechVehiclesPrefab = Enemy("UnitEnemyGroundMechVehicles", false, false, true, 0);
		el.UnitEnemyAirPrefab = Enemy("UnitEnemyAir", false, false, false, 2);
		el.UnitEnemySeaPrefab = Enemy("UnitEnemySea", false, false, false, 2);
		el.WaveGeneratorPrefab = GameObject.CreatePrefab("WaveGenerator");
		el.WaveGeneratorPrefab.AddComponent<WaveGenerator>();
		el.EnemyGroupPrefab = GameObject.CreatePrefab("EnemyGroup");
		el.EnemyGroupPrefab.AddComponent<EnemyGroup>();
		el.SpritePathGroundPrefab = SpritePrefab("SpritePathGround");
		el.SpritePathAirPrefab = SpritePrefab("SpritePathAir");
		el.SpritePathSeaPrefab = SpritePrefab("SpritePathSea");
		el.DrawCursorPathPrefab = SpritePrefab("DrawCursorPath");
		el.DrawCursorPathPrefab.tag = "CursorPath";
		el.DrawCursorPathPrefab.AddComponent<DrawCursorPath>();
		el.BlackCraterPrefabList = new[] { SpritePrefab("BlackCrater") };
		el.BloodCraterPrefabList = new[] { SpritePrefab("BloodCrater") };

		// explosions: one prefab per kind (the UltraHD fields share them); button sprites named as their fields
		Dictionary<string, GameObject[]> explosions = new Dictionary<string, GameObject[]>();
		foreach (FieldInfo f in typeof(EngineLevel).GetFields())
		{
			if (f.FieldType == typeof(GameObject[]) && f.Name.StartsWith("Explosion"))
			{
				string kind = f.Name.Replace("_Prefab_UltraHD", "").Replace("_Prefab", "");
				if (!explosions.ContainsKey(kind))
				{
					GameObject p = GameObject.CreatePrefab(kind);
					ExplosionPool pool = p.AddComponent<ExplosionPool>();
					pool.particles = new[] { Go("particles", p).AddComponent<ParticleSystem>() };
					pool.sound = p.AddComponent<AudioSource>();
					pool.sound.clip = new AudioClip(kind, 1f);
					p.AddComponent<LightEffect>();
					explosions[kind] = new[] { p };
				}
				f.SetValue(el, explosions[kind]);
			}
			else if (f.FieldType == typeof(Sprite))
			{
				f.SetValue(el, new Sprite(f.Name));
			}
		}

		// the wave entry of the load-wave panel, with its delete button
		GameObject wave = GameObject.CreatePrefab("ButtonClickGameWave");
		Button waveButton = wave.AddComponent<Button>();
		waveButton.image = wave.AddComponent<Image>();
		ButtonClickParam param = wave.AddComponent<ButtonClickParam>();
		param.Btn = waveButton;
		param.Label = Label("Label", wave);
		param.LabelTop = Label("LabelTop", wave);
		param.LabelBottom = Label("LabelBottom", wave);
		param.ImgLeftTop = Go("ImgLeftTop", wave).AddComponent<Image>();
		param.ImgLeftTop.gameObject.SetActive(false);
		param.ImgLeftBottom = Go("ImgLeftBottom", wave).AddComponent<Image>();
		param.ImgLeftBottom.gameObject.SetActive(false);
		param.ButtonClickOptions = Btn("ButtonDelete", wave).gameObject.AddComponent<ButtonClickParam>();
		param.ButtonClickOptions.Btn = param.ButtonClickOptions.GetComponent<Button>();
		el.ButtonClickGameWavePrefab = wave;

		// towers and their weapons
		GameObject radarLine = GameObject.CreatePrefab("RadarLineTower");
		radarLine.AddComponent<LineRenderer>();
		et.RadarLineTowerPrefab = radarLine;
		GameObject missile = WeaponPrefab<WMissile>("WMissile");
		GameObject tornado = WeaponPrefab<WTornado>("WTornado");

		Lazer lazer = TowerPrefab<Lazer>("TOWER_LAZER", true);
		lazer.FirePoint = Point("FirePoint", lazer.gTower, 0f, 0.6f);
		lazer.lineTrace1 = Go("lineTrace1", lazer.gTower).AddComponent<LineRenderer>();
		lazer.lazerEffect1 = Go("lazerEffect1", lazer.gameObject).AddComponent<PlasmaRenderer>();
		lazer.lazerEffect1.lineRenderer = lazer.lineTrace1;

		FlameThrower flame = TowerPrefab<FlameThrower>("TOWER_FLAMETHROWER", true);
		flame.MuzzleEffect1 = Go("MuzzleEffect1", flame.gTower).AddComponent<ParticleSystem>();

		Howitzer howitzer = TowerPrefab<Howitzer>("TOWER_HOWITZER", false);
		howitzer.weaponPrefab = WeaponPrefab<WMortal>("WMortal");
		howitzer.FirePoint = Point("FirePoint", howitzer.gTower, 0f, 0.8f);
		howitzer.MuzzleEffect1 = Go("MuzzleEffect1", howitzer.gTower).AddComponent<ParticleSystem>();

		RocketLauncher rocket = TowerPrefab<RocketLauncher>("TOWER_ROCKET_LAUNCHER", false);
		rocket.WeaponPrefab = rocket.WeaponPrefabUltraHD = missile;
		rocket.WeaponSpriteUpgrade = Sprites("WMissile_", 6);
		rocket.FirePoints1 = Points("FirePoints1_", rocket.gTower, 2);
		rocket.FirePoints2 = Points("FirePoints2_", rocket.gTower, 4);
		rocket.FirePoints3 = Points("FirePoints3_", rocket.gTower, 6);

		Tornado tornadoTower = TowerPrefab<Tornado>("TOWER_TORNADO", false);
		tornadoTower.WeaponPrefab = tornadoTower.WeaponPrefabUltraHD = tornado;
		tornadoTower.WeaponSpriteUpgrade = Sprites("WTornado_", 4);
		tornadoTower.FirePoints1 = Points("FirePoints1_", tornadoTower.gTower, 2);
		tornadoTower.FirePoints2 = Points("FirePoints2_", tornadoTower.gTower, 2);

		et.TOWER_PREFAB = new[] { lazer.gameObject, flame.gameObject, howitzer.gameObject, rocket.gameObject, tornadoTower.gameObject, TowerPrefab<CommandPost>("TOWER_COMMAND_POST", false).gameObject };

		// strikes (named as the strikes) and the click bonuses an enemy drops (a StrikeBonusClick child)
		es.StrikePrefab = new GameObject[Strikes.Length];
		es.ClickBonusStrikePrefab = new GameObject[Strikes.Length];
		for (int i = 0; i < Strikes.Length; i++)
		{
			GameObject p = GameObject.CreatePrefab(Strikes[i]);
			StrikeBase strike;
			if (Strikes[i] == "STRIKE_MINE")
			{
				MineStrike mine = p.AddComponent<MineStrike>();
				mine.RadarObject = Go("RadarObject", p);
				mine.radarEffectTargets = new[] { Go("radarEffectTarget", mine.RadarObject).AddComponent<ParticleSystem>() };
				mine.RadarLineTowerPrefab = radarLine;
				mine.WeaponPrefab = WeaponPrefab<Weapon>("WeaponMine");
				strike = mine;
			}
			else if (Strikes[i] == "STRIKE_TOWER_UPGRADE" || Strikes[i] == "STRIKE_TOWER_HELLFIRE")
			{
				TowerImprovementProperties tip = p.AddComponent<TowerImprovementProperties>();
				tip.RadarLineTowerPrefab = radarLine;
				strike = tip;
			}
			else if (Strikes[i] == "STRIKE_PLAYER_COINS")
			{
				strike = p.AddComponent<PlayerAddCoins>();
			}
			else
			{
				strike = p.AddComponent<PlayerImprovementProperties>();
			}
			strike.StrikeName = Strikes[i];
			es.StrikePrefab[i] = p;

			GameObject bonus = SpritePrefab(Strikes[i]);
			Go("StrikeBonusClick", bonus).AddComponent<StrikeBonusClick>().StrikeName = Strikes[i];
			es.ClickBonusStrikePrefab[i] = bonus;
		}
	}

	// an enemy: sprite and shadow objects, health bar, optional legs (soldier), animated sprite (tracked), side sprites (mech), trails
	static GameObject Enemy(string name, bool legs, bool tracked, bool mech, int trails)
	{
		GameObject p = GameObject.CreatePrefab(name);
		UnitEnemy u = p.AddComponent<UnitEnemy>();
		u.UnitEnemyTransform = p.transform;
		u.spriteObject = Go("spriteObject", p);
		u.sprite = u.spriteObject.AddComponent<SpriteRenderer>();
		u.spriteShadowObject = Go("spriteShadowObject", p);
		u.spriteShadow = u.spriteShadowObject.AddComponent<SpriteRenderer>();
		u.progressBarHealth = Go("progressBarHealth", p).transform;
		if (legs)
		{
			u.spriteLeg1 = Go("spriteLeg1", u.spriteObject).AddComponent<SpriteRenderer>();
			u.spriteLeg2 = Go("spriteLeg2", u.spriteObject).AddComponent<SpriteRenderer>();
			u.AnimatorUnit = p.AddComponent<Animator>();
		}
		if (tracked)
		{
			u.spriteAnimate = Go("spriteAnimate", u.spriteObject).AddComponent<SpriteRenderer>();
		}
		if (mech)
		{
			u.spriteObjectLeft = Go("spriteObjectLeft", u.spriteObject);
			u.spriteObjectRight = Go("spriteObjectRight", u.spriteObject);
		}
		u.particleEffectList = new ParticleSystem[trails];
		for (int i = 0; i < trails; i++)
		{
			u.particleEffectList[i] = Go("particleEffect_" + i, p).AddComponent<ParticleSystem>();
		}
		return p;
	}

	// a tower: head gTower, mount gMount, fire sound, animator, radii, CanvasTower with its ButtonCollider, FireRangeCollider
	static T TowerPrefab<T>(string name, bool loopFire) where T : Tower
	{
		GameObject p = GameObject.CreatePrefab(name);
		T t = p.AddComponent<T>();
		t.TowerAnimator = p.AddComponent<Animator>();
		t.gMount = Go("gMount", p);
		t.gMount.AddComponent<SpriteRenderer>();
		t.gTower = Go("gTower", p);
		t.spriteTower = t.gTower.AddComponent<SpriteRenderer>();
		t.sndFire = Go("sndFire", p).AddComponent<AudioSource>();
		t.sndFire.clip = new AudioClip(name + "_FIRE", 0.5f);
		t.sndFire.loop = loopFire;
		t.spriteBaseRadius = Go("spriteBaseRadius", p).AddComponent<SpriteRenderer>();
		t.spriteRadius = Go("spriteRadius", p).AddComponent<SpriteRenderer>();
		// hidden until the tower shows them
		t.spriteBaseRadius.gameObject.SetActive(false);
		t.spriteRadius.gameObject.SetActive(false);
		GameObject canvas = Go("CanvasTower", p);
		CanvasTower ct = canvas.AddComponent<CanvasTower>();
		ct.buttonCollider = Go(name + ".buttonCollider", canvas).AddComponent<ButtonCollider>();
		ct.buttonCollider.tower = t;
		Go("FireRangeCollider", p).AddComponent<FireRangeCollider>().tower = t;
		return t;
	}

	static GameObject WeaponPrefab<T>(string name) where T : Weapon
	{
		GameObject p = GameObject.CreatePrefab(name);
		T w = p.AddComponent<T>();
		w.WeaponTransform = p.transform;
		w.spriteWeapon = Go("spriteWeapon", p).AddComponent<SpriteRenderer>();
		w.spriteWeapon.sprite = new Sprite(name);
		return p;
	}

	static GameObject SpritePrefab(string name)
	{
		GameObject p = GameObject.CreatePrefab(name);
		p.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		return p;
	}

	static Sprite[] Sprites(string prefix, int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++)
		{
			s[i] = new Sprite(prefix + i);
		}
		return s;
	}

	static Transform Point(string name, GameObject parent, float x, float y)
	{
		Transform t = Go(name, parent).transform;
		t.localPosition = new Vector3(x, y, 0f);
		return t;
	}

	// fire points spread across the head
	static Transform[] Points(string prefix, GameObject parent, int n)
	{
		Transform[] t = new Transform[n];
		for (int i = 0; i < n; i++)
		{
			t[i] = Point(prefix + i, parent, (i - (n - 1) / 2f) * 0.2f, 0.6f);
		}
		return t;
	}
}
