/*
 * Keeps a 100-place high score table in PlayerPrefs and shows it as one of two full-screen GUI
 * panels: a paged table, or a form for entering a name with a new score. The public field hs_modus
 * picks the panel. HS_Zeigen and Init_Eintrag compute the layout, load textures and set hs_modus
 * to 1 or 2. OnGUI then draws that panel every frame, and Update sends each mouse release to the
 * matching click handler. Confirming the form calls Make_Eintrag, which reloads the table, inserts
 * the score in rank order and writes all places back. Start must run first so that the GUIScript
 * on the same object is available.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class hiscore : MonoBehaviour {

    /// <summary>
    /// Table size; places are numbered 1 to 100, so the arrays below get one extra element and
    /// index 0 is never used.
    /// </summary>
    private int hs_max_plaetze = 100;
    /// <summary>
    /// 0 hides both panels, 1 shows the table, 2 shows the entry form; the panels close by setting
    /// it back to 0.
    /// </summary>
    public int hs_modus;

    // Highscore Vars
    private String[] hs_name;
    private String[] hs_datum;
    /// <summary>
    /// Scores are kept as strings; an empty string marks a free place, which Make_Eintrag ranks
    /// below any score.
    /// </summary>
    private String[] hs_punkte;

    private int hs_seite, hs_max_seiten;

    private Rect rectHSWin;
    private Texture2D bmpHG;
    /// <summary>
    /// Scale from the 1024-unit layout of the background images to pixels; every GUI rectangle here
    /// is given in those units times scf.
    /// </summary>
    private float scf;
    private Texture2D bmpDunkel;

    private int f_size;

    private String eintrag_name;
    private int eintrag_punkte;

    Rect rectEintragName, rectEintragPunkte;

    private bool GameCenterEintrag;

    Texture2D bmpHaken;

    Rect rectHaken;

    GUIScript gui_script;

    public hiscore() {
        hs_name = new string[hs_max_plaetze+1];
        hs_datum = new string[hs_max_plaetze+1];
        hs_punkte = new string[hs_max_plaetze+1];
    }

    // *******************************
    public virtual void Start () {

        bmpHaken = (Texture2D) (Resources.Load("gfx/haken"));

        gui_script = GetComponent(typeof(GUIScript)) as GUIScript;

    }

    public virtual void Update () {

        // The click handlers run on mouse release and test the cursor against the button
        // rectangles of the panel currently shown.
        if (Input.GetKeyUp("mouse 0"))  {         
            if (hs_modus==1) StartCoroutine(Event_Draw());
            if (hs_modus==2) StartCoroutine(Event_Eintrag());
        }

        // Pressing T opens the entry form for a score of 9999.
        if (Input.GetKeyDown("t"))  Init_Eintrag(9999);

    } // Update
    // *******************************
    public virtual void OnGUI() {
        // Negative depth draws these panels above GUI drawn at the default depth 0.
        GUI.depth = -1;

        if (hs_modus==1) HS_Draw();
        if (hs_modus==2) Draw_Eintrag();
            
    }

    // *******************************
    public virtual IEnumerator Event_Eintrag() {
        float wx = rectHSWin.x;
        float wy = rectHSWin.y;

        // Left button closes the form without saving the score.
        if (utils.MausRect(new Rect(wx+44*scf,wy+784*scf,190*scf,190*scf)))  {
            hs_modus=0;
            gameObject.SendMessage("MSG_Show_Banner");
        }

        if (utils.MausRect(new Rect(wx+784*scf,wy+784*scf,190*scf,190*scf)))  {
            hs_modus=0;
            // The panel is already switched off here; saving and returning to the menu happen one
            // frame later.
            yield return null;
            Make_Eintrag(eintrag_name, eintrag_punkte);        
            // The checkbox state is stored so that the next form starts with the same choice,
            // which is on by default.
            if (GameCenterEintrag) {
                PlayerPrefs.SetInt("gc_eintrag",1); 
                Eintrag_GC(eintrag_punkte);
            }
            else PlayerPrefs.SetInt("gc_eintrag",0);
            gameObject.SendMessage("MSG_Show_Banner");
            gui_script.Init_Menu();     
        }
    }

    // *******************************
    public virtual void Start_GC () {

        Debug.Log("*** Start Gamecenter ...");

    }

    // *******************************
    public virtual void Eintrag_GC (int punkte) {


    }

    // *******************************
    public virtual void Init_Eintrag(int punkte) {

        gameObject.SendMessage("MSG_Hide_Banner");

        int winSize = 0; // Rechteck fuer Hintergrundbild
        // Square panel: the screen side minus a 40-pixel margin and the ad height. For example,
        // width 600 and ad height 48 give 512, so scf is 0.5. An orientation other than 0 or 1
        // leaves the size at 0.
        if (gui_script.orient==0) winSize = (int) (Screen.width-40-gui_script.ad_height);
        if (gui_script.orient==1) winSize = (int) (Screen.height-40-gui_script.ad_height);
                
        scf = winSize/1024f;
        Debug.Log("scf: "+scf);

        // Centred horizontally and anchored to the top edge of the screen.
        rectHSWin = new Rect( (Screen.width-winSize)/2  , 0, winSize, winSize);

        float wx = rectHSWin.x;
        float wy = rectHSWin.y;
        
        bmpHG = (Texture2D) (Resources.Load("gfx/hg_eintrag"));
        bmpDunkel = (Texture2D) (Resources.Load("gfx/abdunkeln"));

		// Every form starts with an empty name.
		eintrag_name = string.Empty;
		rectEintragName = new Rect(wx + 54*scf, wy + 609*scf, 900*scf, 100*scf);
		rectEintragPunkte = new Rect(wx + 200*scf, wy + 235*scf, 600*scf, 83*scf);
        eintrag_punkte = punkte;

        if (PlayerPrefs.GetInt("gc_eintrag",1)==1) GameCenterEintrag = true; else GameCenterEintrag = false;
        rectHaken = new Rect(rectHSWin.x + 344*scf, rectHSWin.y + 840*scf, 90*scf, 90*scf);
            
        hs_modus=2;
        

    } // Init_Eintrag()

    // *******************************
    public virtual void Draw_Eintrag() {

        // Abdunkeln
        GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), bmpDunkel);
             
        // Hintergrund
        GUI.DrawTexture(rectHSWin, bmpHG);

        float wx = rectHSWin.x;
        float wy = rectHSWin.y;

        // HS vorbereiten
		GUI.skin.label.font = gui_script.fntGame;



        // Überschrift
        GUI.skin.label.normal.textColor = Color.black;
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        GUI.skin.label.fontSize = (int) (70*scf);
		GUI.Label(new Rect(wx+64*scf,wy+30*scf,900*scf,80*scf), utils.LANG("lang_entry_hs"));

		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
        GUI.skin.label.fontSize = (int) (50*scf);
		GUI.Label(new Rect(wx+60*scf,wy+530*scf,600*scf,60*scf), utils.LANG("lang_enter_name"));

        GUI.skin.label.alignment = TextAnchor.UpperLeft;
        GUI.skin.label.fontSize = (int) (100*scf);
		GUI.Label(new Rect(wx+160*scf,wy+235*scf,600*scf,120*scf), utils.LANG("lang_score")+":");

        GUI.contentColor = Color.white;
		GUI.skin.label.fontSize = (int) (rectEintragPunkte.height*scf);
		GUI.skin.label.alignment = TextAnchor.UpperRight;
        GUI.Label(rectEintragPunkte, eintrag_punkte.ToString());

        GUI.contentColor = Color.white;
		GUI.skin.textField.alignment = TextAnchor.MiddleCenter;
		GUI.skin.textField.fontSize = (int) (rectEintragName.height*0.7f*scf);
		// TextField returns the edited text each frame, so it must be stored back; input is
		// limited to 30 characters.
		eintrag_name = GUI.TextField(rectEintragName, eintrag_name, 30);

    } // Draw_Eintrag

    // *******************************
    public virtual void HS_Zeigen() {

        HS_Read();

        hs_seite = 1;
        // 100 places at 10 rows per page give 10 pages.
        hs_max_seiten = hs_max_plaetze/10;

        int winSize = 0; // Rechteck fuer Hintergrundbild
        if (gui_script.orient==0) winSize = (int) (Screen.width-40-gui_script.ad_height);
        if (gui_script.orient==1) winSize = (int) (Screen.height-40-gui_script.ad_height);
                
        scf = winSize/1024f;
        Debug.Log("scf: "+scf);

        rectHSWin = new Rect( (Screen.width-winSize)/2  , 0, winSize, winSize);

        bmpHG = (Texture2D) (Resources.Load("gfx/hg_hs"));
        bmpDunkel = (Texture2D) (Resources.Load("gfx/abdunkeln"));
              
        hs_modus=1;
        

    } // HS_Zeigen()


    // *******************************
    public virtual void HS_Draw() {

        // Abdunkeln
        GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), bmpDunkel);

        // Hintergrund       
        int[] xpos = new int[4]; // Eintrag x

        GUI.DrawTexture(rectHSWin, bmpHG);

        float wx = rectHSWin.x;
        float wy = rectHSWin.y;

        // HS vorbereiten
		GUI.skin.label.font = gui_script.fntGame;
        GUI.skin.label.fontSize = (int) (50*scf);

        GUI.skin.label.alignment = TextAnchor.UpperCenter;
        GUI.skin.label.normal.textColor = Color.black;

        xpos[0] = (int) (20*scf);
        xpos[1] = (int) (130*scf);
        xpos[2] = (int) (rectHSWin.width-200*scf);
        float HS_xpos = 120*scf;
        float HS_yzeile = 60*scf;

        // HS-Einträge ausgeben
        for (int i=1; i<=10; i++) {
            // Place number for row i, for example page 3, row 1 is place 21.
            int iNr = (hs_seite-1)*10 + i;

            GUI.skin.label.alignment = TextAnchor.MiddleLeft;
            GUI.Label(new Rect( wx + xpos[0], wy + HS_xpos + (i-1)*HS_yzeile, 120*scf, 50*scf), iNr.ToString());
            GUI.Label(new Rect( wx + xpos[1], wy + HS_xpos + (i-1)*HS_yzeile, 700*scf, 50*scf), hs_name[iNr]);

            GUI.skin.label.alignment = TextAnchor.MiddleRight;
            GUI.Label(new Rect( wx + xpos[2], wy + HS_xpos + (i-1)*HS_yzeile, 150*scf, 50*scf), hs_punkte[iNr]);

        }

    } // HS_Draw()   

    // *******************************
    public virtual IEnumerator Event_Draw() {
        float wx = rectHSWin.x;
        float wy = rectHSWin.y;

        // << Left
        if (utils.MausRect(new Rect(wx+42*scf,wy+784*scf,190*scf,190*scf)))  {
            // Paging wraps: left from page 1 goes to the last page, and right from the last page
            // goes back to page 1.
            if (hs_seite>1) hs_seite--; else hs_seite=hs_max_seiten;
        }

        // Right >>
        if (utils.MausRect(new Rect(wx+780*scf,wy+784*scf,190*scf,190*scf)))  {
            if (hs_seite<hs_max_seiten) hs_seite++; else hs_seite=1;
        }

        // Gamecenter
        if (utils.MausRect(new Rect(wx+278*scf,wy+784*scf,190*scf,190*scf)))  {
            Start_GC();
        }
           

        if (utils.MausRect(new Rect(wx+522*scf,wy+778*scf,210*scf,210*scf)))  {
            Debug.Log("HS OK!");
            // Short delay before the table closes.
            yield return new WaitForSeconds(.3f);
            hs_modus=0;
        }

    } // Event_Draw

    // *******************************
    public virtual void Make_Eintrag  (String wer, int punkte) {

      // ggf Highscore-Tabelle anpassen
        HS_Read();
  
      // Stays -1 when the score ranks below all 100 filled places, so nothing is inserted.
      int neu = -1;

        // The scan runs from the bottom and the last match wins, so neu ends as the highest place
        // that is free or holds a score not above punkte. With 500, 300 and then free places, a
        // new 300 lands at place 2 and the old 300 moves down, so ties go above the existing
        // entry.
        for (int r=hs_max_plaetze; r>=1; r--) {
            if (hs_punkte[r]==String.Empty) neu=r;
            else if (punkte >= int.Parse(hs_punkte[r])) neu=r;
        }

        if (neu>=1) {
            Debug.Log("platz: "+neu);

            // Moves each place below the new one down by one; the entry at place 100 is dropped.
            for (int i=hs_max_plaetze; i>neu; i--) {
                hs_punkte[i] = hs_punkte[i-1];
                hs_datum[i]  = hs_datum[i-1];
                hs_name[i]   = hs_name[i-1];
            }
            hs_punkte[neu] = punkte.ToString();
            hs_name[neu]  = wer;

            // Eintrag einfuegen
            DateTime dtM = DateTime.Now;
            String datum = dtM.ToString("dd.MM.yy");
            hs_datum[neu] = datum;
            Debug.Log("datum: "+datum);

        }

        // All places are written even when the score did not qualify.
        HS_Write ();
     
    } // Make_Eintrag()

    // ***********************************************
    public virtual void HS_Read () {
        
        // Missing keys read as "---" for the name and empty date and score, the same values
        // HS_Reset writes.
        for (int r=1; r<=hs_max_plaetze; r++)  {            
            hs_name[r]   = PlayerPrefs.GetString("hs_name_"+r, "---");
            hs_datum[r]  = PlayerPrefs.GetString("hs_datum_"+r, String.Empty);
            hs_punkte[r] = PlayerPrefs.GetString("hs_punkte_"+r, String.Empty);
            
        }

    } // HS_READ

    // ***********************************************
    public virtual void HS_Write () {
        
        for (int r=1; r<=hs_max_plaetze; r++) {
            PlayerPrefs.SetString("hs_name_"+r, hs_name[r]);
            PlayerPrefs.SetString("hs_datum_"+r, hs_datum[r]);
            PlayerPrefs.SetString("hs_punkte_"+r, hs_punkte[r]);
        }
        
    } // HS_WRITE

    // ***********************************************
    public virtual void HS_Reset () {

        Debug.Log("HS_Reset()");

        // Overwrites every place with the empty values, which HS_Read and Make_Eintrag treat as
        // free.
        for (int r=1; r<=hs_max_plaetze; r++)  {
            PlayerPrefs.SetString("hs_name_"+r, "---");
            PlayerPrefs.SetString("hs_datum_"+r, String.Empty);
            PlayerPrefs.SetString("hs_punkte_"+r, String.Empty);
        }

    } // HS_RESET

} // class HS
