/*
 * Builds the level scene. The camera carries Zasoby, Gracz and Panel, and their templates are
 * built here and passed to Silnik.Zasob: 18 creature types, 14 player parts, three obstacles, four
 * particle effects, four sounds, plant food, a freeze effect and a steak. The player creature,
 * steering pad, ability button template and the pause, end and loading windows are built as live
 * objects. Layers 8 to 11 separate bodies, meat food, obstacles and algae; the Szczeka masks and
 * Panel's maskaCialo choose among them.
 */
using UnityEngine;
using UnityEngine.UI;
using static Budowa;

// Scena 3: poziom; kamera z Zasoby, Gracz i Panel, prefaby stworzeń, części, glonów i przeszkód
public static class Scena3
{
	public const int WarstwaCialo = 8, WarstwaJedzenie = 9, WarstwaPrzeszkody = 10, WarstwaGlony = 11;

	static Animation Animacja(GameObject o, params string[] stany)
	{
		var a = o.AddComponent<Animation>();
		// Only the state named Passive gets true for both flags; every other state gets false for
		// both.
		foreach (var s in stany) a.DodajStan(s, s == "Passive", s == "Passive");
		return a;
	}

	static CircleCollider2D Kolo(GameObject o, float promien, bool wyzwalacz)
	{
		var k = o.AddComponent<CircleCollider2D>();
		k.radius = promien;
		k.isTrigger = wyzwalacz;
		return k;
	}

	static Szczeka Szczeka(GameObject o, bool zAnimacja)
	{
		var s = o.AddComponent<Szczeka>();
		// Szczęka mięsożercy bierze ciała i steki, pysk roślinożercy tylko glony
		s.maska = zAnimacja ? 1 << WarstwaCialo | 1 << WarstwaJedzenie : 1 << WarstwaGlony;
		// Only carnivore jaws get an Active and Passive animation in s.anime.
		if (zAnimacja) s.anime = Animacja(o, "Active", "Passive");
		Kolo(o, 1.5f, true);
		return s;
	}

	// Stworzenie typu: ciało na warstwie ciał, model z segmentami, ciałem i okiem, szczęka z wyzwalaczem
	static GameObject Stworzenie(int typ, Material cialo)
	{
		var o = Obiekt("Stworzenie" + typ);
		o.layer = WarstwaCialo;
		o.AddComponent<Rigidbody2D>();
		var dane = o.AddComponent<Dane>();
		// Every third type (0, 3, 6, 9, 12 and 15) is a plant eater, and its mouth gets the algae
		// mask.
		dane.glonojad = typ % 3 == 0;
		// The body circle of radius 1.2 is solid, not a trigger, so contacts between two solid
		// bodies are reported as collisions rather than trigger events.
		Kolo(o, 1.2f, false);
		var model = Obiekt("Model", o.transform);
		Animacja(model, "Active", "Passive");
		var segmenty = Obiekt("Segmenty", model.transform);
		for (int i = 0; i < 6; i++) Obiekt("Segment" + i, segmenty.transform, 0, 0.6f - i * 0.24f);
		// Cialo gets the same per-type material that Buduj stores in zasoby.materialCialo, plus
		// its own Kolor material.
		Obiekt("Cialo", model.transform).AddComponent<Renderer>().sharedMaterials = new[] { cialo, Material("Kolor") };
		Obiekt("Oko", model.transform, 0, 0.8f).AddComponent<Renderer>().sharedMaterials = new[] { Material("Bialko"), Material("Oko" + typ) };
		Szczeka(Obiekt("Szczeka", o.transform, 0, 1.4f), !dane.glonojad);
		// Type 0 is the only type with AI, and its Dane starts disabled.
		if (typ == 0) { dane.enabled = false; o.AddComponent<AI>(); }
		// Types 4 and 10 get a rear spike trigger with obrazenia 3. Type 16 gets one with
		// obrazenia 4 on its own Rigidbody2D, held by Kolczatka.
		if (typ == 4 || typ == 10) Kolo(Obiekt("Kolec", o.transform, 0, -1.4f), 0.8f, true).gameObject.AddComponent<Kolec>().obrazenia = 3;
		if (typ == 14)
		{
			var plujka = Obiekt("Plujka", o.transform, 0, -1.2f).AddComponent<Plujka>();
			// Plujka's trigger of radius 12 reaches far beyond the body circle, and the spitter
			// shares the creature's Dane.
			Kolo(plujka.gameObject, 12, true);
			plujka.daneGlobalna = dane;
			plujka.anime = Animacja(plujka.gameObject, "Enable", "Disable");
		}
		if (typ == 16)
		{
			var kolce = Obiekt("Kolczatka", o.transform, 0, -1.4f);
			kolce.AddComponent<Kolczatka>().fizyka = kolce.AddComponent<Rigidbody2D>();
			Kolo(kolce, 0.8f, true).gameObject.AddComponent<Kolec>().obrazenia = 4;
		}
		// Type 17 is flagged nieruchoma and gets Statyczne.
		if (typ == 17) { dane.nieruchoma = true; o.AddComponent<Statyczne>(); }
		Silnik.Zasob(o);
		return o;
	}

