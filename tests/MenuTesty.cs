/*
 * xUnit tests for the main menu. Each test may seed profile keys in PlayerPrefs, calls Start, then
 * drives the menu with Gram commands (click, type, hover, leave, key, wait). Checks cover which
 * objects are active, text colours, the text from Ekran or wyjscie, the scene in Gra.scena and the
 * keys stored for each profile.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scena 0: menu główne
public class MenuTesty : Sesja
{
	[Fact]
	public void SlotyPokazujaProfileAlboPusteMiejsce()
	{
		// Keys carry the profile index as a prefix, and slot ProfilN shows index N−1. Mapa 4 shows
		// "Lv. 5" and Mapa 30 shows "Lv. 20", so the label is Mapa + 1, held to 20 in these cases.
		PlayerPrefs.SetString("0Nazwa", "Ania");
		PlayerPrefs.SetInt("0Mapa", 4);
		PlayerPrefs.SetString("1Nazwa", "Olek");
		PlayerPrefs.SetInt("1Mapa", 30);
		Start();
		Gram("click Graj");
		Assert.Contains("Nazwa (-5, 1) \"Ania\"", Ekran());
		Assert.Equal("Lv. 5", Obiekt("Profil1").transform.GetChild(1).GetComponent<Text>().text);
		Assert.Equal("Lv. 20", Obiekt("Profil2").transform.GetChild(1).GetComponent<Text>().text);
		var pusty = Obiekt("Profil3").transform;
		Assert.True(pusty.GetChild(3).gameObject.activeSelf);
		Assert.False(pusty.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void NowyProfilWymagaTrzechLiter()
	{
		Start();
		Gram("click Graj", "click Profil2");
		Assert.True(Obiekt("NowyProfil"));
		// The two-letter "Al" keeps scene 0 and saves nothing. "Ala" saves the name with Mapa −1
		// and loads scene 1.
		Gram("type Pole Al", "click OK");
		Assert.Equal(0, Gra.scena);
		Assert.False(PlayerPrefs.HasKey("1Nazwa"));
		Gram("type Pole Ala", "click OK");
		Assert.Equal("Ala", PlayerPrefs.GetString("1Nazwa"));
		Assert.Equal(-1, PlayerPrefs.GetInt("1Mapa"));
		Assert.Equal(1, Gra.scena);
	}

	[Fact]
	public void ProfilBezGryOtwieraPoczatek()
	{
		PlayerPrefs.SetString("2Nazwa", "Ela");
		PlayerPrefs.SetInt("2Mapa", -1);
		Start();
		Gram("click Graj", "click Profil3");
		Assert.Equal(1, Gra.scena);
		// Slot Profil3 maps to profile index 2.
		Assert.Equal(2, MenuGlowne.profil);
	}

	[Fact]
	public void UsuwanieProfiluPytaIOproznia()
	{
		PlayerPrefs.SetString("0Nazwa", "Ania");
		PlayerPrefs.SetInt("0Mapa", 3);
		PlayerPrefs.SetInt("0Punkty", 7);
		PlayerPrefs.SetInt("0Id0", 2);
		PlayerPrefs.SetInt("0Id1", 3);
		Start();
		Gram("click Graj", "click Usun1");
		Assert.True(Obiekt("Usuwanie"));
		Gram("click Nie");
		Assert.True(PlayerPrefs.HasKey("0Nazwa"));
		// Nie keeps the profile. Tak removes its name, map, points and part keys and turns slot 1
		// back into an empty one.
		Gram("click Usun1", "click Tak");
		Assert.False(PlayerPrefs.HasKey("0Nazwa") || PlayerPrefs.HasKey("0Mapa") || PlayerPrefs.HasKey("0Punkty") || PlayerPrefs.HasKey("0Id1"));
		Assert.True(Obiekt("Profile"));
		Assert.True(Obiekt("Profil1").transform.GetChild(3).gameObject.activeSelf);
	}

	[Fact]
	public void UstawieniaSaZapamietaneADzwiekWylacza()
	{
		Start();
		// After these clicks, 2Ustawienia holds 1 and image "2" is enabled. A second Start shows
		// the saved state, and toggling Dzwiek again brings the menu music back.
		Gram("click Ustawienia", "click Dzwiek", "click UkryjPad");
		Assert.Contains("Muzyka: cisza", Ekran());
		Assert.Equal(1, PlayerPrefs.GetInt("2Ustawienia"));
		Assert.True(Obiekt("2").GetComponent<Image>().enabled);

		Start();
		Gram("click Ustawienia");
		Assert.True(Obiekt("0").GetComponent<Image>().enabled);
		Assert.False(Obiekt("1").GetComponent<Image>().enabled);
		Assert.Contains("Muzyka: cisza", Ekran());
		Gram("click Dzwiek");
		Assert.Contains("Muzyka: Menu", Ekran());
		Assert.False(Obiekt("2").GetComponent<Image>().enabled);
	}

	[Fact]
	public void OknaWracajaPrzyciskiemIEscape()
	{
		Start();
		Gram("click Graj", "click Profil1");
		Assert.True(Obiekt("NowyProfil"));
		Gram("key Escape");
		Assert.True(Obiekt("Profile"));
		Assert.False(Obiekt("NowyProfil"));
		Gram("click Wstecz");
		Assert.True(Obiekt("Glowne"));
		Gram("key Escape");
		Assert.True(Obiekt("Glowne"));
	}

	[Fact]
	public void PozycjeMenuSwiecaPodWskaznikiem()
	{
		Start();
		Gram("hover Graj");
		Assert.Equal((Color)new Color32(30, 175, 250, 255), Obiekt("Graj").GetComponentInChildren<Text>().color);
		Gram("hover Wyjscie");
		Assert.Equal((Color)new Color32(233, 233, 233, 255), Obiekt("Graj").GetComponentInChildren<Text>().color);
		Gram("leave Wyjscie");
		Assert.Equal((Color)new Color32(233, 233, 233, 255), Obiekt("Wyjscie").GetComponentInChildren<Text>().color);
	}

	[Fact]
	public void OdnosnikiIWyjscie()
	{
		Start();
		// The stub's OpenURL only writes to the console, so both links are checked in the captured
		// output.
		Gram("click Informacje", "click Baner", "click FaceBook");
		Assert.Contains("Otwarto adres: https://play.google.com/store/apps/details?id=com.example.CrazyFox", wyjscie.ToString());
		Assert.Contains("Otwarto adres: https://www.facebook.com/example-studio/", wyjscie.ToString());
		Gram("click Wstecz");
		Assert.False(Gra.Wykonaj("click Wyjscie"));
	}

	[Fact]
	public void JednaMuzykaPrzezSceny()
	{
		// After the move to scene 1, the Audio-tagged object is the same instance and still the
		// only one, and the menu music keeps playing.
		Start();
		var audio = GameObject.FindGameObjectWithTag("Audio");
		Assert.Contains("Muzyka: Menu", Ekran());
		Gram("click Graj", "click Profil1", "type Pole Ania", "click OK", "wait 6");
		Assert.Equal(1, Gra.scena);
		Assert.Same(audio, GameObject.FindGameObjectWithTag("Audio"));
		Assert.Single(GameObject.FindGameObjectsWithTag("Audio"));
		Assert.Contains("Muzyka: Menu", Ekran());
	}
}
