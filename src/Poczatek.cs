/*
 * Runs the new-profile setup screen, where the player picks a meal type and adjusts the scale of
 * each body segment. Start copies each model child's x scale into rozmiar, and the button handlers
 * edit it and the Posilek value. Zakanczanie then writes them under profile-prefixed PlayerPrefs
 * keys, writes a starting texture file and default colours, and loads scene 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Poczatek : MonoBehaviour
{
    public float[] rozmiar;
    public Transform model;

    public int posilek;
    public Texture2D teksturaPoczatkowa;

	// Use this for initialization
	public void Start ()
    {
        Camera.main.aspect = 1920f/1080;
        rozmiar = new float[model.childCount];
        for(int i = 0; i < rozmiar.Length; i++)
            rozmiar[i] = model.GetChild(i).localScale.x;
	}

    public void Posilek(Transform obiekt)
    {
        var nazwa = int.Parse(obiekt.name);
        posilek = nazwa;
        obiekt.GetComponent<Image>().color = new Color32(28, 212, 227, 255);
        // The button names are expected to be 0 and 1, so the sibling at (n+1) mod 2 is the other
        // one and is reset to white.
        obiekt.parent.GetChild((int)Mathf.Repeat(nazwa+1, 2)).GetComponent<Image>().color = Color.white;
    }

    public void ZmianaRozmiar(Transform obiekt)
    {
        var segment = int.Parse(obiekt.parent.name);
        // The parent's name gives the segment index, and the button's name gives a step of one
        // tenth, so "-1" gives -0.1; a 1.95 scale plus 0.1 clamps to 2.
        var liczba = int.Parse(obiekt.name)*0.1f;
        rozmiar[segment] = Mathf.Clamp(rozmiar[segment]+liczba, 1, 2);
        model.Find("Segment"+segment).localScale = new Vector3(rozmiar[segment], 1, rozmiar[segment]);
    }

    public void Zakanczanie()
    {
        var profil = MenuGlowne.profil;

        for(int i = 0; i < rozmiar.Length; i++)
            PlayerPrefs.SetFloat(profil+"Segment"+i, Mathf.Round(rozmiar[i]*10)/10);
        
        PlayerPrefs.SetInt(profil+"Posilek", posilek);

        string sciezka = null;
        if(!Application.isEditor && Application.platform!=RuntimePlatform.WindowsPlayer) sciezka = "/data/data/com.ObvaLix.EVS2/files"+"\\";
        if(System.IO.File.Exists(sciezka+"Tekstura"+profil+".png")) System.IO.File.Delete(sciezka+"Tekstura"+profil+".png");
        var teksturaPrzetworzona = teksturaPoczatkowa.GetPixels32();
        var nowa = new Texture2D(512, 256);
        // The source pixels must number exactly 512 by 256 for SetPixels32 to accept them.
        nowa.SetPixels32(teksturaPrzetworzona);
        nowa.Apply();
        byte[] data = nowa.EncodeToPNG();
        System.IO.File.WriteAllBytes(sciezka+"Tekstura"+profil+".png", data );
        PlayerPrefs.SetInt(profil+"Tekstura", 23);
        var kolor = new int[2][]{new int[]{29, 134, 208}, new int[]{0, 0, 0}};
        for(int i = 0; i < 2; i++)
        {
            for(int a = 0; a < 3; a++)
                PlayerPrefs.SetInt(profil+"Kolor"+i+a, kolor[i][a]);
        }

        transform.Find("Wczytywanie").gameObject.SetActive(true);
        SceneManager.LoadScene(2);
    }
}
