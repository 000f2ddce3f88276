/*
 * Breaks the object: it plays sound 0 at the object's position and destroys it. Half the time it
 * then drops loot, where each item is a coin-flip between a steak copy and a first-kind algae
 * copy, and each algae copy is added to the panel's list and count.
 */
using System;
using UnityEngine;

[Serializable]
public class Banka : MonoBehaviour
{
	public virtual void Destrukcja()
	{
		Panel panel = GetComponent<Statyczne>().panel;
		panel.RozpoczecieDzwiek(0, transform);
		// Destroy takes effect at the end of the frame, so transform.position below is still
		// valid.
		Destroy(gameObject);
		if (UnityEngine.Random.value <= 0.5f)
		{
			// The int Range gives 1 to 9, so granica is 1 to 3. For example, 9 gives 3, so ilosc
			// falls in 0 to 3.
			float granica = Mathf.Sqrt(UnityEngine.Random.Range(1, 10));
			float ilosc = UnityEngine.Random.Range(0f, granica);
			// i < ilosc with a float bound: ilosc of 2.3 spawns three items, 0.0 spawns none.
			for (int i = 0; i < ilosc; i++)
			{
				if (UnityEngine.Random.value > 0.5f)
				{
					GameObject stekKopia = Instantiate(panel.stek, transform.position, Quaternion.identity);
					stekKopia.GetComponent<Statyczne>().panel = panel;
				}
				else
				{
					GameObject glonKopia = Instantiate(panel.glonyObiekt[0], transform.position, Quaternion.identity);
					glonKopia.GetComponent<Statyczne>().panel = panel;
					panel.glony.Add(glonKopia.transform);
					panel.iloscGlony++;
				}
			}
		}
	}
}
