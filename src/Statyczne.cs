using UnityEngine;
using System.Collections;

[System.Serializable]
public class Statyczne : MonoBehaviour
{

	public Rigidbody2D fizyka;

	public Panel panel;

	public bool glon;

	// Use this for initialization
	public IEnumerator Start ()
	{
		var gracz = panel.gracz.gracz;
		var znikanie = panel.znikanie;
		// Checks the distance to the player ten times a second and removes the object once it is
		// znikanie or farther away.
		while(Vector2.Distance(transform.position, gracz.position)<znikanie)
			yield return new WaitForSeconds(0.1f);
		var dane = GetComponent<Dane>();
		if(dane) dane.Smierc(true);
		else Destroy(gameObject);
		if(glon)
		{
			var dziecko = transform.GetChild(0);
			int i = 1;
			// Child 0 of a plant holds its parts from index 1; each one is dropped from the list
			// and the count.
			for(; i<dziecko.childCount; i++)
			{
				panel.glony.Remove(dziecko.GetChild(i));
				panel.iloscGlony-=1;
			}
			// With no parts, the plant itself is the counted entry, if listed (a cluster eaten bare is not).
			if(i==1 && panel.glony.Remove(transform))
			{
				panel.iloscGlony-=1;
			}

			
		}
	}

		// Update is called once per frame
	public void Update ()
	{
		if(fizyka)
			fizyka.velocity = transform.up;
	}
}
