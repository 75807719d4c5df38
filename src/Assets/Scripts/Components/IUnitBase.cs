/// <summary>
/// Общий интерфейс юнитов: башня, оружие, юнит противника
/// </summary>
public interface IUnitBase
{
	Tower _Tower { get; }

	Weapon _Weapon { get; }

	UnitEnemy _UnitEnemy { get; }

	string UniqueName { get; set; }
}
