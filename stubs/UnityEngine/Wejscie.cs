// Zastępnik (stand-in) Unity: Input (ustawiany przez program startowy), PlayerPrefs w pliku, Application,
// SceneManager i Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode { Escape, Q, E, R, Alpha2 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { WindowsEditor, WindowsPlayer }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> wcisniete = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> osie = new Dictionary<string, float>();
		internal static readonly List<Touch> dotyki = new List<Touch>();
		internal static bool myszWcisnieta, myszTrzymana, myszPuszczona;

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode k) => wcisniete.Contains(k);
		public static float GetAxis(string nazwa) => osie.TryGetValue(nazwa, out var v) ? v : 0;
		/// <summary>
		/// Only button 0 can report true here, and these three methods give false for any other
		/// index, unlike Unity, which tracks other mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int i) => i == 0 && myszWcisnieta;
		public static bool GetMouseButton(int i) => i == 0 && myszTrzymana;
		public static bool GetMouseButtonUp(int i) => i == 0 && myszPuszczona;
		public static int touchCount => dotyki.Count;
		public static Touch GetTouch(int i) => dotyki[i];

		// Zdarzenia jednej klatki gasną po niej
		internal static void KoniecKlatki()
		{
			wcisniete.Clear();
			myszWcisnieta = myszPuszczona = false;
			dotyki.Clear();
		}
		internal static void Reset()
		{
			KoniecKlatki();
			osie.Clear();
			myszTrzymana = false;
			mousePosition = Vector3.zero;
		}
	}

	public static class PlayerPrefs
	{
		const string Plik = "PlayerPrefs.json";
		static Dictionary<string, string[]> wartosci = new Dictionary<string, string[]>();

		internal static void Wczytaj() => wartosci = File.Exists(Plik) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(Plik)) : new Dictionary<string, string[]>();
		static void Zapisz() => File.WriteAllText(Plik, JsonSerializer.Serialize(wartosci));
		/// <summary>
		/// Every set rewrites PlayerPrefs.json at once, while Unity keeps changes in memory until
		/// Save or quitting.
		/// </summary>
		static void Ustaw(string klucz, string typ, string v) { wartosci[klucz] = new[] { typ, v }; Zapisz(); }
		static string Daj(string klucz, string typ) => wartosci.TryGetValue(klucz, out var v) && v[0] == typ ? v[1] : null;

		public static void SetInt(string klucz, int v) => Ustaw(klucz, "i", v.ToString());
		public static void SetFloat(string klucz, float v) => Ustaw(klucz, "f", v.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		public static void SetString(string klucz, string v) => Ustaw(klucz, "s", v);
		public static int GetInt(string klucz) => int.TryParse(Daj(klucz, "i"), out var v) ? v : 0;
		public static float GetFloat(string klucz) => float.TryParse(Daj(klucz, "f"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0;
		public static string GetString(string klucz) => Daj(klucz, "s") ?? "";
		public static bool HasKey(string klucz) => wartosci.ContainsKey(klucz);
		public static void DeleteKey(string klucz) { if (wartosci.Remove(klucz)) Zapisz(); }
	}

	public static class Application
	{
		public static bool isEditor => true;
		public static RuntimePlatform platform => RuntimePlatform.WindowsEditor;
		/// <summary>
		/// Prints the address instead of opening it.
		/// </summary>
		public static void OpenURL(string adres) => Console.WriteLine("Otwarto adres: " + adres);
		public static void Quit() => Silnik.Zakonczono = true;
	}

	public static class Screen
	{
		public static int width => 1920;
		public static int height => 1080;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int scena) => Silnik.Zaladuj(scena);
	}
}
