// Zastępnik (stand-in) Unity: nic się nie rysuje; typy grafiki, animacji, cząsteczek i dźwięku trzymają wartości.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader carrying the given name, whereas Unity's Shader.Find returns
		/// null when no shader with that name exists.
		/// </summary>
		public static Shader Find(string nazwa) => new Shader { name = nazwa };
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		internal readonly Dictionary<string, Vector2> przesuniecia = new Dictionary<string, Vector2>();
		public Material(Shader s) { name = s?.name; }
		public Material(Material m) { name = m.name; color = m.color; mainTexture = m.mainTexture; foreach (var p in m.przesuniecia) przesuniecia[p.Key] = p.Value; }
		public void SetTextureOffset(string nazwa, Vector2 v) => przesuniecia[nazwa] = v;
	}

	public class Renderer : Component
	{
		[SerializeField] bool wlaczony = true;
		[SerializeField] Material[] wspolne = new Material[0];
		[NonSerialized] bool wlasne;
		public bool enabled { get => wlaczony; set => wlaczony = value; }

		// material i materials dają kopie tylko dla tego renderera, sharedMaterials - wspólne
		void Wlasne()
		{
			if (wlasne) return;
			wlasne = true;
			wspolne = wspolne.Select(m => m == null ? null : new Material(m)).ToArray();
		}
		public Material material
		{
			get { Wlasne(); return wspolne.Length > 0 ? wspolne[0] : null; }
			set { if (wspolne.Length == 0) wspolne = new Material[1]; wspolne[0] = value; }
		}
		public Material[] materials { get { Wlasne(); return (Material[])wspolne.Clone(); } set => wspolne = (Material[])value.Clone(); }
		public Material[] sharedMaterials { get => (Material[])wspolne.Clone(); set { wspolne = (Material[])value.Clone(); wlasne = false; } }
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color32[] piksele;
		public Texture2D(int szerokosc, int wysokosc)
		{
			width = szerokosc; height = wysokosc;
			piksele = Enumerable.Repeat(new Color32(255, 255, 255, 255), szerokosc * wysokosc).ToArray();
		}
		// Wiersze od dołu, jak w Unity
		public Color32[] GetPixels32() => (Color32[])piksele.Clone();
		public void SetPixels32(Color32[] nowe)
		{
			if (nowe.Length != piksele.Length) throw new ArgumentException("SetPixels32 called with invalid number of pixels in the array");
			piksele = (Color32[])nowe.Clone();
		}
		/// <summary>
		/// The body is empty because pixels are read straight from the array, while Unity's Apply
		/// uploads the pixel changes to the GPU.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var dane = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					var p = piksele[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					dane[i] = p.r; dane[i + 1] = p.g; dane[i + 2] = p.b; dane[i + 3] = p.a;
				}
			using var strumien = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(dane, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, strumien);
			return strumien.ToArray();
		}

		public bool LoadImage(byte[] bajty)
		{
			var obraz = StbImageSharp.ImageResult.FromMemory(bajty, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			width = obraz.Width; height = obraz.Height;
			piksele = new Color32[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = (y * width + x) * 4;
					piksele[(height - 1 - y) * width + x] = new Color32(obraz.Data[i], obraz.Data[i + 1], obraz.Data[i + 2], obraz.Data[i + 3]);
				}
			// This method never returns false, while Unity's LoadImage returns false when the
			// bytes cannot be loaded as an image.
			return true;
		}
	}

	public class Sprite : Object { }

	public class Light : Behaviour
	{
		public float range = 10;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect = 16f / 9;

		internal static readonly List<Camera> kamery = new List<Camera>();
		public Camera() { kamery.Add(this); }
		/// <summary>
		/// Unlike Unity, which returns the first enabled camera tagged MainCamera, this ignores the
		/// camera's enabled flag and checks only that its object is active and not a prefab.
		/// </summary>
		public static Camera main { get { kamery.RemoveAll(k => !k); return kamery.FirstOrDefault(k => k.tag == "MainCamera" && k.gameObject.activeInHierarchy && !k.gameObject.zasob); } }

		/// <summary>
		/// Always maps as an orthographic camera from its position alone, ignoring rotation and
		/// projection mode, whereas Unity uses the camera's full projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var s = transform.position;
			return new Vector3(s.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect, s.y + (p.y / Screen.height * 2 - 1) * orthographicSize, s.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var s = transform.position;
			return new Vector3(((p.x - s.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width, ((p.y - s.y) / orthographicSize + 1) / 2 * Screen.height, p.z - s.z);
		}
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public float length = 1, speed = 1, time;
		public bool enabled, petla;
	}

	public class Animation : Behaviour
	{
		[SerializeField] List<AnimationState> stany = new List<AnimationState>();

		internal void DodajStan(string nazwa, bool petla, bool wlaczony = false) => stany.Add(new AnimationState { name = nazwa, petla = petla, enabled = wlaczony });
		public AnimationState this[string nazwa] => stany.FirstOrDefault(s => s.name == nazwa);
		public bool Play(string nazwa)
		{
			var stan = this[nazwa];
			if (stan == null) return false;
			foreach (var s in stany) s.enabled = false;
			stan.enabled = true;
			stan.time = 0;
			return true;
		}
		public void Stop() { foreach (var s in stany) { s.enabled = false; s.time = 0; } }

		internal override void Krok(float dt)
		{
			if (!enabled) return;
			foreach (var s in stany.Where(s => s.enabled))
			{
				s.time += dt * s.speed;
				if (s.time < s.length) continue;
				if (s.petla) s.time %= s.length;
				else { s.enabled = false; s.time = 0; }
			}
		}
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			internal Vector3 predkosc;
			internal float zycie, pozostalo, rozmiar;
			public float GetCurrentSize(ParticleSystem system) => rozmiar;
			public Color32 GetCurrentColor(ParticleSystem system) => new Color32(255, 255, 255, (byte)(255 * Math.Clamp(pozostalo / zycie, 0, 1)));
		}
		public struct MainModule
		{
			internal ParticleSystem system;
			public int maxParticles { get => system.maks; set => system.maks = value; }
		}

		[SerializeField] internal int maks = 100;
		[SerializeField] internal float naSekunde = 8, zycie = 2, predkosc = 2, rozmiar = 1;
		[SerializeField] internal bool odRazu = true;
		[NonSerialized] bool emisja, wstrzymany;
		[NonSerialized] float licznik;
		[NonSerialized] int numer;
		readonly List<Particle> czasteczki = new List<Particle>();

		public MainModule main => new MainModule { system = this };
		public bool isPlaying => emisja && !wstrzymany;
		public void Play() { emisja = true; wstrzymany = false; }
		public void Stop() { emisja = false; wstrzymany = false; }
		public void Simulate(float czas)
		{
			czasteczki.Clear();
			emisja = true; wstrzymany = false;
			for (float t = 0; t < czas; t += Silnik.DlugoscKlatki) Krok(Silnik.DlugoscKlatki);
			wstrzymany = true;
		}
		public int GetParticles(Particle[] tablica)
		{
			int n = Math.Min(tablica.Length, czasteczki.Count);
			czasteczki.CopyTo(0, tablica, 0, n);
			return n;
		}

		internal override void Wlaczenie() { if (odRazu && !emisja && czasteczki.Count == 0) Play(); }

		// Cząsteczki lecą wzdłuż osi up obiektu, w wachlarzu +-30 stopni, i bledną przez czas życia
		internal override void Krok(float dt)
		{
			if (wstrzymany) return;
			if (emisja)
				for (licznik += naSekunde * dt; licznik >= 1; licznik--)
				{
					if (czasteczki.Count >= maks) continue;
					var kierunek = Quaternion.AngleAxis(numer++ * 37 % 61 - 30, Vector3.forward) * transform.up;
					czasteczki.Add(new Particle { position = transform.position, predkosc = kierunek * predkosc, zycie = zycie, pozostalo = zycie, rozmiar = rozmiar });
				}
			for (int i = czasteczki.Count - 1; i >= 0; i--)
			{
				var c = czasteczki[i];
				c.position += c.predkosc * dt;
				c.pozostalo -= dt;
				if (c.pozostalo <= 0) czasteczki.RemoveAt(i);
				else czasteczki[i] = c;
			}
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		[NonSerialized] bool gra;
		/// <summary>
		/// Stays true until Stop or deactivation, while in Unity isPlaying turns false once a
		/// non-looping clip finishes.
		/// </summary>
		public bool isPlaying => gra;
		// Każde rozpoczęte granie drukuje wiersz, bo nic tu nie słychać
		public void Play() { gra = clip != null; if (gra) Console.WriteLine("Dźwięk: " + clip.name); }
		public void Stop() => gra = false;
		internal override void Wlaczenie() { if (playOnAwake) Play(); }
		internal override void Wylaczenie() => gra = false;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}
}
