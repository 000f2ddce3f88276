/*
 * Builds the objects that every Scena builder uses. It makes plain or RectTransform objects placed
 * locally under an optional parent, the main camera, and text and image children. It also makes
 * buttons that call a named method on a target through Przycisk. Images, textures and materials
 * get placeholder assets named after the object; materials use the Standard shader.
 */
using UnityEngine;
using UnityEngine.UI;

// Pomoc przy budowaniu scen: obiekty, teksty, obrazy i przyciski z zaślepkami grafiki
public static class Budowa
{
	public static GameObject Obiekt(string nazwa, Transform rodzic = null, float x = 0, float y = 0, bool ui = false)
	{
		var o = ui ? new GameObject(nazwa, typeof(RectTransform)) : new GameObject(nazwa);
		// SetParent with false keeps the local values, so the x and y set next are relative to the
		// parent. A null parent leaves the object at the root.
		if (rodzic) o.transform.SetParent(rodzic, false);
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	// Kamera główna w z -10, jak w każdej scenie
	public static GameObject Kamera()
	{
		var kamera = Obiekt("Main Camera");
		kamera.tag = "MainCamera";
		kamera.transform.position = new Vector3(0, 0, -10);
		kamera.AddComponent<Camera>();
		return kamera;
	}

	public static Text Tekst(string nazwa, Transform rodzic, string tekst, float x = 0, float y = 0)
	{
		var t = Obiekt(nazwa, rodzic, x, y, true).AddComponent<Text>();
		t.text = tekst;
		return t;
	}

	public static Image Obraz(string nazwa, Transform rodzic, float x = 0, float y = 0)
	{
		var o = Obiekt(nazwa, rodzic, x, y, true).AddComponent<Image>();
		o.sprite = new Sprite { name = nazwa };
		return o;
	}

	public static Przycisk Podlacz(GameObject o, Component cel, string metoda, object argument = null)
	{
		var p = o.AddComponent<Przycisk>();
		p.cel = cel;
		p.metoda = metoda;
		// An int goes to liczba with zLiczba set, because it is not a UnityEngine.Object. Any
		// other value that is not an Object becomes null through the as cast, and Klik then calls
		// the method with no arguments.
		if (argument is int i) { p.liczba = i; p.zLiczba = true; }
		else p.argument = argument as Object;
		return p;
	}

	// Przycisk z napisem w dziecku
	public static GameObject Guzik(string nazwa, Transform rodzic, string napis, Component cel, string metoda, object argument = null, float x = 0, float y = 0)
	{
		var o = Obiekt(nazwa, rodzic, x, y, true);
		o.AddComponent<Image>();
		Tekst("Napis", o.transform, napis);
		Podlacz(o, cel, metoda, argument);
		return o;
	}

	public static Texture2D Tekstura(string nazwa, int szerokosc = 512, int wysokosc = 256) => new Texture2D(szerokosc, wysokosc) { name = nazwa };

	public static Material Material(string nazwa) => new Material(Shader.Find("Standard")) { name = nazwa };
}
