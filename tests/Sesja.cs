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
		Assert.Empty(Silnik.Bledy);
	}

	protected void Start() => Gra.Start();
	protected bool Gram(params string[] polecenia) => polecenia.All(Gra.Wykonaj);

	protected static GameObject Obiekt(string nazwa) => Silnik.Wszystkie().FirstOrDefault(o => o.name == nazwa && o.activeInHierarchy);
	protected static string Napis(string nazwa) => Obiekt(nazwa).GetComponentInChildren<Text>().text;
	protected static T Skrypt<T>() where T : Component => Gra.Komponent<T>();

	protected string Ekran()
	{
		wyjscie.GetStringBuilder().Clear();
		Gra.Wykonaj("screen");
		return wyjscie.ToString();
	}
}
