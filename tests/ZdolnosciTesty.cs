/*
 * Tests the player's abilities in scene 3. Each test uses map 1, built by PoziomZeZdolnoscia with
 * one chosen upgrade level and optional extra parts. The abilities are triggered by the keys Q,
 * Alpha2, E and R or by the on-screen buttons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Scena 3: zdolności gracza z klawiszy i przycisków
public class ZdolnosciTesty : SesjaPoziomu
{
	void PoziomZeZdolnoscia(int ewolucja, int poziom, params int[] czesci)
	{
		Profil(1, 0);
		Czesc(0, 0, 4.5f, 2.9f, 1);
		// Extra parts go at x 3.4 and y 0.5, -1.5, -3.5 and so on, one per id in czesci.
		for (int i = 0; i < czesci.Length; i++) Czesc(i + 1, czesci[i], 3.4f, 0.5f - i * 2);
		PlayerPrefs.SetInt("0Ulepszenie" + ewolucja, poziom);
		Edytor();
		Gram("mouse 7.5 -4.2 down", "mouse 0 0 up");
	}

	[Fact]
	public void TurboPrzyspieszaIWracaPoOdnowieniu()
	{
		for (int i = 3; i < 6; i++) PlayerPrefs.SetInt("0Ulepszenie" + i, 1);
		PoziomZeZdolnoscia(2, 1, 10, 11);
		var turbo = G.dane.ulepszeniaObiekt[0].GetComponent<Animation>();
		Gram("key Q");
		Assert.False(G.ikonyUlepszen[0].enabled);
		Assert.True(turbo["Active"].enabled);
		Gram("wait 1.3");
		Assert.InRange(G.dane.speed, 12, 13);
		// The icon comes back after 16.4 s in all (1.3 + 15.1).
		Gram("wait 15.1");
		Assert.True(G.ikonyUlepszen[0].enabled);

		// przyciski od prawego dolnego rogu w lewo, każdy uruchamia swoją zdolność
		var x = new[] { "7.5", "6", "4.5", "3" };
		for (int id = 0; id < 4; id++)
		{
			Gram($"mouse {x[id]} -4 down", $"mouse {x[id]} -4 up");
			// After the button at index id is pressed, the first id + 1 entries of uzyto are true,
			// for example [true, true, false, false] after the second button.
			Assert.Equal(Enumerable.Range(0, 4).Select(i => i <= id), G.dane.uzyto);
		}
		Gram("wait 1.3");
		Assert.InRange(G.dane.speed, 12, 13);
	}

	[Fact]
	public void TruciznaRaniCzasteczkami()
	{
		PoziomZeZdolnoscia(3, 1, 11);
		var zrodlo = G.dane.ulepszeniaObiekt[4];
		var ofiara = Stwor(1, new Vector3(0, -12));
		Gram("wait 0.1", "key Alpha2");
		ofiara.porazony = true;
		ofiara.transform.position = zrodlo.position + zrodlo.up * 1.5f;
		Gram("wait 2");
		Assert.InRange(ofiara.zdrowie, 1, ofiara.maksymalneZdrowie - 1);
		Assert.False(G.ikonyUlepszen[1].enabled);
		// gracz stoi w miejscu przez całe odnowienie; bez ochrony zjadłyby go większe stworzenia
		G.niesmiertelnosc = true;
		Gram("wait 35");
		Assert.True(G.ikonyUlepszen[1].enabled);
	}

	[Fact]
	public void KamuflazUkrywaPrzedLowcami()
	{
		PoziomZeZdolnoscia(4, 1);
		var cialo = G.gracz.GetChild(0).GetChild(1).GetComponent<Renderer>();
		Gram("key E");
		Assert.Equal("Kamuflaz", cialo.material.name);
		Stwor(3, new Vector3(4, 0));
		Gram("wait 0.3");
		Assert.DoesNotContain(G.gracz, P.wrogowie);
		// Camouflage ends within 8 s while the icon stays off, so the cooldown lasts longer than
		// the camouflage.
		Gram("wait 8");
		Assert.Equal("Gracz", cialo.material.name);
		Assert.False(G.ikonyUlepszen[2].enabled);
	}

	[Fact]
	public void PorazenieWZasieguPoziomu()
	{
		// pierścień rośnie 10 na sekundę do 6 albo 9, razi w 0.7 zasięgu; od poziomu 4 porażenie trwa dwa razy dłużej
		foreach (var (poziom, daleko, czas, porazenie) in new[] { (1, false, 0.55f, 4), (2, true, 0.85f, 4), (5, true, 0.85f, 8) })
		{
			PoziomZeZdolnoscia(5, poziom);
			Gram("key R", "wait " + czas);
			// Worked numbers: at level 1 the ring grows to 6, so its reach of 0.7 × 6 = 4.2 hits
			// the creature 3 units away but not the one 5.5 away. From level 2 it grows to 9, and
			// a reach of 6.3 covers both.
			var blisko = Stwor(1, new Vector3(3, 0));
			var dalej = Stwor(1, new Vector3(-5.5f, 0));
			Gram("wait 0.2");
			Assert.True(blisko.porazony);
			Assert.Equal(daleko, dalej.porazony);
			Assert.False(G.dane.porazony);
			Assert.Contains(Silnik.Wszystkie(), o => o.name == "DzwiekElektrycznosc(Clone)");
			Gram("wait " + porazenie);
			Assert.False(blisko.porazony);
			Assert.False(G.ikonyUlepszen[3].enabled);
		}
	}
}
