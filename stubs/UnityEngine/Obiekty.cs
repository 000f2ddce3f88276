// Zastępnik (stand-in) Unity: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, atrybuty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	public class Object
	{
		internal bool zniszczony;
		public virtual string name { get; set; }

		static bool Pusty(Object o) => o is null || o.zniszczony;
		public static bool operator ==(Object a, Object b) => Pusty(a) || Pusty(b) ? Pusty(a) && Pusty(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o is null && zniszczony;
		public override int GetHashCode() => base.GetHashCode();
		public static implicit operator bool(Object o) => !Pusty(o);

		public static void Destroy(Object o) => Silnik.Zniszcz(o, 0);
		public static void Destroy(Object o, float czas) => Silnik.Zniszcz(o, czas);
		public static void DontDestroyOnLoad(Object o)
		{
			var obiekt = o is Component c ? c.gameObject : o as GameObject;
			// Marks the whole hierarchy through its root, whereas Unity's DontDestroyOnLoad only
			// works for root objects or components on them.
			if (obiekt) obiekt.transform.root.gameObject.trwaly = true;
		}
		public static T Instantiate<T>(T oryginal) where T : Object => Silnik.Kopiuj(oryginal, null);
		public static T Instantiate<T>(T oryginal, Vector3 pozycja, Quaternion obrot) where T : Object
		{
			var kopia = Silnik.Kopiuj(oryginal, null);
			var t = kopia is Component c ? c.transform : (kopia as GameObject).transform;
			t.position = pozycja;
			t.rotation = obrot;
			return kopia;
		}
	}

	public class GameObject : Object
	{
		string nazwa;
		internal bool aktywny = true;
		internal bool trwaly, zasob;
		internal readonly List<Component> komponenty = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; internal set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] typy)
		{
			nazwa = name;
			transform = (Transform)Activator.CreateInstance(typy.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			transform.gameObject = this;
			komponenty.Add(transform);
			Silnik.NowyObiekt(this);
			foreach (var t in typy) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public override string name { get => nazwa; set => nazwa = value; }
		public GameObject gameObject => this;
		public bool activeSelf => aktywny;
		public bool activeInHierarchy => aktywny && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool wartosc)
		{
			if (aktywny == wartosc) return;
			bool przed = activeInHierarchy;
			aktywny = wartosc;
			if (przed != activeInHierarchy) Silnik.ZmianaAktywnosci(this, wartosc);
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type typ) => komponenty.FirstOrDefault(c => !c.zniszczony && typ.IsInstanceOfType(c));
		public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type typ)
		{
			var c = (Component)Activator.CreateInstance(typ);
			Dolacz(c);
			Silnik.NowyKomponent(c, true);
			return c;
		}
		internal void Dolacz(Component c) { c.gameObject = this; komponenty.Add(c); }

		/// <summary>
		/// Silently does nothing when no script has the method, whereas Unity's SendMessage by
		/// default requires a receiver and logs an error.
		/// </summary>
		public void SendMessage(string metoda, object argument) => Silnik.Wiadomosc(this, metoda, argument);

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// A tag that is not defined gives an empty result here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Silnik.Wszystkie().Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		/// <summary>
		/// This is read-only here, while Unity's Component.tag can also be set.
		/// </summary>
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>()
		{
			var wynik = new List<T>();
			Zbierz(transform, wynik);
			return wynik.ToArray();
		}
		// Sam obiekt zawsze, dzieci tylko aktywne
		static void Zbierz<T>(Transform t, List<T> wynik)
		{
			foreach (var c in t.gameObject.komponenty) if (!c.zniszczony && c is T x) wynik.Add(x);
			foreach (var d in t.dzieci) if (d.gameObject.activeSelf) Zbierz(d, wynik);
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		internal bool obudzony;

		// Wewnętrzne zaczepy silnika dla komponentów zastępnika (dźwięk, animacja, cząsteczki)
		internal virtual void Wlaczenie() { }
		internal virtual void Wylaczenie() { }
		internal virtual void Krok(float dt) { }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool wlaczony = true;
		public bool enabled
		{
			get => wlaczony;
			// Only stores the flag, so unlike Unity, changing enabled calls neither OnEnable nor
			// OnDisable.
			set { wlaczony = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool rozpoczety;

		public Coroutine StartCoroutine(IEnumerator procedura) => Silnik.NowaProcedura(this, procedura);
		public Coroutine StartCoroutine(string metoda) => StartCoroutine(metoda, null);
		public Coroutine StartCoroutine(string metoda, object argument) => StartCoroutine((IEnumerator)Silnik.Wywolaj(this, metoda, argument));
		public void Invoke(string metoda, float czas) => Silnik.Opoznij(this, metoda, czas);
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour wlasciciel;
		internal readonly Stack<IEnumerator> stos = new Stack<IEnumerator>();
		internal object czekanie;
		internal float czas;
		internal long faza;
		internal bool koniec;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float sekundy; public WaitForSeconds(float s) { sekundy = s; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class Transform : Component
	{
		Vector3 pozycja, skala = Vector3.one;
		Quaternion obrot = Quaternion.identity;
		Transform rodzic;
		internal readonly List<Transform> dzieci = new List<Transform>();

		public Vector3 localPosition { get => pozycja; set => pozycja = value; }
		public Quaternion localRotation { get => obrot; set => obrot = value; }
		public Vector3 localScale { get => skala; set => skala = value; }
		public int childCount => dzieci.Count;
		public Transform GetChild(int i) => dzieci[i];
		/// <summary>
		/// Matches direct children by exact name only, while Unity's Find also accepts
		/// slash-separated paths to deeper descendants.
		/// </summary>
		public Transform Find(string nazwa) => dzieci.FirstOrDefault(d => d.name == nazwa);
		public Transform root => rodzic == null ? this : rodzic.root;

		public Transform parent { get => rodzic; set => SetParent(value); }
		public void SetParent(Transform nowy) => SetParent(nowy, true);
		public void SetParent(Transform nowy, bool zachowaj)
		{
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			bool przed = gameObject.activeInHierarchy;
			UstawRodzica(nowy);
			if (zachowaj)
			{
				position = p;
				rotation = r;
				var sr = rodzic == null ? Vector3.one : rodzic.lossyScale;
				localScale = new Vector3(Dziel(s.x, sr.x), Dziel(s.y, sr.y), Dziel(s.z, sr.z));
			}
			if (przed != gameObject.activeInHierarchy) Silnik.ZmianaAktywnosci(gameObject, !przed);
		}
		static float Dziel(float a, float b) => MathF.Abs(b) < 1e-8f ? a : a / b;
		internal void UstawRodzica(Transform nowy)
		{
			if (rodzic != null) rodzic.dzieci.Remove(this);
			else Silnik.UsunKorzen(gameObject);
			rodzic = nowy;
			if (nowy != null) nowy.dzieci.Add(this);
			else Silnik.DodajKorzen(gameObject);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			var w = pozycja + obrot * Vector3.Scale(skala, p);
			return rodzic == null ? w : rodzic.TransformPoint(w);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (rodzic != null) p = rodzic.InverseTransformPoint(p);
			var l = Quaternion.Inverse(obrot) * (p - pozycja);
			return new Vector3(Dziel(l.x, skala.x), Dziel(l.y, skala.y), Dziel(l.z, skala.z));
		}
		public Vector3 InverseTransformVector(Vector3 v) => InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero);

		public Vector3 position
		{
			get => rodzic == null ? pozycja : rodzic.TransformPoint(pozycja);
			set => pozycja = rodzic == null ? value : rodzic.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => rodzic == null ? obrot : rodzic.rotation * obrot;
			set => obrot = rodzic == null ? value : Quaternion.Inverse(rodzic.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => rodzic == null ? skala : Vector3.Scale(rodzic.lossyScale, skala);
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
	}

	public class RectTransform : Transform
	{
		[SerializeField] Vector2 rozmiar = new Vector2(100, 100);
		public Vector2 sizeDelta { get => rozmiar; set => rozmiar = value; }
	}
}
