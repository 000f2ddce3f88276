// Zastępnik (stand-in) Unity: pętla klatek na czasie symulowanym, cykl życia skryptów, procedury (coroutines),
// Invoke, SendMessage, Destroy, Instantiate z regułami kopiowania Unity i wczytywanie scen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Gra")]
[assembly: InternalsVisibleTo("Testy")]

namespace UnityEngine
{
	public static class Time
	{
		static float skala = 1;
		/// <summary>
		/// Advances only when Silnik.Klatka runs, by a fixed 1/60 s scaled by timeScale, unlike
		/// Unity, where time and deltaTime follow real elapsed time.
		/// </summary>
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get => skala; set => skala = value; }
	}

	internal static class Silnik
	{
		public const float DlugoscKlatki = 1 / 60f, KrokFizyki = 0.02f;
		internal static readonly List<GameObject> korzenie = new List<GameObject>(), zasoby = new List<GameObject>();
		internal static readonly List<MonoBehaviour> skrypty = new List<MonoBehaviour>();
		internal static readonly List<Component> komponenty = new List<Component>();
		static readonly List<Component> krokowe = new List<Component>();
		static readonly List<Coroutine> procedury = new List<Coroutine>();
		static readonly List<(MonoBehaviour kto, string metoda, float czas)> opoznione = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object obiekt, float czas)> doZniszczenia = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), (MethodInfo metoda, bool zArgumentem)> metody = new Dictionary<(Type, string), (MethodInfo, bool)>();
		internal static readonly Dictionary<int, Action> sceny = new Dictionary<int, Action>();
		public static readonly List<string> Bledy = new List<string>();
		public static Action<int> ZaladowanoScene;
		public static bool Zakonczono;
		static bool budowanie;
		static int scenaDoZaladowania = -1;
		static long klatka, faza;
		static float akumulator;

		// Czyści cały stan, jak nowe uruchomienie programu
		public static void Reset()
		{
			foreach (var o in korzenie.Concat(zasoby).ToList()) ZniszczTeraz(o);
			korzenie.Clear(); zasoby.Clear(); skrypty.Clear(); komponenty.Clear(); krokowe.Clear(); procedury.Clear(); opoznione.Clear(); doZniszczenia.Clear();
			Physics2D.Reset();
			Input.Reset();
			Bledy.Clear();
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			akumulator = 0; klatka = 0; scenaDoZaladowania = -1; Zakonczono = false;
			// A fixed seed of 0 makes every run repeatable, whereas Unity seeds its generator
			// differently on each start.
			Random.InitState(0);
			PlayerPrefs.Wczytaj();
		}

		public static void Uruchom(int scena) { Reset(); Buduj(scena); }
		public static void Zaladuj(int scena) => scenaDoZaladowania = scena;

		static void Buduj(int scena)
		{
			budowanie = true;
			try { sceny[scena](); }
			finally { budowanie = false; }
			foreach (var c in komponenty.ToList()) if (!c.obudzony) Uzupelnij(c);
			foreach (var o in korzenie.ToList()) if (o.activeInHierarchy) ObudzDrzewo(o);
			ZaladowanoScene?.Invoke(scena);
		}

		public static void Blad(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Bledy.Add(e.ToString());
			Console.Error.WriteLine("Wyjątek: " + e);
		}

		// Obiekty sceny w głąb, od korzeni, z nieaktywnymi
		public static IEnumerable<GameObject> Wszystkie()
		{
			foreach (var k in korzenie.ToList()) foreach (var o in Drzewo(k.transform)) yield return o;
		}
		static IEnumerable<GameObject> Drzewo(Transform t)
		{
			if (t.zniszczony) yield break;
			yield return t.gameObject;
			foreach (var d in t.dzieci.ToList()) foreach (var o in Drzewo(d)) yield return o;
		}

		internal static void NowyObiekt(GameObject o) => korzenie.Add(o);
		internal static void DodajKorzen(GameObject o) { if (!o.zasob && !korzenie.Contains(o)) korzenie.Add(o); }
		internal static void UsunKorzen(GameObject o) => korzenie.Remove(o);

		// Prefab: obiekt poza sceną, bez cyklu życia
		public static void Zasob(GameObject o)
		{
			korzenie.Remove(o);
			zasoby.Add(o);
			foreach (var d in Drzewo(o.transform)) d.zasob = true;
		}
		static bool Zywy(Component c) => !c.zniszczony && !c.gameObject.zasob && c.gameObject.activeInHierarchy;

		internal static void NowyKomponent(Component c, bool budz)
		{
			komponenty.Add(c);
			if (c is MonoBehaviour m) skrypty.Add(m);
			if (c.GetType().GetMethod("Krok", BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType != typeof(Component)) krokowe.Add(c);
			if (c is Collider2D k) Physics2D.kolidery.Add(k);
			if (c is Rigidbody2D r) Physics2D.ciala.Add(r);
			if (budz && !budowanie && Zywy(c)) Obudz(c);
		}

		static void Obudz(Component c)
		{
			c.obudzony = true;
			// Awakening calls only Awake on scripts, and activation calls only the empty Wlaczenie
			// hook, so OnEnable is not called here, while Unity calls OnEnable right after Awake
			// and on each re-enable.
			if (c is MonoBehaviour m) Wywolaj(m, "Awake");
			else c.Wlaczenie();
		}
		static void ObudzDrzewo(GameObject o)
		{
			foreach (var g in Drzewo(o.transform).ToList())
				if (g.activeInHierarchy && !g.zasob)
					foreach (var c in g.komponenty.ToList()) if (!c.zniszczony) { if (!c.obudzony) Obudz(c); }
		}

		internal static void ZmianaAktywnosci(GameObject o, bool aktywny)
		{
			if (budowanie || o.zasob) return;
			foreach (var g in Drzewo(o.transform).ToList())
				foreach (var c in g.komponenty.ToList())
				{
					if (c.zniszczony) continue;
					if (aktywny && g.activeInHierarchy) { if (!c.obudzony) Obudz(c); else c.Wlaczenie(); }
					else if (!aktywny)
					{
						c.Wylaczenie();
						foreach (var p in procedury) if (p.wlasciciel == c) p.koniec = true;
					}
				}
		}

		// Metoda skryptu po nazwie, z klas bazowych też; zapamiętana z liczbą argumentów
		static (MethodInfo metoda, bool zArgumentem) Metoda(Type typ, string nazwa)
		{
			if (metody.TryGetValue((typ, nazwa), out var wynik)) return wynik;
			MethodInfo m = null;
			for (var t = typ; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == nazwa);
			return metody[(typ, nazwa)] = (m, m != null && m.GetParameters().Length > 0);
		}

		internal static object Wywolaj(MonoBehaviour m, string nazwa, object argument = null)
		{
			var (metoda, zArgumentem) = Metoda(m.GetType(), nazwa);
			if (metoda == null) return null;
			try { return metoda.Invoke(m, zArgumentem ? new[] { argument } : null); }
			catch (Exception e) { Blad(e); return null; }
		}

		internal static void Wiadomosc(GameObject o, string nazwa, object argument)
		{
			foreach (var c in o.komponenty.ToList()) if (c is MonoBehaviour m && !m.zniszczony) Wywolaj(m, nazwa, argument);
		}

		// --- Procedury ---
		internal static Coroutine NowaProcedura(MonoBehaviour m, IEnumerator e)
		{
			if (e == null || !m.gameObject.activeInHierarchy) return null;
			var p = new Coroutine { wlasciciel = m };
			p.stos.Push(e);
			procedury.Add(p);
			Krok(p);
			return p;
		}

		static void Krok(Coroutine p)
		{
			while (true)
			{
				if (p.stos.Count == 0) { p.koniec = true; return; }
				var e = p.stos.Peek();
				bool dalej;
				try { dalej = e.MoveNext(); }
				catch (Exception ex) { Blad(ex); p.koniec = true; return; }
				if (!dalej) { p.stos.Pop(); continue; }
				if (e.Current is IEnumerator pod) { p.stos.Push(pod); continue; }
				p.czekanie = e.Current;
				p.faza = e.Current == null ? klatka : faza;
				if (e.Current is WaitForSeconds w) p.czas = Time.time + w.sekundy;
				return;
			}
		}

		static void Wznow(Func<Coroutine, bool> gotowa)
		{
			faza++;
			foreach (var p in procedury.ToList())
			{
				if (p.koniec) continue;
				if (!p.wlasciciel || !p.wlasciciel.gameObject.activeInHierarchy) { p.koniec = true; continue; }
				if (gotowa(p)) Krok(p);
			}
			procedury.RemoveAll(p => p.koniec);
		}

		internal static void Opoznij(MonoBehaviour m, string metoda, float czas) => opoznione.Add((m, metoda, Time.time + czas));

		// --- Niszczenie ---
		internal static void Zniszcz(Object o, float czas) { if (o) doZniszczenia.Add((o, Time.time + czas)); }

		static void ZniszczTeraz(Object o)
		{
			if (o is null || o.zniszczony) return;
			if (o is GameObject g)
			{
				foreach (var d in g.transform.dzieci.ToList()) ZniszczTeraz(d.gameObject);
				// Unity calls OnDisable before OnDestroy on active scripts, but here only
				// OnDestroy runs.
				foreach (var c in g.komponenty.ToList()) if (c is MonoBehaviour m && m.obudzony) Wywolaj(m, "OnDestroy");
				foreach (var c in g.komponenty) c.zniszczony = true;
				if (g.transform.parent != null) g.transform.parent.dzieci.Remove(g.transform);
				korzenie.Remove(g);
				g.zniszczony = true;
			}
			else if (o is Component c && !(o is Transform))
			{
				if (c is MonoBehaviour m && m.obudzony) Wywolaj(m, "OnDestroy");
				c.zniszczony = true;
				c.gameObject.komponenty.Remove(c);
			}
			else if (!(o is Component)) o.zniszczony = true;
		}

		static void Sprzatanie()
		{
			skrypty.RemoveAll(x => x.zniszczony);
			komponenty.RemoveAll(x => x.zniszczony);
			krokowe.RemoveAll(x => x.zniszczony);
			Physics2D.kolidery.RemoveAll(x => x.zniszczony);
			Physics2D.ciala.RemoveAll(x => x.zniszczony);
		}

		// --- Klatka ---
		public static void Klatka()
		{
			klatka++;
			Time.deltaTime = DlugoscKlatki * Time.timeScale;
			Time.time += Time.deltaTime;

			// Starty aż do wyczerpania: skrypt włączony w Start innego zaczyna jeszcze przed Update
			for (var czekajace = Czekajace(); czekajace.Count > 0; czekajace = Czekajace())
				foreach (var m in czekajace)
				{
					m.rozpoczety = true;
					var wynik = Wywolaj(m, "Start");
					if (wynik is IEnumerator e) NowaProcedura(m, e);
				}

			akumulator += Time.deltaTime;
			while (akumulator >= KrokFizyki - 1e-6f)
			{
				akumulator -= KrokFizyki;
				Physics2D.Krok(KrokFizyki);
				Wznow(p => p.czekanie is WaitForFixedUpdate);
			}

			Wszystkim("Update");
			Wznow(p => p.czekanie == null ? p.faza < klatka : p.czekanie is WaitForSeconds ? Time.time >= p.czas : p.czekanie is Coroutine k && k.koniec);
			foreach (var c in krokowe.ToList()) if (Zywy(c)) c.Krok(Time.deltaTime);
			Wszystkim("LateUpdate");
			// Jak w Unity: zniszczenie po pętli Update, przed końcem klatki
			foreach (var z in doZniszczenia.Where(z => Time.time >= z.czas).ToList())
			{
				doZniszczenia.Remove(z);
				ZniszczTeraz(z.obiekt);
			}
			Wznow(p => p.czekanie is WaitForEndOfFrame && p.faza < faza);

			foreach (var o in opoznione.Where(o => Time.time >= o.czas).ToList())
			{
				opoznione.Remove(o);
				if (o.kto) Wywolaj(o.kto, o.metoda);
			}
			if (scenaDoZaladowania >= 0)
			{
				int s = scenaDoZaladowania;
				scenaDoZaladowania = -1;
				foreach (var o in korzenie.Where(o => !o.trwaly).Concat(zasoby).ToList()) ZniszczTeraz(o);
				zasoby.Clear();
				doZniszczenia.RemoveAll(z => !z.obiekt);
				Buduj(s);
			}
			Sprzatanie();
			Input.KoniecKlatki();
		}

		static List<MonoBehaviour> Czekajace() => skrypty.Where(m => !m.rozpoczety && m.obudzony && m.enabled && Zywy(m)).ToList();

		static void Wszystkim(string metoda)
		{
			foreach (var m in skrypty.ToList()) if (m.rozpoczety && m.enabled && Zywy(m)) Wywolaj(m, metoda);
		}

		// --- Instantiate ---
		internal static T Kopiuj<T>(T oryginal, Transform rodzic) where T : Object
		{
			var zrodlo = oryginal as GameObject ?? (oryginal as Component)?.gameObject;
			if (zrodlo == null) return (T)KopiaZasobu(oryginal);
			var mapa = new Dictionary<Object, Object>();
			var pary = new List<(Component, Component)>();
			var kopia = KopiujDrzewo(zrodlo, mapa, pary);
			kopia.name = zrodlo.name + "(Clone)";
			foreach (var (o, n) in pary) KopiujPola(o, n, mapa);
			if (!budowanie && kopia.activeInHierarchy) ObudzDrzewo(kopia);
			return (T)mapa[oryginal];
		}

		static Object KopiaZasobu(Object o)
		{
			var n = (Object)RuntimeHelpers.GetUninitializedObject(o.GetType());
			foreach (var f in Pola(o.GetType(), typeof(Object))) f.SetValue(n, f.GetValue(o));
			return n;
		}

		static GameObject KopiujDrzewo(GameObject z, Dictionary<Object, Object> mapa, List<(Component, Component)> pary)
		{
			var k = new GameObject(z.name, z.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			k.tag = z.tag; k.layer = z.layer; k.aktywny = z.activeSelf;
			k.transform.localPosition = z.transform.localPosition;
			k.transform.localRotation = z.transform.localRotation;
			k.transform.localScale = z.transform.localScale;
			mapa[z] = k; mapa[z.transform] = k.transform;
			pary.Add((z.transform, k.transform));
			foreach (var c in z.komponenty.ToList())
			{
				if (c is Transform || c.zniszczony) continue;
				var n = (Component)Activator.CreateInstance(c.GetType());
				k.Dolacz(n);
				mapa[c] = n;
				pary.Add((c, n));
				NowyKomponent(n, false);
			}
			foreach (var d in z.transform.dzieci.ToList()) KopiujDrzewo(d.gameObject, mapa, pary).transform.UstawRodzica(k.transform);
			return k;
		}

		static IEnumerable<FieldInfo> Pola(Type typ, Type granica)
		{
			for (var t = typ; t != null && t != granica; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		// Pola serializowane: publiczne lub [SerializeField], bez [NonSerialized]
		static IEnumerable<FieldInfo> Serializowane(Type typ) => Pola(typ, typeof(Component)).Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))));

		static void KopiujPola(Component o, Component n, Dictionary<Object, Object> mapa)
		{
			foreach (var f in Serializowane(o.GetType()))
			{
				var v = KopiujWartosc(f.GetValue(o), mapa, out bool ok);
				if (ok) f.SetValue(n, v);
			}
			Uzupelnij(n);
		}

		// Jak po wczytaniu przez Unity: puste tablice, listy i napisy zamiast null
		static void Uzupelnij(Component c)
		{
			foreach (var f in Serializowane(c.GetType()))
				if (f.GetValue(c) == null)
				{
					var t = f.FieldType;
					if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
					else if (t == typeof(string)) f.SetValue(c, "");
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				}
		}

		static object KopiujWartosc(object v, Dictionary<Object, Object> mapa, out bool ok)
		{
			ok = true;
			if (v == null) return null;
			if (v is Object u) return mapa.TryGetValue(u, out var m) ? m : u;
			var t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(KopiujWartosc(a.GetValue(i), mapa, out _), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) n.Add(KopiujWartosc(x, mapa, out _));
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				var n = RuntimeHelpers.GetUninitializedObject(t);
				foreach (var f in Pola(t, typeof(object))) f.SetValue(n, KopiujWartosc(f.GetValue(v), mapa, out _));
				return n;
			}
			ok = false;
			return null;
		}
	}
}
