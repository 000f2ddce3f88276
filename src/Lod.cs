/*
 * Starts the panel's Zamrozenie coroutine on each colliding transform; the panel comes from
 * Statyczne at Start.
 */
#pragma warning disable 1591

using UnityEngine;

[System.Serializable]
public class Lod : MonoBehaviour
{
	//deklaracja

	public Panel panel;

	//metody zachodzace w grze

	public void Start() => this.panel = this.GetComponent<Statyczne>().panel;
	public void OnCollisionEnter2D(Collision2D other) { if (this.panel) this.panel.StartCoroutine("Zamrozenie", other.transform); }
}
