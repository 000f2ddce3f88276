/*
 * Drives scene 1 through the same menu clicks a player uses. NowyProfil creates a fresh profile
 * and reaches scene 1, and each test builds on that. The tests then check the diet buttons, the
 * limits on segment size, and what finishing the scene saves.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scena 1: początkowy stwór, osiągnięty z menu jak przez gracza
public class PoczatekTesty : Sesja
{
	void NowyProfil()
	{
		Start();
		Gram("click Graj", "click Profil1", "type Pole Ania", "click OK");
		Assert.Equal(1, Gra.scena);
	}

	[Fact]
	public void DietaBarwiWybranyPrzycisk()
	{
		NowyProfil();
		var dieta = Obiekt("Dieta").transform;
		Gram("click 0");
		Assert.Equal((Color)new Color32(28, 212, 227, 255), dieta.GetChild(0).GetComponent<Image>().color);
		Assert.Equal(Color.white, dieta.GetChild(1).GetComponent<Image>().color);
		Gram("click 1 7");
		Assert.Equal(Color.white, dieta.GetChild(0).GetComponent<Image>().color);
		Assert.Equal(1, Skrypt<Poczatek>().posilek);
	}

	[Fact]
	public void RozmiarSegmentuWGranicach()
	{
		NowyProfil();
		// Twelve growth presses must stop at scale 2, and the screen text shows the same cap.
		// Fifteen presses back down must stop at 1.
		for (int i = 0; i < 12; i++) Gram("click 1 3");
		var segment = Skrypt<Poczatek>().model.Find("Segment2");
		Assert.Equal(new Vector3(2, 1, 2), segment.localScale);
		Assert.Contains("Segmenty: 1.0 1.0 2.0", Ekran());
		for (int i = 0; i < 15; i++) Gram("click -1 3");
		Assert.Equal(new Vector3(1, 1, 1), segment.localScale);
	}

	[Fact]
	public void ZakonczenieZapisujeStworaIOtwieraEdytor()
	{
		NowyProfil();
		Gram("click 1 2", "click 1 2", "click 1 2", "click 1 7", "click Gotowe");
		Assert.Equal(2, Gra.scena);
		// Three presses of click 1 2 from the starting size 1 give 1.3, which is 0.1 per press.
		// Segment5 is untouched and stays at 1.
		Assert.Equal(1.3f, PlayerPrefs.GetFloat("0Segment1"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("0Segment5"));
		Assert.Equal(1, PlayerPrefs.GetInt("0Posilek"));
		Assert.Equal(23, PlayerPrefs.GetInt("0Tekstura"));
		Assert.Equal(134, PlayerPrefs.GetInt("0Kolor01"));
		Assert.True(PlayerPrefs.HasKey("0Kolor12"));
		var tekstura = new Texture2D(1, 1);
		Assert.True(tekstura.LoadImage(File.ReadAllBytes(Path.Combine(folder, "Tekstura0.png"))));
		Assert.Equal((512, 256), (tekstura.width, tekstura.height));
	}
}
