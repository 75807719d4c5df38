using System;
using UnityEngine;

/// <summary>
/// Запись лога игры: C - тик игры, S - событие и его строка, I/F/V - значения
/// </summary>
[Serializable]
public class GameLogBase
{
	public int C;

	public string[] S;

	public int[] I;

	public float[] F;

	public Vector2[] V;
}
