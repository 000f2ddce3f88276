// Zastępnik (stand-in) usługi reklam: reklam się tu nie wyświetla, każda wiadomość drukuje jeden wiersz.
using UnityEngine;

public class Reklama : MonoBehaviour
{
	public void Wlaczanie(int mapa) => System.Console.WriteLine("Reklama: początek poziomu " + (mapa + 1));

	public void Ukazanie(int mapa) => System.Console.WriteLine("Reklama: wygrany poziom " + (mapa + 1));
}
