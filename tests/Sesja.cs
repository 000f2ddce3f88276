/*
 * Shared harness: each test runs in a new temporary working folder with console output captured,
 * and the tests run one at a time because Console.Out and the working directory belong to the
 * whole process. SesjaProfilu saves profile 0 into PlayerPrefs together with its texture file.
 * SesjaPoziomu builds on that to reach a level and to place creatures, food and algae relative to
 * the player.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Gra uruchomiona jak z programu startowego, w pustym folderze roboczym, z przechwyconym wyjściem
public abstract class Sesja : IDisposable
{
	protected readonly StringWriter wyjscie = new StringWriter();
	readonly TextWriter stare = Console.Out;
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "gra-" + Guid.NewGuid().ToString("N"));

	protected Sesja()
	{
		Directory.CreateDirectory(folder);
		Environment.CurrentDirectory = folder;
		Console.SetOut(wyjscie);
		PlayerPrefs.Wczytaj();
	}

	public void Dispose()
	{
		Console.SetOut(stare);
		// The working directory is moved out of the folder before the folder is deleted. The test
		// also fails if Silnik.Bledy holds anything at the end.
		Environment.CurrentDirectory = Path.GetTempPath();
		Directory.Delete(folder, true);
		Assert.Empty(Silnik.Bledy);
	}

	protected void Start() => Gra.Start();
	/// <summary>
	/// All stops at the first command that returns false, so the commands after it are not run. The
	/// result is true only if every command succeeded.
	/// </summary>
	protected bool Gram(params string[] polecenia) => polecenia.All(Gra.Wykonaj);

	protected static GameObject Obiekt(string nazwa) => Silnik.Wszystkie().FirstOrDefault(o => o.name == nazwa && o.activeInHierarchy);
	protected static string Napis(string nazwa) => Obiekt(nazwa).GetComponentInChildren<Text>().text;
	protected static T Skrypt<T>() where T : Component => Gra.Komponent<T>();
	protected static Transform[] Dzieci(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();

	protected string Ekran()
	{
		// Clearing the buffer first leaves only what the screen command prints.
		wyjscie.GetStringBuilder().Clear();
		Gra.Wykonaj("screen");
		return wyjscie.ToString();
	}
}

// Zapisany profil 0 z teksturą, jak po scenie 1 i poprzednich poziomach
public abstract class SesjaProfilu : Sesja
{
	/// <summary>
	/// Worked values: Segment0 to Segment5 become 1.0 to 1.5, Kolor00–02 become 100–102, and
	/// Kolor10–12 become 10–12. The first pixel of the 512 × 256 PNG is set to (1, 2, 3, 255),
	/// which later tests look for.
	/// </summary>
	protected void Profil(int mapa, int punkty, int posilek = 0)
	{
		PlayerPrefs.SetString("0Nazwa", "Ania");
		PlayerPrefs.SetInt("0Mapa", mapa);
		PlayerPrefs.SetInt("0Punkty", punkty);
		PlayerPrefs.SetInt("0Posilek", posilek);
		PlayerPrefs.SetInt("0Tekstura", 23);
		for (int i = 0; i < 6; i++) PlayerPrefs.SetFloat("0Segment" + i, 1 + i * 0.1f);
		for (int i = 0; i < 3; i++) { PlayerPrefs.SetInt("0Kolor0" + i, 100 + i); PlayerPrefs.SetInt("0Kolor1" + i, 10 + i); }
		var tekstura = new Texture2D(512, 256);
		var piksele = tekstura.GetPixels32();
		piksele[0] = new Color32(1, 2, 3, 255);
		tekstura.SetPixels32(piksele);
		File.WriteAllBytes(Path.Combine(folder, "Tekstura0.png"), tekstura.EncodeToPNG());
	}

	protected void Czesc(int i, int id, float x, float y, int bezLustra = 0, int rozmiar = 0)
	{
		PlayerPrefs.SetInt("0Id" + i, id);
		PlayerPrefs.SetFloat("0PX" + i, x);
		PlayerPrefs.SetFloat("0PY" + i, y);
		PlayerPrefs.SetFloat("0Obrot" + i, 0);
		PlayerPrefs.SetInt("0X" + i, bezLustra);
		PlayerPrefs.SetInt("0Rozmiar" + i, rozmiar);
	}

	protected void Edytor()
	{
		Start();
		Gram("click Graj", "click Profil1", "wait 0.1");
		Assert.Equal(2, Gra.scena);
	}
}

// Poziom osiągnięty z "Koniec" edytora, z pyskiem mięsożercy na czubku stwora
public abstract class SesjaPoziomu : SesjaProfilu
{
	protected static Panel P => Skrypt<Panel>();
	protected static Gracz G => Skrypt<Gracz>();

	protected void Poziom(int mapa, int punkty = 0)
	{
		Profil(mapa, punkty);
		// Part 0 is added only when it is absent, so a test can save its own part 0 before calling
		// Poziom.
		if (!PlayerPrefs.HasKey("0Id0")) Czesc(0, 0, 4.5f, 2.9f, 1);
		Edytor();
		Gram("mouse 7.5 -4.2 down", "mouse 7.5 -4.2 up");
		Assert.Equal(3, Gra.scena);
	}

	// Stworzenie z panelu przesunięte względem gracza
	protected static Dane Stwor(int id, Vector3 przesuniecie)
	{
		// Relies on NowaJednostka adding the new unit as the last entry of P.stworzenia.
		P.NowaJednostka(id);
		var stwor = P.stworzenia.Last();
		stwor.position = G.gracz.position + przesuniecie;
		return stwor.GetComponent<Dane>();
	}

	protected static Transform Nowy(GameObject prefab, Vector2 pozycja)
	{
		var o = UnityEngine.Object.Instantiate(prefab, pozycja, Quaternion.identity);
		o.GetComponent<Statyczne>().panel = P;
		return o.transform;
	}

	// Glon policzony przez panel, jak z TworzenieGlony
	protected static Transform Glon(Vector2 pozycja)
	{
		var glon = Nowy(P.glonyObiekt[0], pozycja);
		P.glony.Add(glon);
		P.iloscGlony++;
		return glon;
	}

	// Punkt tuż przed pierwszą częścią gracza (pyskiem)
	protected static Vector3 PrzedPyskiem
	{
		get { var pysk = G.dane.transform.GetChild(1).GetChild(0); return pysk.position + pysk.up * 0.2f; }
	}
}
