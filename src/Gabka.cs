/*
 * Pulls every body on the panel's maskaCialo layer within radius 5 toward a fixed point, in
 * endless cycles of 150 physics steps, a one-second pause and a restart of the "Passive"
 * animation. On trigger contact the player gets ProbaPozarcia(4), other Dane objects die, and
 * anything else is destroyed.
 */
#pragma warning disable 1591

using UnityEngine;
using System.Collections;

[System.Serializable]
public class Gabka : MonoBehaviour
{
	//deklaracja

	public Animation anime;
	public Panel panel;
	private Vector2 pozycja;
	private float rozmiar;

	//metody zachodzace w grze

	public IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();

		this.panel = this.GetComponent<Statyczne>().panel; this.pozycja = (Vector2)this.transform.position; 
		
		while (true)
		{
			for (int i = 0; i < 150; i++)
			{
				Collider2D[] obiekty = Physics2D.OverlapCircleAll(this.pozycja, 5, this.panel.maskaCialo);
				for (int a = 0, b = obiekty.Length; a < b; a++) this.Dzialanie(obiekty[a].transform);
				yield return new WaitForFixedUpdate();
			}

			yield return new WaitForSeconds(1.0f);
			this.anime.Stop(); this.anime.Play("Passive");
		}
	}
	public void OnTriggerEnter2D(Collider2D other)
	{
		Dane atak = other.GetComponent<Dane>();
		if (atak) if (atak.gracz) this.panel.gracz.ProbaPozarcia(4); else atak.Smierc(true);
		else Destroy(other.gameObject);
	}
	public void Dzialanie(Transform obiekt)
	{
		Vector2 kierunek = obiekt.position - (Vector3)this.pozycja;
		Rigidbody2D fizykaObiekt = obiekt.GetComponent<Rigidbody2D>();

		// The pull per step is 0.04 divided by the square root of mass, so a body of mass 4 moves
		// 0.02 toward the point.
		fizykaObiekt.position -= kierunek.normalized * 0.04f / Mathf.Sqrt(fizykaObiekt.mass);
	}
}
