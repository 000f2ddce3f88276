/*
 * Runs a main menu that shows one window from okno at a time and keeps a back stack of earlier
 * windows, which Escape or Cofnij pops. It also manages three profile slots and three on/off
 * settings, all stored in PlayerPrefs under keys prefixed with the slot or setting index. Start
 * fills in the slot labels, keeps the first reklamaObiekt alive across scene loads, fetches the
 * Audio component and restores the settings before opening window 0. The static fields outlive
 * scene reloads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[Serializable]
public class MenuGlowne : MonoBehaviour
{
	// === Zmienne ===

	public GameObject[] okno;
	public Transform profilObiekt;
	public GameObject reklamaObiekt;

	/// <summary>
	/// Back stack of window indices, pushed in NoweOkno only when the new index is higher than the
	/// previous one.
	/// </summary>
	private List<int> aktywnosc;
	private int stareOkno;
	private Transform staryTekst;

	[NonSerialized]
	public static int profil;

	[NonSerialized]
	public static Audio audioKontroler;
	[NonSerialized]
	public static GameObject reklama;

	public MenuGlowne()
	{
		aktywnosc = new List<int>();
	}

	public virtual void Start()
	{
		Camera.main.aspect = 16f / 9f;
		for (var i = 0; i < 3; i++)
		{
			StanProfilu(i);
		}

		// On a later load of this scene the static already holds the first copy, so the new copy
		// is destroyed.
		if (!reklama)
		{
			reklama = reklamaObiekt;
			DontDestroyOnLoad(reklama);
		}
		else
			Destroy(reklamaObiekt);

		Transform kontroler = GameObject.FindGameObjectWithTag("Audio").transform;

		if (!audioKontroler)
			audioKontroler = kontroler.GetComponent<Audio>();

		kontroler = transform.Find("Opcje");

		for (var i = 0; i < 3; i++)
		{
			var ustawienie = PlayerPrefs.GetInt(i + "Ustawienia");
			if (Konwertowanie(ustawienie))
			{
				// A nonzero flag shows its checkmark image; setting 2 also switches audio with
				// Tryb(false).
				kontroler.GetChild(i).GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().enabled = true;
				if (i == 2)
					audioKontroler.Tryb(false);
			}
		}
		audioKontroler.Utwor(0);
		stareOkno = -1;
		NoweOkno(0);
	}

	public virtual void StanProfilu(int i)
	{
		Transform obiekt = profilObiekt.GetChild(i);

		if (PlayerPrefs.HasKey(i + "Nazwa"))
		{
			obiekt.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetString(i + "Nazwa");

			// Mapa is stored zero-based and a missing key reads as 0, so a fresh profile with Mapa
			// -1 gives Clamp(0,1,20), shown as "Lv. 1".
			obiekt.GetChild(1).GetComponent<Text>().text = "Lv. " + Mathf.Clamp(PlayerPrefs.GetInt(i + "Mapa") + 1, 1, 20);
		}
		else
		{
			int g;
			// After the loop g is 3, so an empty slot hides children 0 to 2 and shows child 3.
			for (g = 0; g < 3; g++)
			{
				obiekt.GetChild(g).gameObject.SetActive(false);
			}
			obiekt.GetChild(g).gameObject.SetActive(true);
		}
	}

	public virtual void UsunProfil()
	{
		PlayerPrefs.DeleteKey(profil + "Mapa");
		PlayerPrefs.DeleteKey(profil + "Nazwa");
		PlayerPrefs.DeleteKey(profil + "Punkty");

		// Deletes Id0, Id1 and so on, stopping at the first missing index.
		for (int i = 0; PlayerPrefs.HasKey(profil + "Id" + i); i++)
		{
			PlayerPrefs.DeleteKey(profil + "Id" + i);
		}

		StanProfilu(profil);

		Cofnij();
	}

	public virtual void PrzygotowanieUsunProfil(int id)
	{
		profil = id;
		NoweOkno(6);
	}

	public virtual void Profil(int id)
	{
		profil = id;

		if (PlayerPrefs.HasKey(id + "Nazwa"))
		{
			// A slot with Mapa -1 was created but not yet played, so it loads scene 1 instead of
			// scene 2.
			if (PlayerPrefs.GetInt(profil + "Mapa") >= 0)
				Wczytywanie(2);
			else
				Wczytywanie(1);
		}
		else
			NoweOkno(2);
	}

	public virtual void NowyProfil(Text tekst)
	{
		var nazwa = tekst.text;

		// Names shorter than three characters are ignored and nothing is saved.
		if (nazwa.Length < 3)
			return;

		PlayerPrefs.SetString(profil + "Nazwa", nazwa);
		PlayerPrefs.SetInt(profil + "Mapa", -1);

		Wczytywanie(1);
	}

	public virtual void Ustawienia(Image obraz)
	{
		// The image name must be the setting index as digits, or int.Parse throws.
		var i = int.Parse(obraz.name);
		// Toggles between 0 and 1, for example 1+1 gives Repeat(2,2) = 0.
		var wartosc = Mathf.Repeat(PlayerPrefs.GetInt(i + "Ustawienia") + 1, 2);

		PlayerPrefs.SetInt(i + "Ustawienia", (int)wartosc);
		var wlaczone = Konwertowanie((int)wartosc);

		obraz.enabled = wlaczone;
		if (i == 2)
			audioKontroler.Tryb(!wlaczone);
	}

	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Cofnij();
		}
	}

	public virtual void NoweOkno(int i)
	{

		okno[i].SetActive(true);

		if (stareOkno >= 0)
		{
			okno[stareOkno].SetActive(false);
			if (i > stareOkno)
				aktywnosc.Add(stareOkno);
		}
		stareOkno = i;
	}

	public virtual void Cofnij()
	{
		var ilosc = aktywnosc.Count;
		if (ilosc == 0)
			return;

		var poprzednie = aktywnosc[ilosc - 1];
		NoweOkno(poprzednie);
		aktywnosc.Remove(poprzednie);
	}

	public virtual void Baner()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.CrazyFox");
	}

	public virtual bool Konwertowanie(int i)
	{
		return i != 0;
	}

	public virtual void Wczytywanie(int id)
	{
		// Window 4 is shown before the scene load starts.
		NoweOkno(4);
		SceneManager.LoadScene(id);
	}

	public virtual void FaceBook()
	{
		Application.OpenURL("https://www.facebook.com/example-studio/");
	}

	public virtual void Wyjscie()
	{
		Application.Quit();
	}

	public virtual void Enter(Transform obiekt)
	{
		// Restores the colour of the previously highlighted entry before highlighting this one.
		if (staryTekst && staryTekst != obiekt)
			Exit(staryTekst);
		foreach (Text tekst in obiekt.GetComponentsInChildren<Text>())
		{
			tekst.color = new Color32(30, 175, 250, 255);
		}
		staryTekst = obiekt;
	}

	public virtual void Exit(Transform obiekt)
	{
		foreach (Text tekst in obiekt.GetComponentsInChildren<Text>())
		{
			tekst.color = new Color32(233, 233, 233, 255);
		}
	}
}
