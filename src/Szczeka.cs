/*
 * Moves a jaw that lunges at whatever enters its trigger and eats what it touches.
 * OnTriggerEnter2D sets cel and starts Konsumpcja. For up to 1.2 seconds, that coroutine steers
 * the owning Dane toward cel and eats smaller or Dane-less colliders under the jaw. It then
 * restores movement and returns the animation to Passive, and OnTriggerExit2D clearing cel ends
 * the lunge early.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Szczeka : MonoBehaviour
{
	public LayerMask maska;
	public Animation anime;

	Dane dane;
	
	Transform cel;
	float kat;

	// Use this for initialization
	public void Start ()
	{
		dane = GetComponentInParent<Dane>();
		if(anime) anime["Active"].speed = 1.5f;
		else if(dane.gracz) dane.glonojad = true;

		if(!dane.gracz) return;
		var trans = new GameObject().transform;
		trans.rotation = dane.panel.ObrotPunkty(transform.position, dane.transform.position);
		kat = 180-trans.eulerAngles.z;
	}

	public void OnTriggerEnter2D(Collider2D other)
	{
		// blokadaRuch stays set while a lunge runs, so this guard also stops a second Konsumpcja
		// from starting.
		if(!dane || dane.porazony || dane.zamrozony || dane.blokadaRuch || other.GetComponent<Banka>()) return;
		// A jaw with no animation bites anything, while an animated jaw only targets colliders
		// that have no Dane or a smaller rozmiar.
		if(!anime || !other.GetComponent<Dane>() || other.GetComponent<Dane>().rozmiar<dane.rozmiar)
			{
				cel = other.transform;
				StartCoroutine(Konsumpcja());
			}
	}
	
	public void OnTriggerExit2D(Collider2D other)
	{
		if(cel && other.transform == cel) cel=null;
	}

	public IEnumerator Konsumpcja()
	{
		// Speed is doubled and movement and turning are locked;
		// ZmianaDane(0.5F) below undoes both.
		ZmianaDane(2, true);
		Transform obiekt = dane.transform;
		if(dane.gracz) dane.kierunek = transform;
		if(anime) anime.Play("Active");
		float czas = Time.time+1.2f;
		while(cel)
		{
			dane.Ruch(1, dane.panel.ObrotPunktyDodatek(obiekt.position, cel.position, (int)kat), true);

			var elementy = Physics2D.OverlapBoxAll(transform.position, new Vector2(0.4f, 0.4f), 0, maska);
			for(int i = 0; i<elementy.Length; i++)
				if(elementy[i].transform != obiekt)
				{
					Dane daneLokalna = elementy[i].transform.GetComponent<Dane>();
					if(!daneLokalna) daneLokalna = elementy[i].transform.GetComponentInParent<Dane>();
			
					if(!daneLokalna || daneLokalna.rozmiar < dane.rozmiar)
						dane.Zezarcie(daneLokalna, elementy[i].transform);
					if(daneLokalna && daneLokalna.gracz)
						dane.StartCoroutine("Blokada", true);
				}

			yield return new WaitForEndOfFrame();
			// This check comes after the frame wait, so the lunge ends at the first frame past 1.2
			// seconds even if the target is still present.
			if(czas<Time.time)
				break;
		}
		ZmianaDane(0.5F, false);
		if(dane.gracz) dane.kierunek = null;
		cel = null;
		if(!anime) yield break;
		for(; anime["Active"].enabled;) yield return new WaitForEndOfFrame();
		anime.Play("Passive");
	}

	public void ZmianaDane(float wartosc, bool wynik)
	{
		dane.predkosc *= wartosc;
		dane.blokadaRuch = wynik;
		dane.blokadaObrot = wynik;
	}
}
