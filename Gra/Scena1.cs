/*
 * Builds the starting-creature scene. A Poczatek UI root holds a hidden loading text, + and -
 * buttons for each of six model segments, two diet buttons and Done; the Model sits at x 4.5.
 */
using UnityEngine;
using static Budowa;

// Scena 1: początkowy stwór, dieta i rozmiary sześciu segmentów
public static class Scena1
{
	public static void Buduj()
	{
		Kamera();

		var obiekt = Obiekt("Poczatek", null, 0, 0, true);
		var poczatek = obiekt.AddComponent<Poczatek>();
		var wczytywanie = Tekst("Wczytywanie", obiekt.transform, "Loading...");
		wczytywanie.gameObject.SetActive(false);
		poczatek.teksturaPoczatkowa = Tekstura("Poczatkowa");

		var model = Obiekt("Model", null, 4.5f, 0).transform;
		poczatek.model = model;
		for (int i = 0; i < 6; i++)
		{
			Obiekt("Segment" + i, model, 0, 2.5f - i);
			var rozmiar = Obiekt(i.ToString(), obiekt.transform, -3, 2.5f - i, true).transform;
			// The + button, created first, is child 0 of the row and the - button is child 1, so
			// each passes its own transform to ZmianaRozmiar.
			Guzik("1", rozmiar, "+", poczatek, "ZmianaRozmiar", null, 1, 0).GetComponent<Przycisk>().argument = rozmiar.GetChild(0);
			Guzik("-1", rozmiar, "-", poczatek, "ZmianaRozmiar", null, -1, 0).GetComponent<Przycisk>().argument = rozmiar.GetChild(1);
		}

		var dieta = Obiekt("Dieta", obiekt.transform, -7, 0, true).transform;
		for (int i = 0; i < 2; i++)
		{
			var g = Guzik(i.ToString(), dieta, i == 0 ? "Meat" : "Plants", poczatek, "Posilek", null, 0, 1 - i * 2);
			g.GetComponent<Przycisk>().argument = g.transform;
		}
		Guzik("Gotowe", obiekt.transform, "Done", poczatek, "Zakanczanie", null, 6, -4);
	}
}
