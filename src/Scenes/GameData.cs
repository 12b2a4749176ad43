using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Reads the game's data files (src/Data, copied next to the program) into the objects the
	/// engine kept as assets: ConfigLevel, ConfigUI, an EnemyPatternList per stage and the
	/// translations. Public fields are read, enums as numbers, missing keys keep their defaults.
	/// References to engine objects (sprites, prefabs) are not in the files and are left unset:
	/// the Level scene fills them in after loading.
	/// </summary>
	public static class GameData
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SkipEngineReferences } }
		};

		public static ConfigLevel LoadConfigLevel()
		{
			return Load<ConfigLevel>("ConfigLevel.json");
		}

		public static ConfigUI LoadConfigUI()
		{
			return Load<ConfigUI>("ConfigUI.json");
		}

		/// <summary>
		/// The enemies list is left unset: the scene sets the stage's prefabs in the order the
		/// patterns' indices use.
		/// </summary>
		public static EnemyPatternList LoadPatterns(string file)
		{
			return Load<EnemyPatternList>(file);
		}

		/// <summary>
		/// A file of {"Key": {"en": "...", "es": "..."}, ...} objects.
		/// </summary>
		public static Dictionary<string, TextTranslation> LoadTexts(string file)
		{
			return Load<Dictionary<string, TextTranslation>>(file);
		}

		private static T Load<T>(string file)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Data", file);
			return JsonSerializer.Deserialize<T>(File.ReadAllText(path), options);
		}

		/// <summary>
		/// Drops members that hold engine objects (or lists of them), which the scene sets; the
		/// ScriptableObjects themselves (ConfigLevel, TextTranslation, ...) are read like plain
		/// objects.
		/// </summary>
		private static void SkipEngineReferences(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object)
			{
				return;
			}
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				if (IsEngineReference(info.Properties[i].PropertyType))
				{
					info.Properties.RemoveAt(i);
				}
			}
		}

		private static bool IsEngineReference(Type type)
		{
			if (type.IsGenericType)
			{
				foreach (Type argument in type.GetGenericArguments())
				{
					if (IsEngineReference(argument))
					{
						return true;
					}
				}
				return false;
			}
			return typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type);
		}
	}
}
