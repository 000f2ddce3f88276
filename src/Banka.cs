using System;
using UnityEngine;

[Serializable]
public class Banka : MonoBehaviour
{
	public virtual void Destrukcja()
	{
		// The panel is read before Destroy, which only takes effect at end of frame, so transform
		// stays usable below.
		Panel panel = GetComponent<Statyczne>().panel;
		panel.RozpoczecieDzwiek(0, transform);
		Destroy(gameObject);
		if (UnityEngine.Random.value <= 0.5f)
		{
			// Upper bound is sqrt(1..9), about 1 to 3, so the loop spawns at most three items.
			float num = Mathf.Sqrt(UnityEngine.Random.Range(1, 10));
			float num2 = UnityEngine.Random.Range(0f, num);
			// i < num2 with a float bound: num2 of 2.3 spawns three items, 0.0 spawns none.
			for (int i = 0; i < num2; i++)
			{
				if (UnityEngine.Random.value > 0.5f)
				{
					GameObject gameObject = Instantiate(panel.stek, transform.position, Quaternion.identity);
					gameObject.GetComponent<Statyczne>().panel = panel;
				}
				else
				{
					GameObject gameObject2 = Instantiate(panel.glonyObiekt[0], transform.position, Quaternion.identity);
					gameObject2.GetComponent<Statyczne>().panel = panel;
					// Algae must be registered in panel.glony and counted in iloscGlony so eating
					// can remove them later.
					panel.glony.Add(gameObject2.transform);
					panel.iloscGlony++;
				}
			}
		}
	}
}
