/*
 * xUnit tests for the creature editor. Each test seeds a saved profile through Profil, Czesc and
 * direct PlayerPrefs keys, opens the editor with Edytor(), then replays scripted input strings
 * through Gram, such as "mouse x y down|hold|up", "click name", "wait n" and "key Escape". The
 * seeding comes before Edytor() so that the scene loads that data. Assertions read the Edytor
 * script's fields, UI texts, the model's texture and, in the last test, the keys the editor saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scena 2: edytor, osiągnięty z menu przez zapisany profil
public class EdytorTesty : SesjaProfilu
{
	/// <summary>
	/// Each access calls Skrypt again, so these helpers show the scene as it stands after the
	/// latest Gram call.
	/// </summary>
	static Edytor E => Skrypt<Edytor>();
	static string Punkty => E.punktyTekst.text;
	/// <summary>
	/// The third child's Text of an upgrade category reads "Lv. current/limit".
	/// </summary>
	static string Poziom(int kategoria) => E.kategorieUlepszenia[kategoria].GetChild(2).GetComponent<Text>().text;
	static Texture2D Tekstura => (Texture2D)E.model.parent.Find("Sphere").GetComponent<Renderer>().material.mainTexture;

	[Fact]
	public void WczytanieZapisanegoStwora()
	{
		Profil(5, 12);
		// The part at x 3.32 has its mirror copy at 5.68, so the mirror sits at 9 − x, with the
		// axis at 4.5. Part 1 lies on that axis at 4.5, so listaObiekt2[1] stays empty.
		Czesc(0, 3, 3.32f, 0.5f, 0, 2);
		Czesc(1, 8, 4.5f, -2.9f, 1);
		PlayerPrefs.SetInt("0Ulepszenie0", 2);
		Edytor();
		Assert.Equal(new Color32(1, 2, 3, 255).ToString(), Tekstura.GetPixels32()[0].ToString());
		Assert.Equal((Color)new Color32(100, 101, 102, 255), E.koloryObraz[0].color);
		Assert.Equal((Color)new Color32(10, 11, 12, 255), E.koloryObraz[1].color);
		Assert.Equal(E.koloryObraz[0].color, E.okoMaterial.color);
		Assert.Equal(new Vector3(1.5f, 1, 1.5f), E.model.GetChild(5).localScale);
		Assert.Equal(new Vector3(3.32f, 0.5f, 0), E.listaObiekt[0].position);
		Assert.Equal(new Vector3(5.68f, 0.5f, 0), E.listaObiekt2[0].position);
		Assert.Equal(new Vector3(1.8f, 1.8f, 1.8f), E.listaObiekt2[0].localScale);
		Assert.False(E.listaObiekt2[1]);
		Assert.Equal("12", Punkty);
		Assert.Equal("Szczeki", E.kategorieUlepszenia[0].GetChild(0).name);
		Assert.Equal(1, E.kategorieUlepszenia[0].childCount);
		Assert.True(E.kategorieUlepszenia[2].GetChild(1).GetComponent<CircleCollider2D>());
		Assert.False(E.kategorieUlepszenia[2].GetChild(2).GetComponent<CircleCollider2D>());
		Assert.Equal("Lv. 2/2", Poziom(3));
		Assert.Equal("Lv. 0/0", Poziom(8));
		Assert.False(E.kategorieUlepszenia[8].GetChild(1).GetComponent<CircleCollider2D>());
		Assert.Equal(24, E.transform.Find("Wyglad").Find("Tekstury").childCount);
		Assert.Equal(102, E.paletaKolorow.transform.GetChild(1).childCount);
	}

	[Fact]
	public void UmieszczanieCzesciIAnulowanie()
	{
		// With 5 points and a Czulki price of 2, placing one leaves "3". A drop at x 2 lands the
		// part at 3.3 and its mirror at 5.7 (9 − 3.3).
		Profil(5, 5);
		Edytor();
		Gram("mouse -6 2.3 down");
		var cena = E.nakladki[0].GetComponentInChildren<Text>();
		Assert.Equal("2", cena.text);
		Assert.Equal(Color.white, cena.color);
		Gram("mouse 2 0.5 hold", "mouse 2 0.5 hold");
		Assert.True(E.modelUlepszenie.gameObject.activeSelf);
		Assert.Equal(5.7f, E.modelUlepszenie2.position.x, 1);
		Gram("mouse 2 0.5 up");
		Assert.Equal("3", Punkty);
		Assert.Equal(3.3f, E.listaObiekt[0].position.x, 1);
		Assert.Equal(5.7f, E.listaObiekt2[0].position.x, 1);
		Assert.Contains("Część 0: Czulki (3.3", Ekran());

		// zajęte miejsce i puszczenie po lewej anulują
		Gram("mouse -6 2.3 down", "mouse 2 0.5 hold", "mouse 2 0.5 up");
		Gram("mouse -6 2.3 down", "mouse 2 0.5 hold", "mouse -3 0 hold", "mouse -3 0 up");
		Assert.Single(E.listaObiekt);
		Assert.Equal("3", Punkty);

		// oko z przodu bryły, potem za mało punktów
		Gram("mouse -7 2.3 down", "mouse 4.5 1 hold", "mouse 4.5 1 up");
		Assert.Equal("1", Punkty);
		Assert.True(E.listaObiekt[1].position.z < 0);
		Gram("mouse -6 2.3 down");
		Assert.Equal(Color.red, cena.color);
		Assert.Equal(Color.red, E.nakladki[0].GetComponentsInChildren<Image>()[2].color);
		Gram("mouse 2 -1 hold", "mouse 2 -1 up");
		Assert.Equal(2, E.listaObiekt.Count);
	}

	[Fact]
	public void EwolucjeKupowaneDoLimitu()
	{
		// Starting at 20, each Tail level costs 3 (20→17→14). The third purchase is refused at the
		// 2/2 limit, and buying levels adds no part to listaObiekt.
		Profil(5, 20);
		Edytor();
		Gram("mouse -7.2 -0.5 down");
		Assert.Equal("Tail", E.nakladki[1].GetComponentsInChildren<Text>()[1].text);
		Gram("mouse -4 2 hold", "mouse -4 2 up");
		Assert.Equal(("17", "Lv. 1/2"), (Punkty, Poziom(3)));
		Gram("mouse -7.2 -0.5 down", "mouse -4 2 hold", "mouse -4 2 up", "mouse -7.2 -0.5 down", "mouse -4 2 hold", "mouse -4 2 up");
		Assert.Equal(("14", "Lv. 2/2"), (Punkty, Poziom(3)));
		Assert.Empty(E.listaObiekt);

		// pierwsza część płetwy kupuje jej poziom
		Gram("mouse -5 -0.5 down", "mouse 2 -1 hold", "mouse 2 -1 up");
		Assert.Equal(("11", "Lv. 1/2"), (Punkty, Poziom(4)));
		Assert.Single(E.listaObiekt);

		// turbo tylko raz na ciele
		Gram("mouse -2.8 -0.5 down", "mouse 2 1 hold", "mouse 2 1 up");
		Gram("mouse -2.8 -0.5 down", "mouse 2 -2 hold", "mouse 2 -2 up");
		Assert.Equal(("6", "Lv. 1/2"), (Punkty, Poziom(5)));
		Assert.Equal(2, E.listaObiekt.Count);
	}

	[Fact]
	public void EdycjaRozmiaruRuchIUsuwanie()
	{
		Profil(5, 10);
		Czesc(0, 3, 3.32f, 0.5f);
		Czesc(1, 8, 3.3f, -1.5f, 1);
		PlayerPrefs.SetInt("0Ulepszenie0", 1);
		Edytor();
		// The asserted scales fit 1.5 + 0.15 × size: size 1 gives 1.65, and size 5 gives the 2.25
		// seen after the move. Seven arrow clicks stop at 5.
		Gram("mouse 3.32 0.5 down", "mouse 3.32 0.5 up");
		Assert.True(E.rozmiarObiekt.activeSelf);
		Gram("mouse -3.5 -3.5 down", "mouse -3.5 -3.5 up");
		Assert.Equal("1", Napis("Rozmiar"));
		Assert.Equal(1.65f, E.listaObiekt2[0].localScale.x, 3);
		for (int i = 0; i < 6; i++) Gram("mouse -3.5 -3.5 down", "mouse -3.5 -3.5 up");
		Assert.Equal("5", Napis("Rozmiar"));
		Gram("mouse 7 3 down", "mouse 7 3 up");
		Assert.False(E.rozmiarObiekt.activeSelf);

		Gram("mouse 3.32 0.5 down", "wait 1", "mouse 2 -0.5 hold", "mouse 2 -0.5 up");
		Assert.Equal(-0.5f, E.listaObiekt[0].position.y, 2);
		Assert.Equal(2.25f, E.listaObiekt[0].localScale.x, 3);

		// Dragging a part to the left removes it and refunds its cost. The first removal gives 2
		// (10→12). The second gives 3 (12→15) and also lowers level 3 from 1 to 0.
		Gram("mouse 3.3 -0.5 down", "wait 1", "mouse -3 0 hold", "mouse -3 0 up");
		Assert.Equal("12", Punkty);
		Gram("mouse 3.3 -1.5 down", "wait 1", "mouse -3 0 hold", "mouse -3 0 up");
		Assert.Equal(("15", "Lv. 0/2"), (Punkty, Poziom(3)));
		Assert.Empty(E.listaObiekt);

		// czułki na osi zostają w jednej kopii; strzałki zmieniają jej rozmiar
		Gram("mouse -6 2.3 down", "mouse 4.6 3.2 hold", "mouse 4.6 3.2 up");
		Gram("mouse 4.6 3 down", "mouse 4.6 3 up", "mouse -3.5 -3.5 down", "mouse -3.5 -3.5 up");
		Assert.Equal("1", Napis("Rozmiar"));
		Assert.Equal(1, E.listaRozmiar.Single());
		Assert.Equal(1.65f, E.listaObiekt2[0].localScale.x, 3);
	}

	[Fact]
	public void TeksturaZKolorami()
	{
		Profil(5, 0);
		Edytor();
		Gram("click Wyglad", "click 5");
		Assert.Equal(new Color32(100, 101, 102, 255).ToString(), Tekstura.GetPixels32()[0].ToString());
	}

	[Fact]
	public void PaletaZmieniaKolorTeksturyIOka()
	{
		Profil(5, 0);
		Edytor();
		Gram("click Wyglad", "click Kolor1");
		Assert.True(E.paletaKolorow.activeSelf);
		Assert.False(Obiekt("Prawa"));
		Gram("click Kolor 1");
		// The swatch for "Kolor 1" is (255, 15, 0). The press at (3.86, 4.5) closes the palette,
		// shows "Prawa" again and applies that colour to the first slot, the eye material and
		// texture pixel 9.
		Assert.Equal((Color)new Color32(255, 15, 0, 255), E.paletaKolorow.transform.GetChild(0).GetChild(5).GetComponent<Image>().color);
		Gram("mouse 3.86 4.5 down", "mouse 3.86 4.5 up");
		Assert.False(E.paletaKolorow.activeSelf);
		Assert.True(Obiekt("Prawa"));
		Assert.Equal((Color)new Color32(255, 15, 0, 255), E.koloryObraz[0].color);
		Assert.Equal(E.koloryObraz[0].color, E.okoMaterial.color);
		Assert.Equal(new Color32(255, 15, 0, 255).ToString(), Tekstura.GetPixels32()[9].ToString());

		// Escape after picking a swatch returns to Wyglad and leaves colour 2 at (10, 11, 12).
		Gram("click Kolor2", "click Kolor 50", "key Escape");
		Assert.True(Obiekt("Wyglad"));
		Assert.Equal((Color)new Color32(10, 11, 12, 255), E.koloryObraz[1].color);
	}

	[Fact]
	public void KoniecZapisujeIOtwieraPoziom()
	{
		Profil(5, 10);
		Czesc(0, 3, 3.32f, 0.5f);
		Czesc(1, 2, 4.5f, 1f, 1);
		Czesc(2, 4, 3.4f, -1f);
		PlayerPrefs.SetInt("0Ulepszenie0", 1);
		Edytor();
		// Removing the id 4 part refunds 4, so the saved points are 14. Its index-2 keys are
		// deleted rather than left behind.
		Gram("mouse 3.4 -1 down", "wait 1", "mouse -3 0 hold", "mouse -3 0 up");
		// w oknie wyglądu sam wskaźnik nad "Koniec" nie kończy edycji
		Gram("click Wyglad", "click 3", "mouse 7.5 -4.2 hold");
		Assert.Equal(2, Gra.scena);
		Gram("mouse 7.5 -4.2 up", "click Czesci", "mouse 7.5 -4.2 down");
		Assert.Equal(3, Gra.scena);
		Assert.Equal(14, PlayerPrefs.GetInt("0Punkty"));
		Assert.False(PlayerPrefs.HasKey("0Id2") || PlayerPrefs.HasKey("0PX2") || PlayerPrefs.HasKey("0Rozmiar2"));
		Assert.Equal((3, 0), (PlayerPrefs.GetInt("0Id0"), PlayerPrefs.GetInt("0X0")));
		Assert.Equal((2, 1), (PlayerPrefs.GetInt("0Id1"), PlayerPrefs.GetInt("0X1")));
		Assert.Equal(3.32f, PlayerPrefs.GetFloat("0PX0"), 3);
		// 0Tekstura is 3 from "click 3", and 0Kolor00 holds 100, which matches the red channel of
		// the colour (100, 101, 102).
		Assert.Equal((3, 1, 100), (PlayerPrefs.GetInt("0Tekstura"), PlayerPrefs.GetInt("0Ulepszenie0"), PlayerPrefs.GetInt("0Kolor00")));
	}
}
