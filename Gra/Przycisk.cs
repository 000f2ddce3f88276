using UnityEngine;

// Przycisk sceny: jak wywołanie zapisane w pliku sceny, metoda celu z jednym argumentem (obiekt, liczba) albo bez
public class Przycisk : MonoBehaviour
{
	public Component cel;
	public string metoda;
	public Object argument;
	public int liczba;
	public bool zLiczba;

	public void Klik()
	{
		var m = cel.GetType().GetMethod(metoda);
		try { m.Invoke(cel, argument != null ? new object[] { argument } : zLiczba ? new object[] { liczba } : null); }
		catch (System.Exception e) { Silnik.Blad(e); }
	}
}

// Pozycja menu podświetlana pod wskaźnikiem (Enter / Exit celu z samym sobą)
public class Podswietlenie : MonoBehaviour
{
	public Component cel;

	public void Wskaz(bool wejscie) => cel.GetType().GetMethod(wejscie ? "Enter" : "Exit").Invoke(cel, new object[] { transform });
}
