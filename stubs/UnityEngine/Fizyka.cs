// Zastępnik (stand-in) Unity: fizyka 2D (koła i prostokąty w świecie, ciała poruszane prędkością, bez odpowiedzi
// na zderzenia; zapytania i komunikaty wyzwalaczy i zderzeń) oraz promień 3D na elipsoidę MeshCollider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		internal Vector2 Srodek => transform.TransformPoint(offset);
		internal virtual bool Zawiera(Vector2 p) => false;
		internal virtual float Promien => 0;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float PromienSwiata { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		internal override bool Zawiera(Vector2 p) => Vector2.Distance(p, Srodek) <= PromienSwiata;
		internal override float Promien => PromienSwiata;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal Vector2 Polowa { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2; } }
		internal float Kat => transform.eulerAngles.z;
		internal override bool Zawiera(Vector2 p) { var l = Fizyka.Lokalnie(p, Srodek, Kat); var h = Polowa; return Math.Abs(l.x) <= h.x && Math.Abs(l.y) <= h.y; }
		internal override float Promien => Polowa.magnitude;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1;
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform => collider ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D h) => h.collider;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Transform transform;
		public GameObject gameObject => transform.gameObject;
	}

	// Geometria: prostokąty obrócone o kąt z i koła, w płaszczyźnie xy
	internal static class Fizyka
	{
		public static Vector2 Lokalnie(Vector2 p, Vector2 srodek, float kat)
		{
			float r = -kat * Mathf.Deg2Rad, c = MathF.Cos(r), s = MathF.Sin(r);
			var d = p - srodek;
			return new Vector2(d.x * c - d.y * s, d.x * s + d.y * c);
		}
		static Vector2 Obroc(Vector2 v, float kat) { float r = kat * Mathf.Deg2Rad, c = MathF.Cos(r), s = MathF.Sin(r); return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c); }

		public static bool KoloProstokat(Vector2 k, float promien, Vector2 srodek, Vector2 polowa, float kat)
		{
			var l = Lokalnie(k, srodek, kat);
			var najblizszy = new Vector2(Mathf.Clamp(l.x, -polowa.x, polowa.x), Mathf.Clamp(l.y, -polowa.y, polowa.y));
			return Vector2.Distance(l, najblizszy) <= promien;
		}

		static Vector2[] Rogi(Vector2 s, Vector2 h, float kat) => new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }.Select(v => s + Obroc(v, kat)).ToArray();

		public static bool ProstokatProstokat(Vector2 s1, Vector2 h1, float k1, Vector2 s2, Vector2 h2, float k2)
		{
			Vector2[] a = Rogi(s1, h1, k1), b = Rogi(s2, h2, k2);
			foreach (var os in new[] { Obroc(Vector2.right, k1), Obroc(Vector2.up, k1), Obroc(Vector2.right, k2), Obroc(Vector2.up, k2) })
			{
				float amin = a.Min(p => p.x * os.x + p.y * os.y), amax = a.Max(p => p.x * os.x + p.y * os.y);
				float bmin = b.Min(p => p.x * os.x + p.y * os.y), bmax = b.Max(p => p.x * os.x + p.y * os.y);
				if (amax < bmin || bmax < amin) return false;
			}
			return true;
		}

		// Dokładny test kształtów; wstępny test okręgów robi Physics2D.Krok
		public static bool Nachodzi(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D ka && b is CircleCollider2D kb) return true;
			if (a is CircleCollider2D k1 && b is BoxCollider2D p1) return KoloProstokat(k1.Srodek, k1.PromienSwiata, p1.Srodek, p1.Polowa, p1.Kat);
			if (a is BoxCollider2D p2 && b is CircleCollider2D k2) return KoloProstokat(k2.Srodek, k2.PromienSwiata, p2.Srodek, p2.Polowa, p2.Kat);
			var x = (BoxCollider2D)a; var y = (BoxCollider2D)b;
			return ProstokatProstokat(x.Srodek, x.Polowa, x.Kat, y.Srodek, y.Polowa, y.Kat);
		}

		// Odległość wzdłuż promienia do kształtu albo -1
		public static float Promien(Collider2D c, Vector2 start, Vector2 kierunek, float dlugosc)
		{
			if (c.Zawiera(start)) return 0;
			float t;
			if (c is CircleCollider2D k)
			{
				var d = start - k.Srodek;
				float b = d.x * kierunek.x + d.y * kierunek.y, cc = d.x * d.x + d.y * d.y - k.PromienSwiata * k.PromienSwiata, delta = b * b - cc;
				if (delta < 0) return -1;
				t = -b - MathF.Sqrt(delta);
			}
			else
			{
				var p = (BoxCollider2D)c;
				var o = Lokalnie(start, p.Srodek, p.Kat);
				var kier = Lokalnie(kierunek, Vector2.zero, p.Kat);
				var h = p.Polowa;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				for (int i = 0; i < 2; i++)
				{
					float oo = i == 0 ? o.x : o.y, kk = i == 0 ? kier.x : kier.y, hh = i == 0 ? h.x : h.y;
					if (MathF.Abs(kk) < 1e-8f) { if (MathF.Abs(oo) > hh) return -1; continue; }
					float t1 = (-hh - oo) / kk, t2 = (hh - oo) / kk;
					tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
				}
				if (tmin > tmax) return -1;
				t = tmin;
			}
			return t >= 0 && t <= dlugosc ? t : -1;
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool queriesStartInColliders = true;
		internal static readonly List<Collider2D> kolidery = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> ciala = new List<Rigidbody2D>();
		static HashSet<(Collider2D, Collider2D)> styki = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() { kolidery.Clear(); ciala.Clear(); styki.Clear(); queriesStartInColliders = true; }

		static IEnumerable<Collider2D> Aktywne(int maska) => kolidery.Where(c => !c.zniszczony && c.enabled && !c.gameObject.zasob && c.gameObject.activeInHierarchy && (maska & 1 << c.gameObject.layer) != 0).ToList();

		public static RaycastHit2D Raycast(Vector2 start, Vector2 kierunek, float dlugosc) => Raycast(start, kierunek, dlugosc, DefaultRaycastLayers);
		public static RaycastHit2D Raycast(Vector2 start, Vector2 kierunek, float dlugosc, int maska)
		{
			var wynik = new RaycastHit2D();
			float najblizej = float.PositiveInfinity;
			kierunek = kierunek.normalized;
			foreach (var c in Aktywne(maska))
			{
				if (!queriesStartInColliders && c.Zawiera(start)) continue;
				float t = Fizyka.Promien(c, start, kierunek, dlugosc);
				if (t >= 0 && t < najblizej) { najblizej = t; wynik = new RaycastHit2D { collider = c, distance = t, point = start + kierunek * t }; }
			}
			return wynik;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 punkt, float promien, int maska) =>
			Aktywne(maska).Where(c => c is CircleCollider2D k ? Vector2.Distance(punkt, k.Srodek) <= promien + k.PromienSwiata : Fizyka.KoloProstokat(punkt, promien, c.Srodek, ((BoxCollider2D)c).Polowa, ((BoxCollider2D)c).Kat)).ToArray();

		/// <summary>
		/// With no mask given, this stub tests every layer (~0); Unity's default mask is
		/// DefaultRaycastLayers, which leaves out Ignore Raycast.
		/// </summary>
		public static Collider2D[] OverlapBoxAll(Vector2 punkt, Vector2 rozmiar, float kat) => OverlapBoxAll(punkt, rozmiar, kat, ~0);
		public static Collider2D[] OverlapBoxAll(Vector2 punkt, Vector2 rozmiar, float kat, int maska) =>
			Aktywne(maska).Where(c => c is CircleCollider2D k ? Fizyka.KoloProstokat(k.Srodek, k.PromienSwiata, punkt, rozmiar / 2, kat) : Fizyka.ProstokatProstokat(punkt, rozmiar / 2, kat, c.Srodek, ((BoxCollider2D)c).Polowa, ((BoxCollider2D)c).Kat)).ToArray();

		// Krok fizyki: ruch ciał, potem nowe i zakończone styki
		internal static void Krok(float dt)
		{
			foreach (var r in ciala.ToList())
				if (!r.zniszczony && !r.gameObject.zasob && r.gameObject.activeInHierarchy)
				{
					// Bodies only move by velocity here, with no gravity, no use of mass and no
					// pushing apart of overlapping colliders, unlike Unity's solver.
					r.transform.position += (Vector3)(r.velocity * dt);
					if (r.angularVelocity != 0) r.transform.rotation = Quaternion.AngleAxis(r.angularVelocity * dt, Vector3.forward) * r.transform.rotation;
				}
			// Every layer pair is tested here; Unity would also apply the layer collision matrix.
			var lista = Aktywne(~0).Select(c => (c, cialo: c.attachedRigidbody, srodek: c.Srodek, promien: c.Promien)).ToArray();
			var teraz = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < lista.Length; i++)
				for (int j = i + 1; j < lista.Length; j++)
				{
					var (a, ra, sa, pa) = lista[i]; var (b, rb, sb, pb) = lista[j];
					if (ra is null && rb is null || ReferenceEquals(ra, rb)) continue;
					float dx = sa.x - sb.x, dy = sa.y - sb.y, r = pa + pb;
					if (dx * dx + dy * dy <= r * r && Fizyka.Nachodzi(a, b)) teraz.Add((a, b));
				}
			var stare = styki;
			styki = teraz;
			foreach (var (a, b) in teraz) if (!stare.Contains((a, b))) Wyslij(a, b, true);
			// Exit messages are sent only for pairs that include a trigger, and no Stay message is
			// sent; Unity also sends OnCollisionExit2D and the Stay callbacks.
			foreach (var (a, b) in stare) if (!teraz.Contains((a, b)) && a && b && (a.isTrigger || b.isTrigger)) Wyslij(a, b, false);
		}

		static void Wyslij(Collider2D a, Collider2D b, bool wejscie)
		{
			foreach (var (ten, inny) in new[] { (a, b), (b, a) })
			{
				if (!ten || !inny) continue;
				var odbiorcy = new List<GameObject> { ten.gameObject };
				var cialo = ten.attachedRigidbody;
				if (cialo && cialo.gameObject != ten.gameObject) odbiorcy.Add(cialo.gameObject);
				object argument = inny;
				string metoda = wejscie ? "OnTriggerEnter2D" : "OnTriggerExit2D";
				if (!a.isTrigger && !b.isTrigger)
				{
					var rb = inny.attachedRigidbody;
					argument = new Collision2D { collider = inny, transform = rb ? rb.transform : inny.transform };
					metoda = "OnCollisionEnter2D";
				}
				foreach (var o in odbiorcy) if (o) Silnik.Wiadomosc(o, metoda, argument);
			}
		}
	}

	public class Collider : Component { }

	// Bryła "Sphere" edytora: elipsoida kuli Unity o średnicy 1 pod swoim transformem
	public class MeshCollider : Collider
	{
		/// <summary>
		/// This stub derives bounds from the transform's position and scale alone, where Unity
		/// takes it from the mesh.
		/// </summary>
		public Bounds bounds { get { var s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider ? collider.transform : null;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 start, Vector3 kierunek, out RaycastHit trafienie, float dlugosc)
		{
			trafienie = new RaycastHit();
			float najblizej = float.PositiveInfinity;
			kierunek = kierunek / kierunek.magnitude;
			// Every MeshCollider is treated as a sphere of diameter 1 in its own local space, with
			// no layer mask; Unity tests the actual mesh and applies DefaultRaycastLayers.
			foreach (var m in Silnik.komponenty.OfType<MeshCollider>().Where(m => !m.zniszczony && !m.gameObject.zasob && m.gameObject.activeInHierarchy).ToList())
			{
				var o = m.transform.InverseTransformPoint(start);
				var d = m.transform.InverseTransformVector(kierunek);
				float a = Vector3.Dot(d, d), b = Vector3.Dot(o, d), c = Vector3.Dot(o, o) - 0.25f, delta = b * b - a * c;
				if (delta < 0) continue;
				float t = (-b - MathF.Sqrt(delta)) / a;
				// A ray that starts inside the sphere hits its far side here, whereas Unity's
				// Physics.Raycast does not detect a collider that contains the origin.
				if (t < 0) t = (-b + MathF.Sqrt(delta)) / a;
				if (t < 0 || t > dlugosc || t >= najblizej) continue;
				najblizej = t;
				trafienie = new RaycastHit { point = start + kierunek * t, distance = t, collider = m };
			}
			return trafienie.collider;
		}
	}
}
