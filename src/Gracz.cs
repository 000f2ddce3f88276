/*
 * Builds and drives the player. Start reads the current profile's saved segment widths, skin,
 * attached parts and upgrade levels, then places the parts and creates one button per owned
 * ability, and enables the Dane component only at the end. Update sends keyboard and mouse input
 * (in the editor or a Windows player) or touch input to a virtual joystick and to ability
 * activation. LateUpdate keeps this object on the player and scrolls the background.
 */
#pragma warning disable 1591
#pragma warning disable UNT0006

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

[System.Serializable]
public class Gracz : MonoBehaviour
{
	//deklaracja

	public Dane dane;
	public Transform pad;

	[HideInInspector]
	public Transform gracz;
	[HideInInspector]
	public Image[] ikonyUlepszen;
	[HideInInspector]
	public int mnoznikJedzenie;

	public Material tloMaterial;
	public Text zdrowieTekst;
	public Text dnaTekst;
	public LayerMask maskaUI;

	[HideInInspector]
	public bool niesmiertelnosc;
	[HideInInspector]
	public Panel panel;
	[HideInInspector]
	public int punktyDNA;

	public bool istnieje;

	/// <summary>
	/// True in the editor or a Windows player; it selects keyboard and mouse control over touch and
	/// leaves the texture path relative.
	/// </summary>
	private bool edytor;

	private int idDotyk;
	private Vector2 pozycjaDotyk;
	private bool zmianaDotyk;

	//konstruktor

	public Gracz() { this.mnoznikJedzenie = 1; this.idDotyk = -1; }

	//metody zachodzace w grze

	public void Start()
	{
		// Makes every Physics2D query skip any collider that contains its starting point.
		Physics2D.queriesStartInColliders = false;
		if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer) this.edytor = true;
		this.panel = this.GetComponent<Panel>();

		//wczytywanie danych gracza

		int profil = MenuGlowne.profil; this.gracz = this.dane.transform;
		string sciezka = null;
		// In the editor sciezka stays null, which concatenates as an empty string, so the file
		// name is read relative to the working directory.
		if (!this.edytor) sciezka = "/data/data/com.ObvaLix.EVS2/files" + "\\";

		Transform model = this.dane.transform.GetChild(0).GetChild(0);
		Transform czesci = this.dane.transform.GetChild(1);

		Zasoby zasoby = this.GetComponent<Zasoby>();

		int iloscSegment = model.childCount;
		for (int i = 0; i < iloscSegment; i++)
		{
			// A missing key reads as 0 and flattens that segment; x and z share the saved value
			// while y stays 1.
			float odczyt = PlayerPrefs.GetFloat(profil + "Segment" + i);
			Transform segment = model.GetChild(i);

			segment.localScale = new Vector3(odczyt, 1, odczyt);
		}

		Texture2D skora = new Texture2D(1, 1);
		skora.LoadImage(File.ReadAllBytes(sciezka + "Tekstura" + profil + ".png"));
		this.dane.GetComponentInChildren<Renderer>().material.mainTexture = skora;

		List<Animation> ogon = new List<Animation>(), pletwa = new List<Animation>();

