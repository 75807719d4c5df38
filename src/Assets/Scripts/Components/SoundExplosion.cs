using UnityEngine;

/// <summary>
/// Звуки взрывов уровня (задаётся в инспекторе уровня)
/// </summary>
public class SoundExplosion : MonoBehaviour
{
}
