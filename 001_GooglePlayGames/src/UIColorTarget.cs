/*
 * Eases the color of this object's Image, or its Text when there is no Image, toward a chosen
 * source. The source is a button's normal or disabled color, another text's color or another
 * image's color.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorTarget : MonoBehaviour {

	/// <summary>
	/// Selects which of button, text or image is read; only that field needs assigning.
	/// </summary>
	public ColorTarget colorTarget;

	public Button button;
	public Text text;
	public Image image;

	Image Image;
	Text Text;

	/// <summary>
	/// This is true when an Image is present, and the Image wins even if a Text is also attached.
	/// </summary>
	bool isImage;

	public float smooth = 10;

	void Start () 
	{
		if (GetComponent<Image>())
		{
			Image = GetComponent<Image> ();
			isImage = true;
		}
		else
		{
			isImage = false;
		}
		if (GetComponent<Text> ())
		{
			Text = GetComponent<Text> ();
		}
	}

	void Update () 
	{
		if (isImage)
		{
			if (colorTarget == ColorTarget.Button)
			{
				if (button.interactable)
				{
					// With smooth 10 and a 0.016 s frame, each frame closes 16 percent of the
					// remaining gap.
					Image.color = Color.Lerp (Image.color, button.colors.normalColor, Time.deltaTime * smooth);
				}
				else
				{
					Image.color = Color.Lerp (Image.color, button.colors.disabledColor, Time.deltaTime * smooth);
				}
			}
			if (colorTarget == ColorTarget.Text)
			{
				Image.color = Color.Lerp (Image.color, text.color, Time.deltaTime * smooth);
			}
			if (colorTarget == ColorTarget.Image)
			{
				Image.color = Color.Lerp (Image.color, image.color, Time.deltaTime * smooth);
			}
		}
		else
		{
			if (colorTarget == ColorTarget.Button)
			{
				if (button.interactable)
				{
					Text.color = Color.Lerp (Text.color, button.colors.normalColor, Time.deltaTime * smooth);
				}
				else
				{
					Text.color = Color.Lerp (Text.color, button.colors.disabledColor, Time.deltaTime * smooth);
				}
			}
			if (colorTarget == ColorTarget.Text)
			{
				Text.color = Color.Lerp (Text.color, text.color, Time.deltaTime * smooth);
			}
			if (colorTarget == ColorTarget.Image)
			{
				Text.color = Color.Lerp (Text.color, image.color, Time.deltaTime * smooth);
			}
		}
	}

	public enum ColorTarget
	{
		Button,
		Text,
		Image
	}
}
