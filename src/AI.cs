/*
 * Sets up the sibling Dane at start: links the main camera's Panel, sets size zero and
 * nonstandard, then enables it.
 */
using System;
using UnityEngine;

[Serializable]
public class AI : MonoBehaviour
{
	[HideInInspector]
	public Dane dane;
	
	public virtual void Start()
	{
		dane = GetComponent<Dane>();
		dane.panel = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Panel>();
		dane.rozmiar = 0;
		dane.niestandardowa = true;
		dane.enabled = true;
	}
}
