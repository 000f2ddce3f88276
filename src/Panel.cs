/*
 * Runs one level's simulation. Start reads two PlayerPrefs settings and launches three endless
 * coroutines: TworzenieJednostek spawns creatures, TworzenieGlony spawns glony, and AI retargets
 * every 0.1 s. Creatures live in three index-aligned lists (stworzenia, wrogowie, dodatkowyObrot)
 * plus the counters iloscStworzen and stworzeniaTyp. NowaJednostka appends to all of them and
 * MartwaJednostka removes from all of them. WyszukiwanieWrogowie writes targets into wrogowie, and
 * Update calls AkcjaAI each frame to steer every creature toward its target. The ability
 * coroutines lock an upgrade slot, apply the effect, wait out a cooldown and then unlock the slot.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;


 /// <summary>
 /// Start reads a Gracz component from this same GameObject, so one must be attached.
 /// </summary>
 [System.Serializable]
public class Panel : MonoBehaviour {
	/// <summary>
	/// Despawn distance: in WyszukiwanieWrogowie, a creature farther than this from the player is
	/// killed.
	/// </summary>
	public float znikanie;
	/// <summary>
	/// Radius of the ring around the player on which ZwracaniePozycja places every spawn.
	/// </summary>
	public float tworzenie;
	public LayerMask maskaCialo;
	public LayerMask maskaPrzeszkody;
	public GameObject particleElektrycznosc;
	public GameObject particleTrucizna;
	public GameObject particleAtrament;
	public GameObject particleKrew;
	/// <summary>
	/// Start overwrites slot 0 with the player's own material so camouflage can restore it; slot 1
	/// is the camouflage material.
	/// </summary>
	public Material[] kamuflazMaterialy;
	/// <summary>
	/// Pauza toggles slots 0–2, Koniec shows slot 3 and LadowanieScena shows slot 4, so at least
	/// five entries are needed.
	/// </summary>
	public GameObject[] okna;
	public Transform canvas;
	public GameObject[] dzwieki;
	public GameObject[] glonyObiekt;
	public GameObject[] organizmy;
	/// <summary>
	/// Indexed by organism type, like organizmy, rozmiary and prawdopodobienstwo; all of them need
	/// matching lengths.
	/// </summary>
	public int[] organizmyPredkosc;
	public int[] organizmyObrotPredkosc;
	public GameObject efektZamrozenie;
	public GameObject stek;
	[HideInInspector]
	public bool dzwiek;
	[HideInInspector]
	public Gracz gracz;
	[HideInInspector]
	public bool graczNiewidzialnosc;
	[HideInInspector]
	public int mapaId;
	[HideInInspector]
	public Transform nawigator;
	[HideInInspector]
	public bool pauza;
	/// <summary>
	/// Per-type spawn weights; TworzenieJednostek treats a higher value as making that type less
	/// likely (see the acceptance test there).
	/// </summary>
	[HideInInspector]
	public float[] prawdopodobienstwo;
	[HideInInspector]
	public float poleWidzenia;
	[HideInInspector]
	public int[] rozmiary;
	[HideInInspector]
	public bool szukanieKolizja;
	[HideInInspector]
	public bool koniec;
	/// <summary>
	/// Only ever incremented, so the glony spawn interval keeps growing.
	/// </summary>
	[HideInInspector]
	public int iloscGlony;
	public List<Transform> glony = new List<Transform>();
	[HideInInspector]
	public int iloscStworzen;
	public int[] stworzeniaTyp;
	public List<Transform> stworzenia = new List<Transform>();
	/// <summary>
	/// Same index as stworzenia: the current target, or null for none.
	/// </summary>
	[HideInInspector]
	public List<Transform> wrogowie = new List<Transform>();
	/// <summary>
	/// Same index as stworzenia: an extra heading offset in degrees, where 360 means none (aim
	/// straight at the target).
	/// </summary>
	[HideInInspector]
	public List<int> dodatkowyObrot = new List<int>();
	float[] rozmiarBox;

	public void Start () {
		// Forces a 16:9 camera aspect whatever the screen is.
		Camera.main.aspect = 16f / 9;
		gracz = GetComponent<Gracz>();
		// Must run before any camouflage swaps the material, otherwise slot 0 would cache the
		// wrong one.
		kamuflazMaterialy[0] = gracz.gracz.GetChild(0).GetChild(1).GetComponent<Renderer>().material;
		nawigator = new GameObject().transform;
		rozmiarBox = new float[] {1f, 1.25f, 1.5f, 1.75f, 2f};
		stworzeniaTyp = new int[prawdopodobienstwo.Length];

		// When key "0Ustawienia" equals 1, every Image under the pad's parent is hidden.
		if (PlayerPrefs.GetInt(0 + "Ustawienia") == 1) {
			Image[] obrazy = gracz.pad.parent.GetComponentsInChildren<Image>();
			for (int i = 0, listLength = obrazy.Length; i < listLength; i++) obrazy[i].enabled = false;
		}

		// Sound is on when "2Ustawienia" is 0, which includes a missing key, because GetInt
		// returns 0 by default.
		if (PlayerPrefs.GetInt(2 + "Ustawienia") == 0) dzwiek = true;

		StartCoroutine(TworzenieJednostek());
		StartCoroutine(AI());
		StartCoroutine(TworzenieGlony());

		if (dzwiek) MenuGlowne.audioKontroler.Utwor(1);
		// Sends the "Wlaczanie" message with the map id to the object in MenuGlowne.reklama.
		MenuGlowne.reklama.SendMessage("Wlaczanie", mapaId);
	}

	public void DzwiekJedzenia(Dane dane) {
		if (!dzwiek) return;
		int id;
		// Sound 2 is used for a glonojad eater and sound 3 for every other creature.
		if (dane.glonojad) id = 2; else id = 3;
		RozpoczecieDzwiek(id, dane.transform);
	}

	public void RozpoczecieDzwiek(int id, Transform obiekt) {
		if (!dzwiek) return;
		// The copy is parented to the object so it follows it, and it is destroyed after 3 s; if
		// the object is destroyed first, the child goes with it.
		GameObject dzwiekKopia = Instantiate(dzwieki[id]);
		dzwiekKopia.transform.parent = obiekt;
		dzwiekKopia.transform.localPosition = Vector2.zero;
		Destroy(dzwiekKopia, 3);
	}

	public void RozpoczecieUtrudnienia(GameObject utrudnienie, float czas) {
		StartCoroutine(Utrudnienie(utrudnienie, czas));
	}

	/// <summary>
	/// Spawns utrudnienie endlessly on the spawn ring every czas seconds, each aimed at a random
	/// point within ±9 units of the player on each axis; nothing in this loop stops it.
	/// </summary>
	public IEnumerator Utrudnienie(GameObject utrudnienie, float czas) {
		yield return new WaitForEndOfFrame();
		while (true){
			Vector3 pozycjaGracz = gracz.gracz.position;
			Vector2 pozycja = ZwracaniePozycja() + (Vector2)pozycjaGracz;
			GameObject kula = Instantiate(utrudnienie, pozycja, ObrotPunkty(pozycja, pozycjaGracz + (Vector3)new Vector2(Random.Range(-9f, 9f), Random.Range(-9f, 9f))));
			kula.GetComponent<Statyczne>().panel = this;
			yield return new WaitForSeconds(czas);
		}
	}

	public IEnumerator TworzenieGlony() {
		while (true){
			// The interval grows with the glony count: with 10 glony the wait is 0.5 + 10·0.3 =
			// 3.5 s.
			yield return new WaitForSeconds(0.5f + iloscGlony * 0.3f);
			Vector3 pozycjaGracz = gracz.gracz.position;
			Vector2 pozycja = ZwracaniePozycja() + (Vector2)pozycjaGracz;
			int id;
			// A single glony comes 90% of the time; otherwise a cluster prefab whose first child
			// holds children 1–12 as candidates.
			if (Random.value <= 0.9f) id = 0; else id = 1;
			Transform zbior = Instantiate(glonyObiekt[id], pozycja, ObrotPunkty(pozycja, pozycjaGracz + (Vector3)new Vector2(Random.Range(-9f, 9f), Random.Range(-9f, 9f)))).transform;
			zbior.GetComponent<Statyczne>().panel = this;
			if (id == 0) {
				glony.Add(zbior);
				iloscGlony++;
			} else {
				Transform dziecko = zbior.GetChild(0);
				int kombo = 0;
				// kombo works as a cooldown. A failed 60% roll destroys that child and sets kombo
				// to 3, and the next three are then destroyed while it counts down to 0. One
				// failure at i=4 therefore removes 4–7, and rolling resumes at 8; child 0 is never
				// touched.
				for (int i = 1; i < 13; i++) if (kombo == 0 && Random.value > 0.4f) {
					glony.Add(dziecko.GetChild(i));
					iloscGlony++;
				} else {
					Destroy(dziecko.GetChild(i).gameObject);
					if (kombo == 0) kombo = 3; else kombo--;
				}
			}
		}
	}

	public IEnumerator TworzenieJednostek() {
		int iloscKategorii = organizmy.Length;
		while (true){
			// The delay grows with the population: with 20 creatures the wait is 0.05 + 20·0.12 =
			// 2.45 s.
			yield return new WaitForSeconds(0.05f + iloscStworzen * 0.12f);
			int ilosc = 0;
			int typ;
			while (true){
				typ = Random.Range(0, iloscKategorii);
				ilosc++;
				// A rejection test: type typ is accepted when a random value is at least
				// count·0.025 + weight. For example, weight 0.3 with 8 alive gives 0.5, so a 50%
				// chance. After 100 tries the last drawn type is taken anyway.
				if (stworzeniaTyp[typ] * 0.025f + prawdopodobienstwo[typ] <= Random.value || ilosc >= 100) break;
			}
			NowaJednostka(typ);
		}
	}

	/// <summary>
	/// Spawns organism type id on the ring, facing a random point near the player, and copies that
	/// type's stats into its Dane.
	/// </summary>
	public void NowaJednostka(int id) {
		Vector3 pozycjaGracz = gracz.gracz.position;
		Vector2 pozycja = ZwracaniePozycja() + (Vector2)pozycjaGracz;
		Transform obiekt = Instantiate(organizmy[id], pozycja, ObrotPunkty(pozycja, pozycjaGracz + (Vector3)new Vector2(Random.Range(-9f, 9f), Random.Range(-9f, 9f)))).transform;
		Dane dane = obiekt.GetComponent<Dane>();
		dane.numer = id;
		dane.panel = this;
		dane.rozmiar = rozmiary[id];
		dane.predkosc = organizmyPredkosc[id];
		dane.obrotPredkosc = organizmyObrotPredkosc[id];
		switch (id){
		case 0:
			//kolor - kłębek niteczek
			obiekt.GetChild(0).GetChild(1).GetComponent<Renderer>().materials[1].color = new Color32((byte)(Random.value * 255), (byte)(Random.value * 255), (byte)(Random.value * 255), 0);
			break;
		default: break;
		}
		if (obiekt.GetComponent<Statyczne>()) obiekt.GetComponent<Statyczne>().panel = this;
		stworzenia.Add(obiekt);
		// Appending null and 360 keeps the three lists index-aligned: the creature starts with no
		// target and no extra turn.
		wrogowie.Add(null);
		dodatkowyObrot.Add(360);
		iloscStworzen++;
		stworzeniaTyp[id]++;
	}
	
	/// <summary>
	/// Returns an offset of length exactly tworzenie. x is uniform in [0, r), y = √(r²−x²), and
	/// each axis gets a random sign. For example, r=10 and x=6 give y=8, so a result such as (−6,
	/// 8). Because x, not the angle, is uniform, spawns are not evenly spread around the circle.
	/// </summary>
	public Vector2 ZwracaniePozycja() {
		float r = tworzenie;
		float x = Random.Range(0, r);
		float y2 = r * r - x * x;
		return new Vector2(x * LosowyZnak(), Mathf.Sqrt(y2) * LosowyZnak());
	}

	public int LosowyZnak() {
		return Random.value <= 0.5f ? -1 : 1;
	}

	public Transform NowyPasek(Dane dane) {
		// Clones canvas child 0 as the template for a health bar and activates the copy.
		Transform pasekKopia = Instantiate(canvas.GetChild(0).gameObject).transform;
		pasekKopia.parent = canvas;
		Transform miara = pasekKopia.GetChild(0);
		// The bar sits higher and is wider for bigger creatures: rozmiar 2 gives an offset of 0.7
		// and an x scale of 0.86.
		miara.localPosition = new Vector2(0, 0.4f + dane.rozmiar * 0.15f);
		miara.localScale = new Vector2(0.5f + dane.rozmiar * 0.18f, 1);
		pasekKopia.gameObject.SetActive(true);
		dane.pasek = pasekKopia;
		return pasekKopia;
	}

	/// <summary>
	/// Creates the bar on first use, then sizes and colors it by the health fraction f. Width is
	/// 1.5·f and green is 0.6·f + 0.2: full health gives width 1.5 and color (0.2, 0.8), half
	/// health gives width 0.75 and color (0.5, 0.5).
	/// </summary>
	public void AktualizacjaPasek(Dane dane, Transform obiekt) {
		if (!obiekt) obiekt = NowyPasek(dane);
		Image aktualny = obiekt.GetChild(0).GetChild(0).GetComponent<Image>();
		float ulamek = (float)dane.zdrowie / dane.maksymalneZdrowie;
		float zielony = ulamek * 0.6f + 0.2f;
		float szerokosc = ulamek * 1.5f;
		// Adding the difference sets the width to szerokosc and leaves the height unchanged.
		aktualny.rectTransform.sizeDelta = aktualny.rectTransform.sizeDelta + new Vector2(szerokosc - aktualny.rectTransform.sizeDelta.x, 0);
		aktualny.color = new Color(1 - zielony, zielony, 0, 1);
	}

	/// <summary>
	/// Removes the matching entry at the same index from all three lists and lowers the counters;
	/// if obiekt is not in the list, nothing changes. id must be the creature's own type or
	/// stworzeniaTyp drifts.
	/// </summary>
	public void MartwaJednostka(Transform obiekt, int id) {
		int i = 0;
		foreach (Transform element in stworzenia) {
			if (obiekt == element) {
				stworzenia.RemoveAt(i);
				wrogowie.RemoveAt(i);
				dodatkowyObrot.RemoveAt(i);
				stworzeniaTyp[id]--;
				iloscStworzen--;
				// Breaking right after RemoveAt matters, because continuing a foreach over a
				// modified List throws.
				break;
			}
			i++;
		}
	}

	/// <summary>
	/// Defers Smierc to the end of the frame, so it runs after WyszukiwanieWrogowie has finished
	/// its foreach over stworzenia.
	/// </summary>
	public IEnumerator MartwaJednostkaCoroutine(Dane dane) {
		yield return new WaitForEndOfFrame();
		dane.Smierc(true);
	}

	public void LadowanieScena(int id) {
		// Time.timeScale is global and survives scene loads, so a paused value of 0 must be reset
		// here.
		Time.timeScale = 1.0f;
		okna[1].SetActive(false);
		okna[3].SetActive(false);
		okna[4].SetActive(true);
		SceneManager.LoadScene(id);
	}

	/// <summary>
	/// Runs only once per level. Pauza toggles, so when called from a running game it freezes time.
	/// </summary>
	public void Koniec(bool wygrana) {
		if (koniec) return;
		koniec = true;
		Pauza();
		okna[1].SetActive(false);
		okna[3].SetActive(true);
		Text[] komunikat = okna[3].GetComponentsInChildren<Text>();
		if (wygrana) {
			int profil = MenuGlowne.profil;
			if (mapaId == 19) komunikat[0].text = "Game won!";
			else {
				// Unlocks the next map and adds 5 points under keys prefixed with the profile
				// number; map 19 only shows the final message.
				PlayerPrefs.SetInt(profil + "Mapa", mapaId + 1);
				PlayerPrefs.SetInt(profil + "Punkty", PlayerPrefs.GetInt(profil + "Punkty") + 5);
			}
			MenuGlowne.reklama.SendMessage("Ukazanie", mapaId);
		}
		else {
			komunikat[0].text = "Game Over!";
			komunikat[1].text = "Restart";
			// The blood effect is pre-simulated 4 s so it appears mid-burst, and the player's
			// renderers are then hidden.
			Instantiate(particleKrew, gracz.gracz.position, Quaternion.identity).GetComponentInChildren<ParticleSystem>().Simulate(4);
			for (int i = 0, listLength = gracz.gracz.GetComponentsInChildren<Renderer>().Length; i < listLength; i++) gracz.gracz.GetComponentsInChildren<Renderer>()[i].enabled = false;
		}
	}

	public void Pauza() {
		// okna[0] gets the state before the toggle, so it shows on unpause and hides on pause,
		// opposite to okna[1] and okna[2].
		okna[0].SetActive(pauza);
		pauza = !pauza;
		if (pauza) Time.timeScale = 0.0f; else Time.timeScale = 1.0f;
		okna[1].SetActive(pauza);
		okna[2].SetActive(pauza);
	}

	public void Update() {
		if (koniec) return;
		if (Input.GetKeyDown(KeyCode.Escape)) Pauza();
		if (pauza) return;
		AkcjaAI();
	}

	public void AkcjaAI() {
		// Walks the parallel lists by index up to iloscStworzen, which must equal the list length.
		for (int iGlobal = 0; iGlobal < iloscStworzen; iGlobal++) {
			Transform stwor = stworzenia[iGlobal];
			Dane dane = stwor.GetComponent<Dane>();
			if (dane.pasek) dane.pasek.localPosition = stwor.position;
			if (dane.nieruchoma) continue;
			Transform cel = wrogowie[iGlobal];
			// Creatures wander at 0.8 and chase at 1.
			float predkosc = 0.8f;
			Quaternion obroc = stwor.rotation;
			if (cel) {
				predkosc = 1;
				// An extra offset of 120–239° points the creature roughly away from its target, so
				// it flees instead of chasing.
				if (dodatkowyObrot[iGlobal] < 360) obroc = ObrotPunktyDodatek(stwor.position, cel.position, dodatkowyObrot[iGlobal]);
				else obroc = ObrotPunkty(stwor.position, cel.position);
			}
			stwor.GetComponent<Dane>().Ruch(predkosc, obroc, false);
		}
		if (szukanieKolizja) szukanieKolizja = false;
	}

	public float ZamianaObrot(float wartosc) {
		// Maps negative angles into [0, 360): for example, −90 becomes 270.
		if (wartosc >= 0) return wartosc; else return wartosc + 360;
	}
	
	public IEnumerator AI() {
		while (true){
			WyszukiwanieWrogowie();
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Picks one target per creature. The player comes first if visible and in view; otherwise the
	/// nearest creature, and for glonojad eaters the nearest glony. Ranges start at poleWidzenia
	/// and shrink to the nearest match found so far.
	/// </summary>
	public void WyszukiwanieWrogowie() {
		int iGlobal = 0;
		Vector3 pozycjaGracza = gracz.gracz.position;
		int rozmiarGracza = gracz.dane.rozmiar;
		foreach (Transform stwor in stworzenia) {
			Dane dane = stwor.GetComponent<Dane>();
			if (dane.nieruchoma) {
				iGlobal++;
				continue;
			}
			int rozmiarStwor = dane.rozmiar;
			bool glonojad = dane.glonojad;
			Vector3 pozycjaStwor = stwor.position;
			Transform cel = null;
			float odleglosc = poleWidzenia;
			float dystans = Vector2.Distance(pozycjaStwor, pozycjaGracza);
			if (dystans > znikanie) {
				StartCoroutine(MartwaJednostkaCoroutine(dane));
				iGlobal++;
				continue;
			} else if (dystans < odleglosc && !graczNiewidzialnosc) {
				// A non-glonojad creature targets the player when their sizes differ; a glonojad
				// targets it only when smaller than the player.
				if (!glonojad && rozmiarStwor != rozmiarGracza || glonojad && rozmiarStwor < rozmiarGracza) {
					cel = gracz.gracz;
				}
			}
			if (!cel) foreach (Transform kandydat in stworzenia) {
				Dane daneKandydat = kandydat.GetComponent<Dane>();
				// The same size rule applied to other creatures; the creature itself is skipped
				// because its size equals its own.
				if (!glonojad && rozmiarStwor == daneKandydat.rozmiar || glonojad && rozmiarStwor >= daneKandydat.rozmiar) continue;
				dystans = Vector2.Distance(pozycjaStwor, kandydat.position);
				if (dystans < odleglosc){
					cel = kandydat;
					odleglosc = dystans;
				}
			}
			if (!cel && glonojad) {
				foreach (Transform kandydat in glony) {
					dystans = Vector2.Distance(pozycjaStwor, kandydat.position);
						if (dystans < odleglosc){
						cel = kandydat;
						odleglosc = dystans;
					}
				}
			}
			Transform staryCel = wrogowie[iGlobal];
			// Dodging clears the target. When no target is found, the previous one is kept.
			if (dane.unik) {
				wrogowie[iGlobal] = null;
				dodatkowyObrot[iGlobal] = 360;
			} else if (cel){
				if (cel != staryCel){
					// Glony, and creatures no bigger than this one, are chased head-on (360).
					// Bigger ones get a random flee offset, for example a size-3 creature facing a
					// size-4 one.
					if (glonojad && !cel.GetComponent<Dane>() || cel.GetComponent<Dane>().rozmiar <= rozmiarStwor) 	dodatkowyObrot[iGlobal] = 360;
					else																									dodatkowyObrot[iGlobal] = Random.Range(120, 240);
					wrogowie[iGlobal] = cel;
				}
			}
			iGlobal++;
		}
		szukanieKolizja = true;
	}
	
	/// <summary>
	/// Freezes a Dane for 2 s with an effect parented to it; if it is already frozen or has no
	/// Dane, nothing happens.
	/// </summary>
	public IEnumerator Zamrozenie(Transform obiekt) {
		Dane dane = obiekt.GetComponent<Dane>();
		if (!dane) yield break;
		if (dane.zamrozony) yield break;
		Transform efekt = Instantiate(efektZamrozenie).transform;
		efekt.parent = obiekt;
		efekt.localPosition = Vector2.zero;
		dane.zamrozony = true;
		yield return new WaitForSeconds(2);
		if (!dane) yield break;
		dane.zamrozony = false;
		Destroy(efekt.gameObject);
	}
	
	public void Turbo(Dane dane, int id) {
		StartCoroutine(InkantacjaTurbo(dane, id));
	}

	/// <summary>
	/// Marks slot id used, hides its icon and plays "Active" on upgrade objects id and id+1, then
	/// boosts after a 1.25 s wind-up.
	/// </summary>
	public IEnumerator InkantacjaTurbo(Dane dane, int id) {
		dane.uzyto[id] = true;
		gracz.ikonyUlepszen[id].enabled = false;
		for (int q = 0; q < 2; q++) if (dane.ulepszeniaObiekt[id + q]) dane.ulepszeniaObiekt[id + q].GetComponentInChildren<Animation>().Play("Active");
		yield return new WaitForSeconds(1.25f);
		if (!dane) yield break;
		dane.blokadaRuch = true;
		float[] tablica = TablicaWartosci(dane.ulepszenia[id]);
		// Level 1 gives a speed of 13, 6 s and a 15 s cooldown; level 3 gives 26, 9 s and 11.25 s.
		float wartosc = 13 * tablica[2];
		float czasTrwania = 6 * tablica[0];
		float oczekiwanie = 15 * tablica[1];
		float czas = 0;
		while (czas < czasTrwania){
			dane.ruch = true;
			// Speed falls linearly from wartosc to 0 over czasTrwania, but the loop exits as soon
			// as it reaches the creature's normal predkosc.
			dane.speed = wartosc - czas / czasTrwania * wartosc;
			if (dane.speed <= dane.predkosc) break;
			yield return new WaitForEndOfFrame();
			if (!dane) yield break;
			czas += Time.deltaTime;
		}
		dane.speed = dane.predkosc;
		dane.blokadaRuch = false;
		// Subtracting czas makes the cooldown count from the start of the boost rather than its end.
		yield return new WaitForSeconds(oczekiwanie - czas);
		if (!dane) yield break;
		dane.uzyto[id] = false;
		gracz.ikonyUlepszen[id].enabled = true;
	}
	
	public void Trucizna(Dane dane, int id, Transform obiekt, Animation anime) {
		StartCoroutine(InkantacjaTrucizna(dane, id, obiekt, anime));
	}

	public IEnumerator InkantacjaTrucizna(Dane dane, int id, Transform obiekt, Animation anime) {
		dane.uzyto[id] = true;
		gracz.ikonyUlepszen[id].enabled = false;
		Transform efekt = Instantiate(particleTrucizna).transform;
		ParticleSystem particle = efekt.GetComponentInChildren<ParticleSystem>();
		// Grown to maxParticles on first use and then reused for GetParticles.
		ParticleSystem.Particle[] czastki = {};
		anime.Play("Enable");
		float[] tablica = TablicaWartosci(dane.ulepszenia[id]);
		float wartosc = 12 * tablica[2];
		float czasTrwania = 3 * tablica[0];
		float oczekiwanie = 30 * tablica[1];
		float czas = 0;
		float warunek = 0.8f;
		bool spr = false;
		while (true){
			if (obiekt) {
				efekt.position = obiekt.position;
				efekt.rotation = obiekt.rotation;
			}
			czas += Time.deltaTime;
			// Emission stops once, either when the owner is gone or when the duration ends; the
			// loop continues until every particle has died.
			if (!spr && (!dane || czas >= czasTrwania)){
				particle.Stop();
				if (anime) anime.Play("Disable");
				spr = true;
			}
			// Damage ticks start at 0.8 s and then come about every 0.15 s, since warunek advances
			// by 0.15 after each tick.
			if (czas > warunek){
				if (czastki.Length < particle.main.maxParticles)
					czastki = new ParticleSystem.Particle[particle.main.maxParticles];
				int particlesIlosc = particle.GetParticles(czastki);
				if (particlesIlosc == 0) break;
				for (int q = 0; q < particlesIlosc; q++){
					ParticleSystem.Particle jednostka = czastki[q];
					// Damage scales with particle alpha. For example, wartosc 12 with alpha 128
					// gives 6.02, truncated to 6.
					float obrazenia = wartosc * (jednostka.GetCurrentColor(particle).a / 255.0f);
					Collider2D[] trafione = Physics2D.OverlapCircleAll(jednostka.position, jednostka.GetCurrentSize(particle) * 0.5f, maskaCialo);
					// Hits every Dane body under the particle except the owner's own.
					for (int i = 0, listLength = trafione.Length; i < listLength; i++) if ((!dane || trafione[i].transform != dane.transform) && trafione[i].GetComponent<Dane>()) trafione[i].GetComponent<Dane>().Zaatakowano((int)obrazenia);
				}
				warunek += 0.15f;
			}
			yield return new WaitForEndOfFrame();
		}
		// The cooldown starts only after the cloud is fully gone, and the effect object is kept
		// until then.
		yield return new WaitForSeconds(oczekiwanie);
		Destroy(efekt.gameObject);
		if (!dane) yield break;
		dane.uzyto[id] = false;
		gracz.ikonyUlepszen[id].enabled = true;
	}
	
	public void Kamuflaz(Dane dane, int id) {
		StartCoroutine(InkantacjaKamuflaz(dane, id));
	}

	public IEnumerator InkantacjaKamuflaz(Dane dane, int id) {
		dane.uzyto[id] = true;
		gracz.ikonyUlepszen[id].enabled = false;
		float[] tablica = TablicaWartosci(dane.ulepszenia[id]);
		// Level 1 lasts 8 s; level 3 lasts 4·2 + 4·1.5 = 14 s.
		float czasTrwania = 4 * tablica[2] + 4 * tablica[0];
		float oczekiwanie = 25 * tablica[1];
		// WyszukiwanieWrogowie reads this flag to stop creatures targeting the player.
		graczNiewidzialnosc = true;
		Renderer render = gracz.gracz.GetChild(0).GetChild(1).GetComponent<Renderer>();
		render.material = kamuflazMaterialy[1];
		yield return new WaitForSeconds(czasTrwania);
		graczNiewidzialnosc = false;
		render.material = kamuflazMaterialy[0];
		yield return new WaitForSeconds(oczekiwanie);
		dane.uzyto[id] = false;
		gracz.ikonyUlepszen[id].enabled = true;
	}
	
	public void Elektryczna(Dane dane, int id) {
		StartCoroutine(InkantacjaElektryczna(dane, id));
	}

	public IEnumerator InkantacjaElektryczna(Dane dane, int id) {
		dane.uzyto[id] = true;
		gracz.ikonyUlepszen[id].enabled = false;
		//Dzwięk
		RozpoczecieDzwiek(1, dane.transform);
		//Efekt
		Transform efekt = Instantiate(particleElektrycznosc).transform;
		Transform obiekt = efekt.GetChild(0);
		ParticleSystem particle = obiekt.GetComponent<ParticleSystem>();
		// Pre-simulated 1 s so the effect starts already running.
		particle.Simulate(1);
		particle.Play();
		Light swiatlo = efekt.GetComponentInChildren<Light>();
		float[] tablica = TablicaWartosci(dane.ulepszenia[id]);
		float wartosc = 4 * tablica[2];
		float zasieg = 6 * tablica[0];
		float oczekiwanie = 30 * tablica[1];
		//Ekspansja
		float q = 0;
		// The ring grows 10 units per second until it reaches zasieg: at level 1, 6 units in about
		// 0.6 s. The light range is 10 times the scale.
		while (dane && q < zasieg){
			obiekt.localScale = new Vector3(q, 1, q);
			swiatlo.range = q * 10;
			efekt.position = dane.transform.position;
			yield return new WaitForEndOfFrame();
			q += Time.deltaTime * 10;
		}
		//Atak
		if (dane) for (int i = 0, listLength = Physics2D.OverlapCircleAll(dane.transform.position, 0.7f * zasieg, maskaCialo).Length; i < listLength; i++){
			Dane skrypt = Physics2D.OverlapCircleAll(dane.transform.position, 0.7f * zasieg, maskaCialo)[i].GetComponent<Dane>();
			if (skrypt != dane) {
				skrypt.porazony = true;
				StartCoroutine(ZdjecieEfektuPorazenie(skrypt, wartosc));
			}
		}
		Destroy(efekt.gameObject);
		//Oczekiwanie
		yield return new WaitForSeconds(oczekiwanie);
		if (!dane) yield break;
		dane.uzyto[id] = false;
		gracz.ikonyUlepszen[id].enabled = true;
	}
	
	public IEnumerator ZdjecieEfektuPorazenie(Dane dane, float czas) {
		yield return new WaitForSeconds(czas);
		if (!dane) yield break;
		dane.porazony = false;
	}

	/// <summary>
	/// Level 1 or lower gives {1, 1, 1}, level 2 gives {1.5, 1, 1}, and level 3 or higher gives
	/// {1.5, 0.75, 2}. Callers use index 1 to scale cooldowns, so it shortens them.
	/// </summary>
	public float[] TablicaWartosci (int poziom) {
		float[] tablica = new float[]{1, 1, 1};
		float[] tablicaMnoznik = new float[]{1.5f, 0.75f, 2};
		for (int i = 0; i + 1 < poziom && i < tablica.Length; i++) tablica[i] = tablicaMnoznik[i];
		return tablica;
	}

	public float ObrotTangens(Vector2 dlugosc) {
		// Atan of y/x loses the quadrant, so results lie in (−90, 90).
		float kat = Mathf.Rad2Deg * Mathf.Atan(dlugosc.y / dlugosc.x);
		return -kat;
	}
	
	public int ZwracanieMnoznik(float zmienna) {
		// Zero counts as positive.
		if (zmienna >= 0) return 1;
		else return -1;
	}
	
	/// <summary>
	/// Subtracting 90 turns the local up axis, not +X, toward the target: a target straight to the
	/// right gives 0 − 90 = −90.
	/// </summary>
	public Quaternion ObrotPunkty(Vector2 pozycja, Vector2 punkt) {
		Quaternion obroc;
		// When the points coincide, no direction exists, so identity is returned.
		if (punkt == pozycja) obroc = Quaternion.identity;
		else {
			Vector2 pozycjaCel = punkt - pozycja;
			float zmienna = Mathf.Atan2(pozycjaCel.y, pozycjaCel.x) * Mathf.Rad2Deg;
			obroc = Quaternion.AngleAxis(zmienna - 90, Vector3.forward);
		}
		return obroc;
	}
	
	/// <summary>
	/// Same as ObrotPunkty plus an extra obrot degrees; AkcjaAI passes 120–239 here to make a
	/// creature flee.
	/// </summary>
	public Quaternion ObrotPunktyDodatek(Vector2 pozycja, Vector2 punkt, int obrot) {
		Quaternion obroc;
		if (punkt == pozycja) obroc = Quaternion.identity;
		else {
			Vector2 pozycjaCel = punkt - pozycja;
			float zmienna = Mathf.Atan2(pozycjaCel.y, pozycjaCel.x) * Mathf.Rad2Deg;
			obroc = Quaternion.AngleAxis(zmienna - 90 + obrot, Vector3.forward);
		}
		return obroc;
	}
	
	/// <summary>
	/// Unlike ObrotPunkty, this points local +X at the target, and it leaves the rotation unchanged
	/// when the points coincide.
	/// </summary>
	public void Obrot(Transform obiekt, Vector2 punkt) {
		Vector2 dlugosc = punkt - (Vector2)obiekt.position;
		if (dlugosc != Vector2.zero) {
			float kat = Mathf.Atan2(dlugosc.y, dlugosc.x) * Mathf.Rad2Deg;
			obiekt.rotation = Quaternion.AngleAxis(kat, Vector3.forward);
		}
	}
}
