/*
 * Asset holding one string in English and Spanish; GetText returns the one for TextLogic's current
 * language, falling back to English when no TextLogic instance exists or the language has no case.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game
{
	[CreateAssetMenu(fileName = "TextTranslation", menuName = "Texts/Translation", order = 1)]
	public class TextTranslation : ScriptableObject
	{
		[TextArea]
		public string en = string.Empty; //english translation for the current TextTranslation
		[TextArea]
		public string es = string.Empty; //spanish translation for the current TextTranslation

		public string GetText()
		{
			if(TextLogic.instance != null)
			{
				switch(TextLogic.instance.currentLanguage)
				{
					case(TextLanguage.EN):
					{
						return en;
					}
					case(TextLanguage.ES):
					{
						return es;
					}
				}
			}
			return en;
		}
	}
}
