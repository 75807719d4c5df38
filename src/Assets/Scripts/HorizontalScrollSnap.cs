using UnityEngine;

// Прокрутка экранов (элементов) по горизонтали с привязкой к экрану; о выбранном экране (с 1) сообщает SelectedItem
public class HorizontalScrollSnap : MonoBehaviour
{
	public delegate void SelectedItemDelegate(int screen);

	public RectTransform ScreensContainer;
	public int Screens = 1;
	public int StartingScreen = 1;
	public float LerpSpeed = 7.5f;
	public SelectedItemDelegate SelectedItem;

	private int currentScreen = 1;
	private Vector3 lerpTarget;
	private bool isLerp;

	public void Init()
	{
		currentScreen = Mathf.Clamp(StartingScreen, 1, Mathf.Max(Screens, 1));
		ScreensContainer.localPosition = ScreenPosition(currentScreen);
		isLerp = false;
	}

	public void NextScreen()
	{
		if (currentScreen < Screens)
		{
			GoToScreen(currentScreen + 1);
		}
	}

	public void PreviousScreen()
	{
		if (currentScreen > 1)
		{
			GoToScreen(currentScreen - 1);
		}
	}

	private void GoToScreen(int screen)
	{
		currentScreen = screen;
		lerpTarget = ScreenPosition(currentScreen);
		isLerp = true;
	}

	void Update()
	{
		if (!isLerp)
		{
			return;
		}
		ScreensContainer.localPosition = Vector3.Lerp(ScreensContainer.localPosition, lerpTarget, LerpSpeed * Time.unscaledDeltaTime);
		if (Vector3.Distance(ScreensContainer.localPosition, lerpTarget) < 0.25f)
		{
			ScreensContainer.localPosition = lerpTarget;
			isLerp = false;
			if (SelectedItem != null)
			{
				SelectedItem(currentScreen);
			}
		}
	}

	// экран n: контейнер сдвинут влево на (n - 1) ширин экрана
	private Vector3 ScreenPosition(int screen)
	{
		float width = ScreensContainer.sizeDelta.x / Mathf.Max(Screens, 1);
		Vector3 position = ScreensContainer.localPosition;
		return new Vector3(-(screen - 1) * width, position.y, position.z);
	}
}
