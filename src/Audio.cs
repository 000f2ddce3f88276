/*
 * Keeps a single music player alive across scene loads. Duplicates, and players created after five
 * seconds of play, destroy themselves. Utwor switches tracks by index.
 */
using System;
using UnityEngine;

[Serializable]
public class Audio : MonoBehaviour
{
	public AudioClip[] utwory;
	
	public int utworId;
	
	private AudioSource dzwiek;
	
	public virtual void Awake()
	{
		if (GameObject.FindGameObjectsWithTag("Audio").Length > 1 || Time.time > 5)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			dzwiek = GetComponent<AudioSource>();
		}
	}
	
	public virtual void Utwor(int id)
	{
		if (id != utworId && gameObject.activeSelf)
		{
			// A negative id stops playback. Repeating the current id, or calling while the object
			// is inactive, changes nothing.
			if (id < 0)
			{
				dzwiek.Stop();
			}
			else
			{
				dzwiek.clip = utwory[id];
				dzwiek.Play();
			}
			utworId = id;
		}
	}
	
	public virtual void Tryb(bool wynik)
	{
		gameObject.SetActive(wynik);
	}
}