		for (int i = 0; PlayerPrefs.HasKey(profil + "Id" + i); i++)
		{
			//odczyt

			int id = PlayerPrefs.GetInt(profil + "Id" + i);
			// Saved coordinates become world positions: PX 6 and PY 2 give ((6-4.5)*1.25, 2*1.25)
			// = (1.875, 2.5).
			Vector3 dystans = new Vector3(PlayerPrefs.GetFloat(profil + "PX" + i) - 4.5f, PlayerPrefs.GetFloat(profil + "PY" + i), 0) * 1.25f;
			Transform[] obiekt = new Transform[2];

			if (id == 2) dystans.z = -1;
			obiekt[0] = Instantiate(zasoby.ulepszenia[id], dystans, Quaternion.Euler(0, 0, PlayerPrefs.GetFloat(profil + "Obrot" + i))).transform;
			obiekt[0].name = zasoby.ulepszenia[id].name;

			//tworzenie

			if (PlayerPrefs.GetInt(profil + "X" + i) == 0)
			{
				// An X value of 0 asks for a mirrored twin: x is negated and the z angle becomes
				// 180 minus the original, so 30° turns into 150°; ids 8 and 9 also flip their y
				// scale.
				obiekt[1] = Instantiate(obiekt[0].gameObject).transform;

				Vector3 lustro = obiekt[1].position; lustro.x = -obiekt[0].position.x; obiekt[1].position = lustro;
				Vector3 obrot = obiekt[1].eulerAngles; obrot.z = -obiekt[0].eulerAngles.z + 180; obiekt[1].eulerAngles = obrot;
				if (id == 8 || id == 9) { Vector3 skala = obiekt[1].localScale; skala.y *= -1; obiekt[1].localScale = skala; }
				obiekt[1].name = obiekt[0].name;
			}
			else obiekt[1] = null;

			//ustawianie odpowiedniego rodzica

			float odleglosc = 10;
			// Picks the model segment whose world y is closest to the part's y, within 10 units;
			// if none is that close it stays null and the part's child ends up at the scene root.
			Transform najblizszy = null;
			for (int a = 0; a < iloscSegment; a++)
			{
				float wynik = Mathf.Abs(dystans.y - model.GetChild(a).position.y);
				if (wynik < odleglosc) { odleglosc = wynik; najblizszy = model.GetChild(a); }
			}

			int rozmiar = PlayerPrefs.GetInt(profil + "Rozmiar" + i);
			Vector3 rozmiarOryginalny = zasoby.ulepszenia[id].transform.localScale;

			for (int b = 0; b < 2; b++)
		{
			if (!obiekt[b]) continue;

			this.ZmianaRozmiar(rozmiar, rozmiarOryginalny, obiekt[b]);
			obiekt[b].parent = czesci;

			// Ids 8 and 9 collect tail and fin animations. For other ids above 9 the first child
			// goes to slot (id-10)*2+b, so id 10 fills 0–1 and id 11 fills 2–3. Id 12 is skipped
			// because slots 4–5 hold the id 11 roots that Trucizna reads.
			if (id == 8) ogon.Add(obiekt[b].GetChild(0).GetComponent<Animation>());
			else if (id == 9) pletwa.Add(obiekt[b].GetChild(0).GetComponent<Animation>());
			else if (id > 9 && id != 12) if (obiekt[b].childCount > 0) this.dane.ulepszeniaObiekt[(id - 10) * 2 + b] = obiekt[b].GetChild(0);
				
			if (id == 11) this.dane.ulepszeniaObiekt[4 + b] = obiekt[b];

			// The child was stored before this reparenting, so it follows the nearest segment
			// while the part's root stays under czesci.
			if (obiekt[b].childCount > 0) obiekt[b].GetChild(0).parent = najblizszy;
		}
		}

		this.dane.ogony = ogon.ToArray(); this.dane.pletwy = pletwa.ToArray();

		//modyfikowanie osiagow

		this.dane.predkosc = PlayerPrefs.GetInt(profil + "Ulepszenie" + 0) * 5;
		this.dane.obrotPredkosc = PlayerPrefs.GetInt(profil + "Ulepszenie" + 1) * 5;

		for (int i = 2; i < 6; i++) this.dane.ulepszenia[i - 2] = PlayerPrefs.GetInt(profil + "Ulepszenie" + i);

		//nakladka

		bool tryb = false; if (PlayerPrefs.GetInt(1 + "Ustawienia") == 1) tryb = true;

		Transform przyciski = this.pad.parent.parent.Find("Przyciski");
		Transform wzorPrzycisku = przyciski.GetChild(0);
		this.ikonyUlepszen = new Image[4];
		int licznik = 0;

		for (int i = 0; i < 4; i++) if (this.dane.ulepszenia[i] > 0)
		{
			//UI

			Transform przycisk = Instantiate(wzorPrzycisku.gameObject).transform;
			przycisk.SetParent(przyciski);
			// Buttons stack upward 1.5 units apart, so the third owned ability sits at y 3.0
			// whatever its index.
			przycisk.localPosition = new Vector2(0, licznik * 1.5f);
			przycisk.localRotation = Quaternion.identity;

			// The name is the ability index, which the raycast handlers parse back with int.Parse;
			// ikonyUlepszen entries for unowned abilities stay null.
			przycisk.name = i + string.Empty;
			przycisk.GetComponent<Image>().sprite = zasoby.ikonyUlepszen[i];
			this.ikonyUlepszen[i] = przycisk.GetComponent<Image>();

			if (tryb) { var kolor = this.ikonyUlepszen[i].color; kolor.a = 0.4f; this.ikonyUlepszen[i].color = kolor; }
			
			licznik++;
		}

