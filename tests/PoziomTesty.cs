/*
 * Exercises scene 3, the level reached from the editor, through the SesjaPoziomu helpers. Most
 * tests call Poziom first. They then act through Gram commands or by direct calls on the Panel (P)
 * and Gracz (G) components, and read those components' fields back to check map setup, loading
 * from saved keys, steering, spawning, eating, damage, winning, losing, pause and sound.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scena 3: poziom osiągnięty z edytora
public class PoziomTesty : SesjaPoziomu
{
	[Fact]
	public void UstawieniePoziomuZMapy()
	{
		// Map 0 and map 4 load one after the other in the same test. P and G are looked up again
		// on every access, so the second half reads the new level.
		Poziom(0);
		Assert.Equal("Tlo0", G.tloMaterial.mainTexture.name);
		Assert.Equal(new[] { "Stworzenie0", "Stworzenie2" }, P.organizmy.Select(o => o.name));
		Assert.Equal(new[] { 0.5f, 0.5f }, P.prawdopodobienstwo);
		Assert.Equal(new[] { 0, 2 }, P.rozmiary);
		Assert.Equal(new[] { 5, 7 }, P.organizmyPredkosc);
		Assert.Equal(2, G.mnoznikJedzenie);
		Assert.Equal(6, P.poleWidzenia);
		Assert.False(Obiekt("Ciemnosc"));
		Assert.False(Skrypt<Zasoby>());
		Gram("wait 1");
		Assert.Contains(Silnik.Wszystkie(), o => o.name == "Banka(Clone)");

		Poziom(4);
		Assert.Equal("Tlo1", G.tloMaterial.mainTexture.name);
		Assert.Equal(3, P.poleWidzenia);
		Assert.True(Obiekt("Ciemnosc"));
		Assert.Equal(1, G.mnoznikJedzenie);
		Assert.Equal(9, P.organizmy.Length);
	}

	[Fact]
	public void StworGraczaZZapisu()
	{
		Profil(5, 0);
		Czesc(0, 0, 4.5f, 2.9f, 1);
		Czesc(1, 3, 3.32f, 0.5f, 0, 2);
		Czesc(2, 8, 4.5f, -2.9f, 1);
		PlayerPrefs.SetInt("0Ulepszenie0", 2);
		PlayerPrefs.SetInt("0Ulepszenie1", 1);
		PlayerPrefs.SetInt("0Ulepszenie2", 1);
		PlayerPrefs.SetInt("0Ulepszenie4", 3);
		PlayerPrefs.SetInt("1Ustawienia", 1);
		Edytor();
		Gram("mouse 7.5 -4.2 down");
		var dane = G.dane;
		// Profil saved Segment5 as 1 + 5 × 0.1 = 1.5, which appears as the x and z scale of the
		// sixth segment. The body texture's first pixel is the (1, 2, 3) marker that Profil wrote
		// into Tekstura0.png.
		Assert.Equal(new Vector3(1.5f, 1, 1.5f), dane.transform.GetChild(0).GetChild(0).GetChild(5).localScale);
		Assert.Equal(new Color32(1, 2, 3, 255).ToString(), ((Texture2D)dane.transform.GetChild(0).GetChild(1).GetComponent<Renderer>().material.mainTexture).GetPixels32()[0].ToString());
		// The part saved with bezLustra 0 must appear twice, as a mirrored pair at x = ∓1.475 ×
		// 0.25 ≈ ∓0.369.
		var czulki = Dzieci(dane.transform.GetChild(1)).Where(t => t.name == "Czulki").ToArray();
		Assert.Equal(2, czulki.Length);
		Assert.Equal(-1.475f * 0.25f, czulki[0].position.x, 3);
		Assert.Equal(1.475f * 0.25f, czulki[1].position.x, 3);
		Assert.Equal(1.2f, czulki[1].localScale.x, 3);
		Assert.True(dane.ogony.Single()["Passive"].enabled);
		Assert.Equal((7f, 3f), (dane.predkosc, dane.obrotPredkosc));
		var przyciski = G.pad.parent.parent.Find("Przyciski");
		Assert.Equal(new[] { "0", "2" }, Dzieci(przyciski).Select(t => t.name));
		Assert.Equal(0.4f, G.ikonyUlepszen[2].color.a, 3);
	}

	[Fact]
	public void SterowanieKlawiaturaMyszaIDotykiem()
	{
		Poziom(1);
		var gracz = G.gracz;
		Gram("axis Vertical 1", "wait 1", "axis Vertical 0");
		Assert.True(gracz.position.y > 2);
		Assert.Equal(0, gracz.position.x, 2);
		Gram("axis Horizontal 1", "wait 0.5", "axis Horizontal 0");
		Assert.InRange(gracz.eulerAngles.z, 200, 359);

		var start = gracz.position;
		Gram("mouse -4 0 down");
		Assert.True(G.pad.parent.gameObject.activeSelf);
		Gram("mouse -6 0 hold", "wait 3");
		Assert.True(gracz.position.x < start.x - 1);
		Gram("mouse 0 0 up");
		Assert.False(G.pad.parent.gameObject.activeSelf);

		start = gracz.position;
		var srodek = Camera.main.WorldToScreenPoint(Camera.main.transform.position);
		// One Began touch and 62 Moved touches run as 63 frames in all, each 300 px left of the
		// screen centre. Every Moved touch is 200 px above the Began point, and the test expects
		// the creature to end up higher. G.Dotyk is called by hand before each engine frame.
		foreach (var (faza, dx) in new[] { (TouchPhase.Began, -300f), (TouchPhase.Moved, -300f), (TouchPhase.Moved, -300f) }.Concat(Enumerable.Repeat((TouchPhase.Moved, -300f), 60)))
		{
			Input.dotyki.Add(new Touch { phase = faza, position = new Vector2(srodek.x + dx, faza == TouchPhase.Began ? srodek.y : srodek.y + 200) });
			G.Dotyk();
			Silnik.Klatka();
		}
		Assert.True(gracz.position.y > start.y + 1);
	}

	[Fact]
	public void KameraSledziGraczaATloSiePrzesuwa()
	{
		Poziom(1);
		Gram("axis Vertical 1", "wait 1");
		var p = G.gracz.position;
		// Worked example: with the player at (2, 4), the camera sits at (2, 4, -10) and the
		// background offset is (0.05, 0.2). The background therefore scrolls vertically at twice
		// the horizontal rate.
		Assert.Equal(new Vector3(p.x, p.y, -10), Camera.main.transform.position);
		Assert.Equal(new Vector2(p.x * 0.025f, p.y * 0.05f), G.tloMaterial.przesuniecia["_MainTex"]);
	}

	[Fact]
	public void StworzeniaIGlonyPojawiajaSieIZnikaja()
	{
		Poziom(1);
		Gram("wait 3");
		Assert.True(P.iloscStworzen > 0 && P.iloscGlony > 0);
		Assert.Contains("stworzenia " + P.iloscStworzen, Ekran());
		int ilosc = P.iloscStworzen;
		P.NowaJednostka(1);
		var stwor = P.stworzenia.Last();
		// New units appear 15 units from the player. A unit moved 40 units away must be gone
		// within 0.3 s and removed from P.stworzenia.
		Assert.Equal(15, Vector2.Distance(stwor.position, G.gracz.position), 3);
		stwor.position = G.gracz.position + new Vector3(40, 0);
		// kępa zjedzona do łodygi nie jest już liczona
		var kepa = Nowy(P.glonyObiekt[1], G.gracz.position + new Vector3(0, -12));
		foreach (var g in Dzieci(kepa.GetChild(0)).Skip(1)) Object.Destroy(g.gameObject);
		Gram("wait 0.3");
		Assert.False(stwor);
		Assert.DoesNotContain(stwor, P.stworzenia);
		var glon = Glon(G.gracz.position + new Vector3(0, -40));
		// The regular alga and the clump stripped to its stalk both end up 40 units below the
		// player, where both must be removed. The alga must also leave P.glony, with iloscGlony
		// still equal to the live entries.
		kepa.position = glon.position;
		Gram("wait 0.3");
		Assert.False(glon || kepa);
		Assert.DoesNotContain(glon, P.glony);
		Assert.Equal(P.glony.Count(g => g), P.iloscGlony);

		// tylko typ 0 ma AI z rozmiarem 0; typ 6 w poziomie 11 dostaje rozmiar swojego miejsca
		Poziom(10);
		int miejsce = System.Array.FindIndex(P.organizmy, o => o.name == "Stworzenie6");
		Assert.Equal(3, P.rozmiary[miejsce]);
		var szostka = Stwor(miejsce, new Vector3(0, -12));
		Gram("wait 0.1");
		Assert.Equal((3, 1300), (szostka.rozmiar, szostka.maksymalneZdrowie));
	}

	[Fact]
	public void StworzeniaPolujaUciekajaIPasaSie()
	{
		Poziom(1);
		var gracz = G.gracz;
		var lowca = Stwor(3, new Vector3(4, 0)).transform;
		var ofiara = Stwor(1, new Vector3(-4, 0)).transform;
		var roslinozerca = Stwor(2, new Vector3(0, -10)).transform;
		var glon = Glon(roslinozerca.position + new Vector3(2, 0));
		Gram("wait 0.2");
		// P.wrogowie and P.dodatkowyObrot are indexed in step with P.stworzenia. The value 360 is
		// asserted for the two creatures that go after a target, and 120–239 for the one that
		// turns away from the player.
		int i = P.stworzenia.IndexOf(lowca), j = P.stworzenia.IndexOf(ofiara), k = P.stworzenia.IndexOf(roslinozerca);
		Assert.Equal((gracz, 360), (P.wrogowie[i], P.dodatkowyObrot[i]));
		Assert.Equal(gracz, P.wrogowie[j]);
		Assert.InRange(P.dodatkowyObrot[j], 120, 239);
		Assert.Equal((glon, 360), (P.wrogowie[k], P.dodatkowyObrot[k]));
		var odleglosc = Vector2.Distance(lowca.position, gracz.position);
		Gram("wait 0.3");
		Assert.True(Vector2.Distance(lowca.position, gracz.position) < odleglosc);
	}

	[Fact]
	public void JedzenieDajeDnaZdrowieIWzrost()
	{
		// szczęka mięsożercy bierze steki, nie glony
		Poziom(1);
		var dane = G.dane;
		dane.zdrowie = 500;
		// Both items start 0.2 units in front of the first part, so only the type of that part
		// decides which item disappears.
		var glon = Glon(PrzedPyskiem);
		var stek = Nowy(P.stek, PrzedPyskiem);
		Gram("wait 1");
		Assert.False(stek);
		Assert.True(glon);
		Assert.Equal(P.glony.Count(g => g), P.iloscGlony);
		Assert.Equal("3%", G.dnaTekst.text);
		Assert.Equal("55%", G.zdrowieTekst.text);
		Assert.True(G.gracz.localScale.x > 0.25f);
		// With punktyDNA raised to 79, one more steak must bring rozmiar to 3 and the scale to
		// 0.325.
		G.punktyDNA = 79;
		stek = Nowy(P.stek, PrzedPyskiem);
		Gram("wait 1");
		Assert.False(stek);
		Assert.Equal(3, dane.rozmiar);
		Assert.Equal(0.325f, G.gracz.localScale.x, 3);

		// pysk roślinożercy bierze tylko glony i zdejmuje je z listy
		Czesc(0, 1, 4.5f, 2.9f, 1);
		Poziom(1);
		var maly = Stwor(1, PrzedPyskiem - G.gracz.position);
		maly.rozmiar = 0;
		glon = Glon(PrzedPyskiem);
		Gram("wait 1");
		Assert.False(glon);
		Assert.True(maly);
		Assert.DoesNotContain(glon, P.glony);
		Assert.Equal(P.glony.Count(g => g), P.iloscGlony);
		Assert.Equal("5%", G.dnaTekst.text);
	}

	[Fact]
	public void ObrazeniaPaskiStekiIUgryzienieGracza()
	{
		Poziom(1);
		var stwor = Stwor(1, new Vector3(0, -12));
		Gram("wait 0.1");
		// Damage equal to half the maximum health leaves a bar 0.75 wide, coloured (0.5, 0.5, 0).
		// A further full-health hit then adds two steaks at once.
		stwor.Zaatakowano(stwor.maksymalneZdrowie / 2);
		var pasek = stwor.pasek.GetChild(0).GetChild(0).GetComponent<Image>();
		Assert.Equal(0.75f, pasek.rectTransform.sizeDelta.x, 3);
		Assert.Equal(new Color(0.5f, 0.5f, 0, 1), pasek.color);
		var steki = Silnik.Wszystkie().Count(o => o.name == "Stek(Clone)");
		stwor.Zaatakowano(stwor.maksymalneZdrowie);
		Assert.Equal(steki + 2, Silnik.Wszystkie().Count(o => o.name == "Stek(Clone)"));
		Gram("wait 0.1");
		Assert.False(stwor);

		var lowca = Stwor(3, new Vector3(0, -12));
		// Three bites are made. The first drops health to 60%, and the second, right after it,
		// changes nothing. After 3.1 s the third takes another 40 points, down to 20%.
		lowca.Zezarcie(G.dane, G.gracz);
		Assert.Equal("60%", G.zdrowieTekst.text);
		lowca.Zezarcie(G.dane, G.gracz);
		Assert.Equal("60%", G.zdrowieTekst.text);
		Gram("wait 3.1");
		lowca.Zezarcie(G.dane, G.gracz);
		Assert.Equal("20%", G.zdrowieTekst.text);
	}

	[Fact]
	public void WygranaOdblokowujePoziom()
	{
		// Map 1 is loaded with 2 points. DNA(30) completes it, and the saved profile moves to map
		// 2 with 7 points. The ad lines are read from the captured console output.
		Poziom(1, 2);
		G.DNA(30);
		Assert.True(Obiekt("Koniec"));
		Assert.Equal("Level complete!", Napis("Koniec"));
		Assert.Equal((2, 7), (PlayerPrefs.GetInt("0Mapa"), PlayerPrefs.GetInt("0Punkty")));
		Assert.Contains("Reklama: początek poziomu 2", wyjscie.ToString());
		Assert.Contains("Reklama: wygrany poziom 2", wyjscie.ToString());
		Gram("click Dalej");
		Assert.Equal(2, P.mapaId);

		Poziom(19);
		G.DNA(30);
		Assert.Equal("Game won!", Napis("Komunikat"));
		Assert.Equal(19, PlayerPrefs.GetInt("0Mapa"));
	}

	[Fact]
	public void PrzegranaPokazujeKoniecGry()
	{
		Poziom(1);
		// Damage of 2000 ends the game. Time stops, the player's renderers are hidden, a single
		// Krew effect emits particles, and the saved map does not advance.
		G.Zdrowie(2000);
		Assert.Equal("Game Over!", Napis("Komunikat"));
		Assert.Equal("Restart", Napis("Dalej"));
		Assert.Equal(0, Time.timeScale);
		Assert.All(G.gracz.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
		Assert.True(Silnik.Wszystkie().Single(o => o.name == "Krew(Clone)").GetComponentInChildren<ParticleSystem>().GetParticles(new ParticleSystem.Particle[100]) > 0);
		Assert.Equal(1, PlayerPrefs.GetInt("0Mapa"));
	}

	[Fact]
	public void PauzaIPrzyciskiScen()
	{
		Poziom(1);
		Gram("key Escape");
		Assert.True(P.pauza);
		Assert.True(Obiekt("PauzaOkno") && Obiekt("Przyciemnienie"));
		Assert.False(Obiekt("Pauza"));
		var pozycja = G.gracz.position;
		Gram("axis Vertical 1", "wait 1", "axis Vertical 0");
		Assert.Equal(pozycja, G.gracz.position);
		Gram("click Wznow");
		Assert.Equal(1, Time.timeScale);
		Gram("click Pauza", "click Edytor");
		Assert.Equal((2, 1f), (Gra.scena, Time.timeScale));
		Gram("mouse 7.5 -4.2 down", "click Pauza", "click Menu");
		Assert.Equal(0, Gra.scena);
	}

	[Fact]
	public void DzwiekiTylkoGdyWlaczone()
	{
		foreach (var wlaczony in new[] { true, false })
		{
			// The loop runs the level twice. The first pass uses 2Ustawienia 0 and expects sounds;
			// the second uses 1 and expects silence. Poziom rebuilds the level on each pass.
			PlayerPrefs.SetInt("2Ustawienia", wlaczony ? 0 : 1);
			Poziom(0);
			Gram("wait 0.1");
			var banka = Silnik.Wszystkie().First(o => o.name == "Banka(Clone)");
			banka.GetComponent<Banka>().Destrukcja();
			var dzwiek = banka.GetComponentInChildren<AudioSource>();
			Assert.Equal(wlaczony, dzwiek != null && dzwiek.isPlaying);

			// posiłek gra przy jedzącym gryzienie mięsożercy
			Nowy(P.stek, PrzedPyskiem);
			Gram("wait 0.5");
			Assert.Equal(wlaczony, G.gracz.GetComponentsInChildren<AudioSource>().Any(a => a.clip.name == "Gryzienie" && a.isPlaying));
		}
	}
}
