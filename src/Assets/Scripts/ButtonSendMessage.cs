using UnityEngine;

/// <summary>
/// Кнопка удара: передаёт нажатие своему удару (Target)
/// </summary>
public class ButtonSendMessage : MonoBehaviour
{
	public StrikeBase Target;

	public void ButtonClick_Down()
	{
		if (Target != null)
		{
			Target.ButtonClick_Down();
		}
	}
}