		Destroy(wzorPrzycisku.gameObject);

		//koniec

		this.dane.panel = this.panel; this.dane.gracz = true; this.dane.uzyto = new bool[4]; this.dane.rozmiar = 2; this.dane.enabled = true;
	}

	/// <summary>
	/// Damage is 200 for each step that wartosc exceeds rozmiar: wartosc 4 sends 400 at rozmiar 2
	/// and 200 at rozmiar 3.
	/// </summary>
	public void ProbaPozarcia(int wartosc) { wartosc = (wartosc - this.dane.rozmiar) * 200; this.dane.Zaatakowano(wartosc); }
	/// <summary>
	/// A negative wartosc heals. At zero or below the game ends as a loss; otherwise health is
	/// capped at the maximum and shown divided by 10, so 750 reads 75%.
	/// </summary>
	public void Zdrowie(int wartosc) { this.dane.zdrowie -= wartosc; if (this.dane.zdrowie <= 0) this.panel.Koniec(false); else if (this.dane.zdrowie > this.dane.maksymalneZdrowie) this.dane.zdrowie = this.dane.maksymalneZdrowie; this.zdrowieTekst.text = this.dane.zdrowie / 10 + "%"; }

	public void DNA(float wartosc)
	{
		// The whole sum is truncated: wartosc 1 with multiplier 1 adds 7.5, so 0 becomes 7. The
		// same food heals (wartosc+1)*50, here 100.
		this.punktyDNA = (int)(this.punktyDNA + (wartosc + 1) * 3.75f * this.mnoznikJedzenie);

		this.Zdrowie((int)(-(wartosc + 1) * 50));

		// Reaching 100 DNA wins. Growth only happens at size 2: scale is 0.25 plus 0.075 times
		// DNA/80, so 40 DNA gives 0.2875. Passing 80 caps it at 0.325 and raises size to 3, which
		// ends growth.
		if (this.punktyDNA >= 100) this.panel.Koniec(true);
		else if (this.dane.rozmiar == 2)
		{
			int wartoscPomocnicza = this.punktyDNA;
			if (this.punktyDNA > 80) { this.dane.rozmiar += 1; wartoscPomocnicza = 80; }
			this.gracz.localScale = new Vector3(0.25f, 0.25f, 0.25f) + new Vector3(0.075f, 0.075f, 0.075f) * (wartoscPomocnicza * 0.0125f);
		}

		this.dnaTekst.text = this.punktyDNA + "%";
	}

	public IEnumerator Niesmiertelnosc() { this.niesmiertelnosc = true; yield return new WaitForSeconds(3.0f); this.niesmiertelnosc = false; }

	public void ZmianaRozmiar(int wartosc, Vector3 wartoscOryginalna, Transform obiekt)
	{
		// The multiplier is read from the y scale before that scale is overwritten. The new scale
		// grows the prefab scale by 10% per step, so wartosc 3 gives 1.3 times.
		int mnoznik = this.panel.ZwracanieMnoznik(obiekt.localScale.y);
		obiekt.localScale = wartoscOryginalna + wartoscOryginalna * 0.1f * wartosc;
		obiekt.localScale = new Vector3(obiekt.localScale.x, obiekt.localScale.y * mnoznik, obiekt.localScale.z);
	}

	public void Update() { if (this.edytor) { this.Klawiatura(); this.Mysz(); } else this.Dotyk(); }
	/// <summary>
	/// Runs after every Update, so this object lands on the player's position for the frame at z
	/// -10; the background offset moves half as fast per unit on x as on y.
	/// </summary>
	public void LateUpdate()
	{
		Vector3 pozycja = this.gracz.position;
		this.transform.position = new Vector3(pozycja.x, pozycja.y, -10);

		this.tloMaterial.SetTextureOffset("_MainTex", new Vector2(pozycja.x * 0.025f, pozycja.y * 0.05f));
	}
	
	//sterowanie

	public void Dotyk()
	{
		// koniec counts touches in the joystick zone (x up to 5 from this object), przesuniecie
		// lets only the first of them steer, and zakonczenie marks the joystick finger lifting.
		int dotyk = Input.touchCount, koniec = 0; bool przesuniecie = false, wcisniecie, zakonczenie = false;
		
		for (int i = 0; i < dotyk; i++)
		{
			wcisniecie = true; Touch palec = Input.GetTouch(i);
			Vector3 pozycjaGlobalna = Camera.main.ScreenToWorldPoint(palec.position + (Vector2)new Vector3(0, 0, 10));
			Vector3 pozycja = pozycjaGlobalna - this.transform.position;

			if (pozycja.x <= 5) { koniec += 1; wcisniecie = false; }

			if (palec.phase == TouchPhase.Began)
			{
				if (!this.istnieje && !wcisniecie) { this.istnieje = true; this.pozycjaDotyk = (Vector2)pozycja; this.pad.parent.GetChild(0).localPosition = pozycja; this.pad.parent.gameObject.SetActive(true); this.RuchGalka(pozycja, false); }
			}
			else if (palec.phase == TouchPhase.Moved || palec.phase == TouchPhase.Stationary)
			{
				if (this.istnieje && przesuniecie == false && !wcisniecie) { if (Vector2.Distance(pozycja, this.pozycjaDotyk) > 0.1f) this.RuchGalka(pozycja, true); else this.pad.position = this.pad.parent.GetChild(0).position; przesuniecie = true; }
			}
			else if (palec.phase == TouchPhase.Ended)
			{
				if (this.istnieje && !wcisniecie) zakonczenie = true;

				// Touches outside the joystick zone act as buttons only in the lower half; the ray
				// starts 2 units above the point and travels 2 down onto maskaUI colliders.
				if (wcisniecie && pozycja.y < 0)
				{
					RaycastHit2D wynik = Physics2D.Raycast(pozycjaGlobalna + new Vector3(0, 2), Vector2.down, 2, this.maskaUI);
					if (wynik)
					{
						int id = int.Parse(wynik.transform.name);
						// An ability fires only while its uzyto flag is false. Case 1 fires poison
						// from slot 4 with slot 2's animation, and again from slot 5 with slot 3's
						// animation when the mirrored part exists.
						if (!this.dane.uzyto[id])
						switch (id)
						{
							case 0: this.panel.Turbo(this.dane, id); break;
							case 1: this.panel.Trucizna(this.dane, id, this.dane.ulepszeniaObiekt[4], this.dane.ulepszeniaObiekt[2].GetComponent<Animation>()); if (this.dane.ulepszeniaObiekt[3]) this.panel.Trucizna(this.dane, id, this.dane.ulepszeniaObiekt[5], this.dane.ulepszeniaObiekt[3].GetComponent<Animation>()); break;
							case 2: this.panel.Kamuflaz(this.dane, id); break;
							case 3: this.panel.Elektryczna(this.dane, id); break;
						}
					}
				}
			}
		}

		// The pad hides only if at most one joystick-zone touch was seen this frame, so another
		// finger there keeps it active.
		if (zakonczenie && koniec <= 1) { this.istnieje = false; this.pad.parent.gameObject.SetActive(this.istnieje); }
	}
	public void RuchGalka(Vector2 pozycja, bool zwracanieWynik)
	{
		Vector2 kierunek = pozycja - this.pozycjaDotyk;

		float odleglosc = kierunek.magnitude;
		float zasiegRuchu = 1;

		// Clamps the knob to radius 1 around the origin: a drag to (3,4) from (0,0) places it at
		// (0.6,0.8).
		if (Mathf.Abs(odleglosc) > zasiegRuchu || Mathf.Abs(kierunek.x) > zasiegRuchu) pozycja = new Vector2(kierunek.x / odleglosc * zasiegRuchu, kierunek.y / odleglosc * zasiegRuchu) + this.pozycjaDotyk;
		this.pad.localPosition = pozycja;
		
		if (!zwracanieWynik) return;

		kierunek = pozycja - this.pozycjaDotyk;
		this.dane.Ruch(kierunek.magnitude, this.panel.ObrotPunkty(this.pozycjaDotyk, pozycja), false);
	}

	public void Mysz()
	{
		Vector3 pozycjaGlobalna = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 10));
		Vector2 pozycja = pozycjaGlobalna - this.transform.position;

		if (Input.GetMouseButtonDown(0))
		{
			if (this.idDotyk < 0 && pozycja.x <= 0)
			{
				this.idDotyk = 0; this.zmianaDotyk = false;
				this.pozycjaDotyk = pozycja; this.pad.parent.GetChild(0).localPosition = pozycja; this.pad.parent.gameObject.SetActive(true);
				this.RuchGalka(pozycja, false);
			}
			else if (this.idDotyk >= 0 && this.zmianaDotyk) this.idDotyk++;
		}
		else if (Input.GetMouseButton(0))
		{
			if (pozycja.x <= 0 && this.idDotyk == 0){ if (Vector2.Distance(pozycja, this.pozycjaDotyk) > 0.1f) this.RuchGalka(pozycja, true); else this.pad.position = this.pad.parent.GetChild(0).position; }
		}
		else if (Input.GetMouseButtonUp(0))
		{
			if (this.idDotyk >= 0) if (this.idDotyk == 0) { this.idDotyk = -1; this.pad.parent.gameObject.SetActive(false); }
				else this.StartCoroutine(this.IdDotyk());

			if (pozycja.x <= 0 || pozycja.y >= 0) return;
			
			RaycastHit2D wynik = Physics2D.Raycast(pozycjaGlobalna + new Vector3(0, 2), Vector2.down, 2, this.maskaUI);
			if (wynik)
			{
				int id = int.Parse(wynik.transform.name);
				if (!this.dane.uzyto[id])
				switch (id)
				{
					case 0: this.panel.Turbo(this.dane, id); break;
					case 1: this.panel.Trucizna(this.dane, id, this.dane.ulepszeniaObiekt[4], this.dane.ulepszeniaObiekt[2].GetComponent<Animation>()); if (this.dane.ulepszeniaObiekt[3]) this.panel.Trucizna(this.dane, id, this.dane.ulepszeniaObiekt[5], this.dane.ulepszeniaObiekt[3].GetComponent<Animation>()); break;
					case 2: this.panel.Kamuflaz(this.dane, id); break;
					case 3: this.panel.Elektryczna(this.dane, id); break;
				}
			}
		}
	}
	public IEnumerator IdDotyk() { yield return new WaitForEndOfFrame(); this.idDotyk--; this.zmianaDotyk = true; }

	public void Klawiatura()
	{
		{
			// The vertical axis is taken as absolute, so up and down both move forward; horizontal
			// input turns the heading by obrotPredkosc degrees, which is 10 at upgrade level 2.
			Vector2 kierunek = new Vector2(Input.GetAxis("Horizontal"), Mathf.Abs(Input.GetAxis("Vertical")));
			if (kierunek.magnitude > 0) this.dane.Ruch(kierunek.y, Quaternion.Euler(0, 0, this.gracz.eulerAngles.z - kierunek.x * this.dane.obrotPredkosc), false);
		}

		if (Input.GetKeyDown(KeyCode.Q) && this.dane.ulepszenia[0] > 0 && !this.dane.uzyto[0]) this.panel.Turbo(this.dane, 0);
		if (Input.GetKeyDown(KeyCode.Alpha2) && this.dane.ulepszenia[1] > 0 && !this.dane.uzyto[1]) { this.panel.Trucizna(this.dane, 1, this.dane.ulepszeniaObiekt[4], this.dane.ulepszeniaObiekt[2].GetComponent<Animation>()); if (this.dane.ulepszeniaObiekt[3]) this.panel.Trucizna(this.dane, 1, this.dane.ulepszeniaObiekt[5], this.dane.ulepszeniaObiekt[3].GetComponent<Animation>()); }
		if (Input.GetKeyDown(KeyCode.E) && this.dane.ulepszenia[2] > 0 && !this.dane.uzyto[2]) this.panel.Kamuflaz(this.dane, 2);
		if (Input.GetKeyDown(KeyCode.R) && this.dane.ulepszenia[3] > 0 && !this.dane.uzyto[3]) this.panel.Elektryczna(this.dane, 3);
	}
}
