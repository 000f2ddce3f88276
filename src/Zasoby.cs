/*
 * Sets up a level once, using the map number saved in PlayerPrefs for the current profile. It
 * picks a background texture and builds the organism spawn table (prefab, speed, turn speed, size
 * class and probability) from per-map weight rows and a type list. Along the way it retextures the
 * body and eye materials those organisms use, then passes the arrays to the Panel on the same
 * GameObject. It also starts the map's extra hazard and sets the field of view and food
 * multiplier. After one frame it removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Zasoby : MonoBehaviour
{
	//organizmy
	public GameObject[] organizmy;
	/// <summary>
	/// Indexed like organizmy; each value is lowered by the per-map slowdown before Panel receives
	/// it.
	/// </summary>
	public int[] organizmyPredkosc;
	public int[] organizmyObrotPredkosc;
	
	//materialy
	public Material[] materialCialo;
	/// <summary>
	/// Read at the same index as the matching texture in materialTekstura, so the two arrays must
	/// stay aligned.
	/// </summary>
	public Material[] materialOko;
	public Texture[] materialTekstura;
	
	//utrudnienia
	public GameObject[] dodatkoweUtrudnienia;
	
	//ulepszenia
	public GameObject[] ulepszenia;
	public Sprite[] ikonyUlepszen;
	
	//tla
	public Texture[] tla;
	
	/// <summary>
	/// Needs Panel and Gracz components on the same GameObject.
	/// </summary>
	public IEnumerator Start (){
		
		Panel panel = GetComponent<Panel>();
		Gracz gracz = GetComponent<Gracz>();
		int cyfra = 0;
		
		//numer mapy
		var mapa = PlayerPrefs.GetInt(MenuGlowne.profil + "Mapa");
		
		//zabezpieczenie
		if (mapa < 0) mapa = 0;
		panel.mapaId = mapa;
		
		//obliczanie tla
		var sumaTla = 0;
		// Backgrounds cover alternating runs of 2 and 3 maps, and the loop stops at the first run
		// whose running total reaches mapa. For mapa 4 the totals are 2 then 5, so tlo is 1; mapa
		// 0 or 2 stays at 0.
		var tlo = 0;
		
		while(true){
			if (tlo % 2 == 0) sumaTla += 2;
			else sumaTla += 3;
			if (sumaTla >= mapa) break;
			tlo++;
		}
		
		//ustawianie tla
		gracz.tloMaterial.mainTexture = tla[tlo];
		
		
		// Type numbers, read through the cyfra position computed below; how many times a type
		// appears earlier in the list gives its texture variant.
		var typ = new int[] {
			2, 12, 16, 11, 17, 15, 5,
			10, 9, 4, 7, 12, 3, 14,
			8, 11, 1, 6, 10, 12,
			16, 11, 17, 15, 5,
			10, 9, 4, 7, 12,
			3, 14, 8, 11, 1,
			6, 10, 2, 13
		};
		
		// One row per map, indexed by mapa, with nine spawn weights per row. Slot 0 uses organism
		// 0, and slots with weight 0 are skipped.
		var tworz = new float[][] {
			//mapa 1
			new float[] {
				0.5f,
				0,0,
				0.5f,
				0,0,
				0,0,0
			},
			//mapa 2
			new float[] {
				0.4f,
				0,0.4f,
				0,0,
				0,0,0.1f,0.1f
			},
			//mapa 3
			new float[] {
				0.7f,
				0,0,
				0,0,
				0.1f,0.1f,
				0.05f,0.05f
			},
			//mapa 4
			new float[] {
				0.65f,
				0,0,
				0.1f,0.1f,
				0.05f,0.05f,
				0.025f,0.025f
			},
			//mapa 5
			new float[] {
				0.3f,
				0.15f,0.15f,
				0.1f, 0.1f,
				0.05f,0.05f,
				0.05f,0.05f
			},
			//mapa 6
			new float[] {
				0.3f,
				0.15f,0.15f,
				0.1f, 0.1f,
				0.05f,0.05f,
				0.05f,0.05f
			},
			//mapa 7
			new float[] {
				0.3f,
				0.15f, 0.15f,
				0.1f, 0.1f, 
				0.05f, 0.05f,
				0.05f,0.05f
			},
			//mapa 8
			new float[] {
				0.3f,
				0.15f, 0.15f,
				0.1f, 0.1f, 
				0.05f, 0.05f,
				0.05f,0.05f
			},
			//mapa 9
			new float[] {
				0.3f,
				0.15f, 0.15f,
				0.1f, 0.1f,
				0.05f, 0.05f,
				0.05f,0.05f
			},
			//mapa 10
			new float[] {
				0.3f,
				0.15f,0.15f,
				0.1f,0.1f,
				0.05f,0.05f,
				0.05f,0.05f
			},
			//mapa 11
			new float[] {
				0.3f,
				0.15f, 0.15f,
				0.1f, 0.1f,
				0.05f, 0.05f,
				0.05f, 0.05f
			},
			//mapa 12
			new float[] {
				0.3f,
				0.125f, 0.125f,
				0.1f, 0.1f,
				0.075f, 0.075f,
				0.05f, 0.05f
			},
			//mapa 13
			new float[] {
				0.3f,
				0.125f, 0.125f,
				0.1f, 0.1f,
				0.05f, 0.05f,
				0.075f, 0.075f
			},
			//mapa 14
			new float[] {
				0.2f,
				0.125f, 0.125f,
				0.15f, 0.15f,
				0.075f, 0.075f,
				0.05f, 0.05f
			},
			//mapa 15
			new float[] {
				0.3f,
				0.125f, 0.125f,
				0.1f, 0.1f,
				0.075f, 0.075f,
				0.05f, 0.05f
			},
			//mapa 16
			new float[] {
				0.3f,
				0.125f, 0.125f,
				0.1f, 0.1f,
				0.05f, 0.05f,
				0.075f, 0.075f
			},
			//mapa 17
			new float[] {
				0.2f,
				0.125f, 0.125f,
				0.15f, 0.15f,
				0.075f, 0.075f,
				0.05f, 0.05f
			},
			//mapa 18
			new float[] {
				0.3f,
				0.125f, 0.125f,
				0.1f, 0.1f,
				0.075f, 0.075f,
				0.05f, 0.05f
			},
			//mapa 19
			new float[] {
				0.2f,
				0.125f, 0.125f,
				0.15f, 0.15f,
				0.075f, 0.075f,
				0.05f, 0.05f
			},
			//mapa 20
			new float[] {
				0.25f,
				0.1f, 0.1f,
				0.1f, 0.1f, 
				0.1f, 0.1f,
				0.05f, 0.1f
			}
		};
		
		//przechowywanie wszystkich organizmow
		var listaOrganizmy = new List<GameObject>();
		var listaPredkosc = new List<int>();
		var listaObrotPredkosc = new List<int>();
		var rozmiar = new List<int>();
		var prawdopodobienstwo = new List<float>();
		int idOrganizm;
		
		//definiowanie poczatku
		var poczatek = mapa*2;
		
		int i;
		for (i = 0; i < 9; i++){
			if (tworz[mapa][i] == 0) {
				continue;
			}
			// Turns the slot into a position in typ. Above map 1 it is 2*mapa+i-8, so mapa 5, slot
			// 3 gives 5; map 0 uses i-3, and map 1 uses fixed positions for slots 1, 7 and 8.
			if (i != 0){
				//dla map wyzszych niz 1
				if (mapa > 1) cyfra = poczatek + i - 8;
				//dla mapy 1
				else if (mapa == 1) {
					if (i == 1) cyfra = 0;
					else if (i == 7) cyfra = 1;
					else if (i == 8) cyfra = 2;
				}
				//dla mapy 0
				else cyfra = poczatek + i - 3;
				
				//zabezpieczenie
				if (cyfra < 0){
					// Negative positions come from early slots on low maps, for example mapa 2,
					// slot 2 gives -2.
					continue;
				}
				
				//licznik posiadanego typu
				var liczba = typ[cyfra];
				var wariant = 0;
				
				//sprawdzenie ile jest juz takich liczb w tablicy przed ta
				int q;
				// Counts earlier entries with the same type, so the second 12 in typ (position 11)
				// gets variant 1.
				for (q = 0; q < cyfra; q++) if (typ[q] == liczba) wariant++;
				
				//dodanie zera
				var nazwa = "0"+liczba+"T"+wariant;
				// Pads the type to three digits, so type 12 variant 0 becomes 012T0 and type 2
				// variant 0 becomes 002T0.
				if (liczba < 10) nazwa = "0"+nazwa;
				
				//sprawdzanie wszystkich tekstur
				for (q = 0; q < materialTekstura.Length; q++) if (nazwa == materialTekstura[q].name) break;
				
				//pobieranie tekstury
				var tekstura = materialTekstura[q];
				
				//pobieranie oka
				var oko = materialOko[q];
				// The organism index equals the type number.
				idOrganizm = liczba;
				
				//pobieranie ciala
				var material = materialCialo[idOrganizm];
				// Sets the texture on the referenced Material itself, so every renderer sharing
				// that material shows it.
				material.mainTexture = tekstura;
				// With no eye material, the eye color comes from the body material.
				if (!oko) oko = material;
				{
					//znajduj oczy w obiekcie(s)
					var j = 0;
					// A renderer counts as an eye when its own name or its parent's name contains
					// "Oko"; the color goes to its second shared material.
					var oczy = organizmy[idOrganizm].GetComponentsInChildren<Renderer>();
					for (var g = oczy.Length; j < g; j++) if (oczy[j].name.Contains("Oko") || oczy[j].transform.parent.name.Contains("Oko")){
							var mat = oczy[j].sharedMaterials;
							oczy[j].sharedMaterials[1].color = oko.color;
							oczy[j].sharedMaterials = mat;
					}
				}
			}
			else idOrganizm = 0;
			//dodaj organizm do list
			listaOrganizmy.Add(organizmy[idOrganizm]);
			listaPredkosc.Add(organizmyPredkosc[idOrganizm]);
			listaObrotPredkosc.Add(organizmyObrotPredkosc[idOrganizm]);
			// Size class from the slot: (i+1)/2 maps slots 0..8 to 0,1,1,2,2,3,3,4,4.
			rozmiar.Add((i+1)/2);
			// Stored as one minus the weight, so a weight of 0.7 becomes 0.3.
			prawdopodobienstwo.Add (1-tworz[mapa][i]);
		}
		
		//zwolnienie organizmow
		int wartosc = (int)(5 - mapa*0.25f);
		// Speeds drop by (int)(5 - mapa*0.25), truncated: 5 on map 0, 4 on maps 1 to 4, 3 on map
		// 5, and 0 from map 17 on.
		for (i = 0; i < listaPredkosc.Count; i++){
			listaPredkosc[i] = listaPredkosc[i] - wartosc;
			listaObrotPredkosc[i] = listaObrotPredkosc[i] - wartosc;
		}
		
		//przypisywanie tablic
		panel.organizmy = listaOrganizmy.ToArray();
		panel.organizmyPredkosc = listaPredkosc.ToArray();
		panel.organizmyObrotPredkosc = listaObrotPredkosc.ToArray();
		panel.rozmiary = rozmiar.ToArray();
		panel.prawdopodobienstwo = prawdopodobienstwo.ToArray();
		
		//dodatkowe utrudnienia
		var rodzaj = new int[] {
			1,0,1,
			1,0,1,
			0,1,0,
			1,1,2,
			2,2,2,
			3,1,3,
			3,1
		};
		
		// Hazard kind per map: 0 means none, otherwise it picks dodatkoweUtrudnienia[kind-1]. czas
		// gives the time argument, which is 8 on every map.
		var czas = new int[] {
			8,8,8,
			8,8,8,
			8,8,8,
			8,8,8,
			8,8,8,
			8,8,8,
			8,8
		};
		
		//jesli na danym poziomie jest dodatkowe utrudnienie
		if (rodzaj[mapa] > 0) panel.RozpoczecieUtrudnienia(dodatkoweUtrudnienia[rodzaj[mapa]-1],czas[mapa]);
		
		//modyfikacja graczy
		if (mapa == 0) gracz.mnoznikJedzenie = 2;
		
		//ukrycie planszy
		if (mapa == 2 || mapa == 4){
			// Maps 2 and 4 keep the first child of the first child and use a view of 3; on other
			// maps it is destroyed and the view is 6.
			panel.poleWidzenia = 3;
		}else{
			Destroy(transform.GetChild(0).GetChild(0).gameObject);
			panel.poleWidzenia = 6;
		}
		
		yield return new WaitForEndOfFrame();
		
		// Removes only this component after its single run; the GameObject stays.
		Destroy(this);
	}
}