	// Część stwora gracza: dziecko 0 to wygląd (z animacją ogona, płetwy albo zdolności)
	static GameObject Czesc(int id)
	{
		var o = Obiekt(Scena2.Czesci[id]);
		var wyglad = Obiekt("Wyglad", o.transform);
		wyglad.AddComponent<Renderer>().material = Material(Scena2.Czesci[id]);
		if (id == 8 || id == 9) Animacja(wyglad, "Active", "Passive");
		// Turbo, Trucizna and Elektryczna get Active, Enable and Disable states; Kamuflaz, id 12,
		// gets no animation.
		if (id == 10 || id == 11 || id == 13) Animacja(wyglad, "Active", "Enable", "Disable");
		// Ids 0 and 1 carry Szczeka, but only Szczeki gets carnivore jaws; Pyszczek's mask is the
		// algae layer.
		if (id < 2) Szczeka(o, id == 0);
		// Spikes 4 to 7 get obrazenia id - 2, which is 2, 3, 4 and 5.
		if (id >= 4 && id <= 7) Kolo(o, 0.8f, true).gameObject.AddComponent<Kolec>().obrazenia = id - 2;
		Silnik.Zasob(o);
		return o;
	}

	static GameObject Jedzenie(string nazwa, Transform rodzic = null)
	{
		var o = Obiekt(nazwa, rodzic);
		// Only an object named Glon goes on the algae layer; Stek goes on the food layer.
		o.layer = nazwa == "Glon" ? WarstwaGlony : WarstwaJedzenie;
		Kolo(o, 0.3f, false);
		o.AddComponent<Renderer>().material = Material(nazwa);
		return o;
	}

	// Bańka i lód dryfują; gąbka stoi tam, gdzie powstała
	static GameObject Przeszkoda(string nazwa, bool dryf = true)
	{
		var o = Obiekt(nazwa);
		o.layer = WarstwaPrzeszkody;
		var statyczne = o.AddComponent<Statyczne>();
		// Only drifting obstacles get a Rigidbody2D in Statyczne.fizyka; Gabka leaves fizyka
		// unset.
		if (dryf) statyczne.fizyka = o.AddComponent<Rigidbody2D>();
		o.AddComponent<Renderer>().material = Material(nazwa);
		return o;
	}

	static GameObject Czasteczki(string nazwa, bool swiatlo = false)
	{
		var o = Obiekt(nazwa);
		Obiekt("Czasteczki", o.transform).AddComponent<ParticleSystem>();
		// Only Elektrycznosc is built with a Light.
		if (swiatlo) o.AddComponent<Light>();
		Silnik.Zasob(o);
		return o;
	}

