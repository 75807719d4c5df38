/// <summary>
/// Скорость группы волны
/// </summary>
public enum WaveGroupVelosity
{
	SLOW,
	NORMAL,
	FAST
}
