/*
 * Holds a creature's stats and drives its movement, damage, eating and death. Start turns
 * inspector values into runtime stats. Other scripts call Ruch in each frame they want motion, and
 * LateUpdate turns the built-up speed into Rigidbody2D velocity, slowing down in frames where Ruch
 * was not called. Deaths are reported to the shared Panel, and the player forwards damage and DNA
 * to panel.gracz.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Dane : MonoBehaviour
{
	[HideInInspector]
	public bool blokada;
	
	[HideInInspector]
	public bool blokadaObrot;
	
	[HideInInspector]
	public bool blokadaRuch;
	
	public int zdrowie;
	
	public bool glonojad;
	
	public bool nieruchoma;
	
	[HideInInspector]
	public int iloscSegment;
	
	[HideInInspector]
	public int maksymalneZdrowie;
	
	[HideInInspector]
	public int numer;
	
	[HideInInspector]
	public float obrotPredkosc;
	
	[HideInInspector]
	public bool porazony;
	
	[HideInInspector]
	public float predkosc;
	
	public int rozmiar;
	
	[HideInInspector]
	public bool ruch;
	
	[HideInInspector]
	public bool staryRuch;
	
	[HideInInspector]
	public bool zamrozony;
	
	[HideInInspector]
	public float speed;
	
	[HideInInspector]
	public Panel panel;
	
	[HideInInspector]
	public Transform pasek;
	
	[HideInInspector]
	public bool unik;
	
	public int[] ulepszenia;
	
	[HideInInspector]
	public bool[] uzyto;
	
	public Transform[] ulepszeniaObiekt;
	
	public Animation[] ogony;
	
	public Animation[] pletwy;
	
	[HideInInspector]
	public Transform kierunek;
	
	[HideInInspector]
	public Rigidbody2D fizyka;
	
	[HideInInspector]
	public bool gracz;
	
	[HideInInspector]
	public Animation anime;
	
	public bool niestandardowa;
	
	private Transform model;
	
	private Vector3[] rozmiarSegment;
	
	private float spowalnianie;
	
	/// <summary>
	/// Standard models may have at most six segments, the size of rozmiarSegment.
	/// </summary>
	public Dane()
	{
		ulepszenia = new int[4];
		ulepszeniaObiekt = new Transform[8];
		rozmiarSegment = new Vector3[6];
		rozmiar = 2;
	}
	
	public virtual void Start()
	{
		anime = GetComponentInChildren<Animation>();
		fizyka = GetComponent<Rigidbody2D>();
		if (!niestandardowa)
		{
			// Each segment's scale is saved for LateUpdate to restore. The player also gets one
			// circle collider per segment, with a y offset of minus 100 times its local y, so y
			// 0.01 gives offset -1.
			model = transform.GetChild(0).GetChild(0);
			iloscSegment = model.childCount;
			for (int i = 0; i < iloscSegment; i++)
			{
				Transform segment = model.GetChild(i);
				rozmiarSegment[i] = segment.localScale;
				if (!gracz)
				{
					continue;
				}
				CircleCollider2D circleCollider2D = gameObject.AddComponent<CircleCollider2D>();
				circleCollider2D.radius = rozmiarSegment[i].x;
				float przesuniecie = -segment.localPosition.y * 100;
				Vector2 offset = circleCollider2D.offset;
				offset.y = przesuniecie;
				circleCollider2D.offset = offset;
			}
		}
		// With rozmiar 2 and an inspector predkosc of 10, this gives predkosc 7, spowalnianie
		// about 0.233, zdrowie 1000 and mass 8.1. Rozmiar 3 gives scale 0.325. Rozmiar 0 skips
		// scaling and keeps 0.25.
		predkosc = 5 + predkosc * 0.2f;
		spowalnianie = predkosc / 30;
		obrotPredkosc = 2.5f + obrotPredkosc * 0.1f;
		zdrowie = 400 + 300 * rozmiar;
		maksymalneZdrowie = zdrowie;
		transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		if (rozmiar != 0 && rozmiar != 2)
		{
			transform.localScale += (rozmiar - 2) * new Vector3(0.075f, 0.075f, 0.075f);
		}
		fizyka.mass = 0.1f + rozmiar * rozmiar * rozmiar;
	}
	
	public virtual void Zaatakowano(int obrazenia)
	{
		// The player ignores zdrowie, and hits during its invulnerability do nothing. Other units
		// die at zero health or below; otherwise their bar is refreshed.
		if (gracz)
		{
			if (!panel.gracz.niesmiertelnosc)
			{
				panel.gracz.Zdrowie(obrazenia);
				panel.gracz.StartCoroutine("Niesmiertelnosc");
			}
		}
		else
		{
			zdrowie -= obrazenia;
			if (zdrowie <= 0)
			{
				Smierc(false);
			}
			else
			{
				panel.AktualizacjaPasek(this, pasek);
			}
		}
	}
	
	public virtual void Zezarcie(Dane dane, Transform other)
	{
		panel.DzwiekJedzenia(this);
		// An eater with glonojad removes other from the algae list and lowers the count, whatever
		// other is.
		if (glonojad)
		{
			panel.glony.Remove(other);
			panel.iloscGlony--;
		}
		// Objects without Dane are destroyed directly. Eaten non-players die without dropping
		// steaks, and the player gets ProbaPozarcia.
		if (!dane)
		{
			Destroy(other.gameObject);
		}
		else if (!dane.gracz)
		{
			dane.Smierc(true);
		}
		else
		{
			panel.gracz.ProbaPozarcia(rozmiar);
		}
		if (gracz)
		{
			// The DNA reward is the prey's rozmiar, 0 for steaks and 0.5 for any other item.
			float wartosc = 0.5f;
			if (dane)
			{
				wartosc = dane.rozmiar;
			}
			else if (other.name.Contains("Stek"))
			{
				wartosc = 0;
			}
			panel.gracz.DNA(wartosc);
		}
	}
	
	/// <summary>
	/// Sets blokada to wynik for two seconds, then to its opposite. A call that matches the current
	/// value does nothing.
	/// </summary>
	public virtual IEnumerator Blokada(bool wynik)
	{
		if (blokada != wynik)
		{
			blokada = wynik;
			yield return new WaitForSeconds(2);
			blokada = !wynik;
		}
	}
	
	public virtual void Smierc(bool zezarcie)
	{
		Destroy(gameObject);
		if (pasek)
		{
			Destroy(pasek.gameObject);
		}
		if (!zezarcie)
		{
			// Runs rozmiar + 1 times, so rozmiar 2 drops three steaks, each scattered up to 0.5 on
			// each axis.
			for (int i = -1; i < rozmiar; i++)
			{
				GameObject stekKopia = Instantiate(panel.stek, transform.position + (Vector3)new Vector2(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f)), Quaternion.identity);
				stekKopia.GetComponent<Statyczne>().panel = panel;
			}
		}
		panel.MartwaJednostka(transform, numer);
	}
	
	public virtual void Ruch(float wartosc, Quaternion obrot, bool uprawnienia)
	{
		if (!porazony && !zamrozony && !blokada && !panel.pauza)
		{
			// uprawnienia gets past the movement and rotation locks, but not stun, freeze, blokada
			// or pause.
			if (!blokadaRuch || uprawnienia)
			{
				// For example, predkosc 7 and wartosc 1 add 28 per second until speed is capped at
				// 7.
				speed += wartosc * predkosc * Time.deltaTime * 4;
				if (Mathf.Abs(speed) > predkosc * wartosc)
				{
					speed = predkosc * wartosc;
				}
			}
			if (!blokadaObrot || uprawnienia)
			{
				if (transform.rotation != obrot)
				{
					transform.rotation = Quaternion.RotateTowards(transform.rotation, obrot, obrotPredkosc);
				}
			}
			ruch = true;
			fizyka.angularVelocity = 0;
		}
	}
	
	public virtual void LateUpdate()
	{
		if (!nieruchoma)
		{
			if (!niestandardowa)
			{
				for (int i = 0; i < iloscSegment; i++)
				{
					model.GetChild(i).localScale = rozmiarSegment[i];
				}
			}
			// In a frame without a Ruch call, speed drops by spowalnianie and snaps to zero within
			// one step. The change from moving to idle starts AnimacjaSpr.
			if (speed != 0)
			{
				if (!ruch)
				{
					if (!blokadaRuch)
					{
						speed -= spowalnianie;
						if (Mathf.Abs(speed) <= spowalnianie)
						{
							speed = 0;
						}
					}
					if (staryRuch && !niestandardowa)
					{
						StartCoroutine("AnimacjaSpr", model.GetChild(0));
					}
				}
				else if (ruch && !niestandardowa && !anime["Active"].enabled)
				{
					anime.Play("Active");
					AnimacjaOgony(2);
					AnimacjaPletwy("Active");
				}
			}
			if (!kierunek)
			{
				fizyka.velocity = transform.up * speed;
			}
			else
			{
				fizyka.velocity = -kierunek.right * speed;
			}
			// staryRuch lets the idle change be caught once, and ruch is cleared for the next
			// frame's Ruch calls.
			staryRuch = ruch;
			ruch = false;
		}
	}
	
	public virtual IEnumerator AnimacjaSpr(Transform obiekt)
	{
		// Waits until the first segment's local x is nearly centred, then plays Passive unless
		// movement has started again.
		while (!ruch)
		{
			if (Mathf.Abs(obiekt.localPosition.x) < 0.0005f)
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		if (!ruch)
		{
			anime.Play("Passive");
			AnimacjaOgony(1);
			AnimacjaPletwy("Passive");
		}
	}
	
	public virtual void AnimacjaOgony(int wartosc)
	{
		foreach (Animation animation in ogony)
		{
			// Only the speed of each tail's Passive state changes: 2 while moving and 1 when idle.
			animation["Passive"].speed = wartosc;
		}
	}
	
	public virtual void AnimacjaPletwy(string nazwa)
	{
		foreach (Animation animation in pletwy)
		{
			animation.Play(nazwa);
		}
	}
}
