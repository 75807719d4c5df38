using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Кнопка с параметром: по нажатию вызывает btnClickAction1(Param1)
/// </summary>
public class ButtonClickParam : MonoBehaviour
{
	public Image ImgLeftTop;
	public Image ImgLeftBottom;
	public Text Label;
	public Text LabelTop;
	public Text LabelBottom;
	public Button Btn;
	public ButtonClickParam ButtonClickOptions;

	public int Param1;
	public Action<int> btnClickAction1;

	public void ButtonClick()
	{
		if (btnClickAction1 != null)
		{
			btnClickAction1(Param1);
		}
	}
}
