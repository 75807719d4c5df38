using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Данные уровня (сцены): дороги, сетка строительства, волны, бонусы, коэффициенты, стартовые значения
/// </summary>
public class DataLevel : MonoBehaviour
{
	// сетка 1024x1024 бит: 1 - можно строить
	public TextAsset BinaryGrid;

	public Vector2 MapSize;

	public GameObject SpriteGrid;

	public float DifficultyEasyValue;

	public float DifficultyMediumValue;

	public float DifficultyHardValue;

	public float DifficultyNightmareValue;

	public Vector2 shadowVector;

	public int CountWaves;

	public PathLevel[] ListPathLevel;

	public Dictionary<string, PathLevel> DictionaryPathLevel = new Dictionary<string, PathLevel>();

	public string url_xml_WaveGenerator;

	public TextAsset xml_WaveGenerator;

	public TextAsset xml_Bonus;

	public TextAsset xml_Coefficient;

	public int StartCash;

	public int HealthFull;

	public Vector2 CameraDefaultPosition;

	public int SpriteTowerMountNumber;

	public TextAsset[] FactorySaveList;

	public TextAsset[] FactoryReplayList;

	public float GamePlayTimeMax;
}
