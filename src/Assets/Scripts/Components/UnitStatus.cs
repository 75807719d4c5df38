/// <summary>
/// Состояние юнита (имена пишутся в сохранения)
/// </summary>
public enum UnitStatus
{
	Initializing,
	Working,
	Upgrade,
	Remove
}
