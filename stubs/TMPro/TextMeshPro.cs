// Stands in for TextMeshPro: a text component holding its text, font and colour, and the font asset type.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text = "";
		public TextMeshProFont font;
		public Color color = Color.white;

		public float alpha { get { return color.a; } set { color.a = value; } }
	}

	public class TextMeshProFont : UnityEngine.Object
	{
	}
}
