using UnityEngine;

/// <summary>
/// Эффект камеры (задаётся в инспекторе уровня)
/// </summary>
public class CameraEffectSnake : MonoBehaviour
{
}
