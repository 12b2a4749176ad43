/*
 * Central switchboard for the game's UI panels, reached through a static instance set in Awake.
 * Init deactivates every panel outright. Each ShowX method then calls Show(true) on one panel and
 * Show(false) on the others, so screens change through each panel's own transitions. It also tests
 * whether a point lies outside the configured screen size.
 */
using UnityEngine;
using UnityEngine.UI;
using Base;

namespace Game
{
	public class UILogic : LevelMonoBehaviour
	{
		/// <summary>
		/// Null until Awake; each Awake overwrites it, so if there are two UILogic objects the last
		/// one to wake wins.
		/// </summary>
		public static UILogic instance = null;

		/// <summary>
		/// Supplies the screen width and height used by IsOutsideScreen.
		/// </summary>
		public ConfigUI configUI;

		public Canvas canvas;
		public GameObject blackPanels;
		public GameOverPanel gameOverPanel;
		public HUDPanel hudPanel;
		public MainMenuPanel mainMenuPanel;
		public PausePanel pausePanel;
		public RunePanel runePanel;
		public ShipPanel shipPanel;
		public ShopPanel shopPanel;
		public StylePanel stylePanel;
		public SettingsPanel settingsPanel;
		public LanguagePanel languagePanel;
		public TutorialPanel tutorialPanel;

		void Awake()
		{
			instance = this;
			canvas.gameObject.SetActive (true);
			blackPanels.TransitionIn ();
		}

		public void Init()
		{
			hudPanel.Init();

			// SetActive(false) hides panels instantly with no transition, unlike the Show methods.
			gameOverPanel.gameObject.SetActive(false);
			hudPanel.gameObject.SetActive(false);
			mainMenuPanel.gameObject.SetActive(false);
			pausePanel.gameObject.SetActive(false);
			runePanel.gameObject.SetActive(false);
			shipPanel.gameObject.SetActive(false);
			shopPanel.gameObject.SetActive(false);
			stylePanel.gameObject.SetActive(false);
			settingsPanel.gameObject.SetActive(false);
			languagePanel.gameObject.SetActive(false);
			tutorialPanel.gameObject.SetActive(false);
		}

		public void ShowLevel()
		{
			// tutorialPanel is not hidden here, so hints shown during play stay up when the level
			// view returns.
			gameOverPanel.Show(false);
			hudPanel.Show(true);
			mainMenuPanel.Show(false);
			pausePanel.Show(false);
			runePanel.Show(false);
			shipPanel.Show(false);
			shopPanel.Show(false);
			stylePanel.Show(false);
			settingsPanel.Show(false);
			languagePanel.Show(false);
		}

		/// <summary>
		/// victory defaults to false and is passed only to the game over panel.
		/// </summary>
		public void ShowGameOverPanel(bool victory = false)
		{
			gameOverPanel.Show(true, victory);
			hudPanel.Show(false);
			mainMenuPanel.Show(false);
			pausePanel.Show(false);
			runePanel.Show(false);
			shipPanel.Show(false);
			shopPanel.Show(false);
			stylePanel.Show(false);
			settingsPanel.Show(false);
			languagePanel.Show(false);
			tutorialPanel.Show(false);
		}

		public void ShowMainMenuPanel()
		{
			gameOverPanel.Show(false);
			hudPanel.Show(false);
			mainMenuPanel.Show(true);
			pausePanel.Show(false);
			runePanel.Show(false);
			shipPanel.Show(false);
			shopPanel.Show(false);
			stylePanel.Show(false);
			settingsPanel.Show(false);
			languagePanel.Show(false);
			tutorialPanel.Show(false);
		}

		/// <summary>
		/// Pausing also leaves the tutorial panel as it is.
		/// </summary>
		public void ShowPausePanel()
		{
			gameOverPanel.Show(false);
			hudPanel.Show(false);
			mainMenuPanel.Show(false);
			pausePanel.Show(true);
			runePanel.Show(false);
			shipPanel.Show(false);
			shopPanel.Show(false);
			stylePanel.Show(false);
			settingsPanel.Show(false);
			languagePanel.Show(false);
		}

		public void ShowRunePanel()
		{
			gameOverPanel.Show(false);
			hudPanel.Show(false);
			mainMenuPanel.Show(false);
			pausePanel.Show(false);
			runePanel.Show(true);
			shipPanel.Show(false);
			shopPanel.Show(false);
			stylePanel.Show(false);
			settingsPanel.Show(false);
			languagePanel.Show(false);
			tutorialPanel.Show(false);
		}

		public void ShowShipPanel()
		{
			gameOverPanel.Show(false);
			hudPanel.Show(false);
			mainMenuPanel.Show(false);
			pausePanel.Show(false);
			runePanel.Show(false);
			shipPanel.Show(true);
			shopPanel.Show(false);
			stylePanel.Show(false);
			settingsPanel.Show(false);
			languagePanel.Show(false);
			tutorialPanel.Show(false);
		}

		public void ShowShopPanel()
		{
			gameOverPanel.Show(false);
			hudPanel.Show(false);
			mainMenuPanel.Show(false);
			pausePanel.Show(false);
			runePanel.Show(false);
			shipPanel.Show(false);
			shopPanel.Show(true);
			stylePanel.Show(false);
			settingsPanel.Show(false);
			languagePanel.Show(false);
			tutorialPanel.Show(false);
		}

		public void ShowStylePanel()
		{
			gameOverPanel.Show(false);
			hudPanel.Show(false);
			mainMenuPanel.Show(false);
			pausePanel.Show(false);
			runePanel.Show(false);
			shipPanel.Show(false);
			shopPanel.Show(false);
			stylePanel.Show(true);
			settingsPanel.Show(false);
			languagePanel.Show(false);
			tutorialPanel.Show(false);
		}

		public void ShowSettingsPanel()
		{
			gameOverPanel.Show(false);
			hudPanel.Show(false);
			mainMenuPanel.Show(false);
			pausePanel.Show(false);
			runePanel.Show(false);
			shipPanel.Show(false);
			shopPanel.Show(false);
			stylePanel.Show(false);
			settingsPanel.Show(true);
			languagePanel.Show(false);
			tutorialPanel.Show(false);
		}

		public void ShowLanguagePanel()
		{
			gameOverPanel.Show(false);
			hudPanel.Show(false);
			mainMenuPanel.Show(false);
			pausePanel.Show(false);
			runePanel.Show(false);
			shipPanel.Show(false);
			shopPanel.Show(false);
			stylePanel.Show(false);
			settingsPanel.Show(false);
			languagePanel.Show(true);
			tutorialPanel.Show(false);
		}
		
		/// <summary>
		/// Ends tutorial hints without switching screens, and also calls HideElements on the HUD.
		/// </summary>
		public void HideTutorialPanel()
		{
			tutorialPanel.Show(false);
			hudPanel.HideElements();
		}
		
		/// <summary>
		/// True when the point lies beyond any edge of the rectangle from (0,0) to the configured
		/// screen size; points on an edge count as inside. With a 1080 by 1920 screen, (1080, 500)
		/// is inside, while (1081, 500) and (-1, 500) are outside.
		/// </summary>
		public bool IsOutsideScreen(Vector2 pos)
		{

			bool ret = false;

			// Each test ORs into ret, so a single axis out of range makes the result true.
			ret |= pos.x < 0 ;
			ret |= pos.y < 0 ;
			ret |= pos.x > configUI.screenWidth;
			ret |= pos.y > configUI.screenHeight;

			return ret;
		}
	}
}
