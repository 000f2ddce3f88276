/*
 * Tests scene 3 obstacles and creature weapons: drifting and bursting bubbles, spikes, the sponge,
 * ice, ink spitting and the Kolczatka body. Klony finds spawned instances by their clone names.
 * PoziomZKolcem builds a level whose player carries a spike part, which the Kolec property finds
 * by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Scena 3: przeszkody, kolce, atrament i kolczatka
public class PrzeszkodyTesty : SesjaPoziomu
{
	static GameObject[] Klony(string nazwa) => Silnik.Wszystkie().Where(o => o.name == nazwa + "(Clone)").ToArray();

	void PoziomZKolcem(int mapa)
	{
		Profil(mapa, 0);
		Czesc(0, 0, 4.5f, 2.9f, 1);
		Czesc(1, 4, 4.5f, -2.9f, 1);
		Edytor();
		Gram("mouse 7.5 -4.2 down");
	}

	Transform Kolec => Dzieci(G.dane.transform.GetChild(1)).Single(t => t.name == "Kolec1");

	[Fact]
	public void PrzeszkodyCoOsiemSekundWStroneGracza()
	{
		Poziom(0);
		Gram("wait 0.1");
		var banka = Klony("Banka").Single().transform;
		// The waits add up to 8.1 s after the level starts (0.1 + 2 + 6), and by then a second
		// bubble must exist.
		Assert.InRange(Vector2.Distance(banka.position, G.gracz.position), 14.8f, 15);
		Gram("wait 2");
		Assert.True(Vector2.Distance(banka.position, G.gracz.position) < 14);
		Gram("wait 6");
		Assert.Equal(2, Klony("Banka").Length);
	}

	[Fact]
	public void KolceRaniaTylkoDrugaStroneRazNaPolSekundy()
	{
		PoziomZKolcem(1);
		var ofiara = Stwor(1, new Vector3(0, -12));
		Gram("wait 0.1");
		ofiara.transform.position = Kolec.position;
		Gram("wait 0.1");
		Assert.Equal(ofiara.maksymalneZdrowie - 216, ofiara.zdrowie);

		// kolce stwora rozmiaru 4 zadają 4 * 48 + 120 graczowi, inne stworzenia zostają całe
		var kolczasty = Stwor(3, new Vector3(0, -12));
		var obok = Stwor(1, new Vector3(0, -14));
		Gram("wait 0.1");
		kolczasty.fizyka.velocity = Vector2.zero;
		kolczasty.porazony = obok.porazony = true;
		var kolce = kolczasty.GetComponentInChildren<Kolec>();
		obok.transform.position = kolce.transform.position;
		Gram("wait 0.1");
		Assert.Equal(obok.maksymalneZdrowie, obok.zdrowie);
		// niesmiertelnosc is cleared after every contact, so only the spike's own interval can
		// block a repeat hit. The second contact comes about 0.2 s after the first and leaves
		// health at 68%. The contact after the 0.6 s wait lowers it to 37%.
		foreach (var czekanie in new[] { 0.1f, 0.6f })
		{
			G.gracz.position = kolce.transform.position + new Vector3(0, -0.3f);
			Gram("wait 0.1");
			G.niesmiertelnosc = false;
			G.gracz.position += new Vector3(20, 0);
			Gram("wait " + czekanie);
			Assert.Equal("68%", G.zdrowieTekst.text);
		}
		G.gracz.position = kolce.transform.position + new Vector3(0, -0.3f);
		Gram("wait 0.1");
		Assert.Equal("37%", G.zdrowieTekst.text);
	}

	[Fact]
	public void PeknietaBankaZostawiaJedzenie()
	{
		PoziomZKolcem(0);
		Gram("wait 0.1");
		var banka = Klony("Banka").Single();
		// Ten copies are placed 12 units below the player, 2 units apart, before the original is
		// popped on the player's spike. Popping the copies through Destrukcja must add steaks and
		// algae and keep iloscGlony equal to the list count.
		var kopie = Enumerable.Range(0, 10).Select(i => Nowy(banka, G.gracz.position + new Vector3(i * 2 - 10, -12)).GetComponent<Banka>()).ToList();
		banka.transform.position = Kolec.position;
		Gram("wait 0.1");
		Assert.False(banka);
		int steki = Klony("Stek").Length, glony = P.glony.Count;
		foreach (var k in kopie) k.Destrukcja();
		Assert.True(Klony("Stek").Length > steki);
		Assert.True(P.glony.Count > glony);
		Assert.Equal(P.glony.Count, P.iloscGlony);
	}

	[Fact]
	public void GabkaWciagaIPochlania()
	{
		Poziom(15);
		Gram("wait 0.1");
		var gabka = Klony("Gabka").Single().transform;
		var srodek = gabka.position;
		var stwor = Stwor(1, srodek - G.gracz.position + new Vector3(4, 0));
		stwor.porazony = true;
		Gram("wait 0.5");
		Assert.True(Vector2.Distance(stwor.transform.position, srodek) < 3.5f);
		stwor.transform.position = gabka.position;
		Gram("wait 0.1");
		Assert.False(stwor);

		// gąbka stoi, więc wciąga gracza na siebie
		G.gracz.position = srodek + new Vector3(2, 0);
		Gram("wait 3");
		Assert.Equal("60%", G.zdrowieTekst.text);
		Assert.Equal(srodek, gabka.position);
	}

	[Fact]
	public void LodZamrazaNaDwieSekundy()
	{
		Poziom(11);
		Gram("wait 0.1");
		var lod = Klony("Lod").Single().transform;
		lod.position = G.gracz.position + new Vector3(0.3f, 0);
		Gram("wait 0.1");
		// Ice touching the player freezes it for the two seconds covered by the two one-second
		// waits. Exactly one Zamrozenie effect exists during that time, and none afterwards.
		Assert.True(G.dane.zamrozony);
		Assert.Single(Klony("Zamrozenie"));
		var pozycja = G.gracz.position;
		Gram("axis Vertical 1", "wait 1");
		Assert.Equal(pozycja, G.gracz.position);
		Gram("wait 1");
		Assert.False(G.dane.zamrozony);
		Assert.Empty(Klony("Zamrozenie"));
	}

	[Fact]
	public void PlujkaPluje5SekundIOdpoczywa()
	{
		Poziom(9);
		Assert.Equal("Stworzenie14", P.organizmy[3].name);
		var plujka = Stwor(3, new Vector3(0, -12));
		plujka.porazony = true;
		Gram("wait 0.1");
		plujka.transform.position = G.gracz.position + new Vector3(0, -2);
		Gram("wait 1");
		// Ink is matched by its exact position at the spitter's Plujka child. It must still be
		// playing 1 s in and must have stopped by 5.5 s.
		var atrament = Klony("Atrament").Single(a => a.transform.position == plujka.GetComponentInChildren<Plujka>().transform.position);
		Assert.True(atrament.GetComponentInChildren<ParticleSystem>().isPlaying);
		Gram("wait 4.5");
		Assert.False(atrament.GetComponentInChildren<ParticleSystem>().isPlaying);
		G.gracz.position += new Vector3(10, 0);
		Gram("wait 0.1");
		// After the player moves away and the spitter is placed again, there is still only one ink
		// at the Plujka position within 0.5 s. Ten seconds later the first ink object must be
		// gone.
		plujka.transform.position = G.gracz.position + new Vector3(0, -2);
		Gram("wait 0.5");
		Assert.Single(Klony("Atrament"), a => a.transform.position == plujka.GetComponentInChildren<Plujka>().transform.position);
		Gram("wait 10");
		Assert.False(atrament);
	}

	[Fact]
	public void KolczatkaTrzymaCialoPrzyTransformie()
	{
		Poziom(1);
		var stwor = Stwor(3, new Vector3(0, -12));
		Gram("wait 0.1");
		var kolczatka = stwor.GetComponentInChildren<Kolczatka>();
		stwor.transform.position += new Vector3(3, 0);
		Gram("wait 0.1");
		// Moving the creature's transform by 3 units must carry the Kolczatka rigid body along,
		// while the child keeps its local position (0, -1.4, 0).
		Assert.Equal((Vector2)kolczatka.transform.position, kolczatka.fizyka.position);
		Assert.Equal(new Vector3(0, -1.4f, 0), kolczatka.transform.localPosition);
	}
}
