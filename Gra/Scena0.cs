/*
 * Builds the main menu scene. It adds a camera, an Audio object holding a Menu and a Poziom clip,
 * a Reklama object, and a Canvas with MenuGlowne and seven inactive windows. Every button calls a
 * MenuGlowne method by name through Przycisk, which looks up public methods only, so these names
 * must match public methods there.
 */
using UnityEngine;
using UnityEngine.UI;
using static Budowa;

// Scena 0: menu główne
public static class Scena0
{
	public static void Buduj()
	{
		Kamera();

		var dzwiek = Obiekt("Audio");
		dzwiek.tag = "Audio";
		var audio = dzwiek.AddComponent<Audio>();
		audio.utwory = new[] { new AudioClip { name = "Menu" }, new AudioClip { name = "Poziom" } };
		// The source starts on utwory[0], the Menu clip; Ekran prints this name while it plays.
		dzwiek.AddComponent<AudioSource>().clip = audio.utwory[0];

		var reklama = Obiekt("Reklama");
		reklama.AddComponent<Reklama>();

		var canvas = Obiekt("Canvas", null, 0, 0, true);
		var menu = canvas.AddComponent<MenuGlowne>();
		menu.reklamaObiekt = reklama;
		menu.okno = new GameObject[7];
		// Window indices matter: the Play, Options and About items pass 1, 3 and 5 to NoweOkno,
		// which are Profile, Opcje and Informacje in this array.
		string[] nazwy = { "Glowne", "Profile", "NowyProfil", "Opcje", "Wczytywanie", "Informacje", "Usuwanie" };
		for (int i = 0; i < 7; i++)
		{
			menu.okno[i] = Obiekt(nazwy[i], canvas.transform, 0, 0, true);
			menu.okno[i].SetActive(false);
			// Windows 0, 3 and 4 skip this back button. Opcje gets its own later, after its
			// switches, so there it is the last child.
			if (i != 0 && i != 3 && i != 4) Guzik("Wstecz", menu.okno[i].transform, "Back", menu, "Cofnij", null, -6, -4);
		}

		// Okno główne: pozycje podświetlane pod wskaźnikiem
		var glowne = menu.okno[0].transform;
		Tekst("Tytul", glowne, "Evolution", 0, 4);
		string[] pozycje = { "Graj", "Ustawienia", "Informacje", "Wyjscie" };
		string[] napisy = { "Play", "Options", "About", "Exit" };
		for (int i = 0; i < 4; i++)
		{
			// The first three items pass 1, 3 or 5 to NoweOkno, and Exit calls Wyjscie with no
			// argument. The object cast lets the conditional mix an int and null.
			var g = Guzik(pozycje[i], glowne, napisy[i], menu, i < 3 ? "NoweOkno" : "Wyjscie", i < 3 ? new[] { 1, 3, 5 }[i] : (object)null, 0, 2 - i * 1.5f);
			g.AddComponent<Podswietlenie>().cel = menu;
		}

		// Profile: sloty z nazwą, poziomem, usuwaniem i znakiem pustego miejsca
		var sloty = Obiekt("Sloty", menu.okno[1].transform, 0, 0, true).transform;
		menu.profilObiekt = sloty;
		for (int i = 0; i < 3; i++)
		{
			var slot = Obiekt("Profil" + (i + 1), sloty, -5 + i * 5, 0, true);
			slot.AddComponent<Image>();
			// Clicking a slot passes its index, 0 to 2, to Profil; its Delete button passes the
			// same index to PrzygotowanieUsunProfil.
			Podlacz(slot, menu, "Profil", i);
			Tekst("Nazwa", slot.transform, "", 0, 1);
			Tekst("Poziom", slot.transform, "", 0, 0);
			Guzik("Usun" + (i + 1), slot.transform, "Delete", menu, "PrzygotowanieUsunProfil", i, 0, -1.5f);
			Tekst("Pusty", slot.transform, "Empty", 0, 0).gameObject.SetActive(false);
		}

		var nowy = menu.okno[2].transform;
		Tekst("Opis", nowy, "Name:", 0, 2);
		var pole = Tekst("Pole", nowy, "", 0, 1);
		// OK passes the Pole Text component itself to NowyProfil; this is the same field whose
		// text the console "type Pole" command fills.
		Guzik("OK", nowy, "OK", menu, "NowyProfil", pole, 0, -1);

		// Opcje: przełączniki z obrazem "i" w głębi, wstecz na końcu
		var opcje = menu.okno[3].transform;
		string[] ustawienia = { "UkryjPad", "Przygaszenie", "Dzwiek" };
		string[] opisy = { "Hide steering pad", "Dim ability buttons", "Music and sounds off" };
		for (int i = 0; i < 3; i++)
		{
			var przelacznik = Obiekt(ustawienia[i], opcje, 0, 2 - i * 1.5f, true);
			var tlo = Obiekt("Tlo", przelacznik.transform, -3, 0, true);
			Tekst("Opis", przelacznik.transform, opisy[i]);
			// Each switch has a marker image named "0" to "2", nested in Ramka under Tlo and
			// disabled at first; the switch passes that Image to Ustawienia.
			var znacznik = Obraz(i.ToString(), Obraz("Ramka", tlo.transform).transform);
			znacznik.enabled = false;
			Podlacz(przelacznik, menu, "Ustawienia", znacznik);
		}
		Guzik("Wstecz", opcje, "Back", menu, "Cofnij", null, -6, -4);

		Tekst("Napis", menu.okno[4].transform, "Loading...");

		var informacje = menu.okno[5].transform;
		Tekst("Opis", informacje, "A sea creature that eats and grows", 0, 2);
		Guzik("Baner", informacje, "Store", menu, "Baner", null, -2, 0);
		Guzik("FaceBook", informacje, "Facebook", menu, "FaceBook", null, 2, 0);

		var usuwanie = menu.okno[6].transform;
		Tekst("Pytanie", usuwanie, "Delete profile?", 0, 2);
		Guzik("Tak", usuwanie, "Yes", menu, "UsunProfil", null, -2, 0);
		Guzik("Nie", usuwanie, "No", menu, "Cofnij", null, 2, 0);
	}
}
