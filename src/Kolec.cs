/*
 * On trigger contact between opposite sides, player against non-player, deals damage and then
 * ignores further contacts for half a second. Touching a Banka that has no Dane destroys it.
 */
#pragma warning disable 1591
#pragma warning disable UNT0006

using UnityEngine;

[System.Serializable]
public class Kolec : MonoBehaviour
{
	//deklaracja

	public int obrazenia;
	public Dane daneGlobalna;

	private bool blokada;

	//metody zachodzace w grze

	public void Start()
	{
		this.daneGlobalna = this.GetComponentInParent<Dane>();
		// When the owner's rozmiar exceeds 1, damage is rescaled: 5 becomes 5*48+120 = 360.
		if (this.daneGlobalna.rozmiar > 1) this.obrazenia = (int)(this.obrazenia * 48f + 120);
	}
	public void OnTriggerEnter2D(Collider2D other)
	{
		if (this.blokada) return;

		Dane atak = other.GetComponent<Dane>();
		if (atak)
		{
			if ((atak.gracz && !this.daneGlobalna.gracz) || (!atak.gracz && this.daneGlobalna.gracz))
			{
				atak.Zaatakowano(this.obrazenia);
				this.blokada = true;
				this.Invoke("Blokada", 0.5f);
			}
		}
		else if (other.GetComponent<Banka>()) other.GetComponent<Banka>().Destrukcja();
	}

	public void Blokada() => this.blokada = false;
}
