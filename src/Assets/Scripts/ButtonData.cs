using UnityEngine;
using UnityEngine.UI;

public class ButtonData : MonoBehaviour
{
	public Button btn;
	public Image img;
	public Text Label1;
	public Text Label2;
	public Text Label3;

	public bool isLock { get; private set; }

	public void EnableButton()
	{
		btn.interactable = true;
	}

	public void DisableButton()
	{
		btn.interactable = false;
	}

	// Заблокированная кнопка (недоступна на уровне) больше не включается
	public void LockButton()
	{
		isLock = true;
		DisableButton();
	}

	// Выделение кнопки: её картинка видна
	public void EnableImageButton()
	{
		img.gameObject.SetActive(true);
	}

	public void DisableImageButton()
	{
		img.gameObject.SetActive(false);
	}
}
