namespace Game {
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using UnityEngine;
	using UnityEngine.SceneManagement;

	/// <summary>
	/// The start: registers the scenes, loads "Splash" and runs the text-mode player on the
	/// commands read from standard input.
	/// </summary>
	public static class Program {
		public static void Main(string[] args) {
			bool editor = false;
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--editor") {
					editor = true;
				} else if (args[i] == "--data" && i + 1 < args.Length) {
					Application.persistentDataPath = args[++i];
				} else {
					Console.Error.WriteLine("usage: Game [--editor] [--data DIR]   (or GAME_DATA_DIR=DIR)");
					Environment.Exit(2);
				}
			}
			Start(editor);
			Player.Run(Console.In);
		}

		/// <summary>
		/// With editor on the game runs as in the engine's editor: its keys and cheats work and the
		/// sign-in services stay off.
		/// </summary>
		public static void Start(bool editor) {
			Application.isEditor = editor;
			Application.platform = editor ? RuntimePlatform.LinuxEditor : RuntimePlatform.Android;
			SceneManager.RegisterScene("Splash", SplashScene.Build);
			SceneManager.RegisterScene("Level", LevelScene.Build);
			Player.showWorld = ShowWorld;
			SceneManager.LoadScene("Splash");
		}

		//----- ShowWorld -----
		/// <summary>
		/// The world part of `show`: the stage, the ship with its bars, each active enemy and prop
		/// with its pieces' health ("-" for a piece gone), and the bullets in flight.
		/// </summary>
		static void ShowWorld(TextWriter w) {
			LevelLogic level = LevelLogic.instance;
			if (level == null || level.currentStage == null) {
				return;
			}
			StageBase stage = level.currentStage;
			MatchData m = level.matchData;
			w.WriteLine("stage " + stage.stageType + " level " + (m.match_level + 1) + "-" + (m.match_subLevel + 1)
				+ (stage.stageData.stageStarted ? "" : " (not started)"));

			string ships = "";
			foreach (ShipBase ship in UnityEngine.Object.FindObjectsOfType<ShipBase>()) {
				if (ship.stage == stage) {
					ships += " " + Pos(ship.gameObject);
				}
			}
			w.WriteLine("ship" + ships + " health " + m.ship_health + "/" + m.ship_maxHealth + " shield " + Num(m.ship_shield) + "/"
				+ Num(m.ship_maxShield) + " ammo " + Num(m.ship_ammo) + "/" + Num(m.ship_maxAmmo)
				+ (level.mainStage.mainShip.shield.activeInHierarchy ? " shield up" : ""));

			List<EnemyBase> enemies = new List<EnemyBase>(stage.stageData.activeEnemies);
			enemies.AddRange(stage.stageData.activeProps);
			foreach (EnemyBase e in enemies) {
				string pieces = "";
				foreach (EnemyPiece p in e.pieces) {
					pieces += " " + (p.gameObject.activeSelf ? p.health + "/" + p.maxHealth : "-");
				}
				w.WriteLine((e.enemyData.isProp ? "prop " : "enemy ") + e.type + " " + Pos(e.gameObject) + " pieces" + pieces);
			}
			foreach (MainBullet b in UnityEngine.Object.FindObjectsOfType<MainBullet>()) {
				w.WriteLine("bullet " + b.type + " " + Pos(b.gameObject));
			}
		}

		static string Pos(GameObject go) {
			return "(" + Num(go.transform.position.x) + ", " + Num(go.transform.position.y) + ")";
		}

		static string Num(float v) {
			return v.ToString("0.00", CultureInfo.InvariantCulture);
		}
	}
}
