// Stand-in for the Unity engine: Resources, read from Resources/<path>.json beside the program.
// A file's keys are component type names; each value holds that component's public fields by name.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// The asset's T, or null when there is no file.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(Root, path + ".json");
			if (!File.Exists(file))
			{
				return null;
			}

			GameObject asset = Read(file);
			return asset as T ?? asset.GetComponent<T>();
		}

		/// <summary>
		/// Every asset of the folder, in name order.
		/// </summary>
		public static Object[] LoadAll(string path)
		{
			string folder = Path.Combine(Root, path);
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json") : new string[0];
			Array.Sort(files, StringComparer.Ordinal);
			return files.Select(file => (Object)Read(file)).ToArray();
		}

		static GameObject Read(string file)
		{
			GameObject asset = new GameObject(false);
			asset.name = Path.GetFileNameWithoutExtension(file);

			using JsonDocument document = JsonDocument.Parse(File.ReadAllText(file));
			foreach (JsonProperty entry in document.RootElement.EnumerateObject())
			{
				Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(entry.Name)).First(t => t != null);
				Component component = asset.AddComponent(type);
				foreach (JsonProperty value in entry.Value.EnumerateObject())
				{
					FieldInfo field = type.GetField(value.Name);
					field.SetValue(component, value.Value.Deserialize(field.FieldType, s_Options));
				}
			}

			return asset;
		}
	}
}
