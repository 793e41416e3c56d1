// Stand-in for Unity's engine (not rebuilt here): Debug, Application, PlayerPrefs, JsonUtility,
// assets (TextAsset, Resources, Texture, Material, Shader, AudioClip), audio without a sound
// device, ParticleSystem, PlayableDirector and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Engine.Log.WriteLine(message);
		public static void LogError(object message) => Engine.Log.WriteLine("Error: " + message);
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

	public enum KeyCode { Escape = 27 }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string identifier => "com.example.ballista";
		public static int targetFrameRate { get; set; }

		/// <summary>The folder named by GAME_SAVE_DIR, else BallistaGame under the user's local data.</summary>
		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BallistaGame") : dir;
			}
		}

		/// <summary>No browser here: the URL is logged.</summary>
		public static void OpenURL(string url) => Engine.Log.WriteLine("OpenURL " + url);

		/// <summary>Ends the player (Engine.QuitRequested).</summary>
		public static void Quit() => Engine.QuitRequested = true;
	}

	/// <summary>
	/// Saved values, written through to prefs.json in Application.persistentDataPath.
	/// </summary>
	public class PlayerPrefs
	{
		static Dictionary<string, string> store;

		static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
		static Dictionary<string, string> S { get { if (store == null) Load(); return store; } }

		internal static void Load() => store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(S));
		}

		public static bool HasKey(string key) => S.ContainsKey(key);
		public static string GetString(string key, string defaultValue = "") => S.TryGetValue(key, out var v) ? v : defaultValue;

		public static void SetString(string key, string value) { S[key] = value; Save(); }
		public static void DeleteKey(string key) { S.Remove(key); Save(); }

		public static void DeleteAll()
		{
			store = new Dictionary<string, string>();
			Save();
		}
	}

	/// <summary>Public fields by their exact names.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; }
	}

	public static class Resources
	{
		/// <summary>No art ships: a blank Texture named after the path (null for other asset kinds).</summary>
		public static T Load<T>(string path) where T : Object => new Texture { name = path } as T;

		/// <summary>Nothing is held in memory here.</summary>
		public static void UnloadAsset(Object assetToUnload) { }
	}

	public class Texture : Object
	{
		internal Texture() { }

		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public enum TextureFormat { Alpha8 = 1 }

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			format = textureFormat;
		}

		internal readonly TextureFormat format;
		internal byte[] data;

		public void LoadRawTextureData(byte[] data) => this.data = data;

		/// <summary>Nothing to upload without a graphics device.</summary>
		public void Apply() { }
	}

	/// <summary>Holds the values set on it by shader property id.</summary>
	public class Material : Object
	{
		internal readonly Dictionary<int, object> values = new Dictionary<int, object>();

		public void SetTexture(int nameID, Texture value) => values[nameID] = value;
		public void SetFloat(int nameID, float value) => values[nameID] = value;
		public void SetVector(int nameID, Vector4 value) => values[nameID] = value;
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		/// <summary>The same id for the same name.</summary>
		public static int PropertyToID(string name) => ids.TryGetValue(name, out var id) ? id : ids[name] = ids.Count + 1;
	}

	public class AudioClip : Object
	{
		AudioClip() { }

		public static AudioClip Create(string name) => new AudioClip { name = name };
	}

	/// <summary>Holds the clip, volume, time, loop and playing state; there is no sound device.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float time { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class ParticleSystem : Component { }

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	/// <summary>AddComponent adds the required component first when the object lacks it.</summary>
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;

		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class HideInInspector : Attribute { }
}

namespace UnityEngine.Playables
{
	/// <summary>Timelines do not run here: Play and Stop do nothing.</summary>
	public class PlayableDirector : Behaviour
	{
		public void Play() { }
		public void Stop() { }
	}
}
