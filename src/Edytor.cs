using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Edytor : MonoBehaviour
{
	public Transform model, modelUlepszenie, modelUlepszenie2; //powłoka; podstawowy obiekt ulepszenia
	public Transform[] kategorieUlepszenia; //kategorie
	Transform[] edytowany = new Transform[2]; //aktualne edytowane ulepszenia
	public int[] cenaUlepszenia; //ceny
	[HideInInspector] public int[] wymagania = new int[6]; //wymagania
	int[] poziomUlepszenia = new int[6], poziomUlepszeniaLimit = new int[6]; //poziomy
	public GameObject[] ulepszenia; //obiekty ulepszeń rybika
	public string[] nazwaUlepszenia; //nazwy ulepszeń rybika
	public Text punktyTekst; //liczbowa wartość punktów
	public GameObject[] nakladki; //wyskakujące okienka
	public GameObject paletaKolorow; //wyskakujące okienko do wybrania koloru
	public Image[] koloryObraz; ///paletka kolorów [oko, reszta ciała]
	public Sprite[] ikonyTekstur; //ikony do rozmaitych tekstur rybika
	public Texture2D[] tekstury; //grafiki do rozmaitych tekstur rybika
	public GameObject rozmiarObiekt; //przycisk do zmiany wielkości ulepszenia
	public LayerMask maskaUI; //poszczególne kategorie okienka ulepszeń
	public Material okoMaterial; //kolor oka rybika
	Texture2D aktualnaTekstura; // aktualna tekstura rybika
	Color kolor = Color.red; //kolor do wyświetlenia
	Color32[] kolory = new Color32[2]; // aktualne kolory [rybik, ulepszenia]
	Vector2 granica, graniceBox; //granice wyrzucania [ryba], granice [obiekt]
	string lokalizacja; //ścieżka zapisu plików
	bool edycja, oko, wyglad, paletaPotwierdzenie; //[edycja obiektów; brak graniczenia dla oczu; zmiana koloru/tekstury; potwierdzenie zmiany koloru]
	float skala, rozmiarCzas; //skala przelicznika; liczbowa wartość rozmiaru
	int polowaEkran, nakladkaId, kolorId, profil, teksturaId; //połowa długości ekranu; perspektywa okienka ulepszeń i rozmiaru; kolor do edycji; numer profilu; id aktualnej tekstury
	GameObject stareOkno; //poprzednio aktywne okno ulepszeń

	public List<Transform> listaObiekt = new List<Transform>(), listaObiekt2 = new List<Transform>(); //obiekty podrzędne
	public List<int> listaRozmiar = new List<int>(); //rozmiary obiektów

	//z Start \/
	public virtual IEnumerator Start()
	{
		Camera.main.aspect = 1.7777778f; //proporcje ekranu
		Physics2D.queriesStartInColliders = true; //włączenie wykrywania kolidujących obiektów
		if(!Application.isEditor && Application.platform != RuntimePlatform.WindowsPlayer) lokalizacja = "/data/data/com.ObvaLix.EVS2/files" + @"\"; //aplikacja poza komputerem
		polowaEkran = Screen.width/2; //wyliczenie połowy okienka na ulepszenia
		skala = model.parent.localScale.x; //skala modelu
		profil = MenuGlowne.profil; //odczyt aktualnego profilu

		float wysokosc = -10;
		Texture2D tekstura = new Texture2D(1, 1); //tymczasowy pojemnik na wczytaną tekstyrę
		tekstura.LoadImage(File.ReadAllBytes(lokalizacja + "Tekstura" + profil + ".png")); //wczytywanie tekstury pliku
		Color32[] piksele = tekstura.GetPixels32(); //przypisanie pikseli obrazka do tablicy
		aktualnaTekstura = new Texture2D(512, 256); //wielkość liny użytej do zapisu tekstury; zmieniania od tej wartości spowoduje graficzne zniszczenie rybika
		aktualnaTekstura.SetPixels32(piksele); //przypisanie odczytanego obrazka na aktualną teksturę
		aktualnaTekstura.Apply(); //potwierdzenie zmiany tekstury
		model.parent.Find("Sphere").GetComponent<Renderer>().material.mainTexture = aktualnaTekstura; //przypisanie tekstury do modelu
		teksturaId = PlayerPrefs.GetInt(profil + "Tekstura"); //ustawienie numeru aktualnej tekstury

		for(int i = 0; i < 2; i++)
		{
			kolory[i] = new Color32((byte)PlayerPrefs.GetInt(profil + "Kolor" + i + 0), (byte)PlayerPrefs.GetInt(profil + "Kolor" + i + 1), (byte)PlayerPrefs.GetInt(profil + "Kolor" + i + 2), 255); //odczyt kolorów
			koloryObraz[i].color = kolory[i]; //ustawienie kolorów w paletce
		}
		ZmianaMaterialOko(kolory[0]); //ustawienie koloru oka

		for(int i = 0; PlayerPrefs.HasKey(profil + "Segment"+i); i++) //odczyt rozciągnięcia rybika [powłoki]
		{
			float wartosc = PlayerPrefs.GetFloat(profil + "Segment" + i); //odczyt wartości
			Transform segment = model.GetChild(i); //wybieranie segmentu
			segment.localScale = new Vector3(wartosc, 1, wartosc); //ustawienie rozmiarów segmentu
			wysokosc = segment.position.y; //odczyt najwyższego punktu rybika
		}

		int mapa = PlayerPrefs.GetInt(profil + "Mapa"); //odczyt poziomu mapy
		punktyTekst.text = PlayerPrefs.GetInt(profil + "Punkty") + ""; //odczytanie dostępnej ilości punktów
		Transform obiekt;
		for(int i = 0; PlayerPrefs.HasKey(profil + "Id" + i); i++) //odczytanie wszystkich ulepszeń
		{
			int id = PlayerPrefs.GetInt(profil + "Id" + i); //odczytanie id obiektu
			Vector3 pozycja = new Vector3(PlayerPrefs.GetFloat(profil + "PX" + i), PlayerPrefs.GetFloat(profil + "PY" + i)); //odczytanie pozycji obiektu
			if(id == 2) pozycja.z = -1; //przepuszczanie rybki przez pływak
			// Mirror copies rebuild from the saved original: x is reflected across
			// model.position.x (x' = 2·mx − x) and z rotation becomes 180 − z, the same rule Ruch
			// and the loader both use.
			obiekt = Instantiate(ulepszenia[id], pozycja, Quaternion.Euler(0, 0, PlayerPrefs.GetFloat(profil + "Obrot" + i))).transform; //tworzenie rzeczywistego obiektu na podstawie parametrów
			obiekt.name = ulepszenia[id].name; //przypisanie nazwy oryginału

			listaObiekt.Add(obiekt); //dodanie obiektu do listy
			Transform obiekt2;
			if(PlayerPrefs.GetInt(profil + "X" + i) == 0) //generowanie drugiego obiektu
			{
				obiekt2 = Instantiate(obiekt.gameObject).transform; //tworzenie drugiego obiektu
				Vector3 pozycja2 = obiekt2.position;
				// Worked numbers: with model at x = 0 and the part at x = 3, the mirror lands at 3
				// + (3 − 0)·−2 = −3.
				pozycja2.x = pozycja.x + (pozycja.x - model.position.x) * -2; //przypisanie pozycji z przeciwległej strony
				obiekt2.position = pozycja2;
				Vector3 obrot2 = obiekt2.eulerAngles;
				obrot2.z = -obiekt.eulerAngles.z + 180; //przypisanie obróconej pozycji
				obiekt2.eulerAngles = obrot2;
				// Ids 8 and 9 are also flipped on y so the mirrored copy faces the right way;
				// Wybor and TworzenieKopii apply the same flip, so all three places must stay in
				// step.
				if(id == 8 || id == 9)
				{
					Vector3 skala2 = obiekt2.localScale;
					skala2.y *= -1;
					obiekt2.localScale = skala2;
				}
				obiekt2.name = obiekt.name; //przypisanie nazwy oryginału
			}
			else obiekt2 = null; //brak domyślnego tworzenia

			listaObiekt2.Add(obiekt2); //dodanie obiektu drugorzędnego do listy
			listaRozmiar.Add(PlayerPrefs.GetInt(profil + "Rozmiar" + i)); //dodanie rozmiaru do listy
			// Both calls need listaRozmiar[i] to be added first, because ZmianaRozmiar indexes the
			// list by i; a null obiekt2 returns early.
			ZmianaRozmiar(i, obiekt); //zmiana rozmiaru na podstawie wybranego
			ZmianaRozmiar(i, obiekt2); //zmiana rozmiaru na podstawie wybranego
		}
		for(int i = 0; i < 6; i++) poziomUlepszenia[i] = PlayerPrefs.GetInt(profil + "Ulepszenie" + i); //odczytanie poziomów ulepszeń
		Destroy(kategorieUlepszenia[0].GetChild(PlayerPrefs.GetInt(profil + "Posilek")).gameObject); //odczyt blokady jedzenia

		Material material = new Material(Shader.Find("Legacy Shaders/Diffuse")); //materiał do blokowania ulepszeń
		material.color = Color.black; //koloru czarnego
		for(int i = 0; i < 4; i++) if(mapa <= i * 3) //odczytywanie blokady pływaka
		{
			Transform kolec = kategorieUlepszenia[2].GetChild(i); //pobieranie kamienia
			Destroy(kolec.GetComponent<CircleCollider2D>()); //uniemożliwienie kliknięcia kamienia
			kolec.GetComponent<Renderer>().material = material; //zmiana koloru kamienia
		}
		int[][] odblokowanie = {new int[]{1, 4, 7, 9}, new int[]{1, 4, 7, 9}, new int[]{2, 5, 9, 12}, new int[]{4, 7, 9, 12}, new int[]{6, 8, 10, 12}, new int[]{8, 10, 12, 14}}; //poziomy mapy dla ulepszeń
		for(int i = 0; i < 6; i++)
		{
			Transform kategoria = kategorieUlepszenia[3+i]; //pobieranie kategorii ulepszenia
			obiekt = kategoria.GetChild(1); //pobieranie ulepszenia w kategorii
			int q = 0;
			for(; q < 4; q++) if(mapa < odblokowanie[i][q]) //szukanie stosownego warunku ulepszenia
			{
				break; //przerywanie pętli
			}
			poziomUlepszeniaLimit[i] = q; //odczytanie limitu ulepszeń dostępnych w mapie
			if(q == 0) //zablokowanie ulepszenia
			{
				Destroy(obiekt.GetComponent<CircleCollider2D>()); //uniemożliwienie kliknięcia ulepszenia
				Renderer render = obiekt.GetComponentInChildren<Renderer>(); //pobieranie renderera
				Material[] tablica = new Material[render.materials.Length]; //podmienianie tablicy materiałów
				for(q = 0; q < tablica.Length; q++) tablica[q] = material; //ustawienie nowego materiału do wszystkich
				render.materials = tablica; //podmienianie tablicy na nową
				Destroy(render.GetComponent<CircleCollider2D>()); //uniemożliwienie kliknięcia kamienia
			}
			UlepszenieLv(i+8); //wypisywanie aktualnego poziomu
		}

		NoweOkno(transform.Find("Ulepszenia").gameObject); //ustawienie okna ulepszeń
		yield return new WaitForEndOfFrame(); //czekanie jednej klatki
			
		Transform sphere = model.parent.Find("Sphere"); //pobieranie obiektu powłoki
		Bounds bounds = sphere.GetComponent<MeshCollider>().bounds; //pobieranie wymiarów powłoki
		granica = new Vector2(bounds.min.y, bounds.max.y); //odczytanie górnych i dolnych granic rybika
		Twor(); //rysowanie palety koloru
		Transform rodzic = transform.Find("Wyglad").Find("Tekstury"); //pobieranie parent'a ikon tekstury
		GameObject dziecko = rodzic.GetChild(0).gameObject; //pobieranie prefabu ikony
		for(int i = 0; i < 24; i++)
		{
			obiekt = Instantiate(dziecko).transform; //tworzenie ikony
			obiekt.SetParent(rodzic); //ustawienie rodzica
			obiekt.localPosition = new Vector2(-3 + i%6 * 1.2f, 2.5f - i/6 * 1.25f); //ustawienie ikony na odpowiedniej pozycji
			obiekt.GetComponent<Image>().sprite = ikonyTekstur[i]; //przypisanie ikony do obiektu
			obiekt.name = i+""; //przypisanie nazwy obiektu
		}
		Destroy(dziecko); //usunięcie prefabu
		MenuGlowne.audioKontroler.Utwor(0); //ustawienie utworu
	}
	//z Start /\

	public virtual void ZmianaRozmiar(int i, Transform obiekt) //przeliczanie rozmiarów ulepszeń
	{
		if(!obiekt) return;
		Vector3 rozmiar = ulepszenia[ZwracanieId(obiekt.name)].transform.localScale * skala; //pobieranie domyślnego rozmiaru
		int mnoznik = 1; //mnożnik
		// The sign of y is read before the scale is overwritten, so mirrored parts with negative y
		// keep their flip after resizing.
		if(obiekt.localScale.y < 0) mnoznik = -1; //obrócony obiekt
		// Each size step adds 10% of the default: a step of 3 gives 1.3× and −5 gives 0.5×; UI
		// keeps the step within −5..5, so the scale never reaches zero.
		obiekt.localScale = rozmiar+rozmiar*0.1f*listaRozmiar[i]; //przeliczanie nowego rozmiaru o 10%
		Vector3 skalaObiektu = obiekt.localScale;
		skalaObiektu.y *= mnoznik; //przeliczanie nowego rozmiaru o 10% [inaczej skalowanie się wypacza]
		obiekt.localScale = skalaObiektu;
	}

	//z Update \/
	public virtual void Update()
	{
		if(wyglad)
		{
			if(stareOkno == paletaKolorow) //aktywny kod do przydzielania koloru
			{
				if(Input.GetMouseButtonDown(0)) paletaPotwierdzenie = true; //aktywacja potwierdzenia
				else if(paletaPotwierdzenie && Input.GetMouseButtonUp(0)) WybranoKolor(); //potwierdzanie koloru
				else if(Input.GetKeyDown(KeyCode.Escape)) DezaktywacjaPaleta(); //powrót z menu wyboru koloru
			}
			else if(Input.GetMouseButtonDown(0)) UI(); //sprawdzanie UI po kliknięciu
		}
		else
		{
			if(Input.GetMouseButtonDown(0) && !UI()) //ignorowanie UI gry
			{
				if(!PolowaEkran()) Wybor(); //wybieranie ulepszenia
				else Edycja(); //edycja rozmiarów
			}
			if(Input.GetMouseButton(0) && modelUlepszenie) //uruchamia jeśli istnieje obiekt edytowany
				Ruch(); //umożliwienie ruchu obiektu
			if(Input.GetMouseButtonUp(0) && modelUlepszenie) //uruchamia jeśli istnieje obiekt edytowany
				KoniecUlepszenia(); //zakończenie ruchu obiektu
		}
	}
	//z Update /\

	//z UI \/
	public virtual bool UI() //skrypt wykrywający elementy GUI
	{
		RaycastHit2D trafiony = Physics2D.Raycast(WskazanyPunkt(), Vector2.down, 1, maskaUI); //sprawdzenie kliknięcia
		if(!trafiony.transform) //jeśli brak kolizji [nie kliknięto w UI]
		{
			rozmiarObiekt.SetActive(false); //wyłączenie pola do zmiany rozmiaru
			return false;
		}
		Transform modelUI = trafiony.transform;
		if(rozmiarObiekt.activeSelf) //zmiana rozmiaru aktywna
		{
			if(modelUI.parent.name != "Rozmiar") //nie kliknięto w strzałkę
				rozmiarObiekt.SetActive(false); //wyłączenie pola do zmiany rozmiaru
			else
			{
				int id = IdObiekt(edytowany[0] ? edytowany[0] : edytowany[1]); //pobieranie id edytowanego obiektu [oryginał mógł zostać usunięty]
				listaRozmiar[id]+=int.Parse(modelUI.name); //dodawania/odejmowanie rozmiaru [o 1]
				// The step is clamped after adding, so clicking an arrow past the limit leaves the
				// value at ±5 and changes nothing.
				listaRozmiar[id] = Mathf.Clamp(listaRozmiar[id], -5, 5); //przycinanie wartości
				modelUI.parent.GetComponentInChildren<Text>().text = listaRozmiar[id]+""; //wypisanie aktualnego rozmiaru
				ZmianaRozmiar(id, edytowany[0]); //ustawianie rozmiaru oryginału
				ZmianaRozmiar(id, edytowany[1]); //ustawianie rozmiaru kopii
			}
			// Returning true while the size box is open means Update skips Wybor and Edycja for
			// this click, even when the click only closed the box.
			return true; //wymuszenie ubicia skryptu
		}
		else if(modelUI.name == "Koniec") //przycisk wyjścia
		{
			Koniec(modelUI.parent.Find("Wczytywanie").gameObject); //odpowiednie zakończenie
			return true; //wymuszenie ubicia skryptu
		}
		else return false; //kliknięto inny element UI
	}
	//z UI /\
	//z Edycja \/
	public virtual void Edycja() //edycja rozmiarów obiektów
	{
		Transform modelUlepszenie = WskazanyObiekt(); //pobieranie aktualnie wskazanego obiektu
		if(!modelUlepszenie) return; //nie kliknięto na obiekt
		int id = IdObiekt(modelUlepszenie); //pobieranie id obiektu

		this.modelUlepszenie = TworzenieKopii(id, modelUlepszenie, listaObiekt); //klonowanie obiektu do edycji
		this.modelUlepszenie2 = TworzenieKopii(id, modelUlepszenie, listaObiekt2); //klonowanie obiektu do edycji
		nakladkaId = 0; //ustawienie okna ulepszeń
		edycja = true; //włączenie trybu edycji
		rozmiarCzas = 0; //czas do aktywacji zmiany rozmiarów
		edytowany[0] = this.modelUlepszenie; //przypisanie edytowanego obiektu
		edytowany[1] = this.modelUlepszenie2; //przypisanie edytowanego obiektu
		Wspolne(this.modelUlepszenie); //zbiór poleceń
	}

	public virtual Transform TworzenieKopii(int id, Transform oryginal, List<Transform> lista) //tworzenie kopii ulepszeń
	{
		// Each slot holds at most one clone; a slot already filled returns that object, so a
		// second Edycja on the same part reuses it instead of making a duplicate.
		if(lista[id]) return lista[id]; //zwracanie istniejącej kopii
		Transform modelUlepszenie = Instantiate(oryginal.gameObject).transform; //tworzenie kopii
		modelUlepszenie.name = oryginal.name; //przypisywanie nazwy
		Animation animacja = modelUlepszenie.GetComponentInChildren<Animation>(); //pobieranie animacji

		if(animacja) //przyjmowanie czasu trwania animacji z oryginału
			if(modelUlepszenie.name=="Ogon" || modelUlepszenie.name=="Pletwa") //nie wszystkie obiekty posiadają animacje
				animacja["Passive"].time = oryginal.GetComponentInChildren<Animation>()["Passive"].time;

		if(modelUlepszenie.name=="Ogon" || modelUlepszenie.name=="Pletwa")
		{
			Vector3 skalaKopii = modelUlepszenie.localScale;
			// Ogon and Pletwa copies are flipped on y here. This does not depend on id, so the
			// flip applies even when the copy was made from a mirrored object.
			skalaKopii.y *= -1;
			modelUlepszenie.localScale = skalaKopii;
		}
		lista[id] = modelUlepszenie; //zapisywanie do listy
		return modelUlepszenie; //zwracanie kopii
	}

	public virtual void Wybor() //wybieranie ulepszenia w edytorze
	{
		Transform znacznik = WskazanyObiekt(); //pobieranie aktualnie wskazanego obiektu
		if(!znacznik) return; //nie kliknięto ulepszenie
		if(znacznik.name == "Cube" || znacznik.name == "Sphere") znacznik = znacznik.parent; //kliknięto oryginał
		int punkty = int.Parse(punktyTekst.text); //odczyt ilości dostępnych punktów
		int id = ZwracanieId(znacznik.name); //ustawianie id ulepszenia

		// Ids above 7 are evolutions. Their names and levels use index id − 8, so ulepszenia must
		// list exactly six evolutions starting at index 8.
		if(id > 7) //ulepszenia ewolucji
		{
			nakladkaId = 1; //ustawienie okna ulepszeń
			nakladki[nakladkaId].GetComponentsInChildren<Text>()[1].text = nazwaUlepszenia[id-8]; //ustawianie nazwy ulepszenia
		}
		else nakladkaId = 0; //ustawienie okna ewolucji

		nakladki[nakladkaId].gameObject.SetActive(true); //włączenie okienka ulepszenia
		Text cena = nakladki[nakladkaId].GetComponentInChildren<Text>(); //pobranie okienka tekstu ceny
		cena.text = cenaUlepszenia[id] + ""; //ustawianie ceny

		Image cenaPodklad = nakladki[nakladkaId].GetComponentsInChildren<Image>()[2]; //podkład od ceny
		if(punkty < cenaUlepszenia[id]) //zmiana widoczności ceny
		{
			cena.color = Color.red;
			cenaPodklad.color = Color.red;
		}
		else
		{
			cena.color = Color.white;
			cenaPodklad.color = Color.white;
		}

		GameObject obj = ZwracanieObiekt(znacznik.name); //odpowiednik ulepszenia z listy
		modelUlepszenie = Instantiate(obj).transform; //tworzenie ulepszenia
		modelUlepszenie.name = znacznik.name; //przypisanie nazwy odpowiednika
		modelUlepszenie.localScale = modelUlepszenie.localScale * skala; //przeliczanie rozmiaru ryby
		// The preview begins inactive. Ruch shows it only once the cursor is past half of the
		// screen, and KoniecUlepszenia cancels any object that is still inactive.
		modelUlepszenie.gameObject.SetActive(false); //wyłączanie domyślnie utworzonego obiektu
		modelUlepszenie2 = Instantiate(modelUlepszenie.gameObject).transform; //tworzenie lustrzanego odpowiednika
		modelUlepszenie2.name = znacznik.name; //przypisanie nazwy odpowiednika
		if(id == 8 || id == 9)
		{
			Vector3 skalaLustra = modelUlepszenie2.localScale;
			skalaLustra.y *= -1;
			modelUlepszenie2.localScale = skalaLustra;
		}

		Wspolne(znacznik); //zbiór poleceń
	}
	public virtual void Wspolne(Transform obiekt) //dalszy zbiór poleceń skryptu Wybor
	{
		BoxCollider2D box = modelUlepszenie.GetComponent<BoxCollider2D>(); //pobieranie rozmiarów osiągalnego obiektu
		// This is the half-height of the collider in world units, with the offset included, so
		// Ruch can sample the body at the top and bottom edges of the part.
		float wysokosc = (box.size.y / 2 + box.offset.y) * skala; //wyliczanie rozmiaru obiektu
		graniceBox = new Vector2(-wysokosc, wysokosc); //przypisanie rozmiaru obiektu
		modelUlepszenie.GetComponent<BoxCollider2D>().enabled = false; //zablokowanie osiągania obiektu
		if(obiekt.name == "Oko") //obiekty wyjątkowe
		{
			oko = true; //wyłączenie blokowania obiektu przy zbliżeniu do ściany
			// Eyes are placed by casting forward from the right edge at x = 4.5, not sideways, so
			// a new eye starts on the front face.
			if(!edycja) modelUlepszenie.position = WskazaneMiejsceGora(new Vector2(4.5f, 0)).point; //przenoszenie ulepszeń na górę, zamiast na prawo
		}
	}

	public virtual int ZwracanieId(string nazwa) //zwraca wartość ID obiektu
	{
		int id = 0;
		foreach(GameObject ulepszenie in ulepszenia)
		{
			if(ulepszenie.name == nazwa) return id;
			id++;
		}
		// Returns −1 for an unknown name; callers use this result as an array index without
		// checking it.
		return -1;
	}

	public virtual GameObject ZwracanieObiekt(string nazwa) //zwraca obiekt w jednym z tablic obiektów ulepszeń
	{
		foreach(GameObject ulepszenie in ulepszenia)
			if(ulepszenie.name == nazwa) return ulepszenie;
		return null;
	}

	public virtual void Ruch() //przemieszcanie obiektu
	{
		// During edit, the first 0.75 s of holding leaves the part in place, so a short tap can
		// open the size box instead of moving the part.
		if(edycja && rozmiarCzas < 0.75f) rozmiarCzas += Time.deltaTime; //poczekaj na ewentualną edycję
		else if(!PolowaEkran()) //kursor poza sekcją wyboru
		{
			if(modelUlepszenie.gameObject.activeSelf) //jeśli obiekt aktywny
			{
				modelUlepszenie.gameObject.SetActive(false); //wyłączenie obiektu oryginalnego
				modelUlepszenie2.gameObject.SetActive(false); //wyłączenie obiektu lustrzanego
			}
		}
		else //jeśli jesteś w wyznaczonym miejscu
		{
			Vector3 kursor = new Vector3(); //pozycja kursora
			if(modelUlepszenie.name != "Kamuflaz") //obiekty poza kamuflażem
			{
				kursor = WskazanyPunkt(); //odczytanie pozycji kursora
				bool[] zasloniony = new bool[2]; //sprawdzenie czy inny obiekt zajmuje miejsce danego obiektu
				float mnoznik = 0.5f;
				if(oko) mnoznik = 0.4f;
				BoxCollider2D kwadrat = modelUlepszenie.GetComponent<BoxCollider2D>(); //pobieranie hitboxa ulepszenia
				Vector3 srodekKwadratu = modelUlepszenie.position + modelUlepszenie.right * kwadrat.offset.x*skala; //wyliczanie nowej pozycji ośrodka
				// The box is 0.5 of the collider size (0.4 for eyes), so touching neighbours may
				// overlap slightly before counting as blocked.
				Collider2D[] kolizje = Physics2D.OverlapBoxAll(srodekKwadratu, kwadrat.size * skala * mnoznik, modelUlepszenie.eulerAngles.z); //wykonywanie bardziej zaawansowanego sprawdzania

				foreach(Collider2D col in kolizje) //dla wszystkich wykrytych kolizji
				{
					// Eyes ignore everything except other eyes, other parts ignore eyes, and
					// Kamuflaz never blocks. Mind the precedence: && binds tighter than ||.
					if(!oko && col.name == "Oko" || oko && col.name != "Oko" || col.name == "Kamuflaz") continue; //nie wykrywaj oczu tam gdzie nie ma miejsca i wskazanego obiektu
					// Any hit other than the part's own mirror hides both copies and ends the
					// loop.
					if(col.transform != modelUlepszenie2) //symetryczne obiekty wzajemnie sobie nie przeszkadzają
					{
						zasloniony[0] = zasloniony[1] = true; //ukrycie obiektu dla 'poprawnej' kolizji
						break; //przerwanie działania
					}
					// If only the mirror overlaps, the part sitting on the mirrored side is
					// hidden, which depends on which side of x = 4.5 the cursor is on; eyes always
					// hide the mirror.
					if(kursor.x <= 4.5f || oko) zasloniony[1] = true; //ukrycie obiektu lustrzanego
					else zasloniony[0] = true; //ukrycie obiektu podstawowego
				}
				modelUlepszenie.GetComponentInChildren<Renderer>().enabled = !zasloniony[0]; //włączenie lub wyłączenie podglądu obiektu podstawowego
				modelUlepszenie2.GetComponentInChildren<Renderer>().enabled = !zasloniony[1]; //włączenie lub wyłączenie podglądu obiektu lustrzanego
			}
			if(!modelUlepszenie.gameObject.activeSelf) //jeśli obiekt nieaktywny
			{
				modelUlepszenie.gameObject.SetActive(true); //włączenie obiektu oryginalnego
				modelUlepszenie2.gameObject.SetActive(true); //włączenie obiektu lustrzanego
			}
			RaycastHit trafienie; //wynik rzutowania
			if(!oko) trafienie = WskazaneMiejsce(kursor); //miejsce wskazywane w podglądzie
			else trafienie = WskazaneMiejsceGora(kursor); //miejsce nad rybką
			Vector3 punkt = new Vector3(); //punkt docelowy

			if(!trafienie.transform) //jeśli poza rybką
                if(!oko) //jeśli nie oko
                {
                    // Off the body, the part snaps to the top or bottom limit measured in Start,
                    // at x = 4.5.
                    if(kursor.y >= 0) punkt.y = granica.y; //górna część rybki
				    else punkt.y = granica.x; //dolna część rybki
				    punkt.x = 4.5f; //prawa strona rybki
			    }
			    else punkt = modelUlepszenie.position; //zablokowanie ruchu obiektu
			else /*jeśli nad rybką*/ punkt = trafienie.point; //pobranie miejsca wskazanego z offsetem dla skalowania

            if(!oko) punkt.z = 0; //zablokowanie głębokości
			modelUlepszenie.position = punkt; //ustawienie pozycji oryginalnego obiektu
			modelUlepszenie2.position = new Vector3(punkt.x + (punkt.x - model.position.x)*-2, punkt.y, punkt.z); //ustawienie pozycji obiektu lustrzanego

			modelUlepszenie.rotation = Quaternion.identity; //ustawianie rotacji domyślnej
			if(!oko) //nie dotyczy oka
			{
				// Above y = 2 the part points at segment 0, below −2 at segment 5; the model must
				// keep at least six children.
				if(punkt.y >= 2) //jeśli wyżej niż głowa rybki
					Obrot(modelUlepszenie, model.GetChild(0).position); //to ustaw do głowy
				else if(punkt.y <= -2) //jeśli poniżej ogona
					Obrot(modelUlepszenie, model.GetChild(5).position); //to ustaw do ogona
				else //obróć gdziekolwiek pomiędzy
				{
					float wysokosc = modelUlepszenie.position.y;
					Vector2 boxTymczas = graniceBox + new Vector2(wysokosc, wysokosc); //przeliczanie biegunów hitboxa
					trafienie = WskazaneMiejsce(new Vector2(kursor.x, boxTymczas.x)); //dolny biegun hitboxa
					punkt.x = trafienie.distance; //dystans dolnego bieguna
					trafienie = WskazaneMiejsce(new Vector2(kursor.x, boxTymczas.y)); //górny biegun hitboxa
					punkt.y = trafienie.distance; //dystans górnego bieguna
					// The tilt follows the surface slope across the part height: if the ray
					// distances differ by 0.5 over a height of 1, atan(0.5) ≈ 26.6°, and the angle
					// is negated.
					float odwrot = Mathf.Rad2Deg * Mathf.Atan((punkt.y-punkt.x)/(boxTymczas.y-boxTymczas.x)); //odwracanie zamierzonej rotacji
					Vector3 obrot = modelUlepszenie.eulerAngles;
					obrot.z = -odwrot; //obracanie oryginalnego obiektu
					modelUlepszenie.eulerAngles = obrot;
				}
			}
			Vector3 obrot2 = modelUlepszenie2.eulerAngles;
			// The mirror's angle is recomputed every frame from the original as 180 − z.
			obrot2.z = -modelUlepszenie.eulerAngles.z + 180; //obracanie lustrzanego obiektu
			modelUlepszenie2.eulerAngles = obrot2;
		}		
	}

	public virtual void KoniecUlepszenia() //umieszczanie obiektu
	{
		bool anulowanie = false; //potwierdzenie umieszczania
		bool[] podwojenie = new bool[2]; //blokada osiągania obiektu
		Vector3 kursor = WskazanyPunkt(); //odczytanie pozycji kursora
		int punkty = int.Parse(punktyTekst.text); //odczyt ilości dostępnych punktów
		int id = ZwracanieId(modelUlepszenie.name); //ustawianie id dodawanego obiektu
		nakladki[nakladkaId].gameObject.SetActive(false); //wyłączanie okienka ulepszeń

		if(edycja == false && nakladkaId == 1) //jeśli ewolucja
		{
			// The rectangle x −7.45..−1.45, y 0.5..3.5 is a drop area that only buys a level and
			// never places a part. An evolution at level 0 dropped on the board also buys its
			// first level.
			if((kursor.x > -7.45f && kursor.x < -1.45f && kursor.y > 0.5f && (kursor.y < 3.5f)) || (poziomUlepszenia[id-8] == 0 && PolowaEkran())) //wszystkie przejścia prócz skocznej łuski
			{
				// A level is bought only with enough points and below the map limit; otherwise the
				// drop is cancelled.
				if(punkty >= cenaUlepszenia[id] && poziomUlepszenia[id-8] < poziomUlepszeniaLimit[id-8]) //jeśli umożliwiono ewolucje
				{
					punktyTekst.text = (punkty-cenaUlepszenia[id]) + ""; //odbierz punkty
					poziomUlepszenia[id-8]++; //zwiększ poziom ewolucji
					UlepszenieLv(id); //wyświetl poziom ewolucji
				}
				else anulowanie = true; //anuluj dodawanie ulepszenia

				if(kursor.x > -7.45f &&  kursor.x < -1.45f && kursor.y > 0.5f && (kursor.y < 3.5f)) //nie generuj nowego ulepszenia
					anulowanie = true; //anuluj dodawanie ulepszenia
			}
			else if(!modelUlepszenie.gameObject.activeSelf) //nie generuj ulepszenia poza miejscem
				anulowanie = true; //anuluj dodawanie ulepszenia
			else if(id > 9) //dla pozostałych ulepszeń ewolucji
			{
				int rozmiar = listaObiekt.Count; //pobieranie ilości ulepszeń
				// Ids above 9 may exist only once on the body. Both lists are checked because
				// either copy may have been destroyed.
				for(int i = 0; i < rozmiar; i++)
					if(listaObiekt[i] && listaObiekt[i].name == modelUlepszenie.name || listaObiekt2[i] && listaObiekt2[i].name == modelUlepszenie.name) //próba dodania takiego samego ulepszenia
					{
						anulowanie = true; //anuluj dodawanie nowego ulepszenia
						break; //przerwij szukanie
					}
			}
		}
		else //jeśli to nie ewolucja
			if(!modelUlepszenie.gameObject.activeSelf) //nie umieszczaj obiektu spoza miejsca
				anulowanie = true; //anuluj dodawanie ulepszenia
			else if(edycja == false && id < 8 && punkty < cenaUlepszenia[id]) //gdy obiekt jest ulepszniem rybika, nie posiada wystarczająco duzo punktów
				anulowanie = true; //anuluj dodawanie ulepszenia
			//to samo co poniżej [rzutowanie na zasłonięcie w Ruch()] \/
			else if(modelUlepszenie.name != "Kamuflaz")
			{
				float mnoznik = 0.5f;
				if(oko) mnoznik = 0.4f;
				BoxCollider2D kwadrat = modelUlepszenie.GetComponent<BoxCollider2D>();
				Vector3 srodekKwadratu = modelUlepszenie.position + modelUlepszenie.right * kwadrat.offset.x*skala;
				Collider2D[] kolizje = Physics2D.OverlapBoxAll(srodekKwadratu, kwadrat.size * skala * mnoznik, modelUlepszenie.eulerAngles.z);

				foreach(Collider2D col in kolizje)
				{
					if(!oko && col.name == "Oko" || oko && col.name != "Oko" || col.name == "Kamuflaz") continue;
					if(col.transform != modelUlepszenie2) //blokuj instalację przy zakrytych obiektach
					{
						podwojenie[0] = podwojenie[1] = true;
						break;
					}
					if(kursor.x <= 4.5f || oko) podwojenie[1] = true;
					else podwojenie[0] = true;
				}
				// The placement is refused only when both copies are blocked; if one is blocked,
				// that copy is destroyed below and the other stays.
				if(podwojenie[0] && podwojenie[1]) anulowanie = true; //anuluj dodawanie ulepszenia
			}
			//to samo co powyżej [rzutowanie na zasłonięcie w Ruch()] /\
		//poniżej skrypty wymieniające zachodzące operacje \/
		if(!anulowanie) //gdy dodajemy obiekt ze stroną symetrycznie odległej powierzchni
		{
			if(!edycja) //gdy dodawany jest nowy obiekt
			{
				// Evolutions are paid when their level is bought; ids 8 and 9 cost nothing extra
				// to place.
				if(nakladkaId != 1 && id != 8 && id != 9) punktyTekst.text = (punkty-cenaUlepszenia[id]) + ""; //odbierz punkty za ulepszenia ewolucji
				listaObiekt.Add(modelUlepszenie); //...i dodaj obiekt do listy ulepszeń
				listaObiekt2.Add(modelUlepszenie2); //...dodaj przeciwny obiekt do listy ulepszeń
				listaRozmiar.Add(0); //...zacznij od domyślnego rozmiaru
			}

			modelUlepszenie.GetComponent<BoxCollider2D>().enabled = true; //włącz blokadę osiągania obiektu

			// Destroying one copy leaves a null slot in its list. Koniec, IdObiekt and Posiadanie
			// all test for null because of this.
			if(podwojenie[0]) Destroy(modelUlepszenie.gameObject); //kiedy zakryty obiekt jest kopią
			else if(podwojenie[1]) Destroy(modelUlepszenie2.gameObject); //kiedy zakryty obiekt jest oryginałem
			modelUlepszenie = null; //zwolnienie obiektu edytowanego
			modelUlepszenie2 = null; //zwolnienie obiektu lustrzanego
		}
		else /*jeśli anulujemy umieszczanie obiektu*/ //usuwanie obiektów
		{
			if(edycja) //przy edycji ulepszeń
			{
				// A cancelled edit removes the part entirely, such as when it is dragged off the
				// board or onto a spot that is taken.
				int indeks = IdObiekt(modelUlepszenie); //wykrycie obiektu wzorcowego
				listaObiekt.RemoveAt(indeks); //odrzucenia ulepszenia oryginalnego przy edycji
				listaObiekt2.RemoveAt(indeks); //odrzucenia ulepszenia lustrzanego przy edycji
				listaRozmiar.RemoveAt(indeks); //odrzucenia ulepszenia rozmiaru przy edycji
				// Removing the last part of an evolution refunds price × level and resets that
				// level to 0; ids 8 and 9 may have several parts, so the reset waits until none
				// are left.
				if(id > 9 || ((id == 8 || id == 9) && !Posiadanie(modelUlepszenie.name))) //jeśli usuwamy ostatnie ulepszenie ewolucji
				{
					punktyTekst.text = (punkty+cenaUlepszenia[id]*poziomUlepszenia[id-8]) + ""; //odrzucenie wszystkich ewolucji
					poziomUlepszenia[id-8] = 0; //zeruj poziomy ewolucji
					UlepszenieLv(id); //wyświetl wyzerowany poziomem ewolucji
				}
				else if(id < 8) punktyTekst.text = (punkty + cenaUlepszenia[id]) + ""; //zwróć koszta do ulepszenia rybika
			}
			Destroy(modelUlepszenie.gameObject); //usuń obiekt oryginalny
			Destroy(modelUlepszenie2.gameObject); //usuń obiekt lustrzany
		}
		// Only a short tap in edit mode opens the size box, and only for ids 2, 3 and from 8 up;
		// ids 0, 1 and 4–7 cannot be resized.
		if(edycja && rozmiarCzas < 0.75f && (id < 4 || id > 7) && id > 1 && edytowany[0]) //przy edycji i zmiana rozmiaru
		{
			rozmiarObiekt.SetActive(true); //włączenia okna
			rozmiarObiekt.GetComponentInChildren<Text>().text = listaRozmiar[IdObiekt(edytowany[0])]+""; //wpisywanie rozmiaru ulepszenia
			edytowany[0].GetComponentInChildren<Renderer>().enabled = !podwojenie[0]; //blokowanie widoczności obiektu oryginalnego
			edytowany[1].GetComponentInChildren<Renderer>().enabled = !podwojenie[1]; //blokowanie widoczności obiektu lustrzanego
		}
		oko = false; //zresetowanie ominięcia blokady rozmiaru
		edycja = false; //wyłączenie trybu edycji
	}

	public virtual bool Posiadanie(string nazwa) //sprawdzanie czy posiada ulepszenie w edytorze
	{
		int rozmiar = listaObiekt.Count; //pobieranie ilości ulepszeń
		for(int i = 0; i < rozmiar; i++)
			if(listaObiekt[i] && listaObiekt[i].name == nazwa || listaObiekt2[i] && listaObiekt2[i].name == nazwa) return true;
		return false;
	}
	//z Edycja /\


	//z Koniec \/
	public virtual void Koniec(GameObject tekst) //zapisywanie ulepszeń do pliku
	{
		int rozmiar = listaObiekt.Count; //pobranie ilości ulepszeń
		int i = 0;
		for(; i < rozmiar; i++)
		{
			int x = 0;
			Transform obiekt = listaObiekt[i];
			if(!obiekt)
			{
				obiekt = listaObiekt2[i]; //jeśli oryginał usunięty, weź obiekt lustrzany
				x=1; //zablokuj mnożenie obiektu
			}
			// x = 1 stops the loader from recreating a mirror: a copy is missing, or it sits on
			// the centre line where its mirror would land in the same place.
			if(!listaObiekt2[i] || obiekt.position == listaObiekt2[i].position) x=1; //zablokuj przy obiektach bez lustra lub na powierzchni, aby nie mnożyć obiektów
			PlayerPrefs.SetInt(profil + "Id" + i, ZwracanieId(obiekt.name)); //zapisz id obieku
			PlayerPrefs.SetFloat(profil + "PX" + i, obiekt.position.x); //zapisz pozycję X
			PlayerPrefs.SetFloat(profil + "PY" + i, obiekt.position.y); //zapisz pozycję Y
			PlayerPrefs.SetFloat(profil + "Obrot" + i, obiekt.eulerAngles.z); // zapisz rotację Z
			PlayerPrefs.SetInt(profil + "X" + i, x); //zapisz blokadę duplikacji obiektu
			PlayerPrefs.SetInt(profil + "Rozmiar" + i, listaRozmiar[i]); //zapisz rozmiar obieku
		}

		// Old keys beyond the new count are deleted, because the loader reads entries until the
		// first missing Id key.
		for(; PlayerPrefs.HasKey(profil + "Id" + i); i++) //usuń resztę ulepszeń
		{
			PlayerPrefs.DeleteKey(profil + "Id" + i);
			PlayerPrefs.DeleteKey(profil + "PX" + i);
			PlayerPrefs.DeleteKey(profil + "PY" + i);
			PlayerPrefs.DeleteKey(profil + "Obrot" + i);
			PlayerPrefs.DeleteKey(profil + "X" + i);
			PlayerPrefs.DeleteKey(profil + "Rozmiar" + i);
		}
		byte[] bytes = aktualnaTekstura.EncodeToPNG(); //zapisz teksturę
		File.WriteAllBytes(lokalizacja + "Tekstura" + profil + ".png", bytes); //zapisz teksturę

		// Levels and colours are saved together with the parts, so a reload rebuilds the same
		// state.
		for(i = 0; i < 6; i++) PlayerPrefs.SetInt(profil + "Ulepszenie" + i, poziomUlepszenia[i]); //zapisz poziomy ewolucji
		PlayerPrefs.SetInt(profil + "Tekstura", teksturaId); //zapisz numer tekstury
		for(i = 0; i < 2; i++)
		{
			PlayerPrefs.SetInt(profil + "Kolor" + i + 0, kolory[i].r); //zapisz wartość czerwonego
			PlayerPrefs.SetInt(profil + "Kolor" + i + 1, kolory[i].g); //zapisz wartość zielonego
			PlayerPrefs.SetInt(profil + "Kolor" + i + 2, kolory[i].b); //zapisz wartość niebieskiego
		}
		
		PlayerPrefs.SetInt(profil + "Punkty", int.Parse(punktyTekst.text)); //zapisz pozostałe punkty

		tekst.SetActive(true); //włącz okno ładowania
		// The save runs just before the scene change; if the program quits earlier, nothing from
		// this session is kept.
		SceneManager.LoadScene(3); //załaduj następną scene
	}
	//z Koniec /\

	//z Wyglad \/
	public virtual void NoweOkno(GameObject okno) //zmiana okna
	{
		if(stareOkno == okno) return; //okno aktywne, powrót
		okno.SetActive(true); //włącz wskazane okno
		if(stareOkno) stareOkno.SetActive(false); //wyłącz poprzednie okno
		stareOkno = okno; //ustaw aktualne okno

		// The Wyglad window makes Update pass input to the colour and texture handlers instead of
		// part placement.
		if(okno.name == "Wyglad") wyglad = true; //zezwól na zmianę tekstury edytora
		else if(okno.name == "Ulepszenia") wyglad = false; //blokuj zmianę tekstury edytora
	}

	public virtual void AktywacjaPaleta(int i) //włączenie palety do wyboru kolorów w edytorze
	{
		kolorId = i; //określ do czego będzie użyty kolor
		transform.Find("Prawa").gameObject.SetActive(false); //dezaktywacja tekstury rybika
		transform.Find("Kategorie").gameObject.SetActive(false); //dezaktywacja pojemnika na palety
		NoweOkno(paletaKolorow); //włączenie palety
		paletaPotwierdzenie = false; //zresetowanie potwierdzenia
	}

	public virtual void ZmianaTekstura(Transform obiekt) //wybiera aktualną teksturę
	{
		teksturaId = int.Parse(obiekt.name);
		ModyfikacjaTekstura();
	}

	public virtual void ModyfikacjaTekstura() //zmienia aktualną teksturę
	{
		Color32[] kolory = tekstury[teksturaId].GetPixels32(); //kopiowanie tablicy bitów do zmiany kolorystyki tekstury
		Color32 kolor = this.kolory[0]; //odczytanie pierwszego koloru przypisanego do edytora
		Color32 kolor2 = this.kolory[1]; //odczytanie drugiego koloru przypisanego do edytora

		for(int i = 0; i < kolory.Length; i++) //manipulacja kolorami w tablicy bitów tekstury
		{
			// The red channel of the template is used as a blend weight: 255 gives colour 0, 0
			// gives colour 1, and 128 gives about half of each.
			float wartosc = kolory[i].r * 1f/255; //normalizacja [mnożenie przez float by pozbyć się zaokrąglonych wartości]
			float wartosc2 = 1-wartosc; //odwracanie [dla drugiego koloru]
			kolory[i] = new Color32((byte)(kolor.r * wartosc + kolor2.r * wartosc2), (byte)(kolor.g * wartosc + kolor2.g * wartosc2), (byte)(kolor.b * wartosc + kolor2.b * wartosc2), 255); //przypisywanie koloru
		}
		aktualnaTekstura.SetPixels32(kolory); //załadowanie zmienionej tekstury do zmiennej
		aktualnaTekstura.Apply(); //zmiana 
	}

	public virtual void WybranoKolor() //określanie kolorystyki rybika
	{
		Vector3 klik = WskazanyPunkt(); //odczyt pozycji kursora
		klik.x+=0.64f; //wyrównanie osi

		float polowaPalety = 4.68f; //połowa wielkości palety
		float procent = 1f / 18;
		if(klik.x < -polowaPalety || klik.x > polowaPalety || klik.y < -polowaPalety || klik.y > polowaPalety) return; //sprawdzanie czy kliknięto wewnątrz prtostokąta palety
		// Clicks are snapped to 18 steps and then divided by 17, so the results run from 0 to 1
		// inclusive. The left edge shows the full tint and the right edge is lighter.
		float jasnosc = 1-Zaokraglanie((klik.x+polowaPalety)/(polowaPalety*2), procent); //określanie poziomu jasności [0 - czarny; 1 - aktualny kolor]
		float odcien = Zaokraglanie((klik.y+polowaPalety)/(polowaPalety*2), procent); //określanie wartości koloru [wielokrotny mnożnik]
		float[] rgb = {kolor.r*255, kolor.g*255, kolor.b*255}; //zaokrąglony odczyt składowych koloru w palecie
		for(int i = 0; i < 3; i++)
		{
			float wyswietlenie = 255 - rgb[i]; //wyliczanie dopełnienia
			// Brightness first moves each channel toward 255, then odcien scales it: with red at
			// 255 and the others at 0, jasnosc = 0.5 and odcien = 1 give (255, 127.5, 127.5).
			rgb[i] = (rgb[i]+wyswietlenie * jasnosc) * odcien; //dostosowanie wartości koloru do wielkości paletki
		}
		Color32 nowyKolor = new Color32((byte)rgb[0], (byte)rgb[1], (byte)rgb[2], 255); //zapisywanie wybranego koloru
		kolory[kolorId] = nowyKolor; //przypisywanie koloru do edytora
		koloryObraz[kolorId].color = nowyKolor; //przypisywanie koloru do palety w edytorze
		DezaktywacjaPaleta(); //kopnięcie do poprzedniego okna
		ModyfikacjaTekstura(); //aktualizacja tekstury
		if(kolorId == 0) ZmianaMaterialOko(nowyKolor); //zmiana koloru oka rybika
	}

	public virtual void ZmianaMaterialOko(Color32 kolor) => okoMaterial.color = kolor;//zmiana koloru oka rybika

	public virtual void DezaktywacjaPaleta() //włączenie działalności podglądu tekstury rybika palety wyboru koloru
	{
		transform.Find("Prawa").gameObject.SetActive(true); //aktywacja tekstury
		transform.Find("Kategorie").gameObject.SetActive(true); //aktywacja pojemnika na palety
		NoweOkno(transform.Find("Wyglad").gameObject); //włączenie poprzedniego okna
	}

	public virtual float Zaokraglanie(float liczba, float wartosc) //zaokrąglanie wartości koloru
	{
		float kroki = 0; //wyjściowa liczba
		while(liczba >= wartosc) //odliczanie kolejnych progów
		{
			liczba-=wartosc; //odejmowanie aktualnej procentowej wartości
			kroki++; //zwiększanie procenta o 1
		}
		// This counts whole steps of wartosc; with wartosc = 1/18, a value of 1.0 gives 18 steps,
		// except that float error can make it 17.
		return kroki/17; //odwracanie liczby
	}

	public virtual void Kolor(Image obrazek) //pobieranie koloru z rozmytej palety palety
	{
		kolor = obrazek.color; //pobieranie koloru
		Transform siatka = paletaKolorow.transform.GetChild(0); //odczyt siatki
		for(int i = 1; i < 18; i++) //przpisywanie koloru
		{
			Image transparent = siatka.GetChild(i).GetComponent<Image>(); //pobranier obrazka domyślnego
			transparent.color = new Color(kolor.r, kolor.g, kolor.b, transparent.color.a); //zapisywanie koloru do obrazka z hitboxami
		}
	}

	public virtual void Twor() //rysowanie palety z przezroczystymi hitboxami
	{
		Transform pojemnik = paletaKolorow.transform.GetChild(1); //pobieranie pojemnika hitboxów
		GameObject szkic = pojemnik.GetChild(0).gameObject; //pobieranie pojedyńczego hitboxu
		int[] rgb = new int[3] {255, 0, 0}; //aktualna zawartość rgb na potrzeby tęczy
		// The palette spans 9.36 units in 102 cells: 6 bands of 17, each band moving one channel
		// by 15 per cell, 17 × 15 = 255.
		float podzial = 4.68f * 2 / 102;
		Vector2 poczatek = new Vector2(0, -4.68f + podzial * 0.5f); //wyliczanie poczatkowej pozycji
		for(int p = 0; p < 6; p++)
			for(int i = 0; i < 17; i++) //tworzenie tylu hitboxów ile możliwych kolorów
			{
				Transform potomek = Instantiate(szkic, Vector2.zero, Quaternion.identity).transform; //rozklonanie pojemnika
				potomek.SetParent(pojemnik); //przypisanie do poprawnego rodzica
				potomek.localScale = Vector2.one; //zmiana rozmiarów
				potomek.localPosition = poczatek + new Vector2(0, p*podzial*17 + i*podzial); //ustawianie pozycji hitboxu
				potomek.name = "Kolor"; //zmiana nazwy pojedyńczego pola
				// The step happens before the colour is written, so the first cell is already
				// (255, 15, 0) and each band ends on a pure corner colour.
				if(p == 0) rgb[1] += 15; //przewijanie kolorów na osi zielonego
				else if(p == 1) rgb[0] -= 15; //przewijanie kolorów na osi czerwonego
				else if(p == 2) rgb[2] += 15; //przewijanie kolorów na osi niebieskiego
				else if(p == 3) rgb[1] -= 15; //przewijanie kolorów na osi zielonego
				else if(p == 4) rgb[0] += 15; //przewijanie kolorów na osi czerwonego
				else if(p == 5) rgb[2] -= 15; //przewijanie kolorów na osi niebieskiego
				potomek.GetComponent<Image>().color = new Color32((byte)rgb[0], (byte)rgb[1], (byte)rgb[2], 255); //wpisywanie koloru do pojedyńczego pola
			}
		Destroy(szkic); //usuwanie szkicu
	}

	public virtual Transform WskazanyObiekt() => Physics2D.Raycast(WskazanyPunkt(), Vector2.down, 1).transform; //hitbox

	public virtual Vector3 WskazanyPunkt() //odczyt kursora
	{
		Vector3 ekranNaSwiatPozycja = Input.mousePosition; //odczyt pozycji kursora
		// A z of −10 is needed for ScreenToWorldPoint to return the plane the parts lie on; the
		// result is then flattened to z = 0.
		ekranNaSwiatPozycja.z = -10; //odległość przedmiotu następującego
		Vector3 kursor = Camera.main.ScreenToWorldPoint(ekranNaSwiatPozycja); //przeliczenie ekranu na pozycję kursora
		return new Vector3(kursor.x, kursor.y, 0); //wymuszenie głębokości i dopasowywanie do 2D
	}

	public virtual RaycastHit WskazaneMiejsce(Vector2 punkt) //rzutowanie raycastu na rybę do odwracania obiektów
	{
		RaycastHit trafienie = new RaycastHit(); //domyślna wartość
		// Side rays always start at x = 0 and go right, so only the body's y matters; the distance
		// gives the depth of the surface.
		punkt.x = 0; //celowanie względem osi x od strony ryby
		Physics.Raycast(punkt, Vector2.right, out trafienie, 100); //wykonywanie sprawdzania
		return trafienie; //zwrócenie wyniku sprawdzania
	}

	public virtual RaycastHit WskazaneMiejsceGora(Vector3 punkt) //rzutowanie raycastu na rybę od przodu
	{
		RaycastHit trafienie = new RaycastHit(); //domyślna wartość
		punkt.z = -10; //wyrównanie celowania
		if(Mathf.Abs(punkt.x - 4.5f) < 0.1f) punkt.x = 4.5f; //domyślnie sprawdzaj na prawo od środka
		Physics.Raycast(punkt, Vector3.forward, out trafienie, 100); //wykonywanie sprawdzania
		return trafienie; //zwrócenie wyniku sprawdzania
	}

	public virtual bool PolowaEkran() => Input.mousePosition.x > polowaEkran; //czy kliknięcie [true] odbyło się w polu planszy

	public virtual int IdObiekt(Transform obiekt) //pobiera id z zapisu obiektów
	{
		int rozmiar = listaObiekt.Count; //pobieranie wielkości listy
		for(int i = 0; i < rozmiar; i++)
			if((listaObiekt[i] && listaObiekt[i] == obiekt) || (listaObiekt2[i] && listaObiekt2[i] == obiekt)) return i;
		return -1; //obiekt nie istnieje w liście
	}

	public virtual void UlepszenieLv(int id) //funkcja zapisywania aktualnego poziomu ewolucji
	{
		// Evolution index id − 8 maps to category id − 5, so kategorieUlepszenia[3..8] must match
		// evolutions 8..13.
		kategorieUlepszenia[id-5].GetChild(2).GetComponent<Text>().text = "Lv. " + poziomUlepszenia[id-8] + "/" + poziomUlepszeniaLimit[id-8]; //wpisuje aktualny poziom dostępnych ulepszeń, wywołuj przy zmianie!!!
	}

	public virtual void Obrot(Transform obiekt, Vector2 punkt) //obracanie obiektu w wyznaczonym kierunku
	{
		Vector2 kierunek = punkt - (Vector2)obiekt.position; //obliczanie kierunku
		if(kierunek != Vector2.zero) //obiekt obrócony
		{
			float kat = Mathf.Atan2(kierunek.y, kierunek.x) * Mathf.Rad2Deg; //obliczanie kąta do obrotu
			obiekt.rotation = Quaternion.AngleAxis(kat, Vector3.forward); //wykonywanie obrotu
		}
	}
	//z Wyglad /\
}
