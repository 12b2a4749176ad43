/*
 * Holds the current language and a static instance that TextTranslation and TextLabel read; on
 * Awake and on each ChangeLanguage call it stores the language and refreshes every TextLabel found
 * so their text matches.
 */
using UnityEngine;
using Base;
using UnityEngine.UI;


namespace Game
{
	public class TextLogic : MonoBehaviour
	{
		public TextLanguage currentLanguage;
		
		[Header("Translations")]
		public TextTranslation GameOver_StyleHighscore_Label;
		public TextTranslation GameOver_ToNextReward_Label;
		public TextTranslation GameOver_MaxLevelReached_Label;
		public TextTranslation Settings_SoundOn_Label;
		public TextTranslation Settings_SoundOff_Label;
		public TextTranslation Shop_healHealth_Label;
		public TextTranslation Shop_maxHealth_Label;
		public TextTranslation Level_Label;

		public static TextLogic instance = null;
		
		public void Awake()
		{
			instance = this;
			Init();
		}
		
		public void Init()
		{
			ChangeLanguage(currentLanguage);
		}
		
		public void ChangeLanguage(TextLanguage newLanguage)
		{
			currentLanguage = newLanguage;
			// FindObjectsOfType returns only active objects, so a disabled label refreshes through
			// its own OnEnable instead.
			TextLabel[] labels = FindObjectsOfType<TextLabel>();
			foreach(TextLabel label in labels)
			{
				label.UpdateText();
			}
		}
	}
}
