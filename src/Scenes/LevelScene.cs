namespace Game {
	using UnityEngine;
	using System.Collections.Generic;
	using System.Reflection;
	using Base;

	/// <summary>
	/// The world half of the "Level" scene, built in code in place of the engine's scene file: the
	/// logic objects, the four stages with their ships and backgrounds, and the prefabs of enemies,
	/// bullets and particles. World units: the screen runs from (0, 0) to (screenWidth,
	/// screenHeight); sprites are 1 x 1 placeholders sized by their object's scale.
	/// </summary>
	public static class LevelScene {
		/// <summary>
		/// Levels that carry their own background colour and sprites (match_level 0 to 4).
		/// </summary>
		const int levels = 5;

		static ConfigUI ui;
		static Camera cam;

		public static void Build() {
			ui = GameData.LoadConfigUI();
			cam = Obj("Main Camera", null, ui.screenWidth / 2, ui.screenHeight / 2).AddComponent<Camera>();

			LevelLogic level = Obj("LevelLogic").AddComponent<LevelLogic>();
			level.mainCamera = cam;
			level.config = Config();
			level.avoidDead = false;

			LevelUI.Build(ui, level.config);

			Audio();
			Particles();
			Obj("EnemiesLogic").AddComponent<EnemiesLogic>();
			Bullets();
			Texts();
			Obj("Screenshot").AddComponent<Screenshot>();

			level.mainStage = MainStage();
			level.dodgeStage = DodgeStage();
			level.mirrorStage = MirrorStage();
			level.circleStage = CircleStage();
		}

		//----- Logic objects -----
		/// <summary>
		/// The level config from its data file, every sprite it holds a placeholder named after it.
		/// </summary>
		static ConfigLevel Config() {
			ConfigLevel config = GameData.LoadConfigLevel();
			for (int i = 0; i < config.shipConfigs.Count; i++) {
				Placeholders(config.shipConfigs[i], "ship" + i + "_");
			}
			Placeholders(config.runeConfig, "rune_");
			Placeholders(config.styleConfig, "style_");
			return config;
		}

		static void Placeholders(object o, string prefix) {
			foreach (FieldInfo f in o.GetType().GetFields()) {
				if (f.FieldType == typeof(Sprite)) {
					f.SetValue(o, new Sprite(prefix + f.Name));
				}
			}
		}

		/// <summary>
		/// One sound per field, its clip named after the field; the music and the shield hum loop.
		/// Each sound keeps its own group, so a sound only cuts itself off.
		/// </summary>
		static void Audio() {
			AudioLogic audio = Obj("AudioLogic").AddComponent<AudioLogic>();
			int group = 0;
			foreach (FieldInfo f in typeof(AudioLogic).GetFields()) {
				if (f.FieldType == typeof(BaseAudioElement)) {
					bool loop = f.Name.StartsWith("song") || f.Name == "shipShield";
					f.SetValue(audio, new BaseAudioElement {
						audioClip = new AudioClip(f.Name, loop ? 120f : 0.5f),
						volume = 1f,
						loop = loop,
						group = group++,
						priority = loop ? 1 : 0
					});
				}
			}
		}

		static void Particles() {
			ParticlesLogic particles = Obj("ParticlesLogic").AddComponent<ParticlesLogic>();
			foreach (FieldInfo f in typeof(ParticlesLogic).GetFields()) {
				if (f.FieldType == typeof(ParticleElement)) {
					ParticleElement p = Prefab.Create("Particles_" + f.Name).AddComponent<ParticleElement>();
					p.ps = p.gameObject.AddComponent<ParticleSystem>();
					ParticleSystem.MainModule main = p.ps.main;
					main.duration = f.Name.EndsWith("Destroy") ? 1f : 0.5f;
					f.SetValue(particles, p);
				}
			}
		}

		/// <summary>
		/// The twelve bullet prefabs. The charger's shot is a beam like the ship's lasers: BulletsLogic
		/// gives CHARGER no speed, so only a beam reaches the ship.
		/// </summary>
		static void Bullets() {
			BulletsLogic b = Obj("BulletsLogic").AddComponent<BulletsLogic>();
			Color enemy = new Color(1f, 0.3f, 0.3f), friend = new Color(0.3f, 0.8f, 1f);
			b.enemyBullet = Bullet(MainBulletType.ENEMY_BULLET, 0.15f, enemy);
			b.enemySmallBullet = Bullet(MainBulletType.ENEMY_BULLET_SMALL, 0.1f, enemy);
			b.frienlyBullet = Bullet(MainBulletType.FRIENDLY_BULLET, 0.15f, friend);
			b.frienlySmallBullet = Bullet(MainBulletType.FRIENDLY_BULLET_SMALL, 0.1f, friend);
			b.mainCharger = Bullet(MainBulletType.CHARGER, 0.1f, new Color(1f, 0.6f, 0.1f));
			b.mainTelerporter = Bullet(MainBulletType.TELEPORTER, 0.15f, new Color(0.8f, 0.3f, 1f));
			b.mainShip1 = Bullet(MainBulletType.SHIP1, 0.15f, friend);
			b.mainShip2 = Bullet(MainBulletType.SHIP2, 0.25f, friend);
			b.mainShip3 = Bullet(MainBulletType.SHIP3, 0.35f, friend);
			b.mainLaser1 = Bullet(MainBulletType.LASER1, 0.1f, friend);
			b.mainLaser2 = Bullet(MainBulletType.LASER2, 0.1f, friend);
			b.mainLaser3 = Bullet(MainBulletType.LASER3, 0.1f, friend);
		}

		static MainBullet Bullet(MainBulletType type, float radius, Color color) {
			GameObject go = Prefab.Create("Bullet_" + type);
			bool beam = type == MainBulletType.CHARGER || type >= MainBulletType.LASER1;
			MainBullet b = beam ? go.AddComponent<MainBulletLaser>() : go.AddComponent<MainBullet>();
			if (beam) {
				((MainBulletLaser)b).lineRenderer = go.AddComponent<LineRenderer>();
			}
			b.type = type;
			b.bulletColor = color;
			b.rigidBody = go.AddComponent<Rigidbody2D>();
			Circle(go, radius);
			return b;
		}

		static void Texts() {
			TextLogic text = Obj("TextLogic").AddComponent<TextLogic>();
			Dictionary<string, TextTranslation> texts = GameData.LoadTexts("Texts.json");
			foreach (FieldInfo f in typeof(TextLogic).GetFields()) {
				if (f.FieldType == typeof(TextTranslation)) {
					f.SetValue(text, texts[f.Name]);
				}
			}
		}

		//----- Stages -----
		static MainStage MainStage() {
			MainStage s = Stage<MainStage>(StageType.MAIN, "MainPatterns.json", MainEnemies(), new Color(0.1f, 0.1f, 0.3f));
			MainShip ship = Ship<MainShip>(s, "MainShip", ui.screenWidth / 2);
			s.ship = s.mainShip = ship;
			Transform t = ship.transform;
			Box(ship.gameObject, 0.7f, 0.7f);
			ship.gameObject.tag = "Ship";
			ship.barrel = Obj("Barrel", t, 0, 0.6f);
			ship.charging1VFX = Hide(Obj("Charging1VFX", t, 0, 0.6f));
			ship.charging2VFX = Hide(Obj("Charging2VFX", t, 0, 0.6f));
			ship.charging3VFX = Hide(Obj("Charging3VFX", t, 0, 0.6f));
			ship.shield = Hide(Obj("Shield", t));
			ship.shield.tag = "Shield";
			ship.shield.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
			ship.shieldSpriteRenderer = AddSprite(ship.shield, "mainShip_shield");
			Circle(ship.shield, 0.5f);
			ship.extraShield = Hide(Obj("ExtraShield", t));
			ship.shieldCue = Obj("ShieldCue", t, 0, -0.6f);
			return s;
		}

		static DodgeStage DodgeStage() {
			DodgeEnemy enemy = Enemy<DodgeEnemy>("DodgeEnemy", EnemyType.DODGE_OBSTACLE, new Color(1f, 0.5f, 0.2f));
			// Three of the five lanes (1.28 apart around the centre) are blocked; lanes 1 and 3 stay free.
			for (int lane = 0; lane < 5; lane += 2) {
				Piece(enemy, (lane - 2) * 1.28f, 0, 1f, 0.5f);
			}
			DodgeStage s = Stage<DodgeStage>(StageType.DODGE, "DodgePatterns.json", new List<EnemyBase> { enemy }, new Color(0.3f, 0.1f, 0.1f));
			s.ship = s.dodgeShip = BonusShip<DodgeShip>(s, "DodgeShip", ui.screenWidth / 2);
			s.dodgeShip.dodgeStage = s;
			return s;
		}

		static MirrorStage MirrorStage() {
			MirrorEnemy enemy = Enemy<MirrorEnemy>("MirrorEnemy", EnemyType.MIRROR_OBSTACLE, new Color(0.3f, 1f, 0.6f));
			// Mirrored pairs: the halves get through only between 1.3 and 2.1 from the centre.
			foreach (float x in new float[] { -2.8f, -0.6f, 0.6f, 2.8f }) {
				Piece(enemy, x, 0, 0.8f, 0.5f);
			}
			MirrorStage s = Stage<MirrorStage>(StageType.MIRROR, "MirrorPatterns.json", new List<EnemyBase> { enemy }, new Color(0.1f, 0.3f, 0.2f));
			s.part1 = BonusShip<MirrorShip>(s, "MirrorShip1", ui.screenWidth / 2 - 0.2f);
			s.part2 = BonusShip<MirrorShip>(s, "MirrorShip2", ui.screenWidth / 2 + 0.2f);
			s.ship = s.mirrorShip = s.part1;
			s.part1.mirrorStage = s.part2.mirrorStage = s;
			return s;
		}

		static CircleStage CircleStage() {
			List<EnemyBase> enemies = new List<EnemyBase>();
			foreach (int divisions in new int[] { 3, 4, 6 }) {
				CircleEnemy enemy = Enemy<CircleEnemy>("CircleEnemy" + divisions, EnemyType.CIRCLE_OBSTACLE, new Color(1f, 0.9f, 0.3f));
				enemy.divisions = divisions;
				Piece(enemy, 0, 0, 0.5f, 0.5f);
				enemies.Add(enemy);
			}
			CircleStage s = Stage<CircleStage>(StageType.CIRCLE, "CirclePatterns.json", enemies, new Color(0.25f, 0.1f, 0.3f));
			// Rings start from the star at the centre of the screen and grow outwards past the ship.
			s.container = Obj("Container", s.transform, ui.screenWidth / 2, ui.screenHeight / 2);
			s.star = Obj("Star", s.container.transform);
			AddSprite(s.star, "circleStar");
			s.circleExpandPrefab = Prefab.Create("CircleExpand");
			s.circleExpandPrefab.AddComponent<CircleExpand>();
			AddSprite(s.circleExpandPrefab, "circleExpand");
			s.rotateBackground = s.background.back1.gameObject;
			s.ship = s.circleShip = BonusShip<CircleShip>(s, "CircleShip", ui.screenWidth / 2);
			return s;
		}

		/// <summary>
		/// A stage with its patterns (enemies in the patterns' index order), air particles and
		/// background; the circle stage's background is one static layer that rotates.
		/// </summary>
		static T Stage<T>(StageType type, string patterns, List<EnemyBase> enemies, Color color) where T : StageBase {
			string name = typeof(T).Name;
			T s = Obj(name).AddComponent<T>();
			s.stageType = type;
			s.enemyPatterns = GameData.LoadPatterns(patterns);
			s.enemyPatterns.enemies = enemies;
			s.airParticles = Obj("AirParticles", s.transform, ui.screenWidth / 2, ui.screenHeight).AddComponent<ParticleSystem>();

			StageBackground b = Obj(name + "Background").AddComponent<StageBackground>();
			b.cam = cam;
			b.sizeBack = b.size2 = ui.screenHeight;
			b.staticBack = type == StageType.CIRCLE;
			b.backgroundColors = new List<Color>();
			for (int i = 0; i < levels; i++) {
				b.backgroundColors.Add(Color.Lerp(color, Color.black, i * 0.15f));
			}
			b.back1 = Layer(b, b.staticBack ? "RotateBackground" : "Back1", out b.back1Sprites);
			if (!b.staticBack) {
				b.back2 = Layer(b, "Back2", out b.back2Sprites);
				b.parallax1 = Layer(b, "Parallax1", out b.parallax1Sprites);
				b.parallax2 = Layer(b, "Parallax2", out b.parallax2Sprites);
			}
			s.background = b;
			return s;
		}

		static SpriteRenderer Layer(StageBackground b, string name, out List<Sprite> sprites) {
			GameObject go = Obj(name, b.transform, ui.screenWidth / 2, ui.screenHeight / 2);
			// The rotating layer is a square that still covers the screen when turned.
			float w = b.staticBack ? ui.screenHeight * 1.2f : ui.screenWidth;
			go.transform.localScale = new Vector3(w, b.staticBack ? w : ui.screenHeight, 1f);
			sprites = new List<Sprite>();
			for (int i = 0; i < levels; i++) {
				sprites.Add(new Sprite(b.name + "_" + name + "_level" + i));
			}
			return go.AddComponent<SpriteRenderer>();
		}

		//----- Ships -----
		/// <summary>
		/// A ship at the stage's ship height: its piece carries the sprite and the flash, which the
		/// ship bobs and tilts; the trail sits under it.
		/// </summary>
		static T Ship<T>(StageBase s, string name, float x) where T : ShipBase {
			GameObject go = Obj(name, s.transform, x, ui.shipPositionY);
			T ship = go.AddComponent<T>();
			ship.stage = s;
			ship.piece = Obj("Piece", go.transform);
			ship.spriteRenderer = ship.piece.AddComponent<SpriteRenderer>();
			ship.simpleEffect = ship.piece.AddComponent<BaseSimpleEffects2D>();
			ship.trailParticles1 = Obj("Trail", go.transform, 0, -0.5f).AddComponent<ParticleSystem>();
			ship.hitColor1 = new Color(1f, 0.3f, 0.2f);
			ship.hitColor2 = new Color(1f, 0.8f, 0.2f);
			ship.coinColor1 = new Color(1f, 0.85f, 0.1f);
			ship.coinColor2 = new Color(1f, 1f, 0.5f);
			ship.healColor1 = new Color(0.2f, 1f, 0.4f);
			ship.healColor2 = new Color(0.6f, 1f, 0.8f);
			return ship;
		}

		/// <summary>
		/// Bonus stage ships find the obstacles themselves, so they carry the rigidbody.
		/// </summary>
		static T BonusShip<T>(StageBase s, string name, float x) where T : ShipBase {
			T ship = Ship<T>(s, name, x);
			ship.gameObject.AddComponent<Rigidbody2D>();
			Box(ship.gameObject, 0.6f, 0.6f);
			return ship;
		}

		//----- Enemies -----
		/// <summary>
		/// The main stage's enemy prefabs in EnemyType order (the patterns' indices).
		/// </summary>
		static List<EnemyBase> MainEnemies() {
			MainEnemy_Boss boss = MainEnemy<MainEnemy_Boss>(EnemyType.MAIN_BOSS, new Color(1f, 0.2f, 0.3f), 1.2f, 1.2f);
			for (int i = 0; i < 4; i++) {
				Piece(boss, i % 2 == 0 ? -0.95f : 0.95f, i < 2 ? -0.95f : 0.95f, 0.7f, 0.7f);
			}
			MainEnemy_Charger charger = MainEnemy<MainEnemy_Charger>(EnemyType.MAIN_CHARGER, new Color(1f, 0.6f, 0.1f), 0.8f, 0.8f);
			charger.chargingParticles = Hide(Obj("ChargingParticles", charger.transform, 0, 0.5f));
			MainEnemy_Reflector reflector = MainEnemy<MainEnemy_Reflector>(EnemyType.MAIN_REFLECTOR, new Color(0.6f, 0.8f, 1f), 0.8f, 0.8f);
			// The shield stands in front, where the enemy faces the ship; it starts down.
			reflector.shieldPiece = Piece(reflector, 0, 0.65f, 1.2f, 0.25f);
			Hide(reflector.shieldPiece.gameObject);

			return new List<EnemyBase> {
				boss,
				MainEnemy<MainEnemy_Cannon>(EnemyType.MAIN_CANNON, new Color(0.7f, 0.7f, 0.7f), 0.8f, 0.8f),
				MainEnemy<MainEnemy_Catapult>(EnemyType.MAIN_CATAPULT, new Color(0.9f, 0.4f, 0.2f), 0.9f, 0.9f),
				charger,
				MainEnemy<MainEnemy_FieldDown>(EnemyType.MAIN_FIELDDOWN, new Color(0.2f, 0.4f, 1f), 3.6f, 1.6f),
				MainEnemy<MainEnemy_FieldUp>(EnemyType.MAIN_FIELDUP, new Color(1f, 0.3f, 0.6f), 3.6f, 1.6f),
				MainEnemy<MainEnemy_Heavy>(EnemyType.MAIN_HEAVY, new Color(0.6f, 0.2f, 0.2f), 1.1f, 1.1f),
				MainEnemy<MainEnemy_Light>(EnemyType.MAIN_LIGHT, new Color(1f, 0.4f, 0.4f), 0.6f, 0.6f),
				MainEnemy<MainEnemy_Medium>(EnemyType.MAIN_MEDIUM, new Color(0.9f, 0.3f, 0.3f), 0.8f, 0.8f),
				MainEnemy<MainEnemy_Portal>(EnemyType.MAIN_PORTAL, new Color(0.5f, 0.2f, 1f), 0.9f, 0.9f),
				reflector,
				Row(MainEnemy<MainEnemy_Rock>(EnemyType.MAIN_ROCK, new Color(0.5f, 0.4f, 0.3f), 0.9f, 0.9f), 1, 0.75f, 0.6f),
				Row(MainEnemy<MainEnemy_Rubber>(EnemyType.MAIN_RUBBER, new Color(0.3f, 0.9f, 0.3f), 0.8f, 0.3f), 1, 0.82f, 0.3f),
				MainEnemy<MainEnemy_Rune>(EnemyType.MAIN_RUNE, new Color(1f, 0.9f, 0.2f), 0.9f, 0.9f),
				MainEnemy<MainEnemy_Scout>(EnemyType.MAIN_SCOUT, new Color(1f, 0.6f, 0.6f), 0.6f, 0.6f),
				MainEnemy<MainEnemy_Spinner>(EnemyType.MAIN_SPINNER, new Color(0.9f, 0.2f, 0.8f), 0.8f, 0.8f),
				MainEnemy<MainEnemy_Splitter>(EnemyType.MAIN_SPLITTER, new Color(0.2f, 0.9f, 0.9f), 0.8f, 0.8f),
				Row(MainEnemy<MainEnemy_Star>(EnemyType.MAIN_STAR, new Color(0.8f, 0.8f, 0.9f), 0.6f, 0.6f), 1, 0.8f, 0.6f),
				MainEnemy<MainEnemy_Static>(EnemyType.MAIN_STATIC, new Color(0.8f, 0.5f, 0.2f), 0.8f, 0.8f),
				MainEnemy<MainEnemy_Teleporter>(EnemyType.MAIN_TELEPORTER, new Color(0.6f, 0.3f, 0.9f), 0.7f, 0.7f),
				Row(MainEnemy<MainEnemy_Wall>(EnemyType.MAIN_WALL, new Color(0.6f, 0.6f, 0.6f), 0.7f, 0.5f), 2, 0.72f, 0.5f),
			};
		}

		/// <summary>
		/// A main enemy with a central piece of w x h and its barrel in front (local up, the way it
		/// faces). Fields carry a rigidbody, so their piece's trigger reaches them; every other
		/// enemy has a body collider on its own object, which is what a field looks for.
		/// </summary>
		static T MainEnemy<T>(EnemyType type, Color color, float w, float h) where T : MainEnemy {
			T e = Enemy<T>(typeof(T).Name, type, color);
			e.barrel = Obj("Barrel", e.transform, 0, h / 2 + 0.1f);
			Piece(e, 0, 0, w, h);
			if (type == EnemyType.MAIN_FIELDUP || type == EnemyType.MAIN_FIELDDOWN) {
				e.gameObject.AddComponent<Rigidbody2D>();
			} else {
				Circle(e.gameObject, Mathf.Min(w, h) / 2);
			}
			return e;
		}

		/// <summary>
		/// Adds n pieces of the given size on each side of the centre, spaced by their width.
		/// </summary>
		static T Row<T>(T e, int n, float w, float h) where T : EnemyBase {
			for (int i = 1; i <= n; i++) {
				Piece(e, -i * w, 0, w - 0.04f, h);
				Piece(e, i * w, 0, w - 0.04f, h);
			}
			return e;
		}

		static T Enemy<T>(string name, EnemyType type, Color color) where T : EnemyBase {
			T e = Prefab.Create(name).AddComponent<T>();
			e.type = type;
			e.color1 = color;
			e.color2 = Color.Lerp(color, Color.white, 0.5f);
			e.pieces = new List<EnemyPiece>();
			return e;
		}

		/// <summary>
		/// A piece of w x h at (x, y) from its enemy: its sprites, and a collider tagged "Enemy".
		/// </summary>
		static EnemyPiece Piece(EnemyBase e, float x, float y, float w, float h) {
			string name = e.gameObject.name + "_piece" + e.pieces.Count;
			GameObject go = Obj("Piece" + e.pieces.Count, e.transform, x, y);
			go.transform.localScale = new Vector3(w, h, 1f);
			go.tag = "Enemy";
			Box(go, 1f, 1f);
			EnemyPiece p = go.AddComponent<EnemyPiece>();
			p.parentEnemy = e;
			p.healthySprite = new Sprite(name + "_healthy");
			p.damagedSprite = new Sprite(name + "_damaged");
			p.veryDamagedSprite = new Sprite(name + "_veryDamaged");
			p.spriteRenderer = go.AddComponent<SpriteRenderer>();
			p.spriteRenderer.sprite = p.healthySprite;
			e.pieces.Add(p);
			return p;
		}

		//----- Helpers -----
		static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0) {
			GameObject go = new GameObject(name);
			if (parent != null) {
				go.transform.SetParent(parent, false);
			}
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		static GameObject Hide(GameObject go) {
			go.SetActive(false);
			return go;
		}

		static SpriteRenderer AddSprite(GameObject go, string sprite) {
			SpriteRenderer r = go.AddComponent<SpriteRenderer>();
			r.sprite = new Sprite(sprite);
			return r;
		}

		static void Box(GameObject go, float w, float h) {
			BoxCollider2D c = go.AddComponent<BoxCollider2D>();
			c.isTrigger = true;
			c.size = new Vector2(w, h);
		}

		static void Circle(GameObject go, float radius) {
			CircleCollider2D c = go.AddComponent<CircleCollider2D>();
			c.isTrigger = true;
			c.radius = radius;
		}
	}
}
