/*
 * Builds the canvas side of the Level scene in code and returns the UILogic that holds it. Build
 * loads the caption table into a static field first, because every Label, Btn and Hint call reads
 * it. It then calls one builder per panel in draw order, and each builder returns its panel script
 * with the fields that script reads already filled. The builders share small makers: Child gives
 * each object a RectTransform under its parent, Label adds a TextLabel when given a caption key,
 * and Btn, Hold and Buy attach listeners that call the panel's own methods. Each panel made
 * through Panel starts inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Base;

namespace Game
{
	/// <summary>
	/// The UI half of the "Level" scene: the canvas, every panel with the fields its script reads,
	/// the buttons (named as the player taps them) wired to their panels, and UILogic.
	/// </summary>
	public static class LevelUI
	{
		/// <summary>
		/// Caption table keyed by caption name. Label indexes it, so it is null until Build loads
		/// it, and any maker called before that fails.
		/// </summary>
		static Dictionary<string, TextTranslation> captions;

		public static UILogic Build(ConfigUI configUI, ConfigLevel config)
		{
			// This must run before any builder below, since they all go through Label. A caption
			// key that is missing from Captions.json makes the dictionary indexer throw.
			captions = GameData.LoadTexts("Captions.json");

			UILogic ui = new GameObject("UILogic").AddComponent<UILogic>();
			ui.configUI = configUI;
			// Every panel is built as a direct child of this canvas.
			ui.canvas = new GameObject("Canvas").AddComponent<Canvas>();
			Transform c = ui.canvas.transform;

			// Later children are drawn on top: the HUD at the bottom, the black panels last.
			ui.hudPanel = BuildHUD(c);
			ui.tutorialPanel = BuildTutorial(c);
			ui.mainMenuPanel = BuildMainMenu(c);
			ui.stylePanel = BuildStyle(c);
			ui.shipPanel = BuildShip(c);
			ui.settingsPanel = BuildSettings(c);
			ui.languagePanel = BuildLanguage(c);
			ui.runePanel = BuildRune(c);
			ui.shopPanel = BuildShop(c, config.upgradeConfig);
			ui.pausePanel = BuildPause(c);
			ui.gameOverPanel = BuildGameOver(c);
			// Created after the game over panel, so it is the last child and is drawn over every
			// panel. Unlike the panels, it is left active and empty.
			ui.blackPanels = Child("BlackPanels", c);
			return ui;
		}

		static HUDPanel BuildHUD(Transform c)
		{
			HUDPanel p = Panel<HUDPanel>("HUDPanel", c);
			Transform t = p.transform;

			// Each status panel starts hidden, and its bar or counter is a child of it, so showing
			// the panel brings its content along.
			p.shipHealthPanel = Hidden(Child("HealthPanel", t));
			p.shipHealthBar = Bar("HealthBar", p.shipHealthPanel.transform, "healthBar");
			p.shipHealthSeparators = Child("Separators", p.shipHealthPanel.transform).AddComponent<ShipHealthSeparators>();
			// The 300 x 20 size matches what Bar gives the health bar that shares this panel.
			p.shipHealthSeparators.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 20);
			// Only the prefab is made here; no separators are placed at build time.
			GameObject separator = Prefab.Create("Separator");
			separator.AddComponent<Image>().sprite = new Sprite("healthSeparator");
			p.shipHealthSeparators.separatorPrefab = separator;

			p.shipAmmoPanel = Hidden(Child("AmmoPanel", t));
			p.shipAmmoBar = Bar("AmmoBar", p.shipAmmoPanel.transform, "ammoBar");
			p.shipShieldPanel = Hidden(Child("ShieldPanel", t));
			p.shipShieldBar = Bar("ShieldBar", p.shipShieldPanel.transform, "shieldBar");
			p.coinCounterPanel = Hidden(Child("CoinPanel", t));
			p.coinCounter = Counter(p.coinCounterPanel.transform);
			p.levelText = Label("LevelText", t);
			// Label returns the Text, so the text is hidden through its GameObject.
			Hidden(p.levelText.gameObject);
			// The pause button starts hidden, while the left and right hold buttons below start
			// active inside the still hidden HUD panel.
			p.pauseButton = Hidden(Btn("Pause", t, p.PauseGame));
			// Press and release are wired separately, so an action can start on press and stop on
			// release.
			p.leftButton = Hold("Left", t, p.PressLeft, p.ReleaseLeft);
			p.rightButton = Hold("Right", t, p.PressRight, p.ReleaseRight);

			p.damageAlert = Child("DamageAlert", t).AddComponent<DamageAlert>();
			p.damageAlert.canvasGroup = p.damageAlert.gameObject.AddComponent<CanvasGroup>();
			// The alert object stays active but fully transparent until its alpha is raised.
			p.damageAlert.canvasGroup.alpha = 0;
			return p;
		}

		static TutorialPanel BuildTutorial(Transform c)
		{
			TutorialPanel p = Panel<TutorialPanel>("TutorialPanel", c);
			Transform t = p.transform;

			// Each hint is stored twice: the Animator that Hint returns, and that Animator's
			// GameObject as the panel field.
			p.stageDodgeAnimator = Hint("DodgeHint", t, "Tutorial_Dodge");
			p.stageDodgePanel = p.stageDodgeAnimator.gameObject;
			p.stageMirrorAnimator = Hint("MirrorHint", t, "Tutorial_Mirror");
			p.stageMirrorPanel = p.stageMirrorAnimator.gameObject;
			p.stageCircleAnimator = Hint("CircleHint", t, "Tutorial_Circle");
			p.stageCirclePanel = p.stageCircleAnimator.gameObject;

			// This hint gets no caption because it holds two texts, added next as its own
			// children, in place of Hint's single Text.
			p.stageMainHoldAnimator = Hint("HoldHint", t, null);
			p.stageMainHoldPanel = p.stageMainHoldAnimator.gameObject;
			p.stageMainHoldText1 = Label("HoldText1", p.stageMainHoldPanel.transform, "Tutorial_Hold1");
			p.stageMainHoldText2 = Label("HoldText2", p.stageMainHoldPanel.transform, "Tutorial_Hold2");
			p.stageMainShootAnimator = Hint("ShootHint", t, "Tutorial_Shoot");
			p.stageMainShootPanel = p.stageMainShootAnimator.gameObject;
			p.stageMainShieldAnimator = Hint("ShieldHint", t, "Tutorial_Shield");
			p.stageMainShieldPanel = p.stageMainShieldAnimator.gameObject;

			// The bars hint needs no Animator, so it is a plain hidden child. Each arrow image is
			// followed by its Ammo, Shield or Health caption.
			p.stageMainBarsPanel = Hidden(Child("BarsHint", t));
			Transform b = p.stageMainBarsPanel.transform;
			p.stageMainBarsText1 = Label("BarsText1", b, "Tutorial_Bars1");
			p.stageMainBarsAmmoArrow = Img("AmmoArrow", b, "arrow");
			p.stageMainBarsAmmo = Label("AmmoText", b, "Ammo");
			p.stageMainBarsShieldArrow = Img("ShieldArrow", b, "arrow");
			p.stageMainBarsShield = Label("ShieldText", b, "Shield");
			p.stageMainBarsHealthArrow = Img("HealthArrow", b, "arrow");
			p.stageMainBarsHealth = Label("HealthText", b, "Health");
			p.stageMainBarsText2 = Label("BarsText2", b, "Tutorial_Bars2");

			p.stageMainChargeAnimator = Hint("ChargeHint", t, "Tutorial_Charge");
			p.stageMainChargePanel = p.stageMainChargeAnimator.gameObject;
			return p;
		}

		static MainMenuPanel BuildMainMenu(Transform c)
		{
			MainMenuPanel p = Panel<MainMenuPanel>("MainMenuPanel", c);
			Transform t = p.transform;
			// These buttons are not kept in fields; the panel only needs their clicks.
			Btn("Play", t, p.Play);
			Btn("Ships", t, p.ChangeShips);
			Btn("Settings", t, p.ShowSettings);
			Btn("Achievements", t, p.ShowAchievement);
			Btn("Leaderboard", t, p.ShowLeaderboard);
			Btn("Quit", t, p.QuitGame);
			return p;
		}

		static StylePanel BuildStyle(Transform c)
		{
			StylePanel p = Panel<StylePanel>("StylePanel", c);
			Transform t = p.transform;
			Label("Title", t, "ChooseStyle");
			p.lockedSprite = new Sprite("lockedStyle");
			// The visual starts without a sprite.
			p.visual = Img("Visual", t, null);
			p.descriptionText = Label("Description", t);
			p.previousButton = Btn("Previous", t, p.Previous);
			p.nextButton = Btn("Next", t, p.Next);
			p.selectButton = Btn("Select", t, p.Select);
			Btn("Back", t, p.GoBack);
			return p;
		}

		static ShipPanel BuildShip(Transform c)
		{
			ShipPanel p = Panel<ShipPanel>("ShipPanel", c);
			Transform t = p.transform;
			Label("Title", t, "ChooseShip");
			p.lockedSprite = new Sprite("lockedShip");
			p.backImage = Img("BackImage", t, "shipBack");
			p.visual = Img("Visual", t, null);
			p.statsPanel = Child("Stats", t);
			Transform s = p.statsPanel.transform;
			Label("HealthLabel", s, "Health");
			p.healthStatBar = Img("HealthStat", s, "statBar").gameObject;
			Label("ShieldLabel", s, "Shield");
			p.shieldStatBar = Img("ShieldStat", s, "statBar").gameObject;
			Label("AmmoLabel", s, "Ammo");
			p.ammoStatBar = Img("AmmoStat", s, "statBar").gameObject;
			p.previousButton = Btn("Previous", t, p.Previous);
			p.nextButton = Btn("Next", t, p.Next);
			p.selectButton = Btn("Select", t, p.Select);
			Btn("Back", t, p.GoBack);
			return p;
		}

		static SettingsPanel BuildSettings(Transform c)
		{
			SettingsPanel p = Panel<SettingsPanel>("SettingsPanel", c);
			Transform t = p.transform;
			Label("Title", t, "Settings");
			// The sound caption says on or off, so the panel writes it instead of a TextLabel.
			p.soundButtonText = Btn("Sound", t, p.ChangeSound, null).GetComponent<Text>();
			Btn("Language", t, p.ShowLanguagePanel);
			Btn("Back", t, p.ShowMainMenu);
			return p;
		}

		static LanguagePanel BuildLanguage(Transform c)
		{
			LanguagePanel p = Panel<LanguagePanel>("LanguagePanel", c);
			Transform t = p.transform;
			Label("Title", t, "Language");
			// Languages are passed as indices: 0 for English, 1 for Spanish. Each lambda captures
			// this panel.
			Btn("English", t, () => p.SetLanguage(0));
			Btn("Spanish", t, () => p.SetLanguage(1));
			// Not "Back": the settings panel it returns to has a Back button, and both are on
			// screen while one fades out and the other in.
			Btn("Cancel", t, p.ShowSettingsPanel);
			return p;
		}

		static RunePanel BuildRune(Transform c)
		{
			RunePanel p = Panel<RunePanel>("RunePanel", c);
			Transform t = p.transform;
			Label("Title", t, "ChooseRune");
			// Unlike the style and ship panels, this panel gets no Back button.
			p.visual = Img("Visual", t, null);
			p.descriptionText = Label("Description", t);
			p.previousButton = Btn("Previous", t, p.Previous);
			p.nextButton = Btn("Next", t, p.Next);
			p.selectButton = Btn("Select", t, p.Select);
			return p;
		}

		static ShopPanel BuildShop(Transform c, UpgradeConfig upgrades)
		{
			ShopPanel p = Panel<ShopPanel>("ShopPanel", c);
			Transform t = p.transform;
			Label("Title", t, "Shop");
			Label("CoinsLabel", t, "Coins");
			// The counter's text object is named "Coins" with no caption key, next to the
			// captioned "CoinsLabel".
			p.coinCounter = Counter(t);
			p.enoughBuySprite = new Sprite("buyEnough");
			p.notEnoughBuySprite = new Sprite("buyNotEnough");
			p.barSprite = new Sprite("shopBar");
			p.barDamagedSprite = new Sprite("shopBarDamaged");
			p.disabledBarSprite = new Sprite("shopBarDisabled");

			// The health caption says heal or more health, so the panel writes it.
			p.healthLabel = Label("HealthLabel", t);
			// Makes one image per step up to the upgrade limit from the level config. For example,
			// a maxHealth_limit of 5 gives Piece0 to Piece4; a limit of 0 gives an empty row.
			p.healthPieces = Pieces("HealthPieces", t, upgrades.maxHealth_limit);
			// Select takes 0 for health, 1 for shield and 2 for ammo. The price text comes back
			// through out, straight into the panel's field.
			p.healthBuyButton = Buy("Health", t, () => p.Select(0), out p.healthCoinText);
			Label("ShieldLabel", t, "Shield");
			p.shieldPieces = Pieces("ShieldPieces", t, upgrades.maxShield_limit);
			p.shieldBuyButton = Buy("Shield", t, () => p.Select(1), out p.shieldCoinText);
			Label("AmmoLabel", t, "Ammo");
			p.ammoPieces = Pieces("AmmoPieces", t, upgrades.maxAmmo_limit);
			p.ammoBuyButton = Buy("Ammo", t, () => p.Select(2), out p.ammoCoinText);
			p.closeButton = Btn("Continue", t, p.Continue);
			return p;
		}

		static PausePanel BuildPause(Transform c)
		{
			PausePanel p = Panel<PausePanel>("PausePanel", c);
			Transform t = p.transform;
			Label("Title", t, "Paused");
			Btn("Continue", t, p.ContinueGame);
			Btn("Restart", t, p.RestartGame);
			// "Menu", not "Quit": quitting leads to the main menu, whose Quit ends the game.
			Btn("Menu", t, p.QuitGame);
			// As in settings, the sound caption has no key, so the panel writes it.
			p.soundButtonText = Btn("Sound", t, p.ChangeSound, null).GetComponent<Text>();
			return p;
		}

		static GameOverPanel BuildGameOver(Transform c)
		{
			GameOverPanel p = Panel<GameOverPanel>("GameOverPanel", c);
			Transform t = p.transform;

			// Show(false) hides only these four, so everything on screen sits inside one of them.
			p.medalPanel = Hidden(Child("MedalPanel", t));
			Label("Title", p.medalPanel.transform, "Victory");
			// The medal, ship and style panels each have a close button. Their names differ so
			// each object is distinct, while all share the "Close" caption.
			Btn("CloseMedal", p.medalPanel.transform, p.CloseMedalPanel, "Close");

			p.scorePanel = Hidden(Child("ScorePanel", t));
			Transform s = p.scorePanel.transform;
			Label("Title", s, "GameOver");
			Label("ScoreLabel", s, "Score");
			p.scoreText = Label("ScoreText", s);
			p.highScoreText = Label("HighScore", s);
			Label("TimeLabel", s, "Time");
			p.gameTimeText = Label("GameTime", s);
			Label("EnemiesLabel", s, "Enemies");
			p.enemiesKilledText = Label("EnemiesKilled", s);
			Label("CoinsLabel", s, "Coins");
			p.coinsCollectedText = Label("CoinsCollected", s);
			// The fill bar script goes on the same object as the exp bar image.
			p.expBar = Img("ExpBar", s, "expBar").gameObject.AddComponent<BaseFillBar2D>();
			p.currentExpLevelText = Label("ExpLevel", s);
			// The button is named Restart but captioned with the PlayAgain key.
			p.playAgainButton = Btn("Restart", s, p.Restart, "PlayAgain");
			p.quitButton = Btn("Menu", s, p.Quit);

			p.shipPanel = Hidden(Child("NewShipPanel", t));
			Transform sh = p.shipPanel.transform;
			Label("Title", sh, "NewShip");
			p.shipBackImage = Img("ShipBack", sh, "shipBack");
			p.shipVisual = Img("ShipVisual", sh, null);
			Label("HealthLabel", sh, "Health");
			p.healthStatBar = Img("HealthStat", sh, "statBar").gameObject;
			Label("ShieldLabel", sh, "Shield");
			p.shieldStatBar = Img("ShieldStat", sh, "statBar").gameObject;
			Label("AmmoLabel", sh, "Ammo");
			p.ammoStatBar = Img("AmmoStat", sh, "statBar").gameObject;
			Btn("TryShip", sh, p.TryShip, "Try");
			Btn("CloseShip", sh, p.CloseShipPanel, "Close");

			p.stylePanel = Hidden(Child("NewStylePanel", t));
			Transform st = p.stylePanel.transform;
			Label("Title", st, "NewStyle");
			p.styleVisual = Img("StyleVisual", st, null);
			p.descriptionText = Label("Description", st);
			Btn("TryStyle", st, p.TryStyle, "Try");
			Btn("CloseStyle", st, p.CloseStylePanel, "Close");
			return p;
		}

		// ----- small makers -----

		static GameObject Child(string name, Transform parent)
		{
			// The false argument makes the new object keep its local values under the parent, not
			// its world position.
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			// Every UI object gets a RectTransform, which the sizeDelta calls in Bar and BuildHUD
			// rely on.
			go.AddComponent<RectTransform>();
			return go;
		}

		static GameObject Hidden(GameObject go)
		{
			go.SetActive(false);
			return go;
		}

		/// <summary>
		/// Panels start hidden: UILogic.Init hides them anyway, and each Show brings its own up.
		/// </summary>
		static T Panel<T>(string name, Transform parent) where T : Component
		{
			// Hidden returns the same object, so the panel script is added to a child that is
			// already inactive.
			return Hidden(Child(name, parent)).AddComponent<T>();
		}

		/// <summary>
		/// A text; with a caption key it gets a TextLabel, so it follows the language.
		/// </summary>
		static Text Label(string name, Transform parent, string caption = null)
		{
			Text text = Child(name, parent).AddComponent<Text>();
			if (caption != null) {
				TextTranslation translation = captions[caption];
				// The text starts with the English string. The TextLabel keeps the whole
				// translation so the text can follow the language.
				text.text = translation.en;
				text.gameObject.AddComponent<TextLabel>().textTranslation = translation;
			}
			return text;
		}

		static Image Img(string name, Transform parent, string sprite)
		{
			Image image = Child(name, parent).AddComponent<Image>();
			if (sprite != null) {
				image.sprite = new Sprite(sprite);
			}
			return image;
		}

		static Image Bar(string name, Transform parent, string sprite)
		{
			Image bar = Img(name, parent, sprite);
			bar.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 20);
			return bar;
		}

		/// <summary>
		/// A button captioned by its own text; the caption key is its name unless given.
		/// </summary>
		static GameObject Btn(string name, Transform parent, UnityAction action)
		{
			// The default caption is the name, so with this overload the name must also be a key
			// in the caption table.
			return Btn(name, parent, action, name);
		}

		static GameObject Btn(string name, Transform parent, UnityAction action, string caption)
		{
			GameObject go = Label(name, parent, caption).gameObject;
			// The Button sits on the label's own object, which is why callers can get the Text
			// from the returned GameObject.
			go.AddComponent<Button>().onClick.AddListener(action);
			return go;
		}

		static GameObject Hold(string name, Transform parent, UnityAction press, UnityAction release)
		{
			HoldButton hold = Child(name, parent).AddComponent<HoldButton>();
			hold.onPress.AddListener(press);
			hold.onRelease.AddListener(release);
			return hold.gameObject;
		}

		static BaseCounterLabelUI Counter(Transform parent)
		{
			// No caption key, so no TextLabel; the counter script on the same object owns this
			// text.
			return Label("Coins", parent).gameObject.AddComponent<BaseCounterLabelUI>();
		}

		/// <summary>
		/// A tutorial hint panel, hidden, with its animator and (if given) its caption.
		/// </summary>
		static Animator Hint(string name, Transform parent, string caption)
		{
			GameObject go = Hidden(Child(name, parent));
			if (caption != null) {
				// The caption goes in a child named Text; without a caption the hint is an empty
				// object apart from its Animator.
				Label("Text", go.transform, caption);
			}
			return go.AddComponent<Animator>();
		}

		static List<Image> Pieces(string name, Transform parent, int count)
		{
			Transform row = Child(name, parent).transform;
			List<Image> pieces = new List<Image>();
			for (int i = 0; i < count; i++) {
				// The pieces start without sprites; the shop's bar sprites are held on the panel.
				pieces.Add(Img("Piece" + i, row, null));
			}
			return pieces;
		}

		/// <summary>
		/// A shop buy button: an image whose sprite says whether the coins are enough, with its price.
		/// </summary>
		static Image Buy(string name, Transform parent, UnityAction action, out Text price)
		{
			Image image = Img(name, parent, null);
			image.gameObject.AddComponent<Button>().onClick.AddListener(action);
			// The price is a captionless child of the buy image, left for the panel to write.
			price = Label("Price", image.transform);
			return image;
		}
	}
}
