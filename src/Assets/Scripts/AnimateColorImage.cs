using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Плавно меняет цвет картинки между двумя цветами
/// </summary>
public class AnimateColorImage : MonoBehaviour
{
	public Image image;
	public Color colorFrom = new Color(1f, 1f, 1f, 1f);
	public Color colorTo = new Color(1f, 0.65f, 0f, 1f);
	public float speed = 2f;

	void Update()
	{
		float t = (Mathf.Sin(Time.unscaledTime * speed) + 1f) / 2f;
		image.color = new Color(colorFrom.r + (colorTo.r - colorFrom.r) * t, colorFrom.g + (colorTo.g - colorFrom.g) * t,
			colorFrom.b + (colorTo.b - colorFrom.b) * t, colorFrom.a + (colorTo.a - colorFrom.a) * t);
	}
}
