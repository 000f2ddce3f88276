/*
 * Squirts ink when a player or a larger Dane enters the trigger, then stays disarmed. Plucie pins
 * the spawned effect to this object every frame; after 5 seconds Stop halts it and destroys it 10
 * seconds later, and PlucieZakonczenie re-arms the trigger 30 seconds after that, about 45 seconds
 * in all.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Plujka : MonoBehaviour
{

	public Animation anime;
	public Dane daneGlobalna;

	Transform efekt;

	bool plucie;

	public void OnTriggerEnter2D(Collider2D other)
	{
		if(plucie) return;
		Dane dane = other.GetComponent<Dane>();
		if(dane) if(dane.gracz || dane.rozmiar>daneGlobalna.rozmiar) StartCoroutine(Plucie());

	}

	public IEnumerator Plucie()
	{
		plucie = true;
		efekt = Instantiate(daneGlobalna.panel.particleAtrament).transform;
		// The effect is four times the owner's x scale, so 0.5 gives 2.
		var rozmiar = daneGlobalna.transform.localScale.x*4;
		efekt.localScale = new Vector3(rozmiar, rozmiar, 1);
		
		float czas = 0;
		bool spr = false;
		while(efekt)
		{
			efekt.position = transform.position;
			efekt.rotation = transform.rotation;

			czas+=Time.deltaTime;
			if(!spr)
				if(czas>=5)
				{
					Stop();
					if(anime) anime.Play("Disable");
					spr = true;
				}
			yield return new WaitForEndOfFrame();
		}

		Invoke("PlucieZakonczenie", 30);
	}

	public void Stop()
	{
		efekt.GetComponentInChildren<ParticleSystem>().Stop();
		Destroy(efekt.gameObject, 10);
	}

	public void OnDestroy()
	{
		if(efekt) Stop();
	}

	public void PlucieZakonczenie() => plucie = false;
}
