/*
 * Static helpers shared by the game: a language table loaded from a text resource and looked up by
 * key, a hit test of the mouse against a GUI rectangle, the sound on/off setting kept in
 * PlayerPrefs, and playback of one-shot sound effects. Set_Language must run before LANG can
 * return any text, since it picks the language code and fills the table.
 */
using UnityEngine;
using System;

[Serializable]
public class utils : MonoBehaviour {

    public static bool sound_an;
    public static String cur_lang;
    public static int lang_anzahl;
    public static String[] lang_variable = new string[1000];
    public static String[] lang_uebersetzung = new string[1000];
    public static bool dreh_screen;
    public static float zoom_faktor = 1.0f;

    // **************************************
    public static void Set_Language () {
        if (Application.systemLanguage==SystemLanguage.German) cur_lang = "de";
		else cur_lang = "en"; // Sprache auf EN forcieren

        if (cur_lang!="de" && cur_lang!="en") cur_lang = "en";

        Read_LangFile ();
    }

    // **************************************
    public static String LANG (String was) {
        // Linear search over entries 1 to lang_anzahl; the first matching key wins, and an unknown
        // key yields an empty string.
        for (int x=1; x<=lang_anzahl; x++)
            if (lang_variable[x]==was) {
                return lang_uebersetzung[x];
            }
        return String.Empty; // sonst Warnung
    }

    // **************************************
    public static void Read_LangFile () {

    	// Resetting the count lets a repeated load replace the table instead of appending to it.
    	lang_anzahl = 0; // Langdatei leeren für retry readfile

		String s = "_lang/lang_"+cur_lang;

		TextAsset txt = (TextAsset) Resources.Load(s);
		// Each line longer than 3 characters must read key;text, and shorter lines are skipped.
		// Entries start at index 1, so the arrays hold at most 999 of them.
		String[] aLines = txt.text.Split('\n');

		for (int l=0; l<aLines.Length; l++){
			if (aLines[l].Length>3) {
				String[] sep = aLines[l].Split(';');
				lang_anzahl++;
				lang_variable[lang_anzahl] = sep[0];
				lang_uebersetzung[lang_anzahl] = sep[1];
			}
		} // for aLine

	} // Read_LangFile

    // *************************************
    public static bool MausRect (Rect r) {
        float mx = Input.mousePosition.x;

        // Converts the bottom-up mouse y to the top-down GUI y. The bounds are exclusive, so a
        // click exactly on an edge misses.
        float my = Mathf.Abs(Input.mousePosition.y-Screen.height);

        if ( mx>r.x && mx<r.x+r.width && my>r.y && my<r.y+r.height )
            return true;
        else
            return false;
    }    

    // *********************************
    public static void Get_Sound () {

        // Sound is on unless 0 was stored.
        if (PlayerPrefs.GetInt("sound",1)==1) sound_an = true;
        else sound_an = false;

    }

    // *********************************
    public static void Set_Sound () {
        if (sound_an) PlayerPrefs.SetInt("sound",1);
        else PlayerPrefs.SetInt("sound",0);
    }

    // *********************************
    public static void Klang (String was) {
        if (!sound_an) return;

        AudioClip sound = (AudioClip) Resources.Load("sound/"+was);
        if (sound==null) return;

        // Each sound gets its own object, which is destroyed once the clip length has passed.
        GameObject sound_object = new GameObject("sound_"+was);
        AudioSource audio_sound = (AudioSource) sound_object.AddComponent(typeof(AudioSource));
        audio_sound.clip = sound;
        audio_sound.Play();        
        UnityEngine.Object.Destroy(sound_object, sound.length);
    }

} // *** class utils
