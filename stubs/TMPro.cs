// Stand-in for TextMeshPro: the text component that the healthbar shows.
using UnityEngine;

namespace TMPro
{
	public enum TextAlignmentOptions { Center = 1 }

	public class TextMeshPro : MonoBehaviour
	{
		public string text;
		public float fontSize;
		public TextAlignmentOptions alignment;
	}
}
