/*
 * Builds the creature editor around one Edytor component on a UI root. It creates a scaled
 * creature model with a clickable Sphere body and fourteen part prefabs registered with
 * Silnik.Zasob. It also builds the upgrade window with categories and price overlays, the look
 * window with textures and colour swatches, a hidden palette, a hidden size window and a Play
 * target. The size arrows, Koniec and the part icons carry colliders but no Przycisk. The arrows
 * and Koniec sit on layer 5, which maskaUI selects.
 */
using UnityEngine;
using UnityEngine.UI;
using static Budowa;

// Scena 2: edytor stwora
public static class Scena2
{
	/// <summary>
	/// Scena3 also uses this layer for the ability button template and for gracz.maskaUI.
	/// </summary>
	public const int WarstwaUI = 5;
	/// <summary>
	/// Index order is relied on: 8 and 9 get the Passive loop, 4 to 7 become spikes in Scena3, and
	/// 8 to 13 are the evolution icons of categories 3 to 8.
	/// </summary>
	public static readonly string[] Czesci = { "Szczeki", "Pyszczek", "Oko", "Czulki", "Kolec1", "Kolec2", "Kolec3", "Kolec4", "Ogon", "Pletwa", "Turbo", "Trucizna", "Kamuflaz", "Elektryczna" };

	// Prefab części: prostokąt kolizji na korzeniu, renderer w dziecku; ogon i płetwa z zapętlonym "Passive"
	public static GameObject Czesc(int id)
	{
		var o = Obiekt(Czesci[id]);
		o.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
		var wyglad = Obiekt("Cube", o.transform);
		wyglad.AddComponent<Renderer>().material = Material(Czesci[id]);
		if (id == 8 || id == 9) wyglad.AddComponent<Animation>().DodajStan("Passive", true, true);
		return o;
	}

	static GameObject Klikalny(string nazwa, Transform rodzic, float x, float y, int warstwa = 0)
	{
		var o = Obiekt(nazwa, rodzic, x, y);
		o.layer = warstwa;
		o.AddComponent<CircleCollider2D>().radius = 0.4f;
		o.AddComponent<Renderer>().material = Material(nazwa);
		return o;
	}

	public static void Buduj()
	{
		Kamera();

		var obiekt = Obiekt("Edytor", null, 0, 0, true);
		var e = obiekt.AddComponent<Edytor>();
		var t = obiekt.transform;
		// A mask with only bit 5 set, that is 32.
		e.maskaUI = 1 << WarstwaUI;

		// Stwór: rodzic w x 4.5 w skali skala, segmenty od głowy do ogona i bryła "Sphere"
		var stwor = Obiekt("Stwor", null, 4.5f, 0).transform;
		stwor.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		e.model = Obiekt("Model", stwor).transform;
		// Segment y runs 1.6, 0.96, 0.32, -0.32, -0.96, -1.6, symmetric around the model origin.
		for (int i = 0; i < 6; i++) Obiekt("Segment" + i, e.model, 0, 1.6f - i * 0.64f);
		var bryla = Obiekt("Sphere", stwor);
		// Under the parent scale of 1.5, the Sphere spans 2.4 by 6 by 2.4 in world units; the
		// MeshCollider ray test takes its lossy scale as the ellipsoid's diameters.
		bryla.transform.localScale = new Vector3(1.6f, 4, 1.6f);
		bryla.AddComponent<Renderer>().material = Material("Cialo");
		bryla.AddComponent<MeshCollider>();

		e.ulepszenia = new GameObject[14];
		for (int i = 0; i < 14; i++) { e.ulepszenia[i] = Czesc(i); Silnik.Zasob(e.ulepszenia[i]); }
		// Prices follow Czesci order: jaws and mouth 0, eye and feelers 2, spikes 4, 4, 5 and 5,
		// tail and fin 3, and the four abilities 5 each.
		e.cenaUlepszenia = new[] { 0, 0, 2, 2, 4, 4, 5, 5, 3, 3, 5, 5, 5, 5 };
		e.nazwaUlepszenia = new[] { "Tail", "Fin", "Turbo", "Poison", "Camouflage", "Electric" };

		// Okno ulepszeń: kategorie po lewej
		var ulepszenia = Obiekt("Ulepszenia", t, 0, 0, true);
		e.kategorieUlepszenia = new Transform[9];
		// Categories 0 to 2 hold parts by Czesci id: the mouth then the jaws, the eye and feelers,
		// then the four spikes. Inside a category they sit left to right at x 1, 2, 3 and 4.
		int[][] zawartosc = { new[] { 1, 0 }, new[] { 2, 3 }, new[] { 4, 5, 6, 7 } };
		for (int k = 0; k < 3; k++)
		{
			e.kategorieUlepszenia[k] = Obiekt("Kategoria" + k, ulepszenia.transform, -8, 3.5f - k * 1.2f).transform;
			for (int i = 0; i < zawartosc[k].Length; i++) Klikalny(Czesci[zawartosc[k][i]], e.kategorieUlepszenia[k], 1 + i, 0);
		}
		for (int k = 3; k < 9; k++)
		{
			// Categories 3 to 8 form a three-column grid. (k - 3) % 3 gives x of -8, -5.8 and
			// -3.6, and integer division puts k 3 to 5 at y -0.5 and k 6 to 8 at y -2.5.
			var kategoria = Obiekt("Kategoria" + k, ulepszenia.transform, -8 + (k - 3) % 3 * 2.2f, -0.5f - (k - 3) / 3 * 2).transform;
			e.kategorieUlepszenia[k] = kategoria;
			Obraz("Ikona", kategoria);
			// Category k shows part Czesci[k + 5], so categories 3 to 8 show ids 8 to 13, in the
			// same order as the six nazwaUlepszenia entries.
			var ewolucja = Obiekt(Czesci[k + 5], kategoria, 0.8f, 0);
			ewolucja.AddComponent<CircleCollider2D>().radius = 0.4f;
			Obiekt("Sphere", ewolucja.transform).AddComponent<Renderer>().materials = new[] { Material("Ewolucja"), Material("Obwodka") };
			Tekst("Poziom", kategoria, "", 0.8f, -0.7f);
		}
		e.punktyTekst = Tekst("Punkty", ulepszenia.transform, "0", -1, 4.2f);

		// Okienka ceny części i ewolucji: cena pierwsza, trzeci obraz to podkład ceny
		e.nakladki = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			var okno = Obraz(i == 0 ? "CenaCzesci" : "CenaEwolucji", t, -4.45f, 2).gameObject;
			Tekst("Cena", Obraz("Podklad", Obraz("Tlo", okno.transform).transform).transform, "");
			// Only the evolution overlay gets Nazwa, added after the Tlo chain, so it is child 1
			// while the price chain is child 0.
			if (i == 1) Tekst("Nazwa", okno.transform, "", 0, 0.8f);
			okno.SetActive(false);
			e.nakladki[i] = okno;
		}

