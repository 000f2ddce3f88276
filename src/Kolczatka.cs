#pragma warning disable 1591

using UnityEngine;

[System.Serializable]
public class Kolczatka : MonoBehaviour
{
	//deklaracja

	public Rigidbody2D fizyka;

	//metody zachodzace w grze

	public void Update() => this.fizyka.position = this.transform.position;
}