	public static void Buduj()
	{
		var kamera = Kamera();
		var zasoby = kamera.AddComponent<Zasoby>();
		var gracz = kamera.AddComponent<Gracz>();
		var panel = kamera.AddComponent<Panel>();
		// Ciemnosc is a black image at alpha 0.8 under the camera's Widok.
		Obraz("Ciemnosc", Obiekt("Widok", kamera.transform, 0, 0, true).transform).color = new Color(0, 0, 0, 0.8f);

		// Zasoby: stworzenia, materiały, tekstury "0TTTv", przeszkody, części, ikony i tła
		zasoby.organizmy = new GameObject[18];
		zasoby.materialCialo = new Material[18];
		zasoby.organizmyPredkosc = new int[18];
		zasoby.organizmyObrotPredkosc = new int[18];
		zasoby.materialTekstura = new Texture[72];
		zasoby.materialOko = new Material[72];
		for (int typ = 0; typ < 18; typ++)
		{
			zasoby.materialCialo[typ] = Material("Cialo" + typ);
			zasoby.organizmy[typ] = Stworzenie(typ, zasoby.materialCialo[typ]);
			// Speeds cycle with type: movement is 10 to 14 by typ % 5 and turning 10 to 13 by typ
			// % 4, so type 7 gets 12 and 13.
			zasoby.organizmyPredkosc[typ] = 10 + typ % 5;
			zasoby.organizmyObrotPredkosc[typ] = 10 + typ % 4;
			for (int v = 0; v < 4; v++)
			{
				// Each type has four textures at index typ * 4 + v, named with a three-digit type;
				// type 7, variant 2, is "007T2" at index 30.
				zasoby.materialTekstura[typ * 4 + v] = Tekstura(typ.ToString("000") + "T" + v, 8, 8);
				// Only even variants get an eye material; odd slots hold null.
				zasoby.materialOko[typ * 4 + v] = v % 2 == 0 ? Material("Oko" + typ + "T" + v) : null;
			}
		}
		zasoby.ulepszenia = new GameObject[14];
		for (int i = 0; i < 14; i++) zasoby.ulepszenia[i] = Czesc(i);
		zasoby.ikonyUlepszen = new Sprite[4];
		for (int i = 0; i < 4; i++) zasoby.ikonyUlepszen[i] = new Sprite { name = "Zdolnosc" + i };
		zasoby.tla = new Texture[8];
		for (int i = 0; i < 8; i++) zasoby.tla[i] = Tekstura("Tlo" + i, 8, 8);

		// The bubble is a trigger of radius 0.5, the ice a solid circle of radius 0.4, and the
		// sponge a trigger of radius 0.8.
		var banka = Przeszkoda("Banka");
		banka.AddComponent<Banka>();
		Kolo(banka, 0.5f, true);
		var lod = Przeszkoda("Lod");
		lod.AddComponent<Lod>();
		Kolo(lod, 0.4f, false);
		var gabka = Przeszkoda("Gabka", false);
		gabka.AddComponent<Gabka>().anime = Animacja(gabka, "Passive");
		Kolo(gabka, 0.8f, true);
		// The order is fixed: bubble, ice, sponge.
		zasoby.dodatkoweUtrudnienia = new[] { banka, lod, gabka };
		foreach (var p in zasoby.dodatkoweUtrudnienia) Silnik.Zasob(p);

		// Gracz: stwór z segmentami pod Model/Segmenty, ciałem i uchwytem części
		var stwor = Obiekt("Gracz");
		stwor.layer = WarstwaCialo;
		// Gracz is on the body layer with a Rigidbody2D, but no collider is added to the object
		// itself here.
		stwor.AddComponent<Rigidbody2D>();
		var dane = stwor.AddComponent<Dane>();
		dane.enabled = false;
		var model = Obiekt("Model", stwor.transform);
		Animacja(model, "Active", "Passive");
		var segmenty = Obiekt("Segmenty", model.transform).transform;
		// The scale of 100, -100, 100 turns the local y offsets of ±0.03 into ±3 relative to
		// Model, flipped: segment 0 at local -0.03 lands at +3 and segment 5 at -3, 1.2 apart.
		segmenty.localScale = new Vector3(100, -100, 100);
		for (int i = 0; i < 6; i++) Obiekt("Segment" + i, segmenty, 0, -(2.5f - i) * 0.012f);
		Obiekt("Cialo", model.transform).AddComponent<Renderer>().material = Material("Gracz");
		Obiekt("Rzeczy", stwor.transform);
		gracz.dane = dane;

		// Sterowanie przy kamerze: pad z podstawą i gałką, przyciski zdolności w prawym dolnym rogu
		var sterowanie = Obiekt("Sterowanie", kamera.transform, 0, 0, true).transform;
		var pad = Obiekt("Pad", sterowanie, 0, 0, true);
		Obraz("Baza", pad.transform);
		// gracz.pad holds the knob Galka, not the Pad object, which starts inactive.
		gracz.pad = Obraz("Galka", pad.transform).transform;
		pad.SetActive(false);
		// Obrót o 90°: kolejne przyciski idą w lewo, żeby promień kliknięcia z góry nie trafiał w sąsiada
		var przyciski = Obiekt("Przyciski", sterowanie, 7.5f, -4, true).transform;
		przyciski.localRotation = Quaternion.Euler(0, 0, 90);
		// This is one Zdolnosc template on layer 5 with a 1.2 box, so gracz.maskaUI selects it.
		var szablon = Obraz("Zdolnosc", przyciski).gameObject;
		szablon.layer = Scena2.WarstwaUI;
		szablon.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
		gracz.tloMaterial = Material("Tlo");
		// Ekran prints these health and DNA texts for the level; they start at 100% and 0%.
		gracz.zdrowieTekst = Tekst("Zdrowie", kamera.transform, "100%", -7, 4.5f);
		gracz.dnaTekst = Tekst("DNA", kamera.transform, "0%", -5, 4.5f);
		gracz.maskaUI = 1 << Scena2.WarstwaUI;

		// Panel
		panel.znikanie = 25;
		panel.tworzenie = 15;
		panel.maskaCialo = 1 << WarstwaCialo;
		panel.particleElektrycznosc = Czasteczki("Elektrycznosc", true);
		panel.particleTrucizna = Czasteczki("Trucizna");
		panel.particleAtrament = Czasteczki("Atrament");
		panel.particleKrew = Czasteczki("Krew");
		panel.kamuflazMaterialy = new[] { null, Material("Kamuflaz") };

		var ui = Obiekt("Interfejs", kamera.transform, 0, 0, true).transform;
		// okna[0] is the pause button itself, 1 the pause window, 2 a dimming image, 3 the
		// level-end window and 4 the loading text; every entry but 0 starts inactive.
		panel.okna = new GameObject[5];
		panel.okna[0] = Guzik("Pauza", ui, "II", panel, "Pauza", null, 8, 4.5f);
		panel.okna[1] = Obiekt("PauzaOkno", ui, 0, 0, true);
		Guzik("Wznow", panel.okna[1].transform, "Resume", panel, "Pauza", null, 0, 1.5f);
		panel.okna[2] = Obraz("Przyciemnienie", ui).gameObject;
		panel.okna[3] = Obiekt("Koniec", ui, 0, 0, true);
		Tekst("Komunikat", panel.okna[3].transform, "Level complete!", 0, 2);
		// Next passes 3, and Menu and Edytor below pass 0 and 2: the numbers under which Program
		// registers Scena3, Scena0 and Scena2.
		Guzik("Dalej", panel.okna[3].transform, "Next", panel, "LadowanieScena", 3, 0, 0.5f);
		foreach (var okno in new[] { panel.okna[1], panel.okna[3] })
		{
			Guzik("Menu", okno.transform, "Menu", panel, "LadowanieScena", 0, -2, -1);
			Guzik("Edytor", okno.transform, "Editor", panel, "LadowanieScena", 2, 2, -1);
		}
		panel.okna[4] = Tekst("Wczytywanie", ui, "Loading...").gameObject;
		for (int i = 1; i < 5; i++) panel.okna[i].SetActive(false);

		// Paski sits at the scene root, not under the camera; it holds one inactive Pasek with a
		// Zdrowie image under Miara.
		panel.canvas = Obiekt("Paski", null, 0, 0, true).transform;
		var pasek = Obiekt("Pasek", panel.canvas, 0, 0, true);
		Obraz("Zdrowie", Obiekt("Miara", pasek.transform, 0, 0, true).transform);
		pasek.SetActive(false);

		panel.dzwieki = new GameObject[4];
		string[] dzwieki = { "Pekniecie", "Elektrycznosc", "Chrupanie", "Gryzienie" };
		for (int i = 0; i < 4; i++)
		{
			panel.dzwieki[i] = Obiekt("Dzwiek" + dzwieki[i]);
			// Sound order is fixed: 0 Pekniecie, 1 Elektrycznosc, 2 Chrupanie, 3 Gryzienie.
			panel.dzwieki[i].AddComponent<AudioSource>().clip = new AudioClip { name = dzwieki[i] };
			Silnik.Zasob(panel.dzwieki[i]);
		}

		var glon = Jedzenie("Glon");
		// The single Glon is algae-layer food and a Statyczne with glon set; its Glony child is
		// empty.
		glon.AddComponent<Statyczne>().glon = true;
		Obiekt("Glony", glon.transform);
		var kepa = Obiekt("Kepa");
		kepa.AddComponent<Statyczne>().glon = true;
		// Dziecko 0 kępy to łodyga, glony od 1 do 12 (tak liczą je Panel i Statyczne)
		var glony = Obiekt("Glony", kepa.transform).transform;
		Obiekt("Lodyga", glony).AddComponent<Renderer>().material = Material("Lodyga");
		// i % 4 picks x from -0.75, -0.25, 0.25 and 0.75, and i / 4 picks the row. So i = 1 to 3
		// fill the bottom row from its second cell, 4 to 11 fill the next two rows, and 12 starts
		// a fourth row at (-0.75, 0.75).
		for (int i = 1; i < 13; i++) Jedzenie("Glon", glony).transform.localPosition = new Vector3(i % 4 * 0.5f - 0.75f, i / 4 * 0.5f - 0.75f);
		// Index 0 is the single Glon and 1 is the Kepa.
		panel.glonyObiekt = new[] { glon, kepa };

		var zamrozenie = Obiekt("Zamrozenie");
		zamrozenie.AddComponent<Renderer>().material = Material("Lod");
		panel.efektZamrozenie = zamrozenie;
		var stek = Jedzenie("Stek");
		// Stek gets Statyczne without glon and stays on the food layer.
		stek.AddComponent<Statyczne>();
		panel.stek = stek;
		foreach (var p in new[] { glon, kepa, zamrozenie, stek }) Silnik.Zasob(p);
	}
}
