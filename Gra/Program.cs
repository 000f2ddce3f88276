/*
 * Runs the game as a console loop. Start registers the four scene builders with Silnik, loads
 * scene 0 and runs one frame; Main then passes each input line to Wykonaj until input ends or
 * Wykonaj returns false. Wykonaj turns commands into button clicks, text entry, hover, key, axis
 * and mouse input, and then runs the frames. Ekran prints the active visible objects and the state
 * of whichever editor, level or start screen is present. The ZaladowanoScene callback stores the
 * loaded scene number and sets wczytano, which Wykonaj reads to run one extra frame after each
 * load.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Program startowy: sceny, klatki i polecenia gracza, jedno na wiersz
public static class Gra
{
	public static int scena;
	static bool wczytano;

	public static void Main()
	{
		Start();
		string linia;
		while ((linia = Console.ReadLine()) != null && Wykonaj(linia)) { }
	}

	public static void Start()
	{
		Silnik.sceny[0] = Scena0.Buduj;
		Silnik.sceny[1] = Scena1.Buduj;
		Silnik.sceny[2] = Scena2.Buduj;
		Silnik.sceny[3] = Scena3.Buduj;
		Silnik.ZaladowanoScene = s => { scena = s; wczytano = true; Console.WriteLine("Scena " + s); };
		Silnik.Uruchom(0);
		Silnik.Klatka();
	}

	/// <summary>
	/// Finds the n-th active object with exactly this name that carries a T, counting from 1. An n
	/// of 0 or less acts as 1, because Skip with a non-positive count skips nothing.
	/// </summary>
	static GameObject Znajdz<T>(string nazwa, int n = 1) where T : Component =>
		Silnik.Wszystkie().Where(o => o.activeInHierarchy && o.name == nazwa && o.GetComponent<T>()).Skip(n - 1).FirstOrDefault();

	/// <summary>
	/// Returns the first T on any active object, in Silnik.Wszystkie order; objects without one
	/// yield null, which the predicate drops.
	/// </summary>
	public static T Komponent<T>() where T : Component => Silnik.Wszystkie().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c);

	static float Liczba(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// Wykonuje polecenie i co najmniej jedną klatkę; false, gdy program ma się zakończyć
	public static bool Wykonaj(string linia)
	{
		var s = linia.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (s.Length == 0) return true;
		int klatki = 1;
		switch (s[0])
		{
			case "screen": Ekran(); break;
			case "click":
				var przycisk = Znajdz<Przycisk>(s[1], s.Length > 2 ? int.Parse(s[2]) : 1);
				if (przycisk) przycisk.GetComponent<Przycisk>().Klik(); else Console.WriteLine("Nie ma przycisku " + s[1]);
				break;
			case "type":
				var pole = Znajdz<Text>(s[1]);
				// The stored text is everything after the field name, so spaces inside it survive.
				// For "type Pole Ala ma", the search from index 5 finds "Pole" at 5, Substring(9)
				// gives " Ala ma", and the trimmed value "Ala ma" is stored.
				if (pole) pole.GetComponent<Text>().text = linia.Trim().Substring(linia.Trim().IndexOf(s[1], 5) + s[1].Length).Trim();
				else Console.WriteLine("Nie ma pola " + s[1]);
				break;
			case "hover":
			case "leave":
				var pozycja = Znajdz<Podswietlenie>(s[1]);
				if (pozycja) pozycja.GetComponent<Podswietlenie>().Wskaz(s[0] == "hover"); else Console.WriteLine("Nie ma pozycji " + s[1]);
				break;
			case "key":
				// The key name must match a KeyCode member exactly, because Enum.Parse throws
				// otherwise.
				var klawisz = Enum.Parse<KeyCode>(s[1]);
				Input.wcisniete.Add(klawisz);
				break;
			case "axis": Input.osie[s[1]] = Liczba(s[2]); break;
			case "mouse":
				// X Y liczone od środka widoku kamery
				var kamera = Camera.main.transform.position;
				Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(kamera.x + Liczba(s[1]), kamera.y + Liczba(s[2])));
				// "down" sets pressed and held, "up" sets released only, and any other word, such
				// as "hold", sets held only.
				Input.myszWcisnieta = s[3] == "down";
				Input.myszPuszczona = s[3] == "up";
				Input.myszTrzymana = s[3] != "up";
				break;
			// Seconds become frames at 60 per second, rounded, with at least one. "wait 0.5" runs
			// 30 frames and "wait 0.001" runs 1.
			case "wait": klatki = Math.Max(1, (int)Math.Round(Liczba(s[1]) * 60)); break;
			case "quit": return false;
			default: Console.WriteLine("Nieznane polecenie: " + s[0]); break;
		}
		// Frames stop early once Silnik.Zakonczono is set; the same flag makes Wykonaj return
		// false, so Main stops reading.
		for (int i = 0; i < klatki && !Silnik.Zakonczono; i++) Silnik.Klatka();
		// Po wczytaniu sceny gracz widzi ją dopiero po pierwszej klatce
		for (; wczytano && !Silnik.Zakonczono; Silnik.Klatka()) wczytano = false;
		return !Silnik.Zakonczono;
	}

	static string Pozycja(Transform t) => $"({t.position.x.ToString("0.##", CultureInfo.InvariantCulture)}, {t.position.y.ToString("0.##", CultureInfo.InvariantCulture)})";

	public static void Ekran()
	{
		Console.WriteLine("Scena " + scena);
		foreach (var o in Silnik.Wszystkie().Where(o => o.activeInHierarchy))
		{
			var tekst = o.GetComponent<Text>();
			var obraz = o.GetComponent<Image>();
			bool przycisk = o.GetComponent<Przycisk>();
			if (!tekst && !obraz && !przycisk) continue;
			var wiersz = o.name + " " + Pozycja(o.transform);
			if (przycisk) wiersz += " [przycisk]";
			if (tekst) wiersz += tekst.enabled ? $" \"{tekst.text}\" {tekst.color}" : " (tekst ukryty)";
			if (obraz) wiersz += $" obraz {obraz.color} {(obraz.enabled ? "widoczny" : "ukryty")}";
			Console.WriteLine(wiersz);
		}
		var poczatek = Komponent<Poczatek>();
		// Prints the x scale of the first six children of Poczatek's model, one decimal each; the
		// model must have at least six children.
		if (poczatek) Console.WriteLine("Segmenty: " + string.Join(" ", Enumerable.Range(0, 6).Select(i => poczatek.model.GetChild(i).localScale.x.ToString("0.0", CultureInfo.InvariantCulture))));
		var edytor = Komponent<Edytor>();
		if (edytor)
		{
			for (int i = 0; i < edytor.listaObiekt.Count; i++)
				Console.WriteLine($"Część {i}: {(edytor.listaObiekt[i] ? edytor.listaObiekt[i] : edytor.listaObiekt2[i]).name}" + string.Concat(new[] { edytor.listaObiekt[i], edytor.listaObiekt2[i] }.Where(c => c).Select(c => " " + Pozycja(c))) + " rozmiar " + edytor.listaRozmiar[i]);
			Console.WriteLine("Oko: " + edytor.okoMaterial.color);
		}
		var panel = Komponent<Panel>();
		if (panel && panel.gracz)
			Console.WriteLine($"Poziom {panel.mapaId + 1}: gracz {Pozycja(panel.gracz.gracz)}, zdrowie {panel.gracz.zdrowieTekst.text}, DNA {panel.gracz.dnaTekst.text}, stworzenia {panel.iloscStworzen}, glony {panel.iloscGlony}");
		// With no object tagged Audio, or with a source that is not playing, the line reads
		// "cisza".
		var audio = GameObject.FindGameObjectWithTag("Audio");
		var zrodlo = audio ? audio.GetComponent<AudioSource>() : null;
		Console.WriteLine("Muzyka: " + (zrodlo && zrodlo.isPlaying ? zrodlo.clip.name : "cisza"));
	}
}