		// Okno wyglądu: tekstury i kolory
		var wyglad = Obiekt("Wyglad", t, 0, 0, true);
		var tekstury = Obiekt("Tekstury", wyglad.transform, -4.5f, 0, true).transform;
		var ikona = Obraz("Ikona", tekstury).gameObject;
		Podlacz(ikona, e, "ZmianaTekstura", ikona.transform);
		e.koloryObraz = new Image[2];
		for (int i = 0; i < 2; i++)
		{
			e.koloryObraz[i] = Obraz("Kolor" + (i + 1), wyglad.transform, -6 + i * 2, -4);
			Podlacz(e.koloryObraz[i].gameObject, e, "AktywacjaPaleta", i);
		}
		wyglad.SetActive(false);
		e.ikonyTekstur = new Sprite[24];
		e.tekstury = new Texture2D[24];
		for (int i = 0; i < 24; i++) { e.ikonyTekstur[i] = new Sprite { name = "Ikona" + i }; e.tekstury[i] = Tekstura("Tekstura" + i); }
		e.okoMaterial = Material("Oko");

		Obiekt("Prawa", t, 4.5f, 0, true);
		var kategorie = Obiekt("Kategorie", t, 0, 4.5f, true).transform;
		// The tab buttons pass the window GameObject itself to NoweOkno.
		Guzik("Czesci", kategorie, "Parts", e, "NoweOkno", ulepszenia, -6, 0);
		Guzik("Wyglad", kategorie, "Look", e, "NoweOkno", wyglad, -3, 0);

		// Paleta: siatka 18 odcieni i pojemnik z szablonem pola tęczy
		var paleta = Obiekt("Paleta", t, -0.64f, 0, true);
		var siatka = Obiekt("Siatka", paleta.transform, 0, 0, true).transform;
		// The 18 swatches are 0.52 apart, from x -4.42 to 4.42, centred on the grid.
		for (int i = 0; i < 18; i++) Obraz("Odcien" + i, siatka, -4.42f + i * 0.52f, 0);
		var pojemnik = Obiekt("Tecza", paleta.transform, 6, 0, true).transform;
		var pole = Obraz("Pole", pojemnik);
		// The Pole field passes its own Image to Kolor.
		Podlacz(pole.gameObject, e, "Kolor", pole);
		paleta.SetActive(false);
		e.paletaKolorow = paleta;

		// Okienko rozmiaru części ze strzałkami w warstwie UI
		var rozmiarOkno = Obiekt("RozmiarOkno", t, -4.5f, -3.5f, true);
		var rozmiar = Obiekt("Rozmiar", rozmiarOkno.transform, 0, 0, true).transform;
		// The arrows named "1" and "-1" sit at x +1 and -1 with 0.8 boxes on layer 5 instead of a
		// Przycisk.
		foreach (var (nazwa, x) in new[] { ("1", 1f), ("-1", -1f) })
		{
			var strzalka = Obiekt(nazwa, rozmiar, x, 0, true);
			strzalka.layer = WarstwaUI;
			strzalka.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
		}
		Tekst("Wartosc", rozmiar, "0");
		rozmiarOkno.SetActive(false);
		e.rozmiarObiekt = rozmiarOkno;

		var koniec = Obiekt("Koniec", t, 7.5f, -4.2f, true);
		koniec.layer = WarstwaUI;
		// Like the size arrows, Koniec gets a 2 by 0.8 box on layer 5 and no Przycisk.
		koniec.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.8f);
		Tekst("Napis", koniec.transform, "Play");
		Tekst("Wczytywanie", t, "Loading...").gameObject.SetActive(false);
	}
}
