/*
 * Copies its translation's text for the current language into the Text component on the same
 * object whenever it is enabled or asked to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game
{
	public class TextLabel : BaseMonoBehaviour
	{
		public TextTranslation textTranslation;
		
		private void OnEnable()
		{
			UpdateText();
		}

		public void UpdateText()
		{
			if(textTranslation != null && TextLogic.instance != null)
			{
				GetComponent<Text>().text = textTranslation.GetText();
			}
		}
	}
}
