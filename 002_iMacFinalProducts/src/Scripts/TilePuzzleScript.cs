/*
 * A swap-tile picture puzzle for Unity: a picture from Resources is cut into a grid of tile
 * textures, and a permutation array maps each screen slot to the tile drawn there. Clicking two
 * slots swaps their entries until every slot holds its own tile. Start picks a random theme and
 * motif from GUIScript and calls Init_Puzzle, which cuts the tiles before shuffling and sets the
 * scaling shared by drawing and click testing. Update handles clicks and drains a per-second
 * bonus, OnGUI draws each frame, and Save_Puzzle and Load_Puzzle keep state in PlayerPrefs under
 * keys suffixed with the slot number.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[System.Serializable]
public class TilePuzzleScript : MonoBehaviour {

	private Texture2D org_bild;
	private string puzzle_bild;
	private Texture2D puzzle_select1;
	private Texture2D puzzle_select2;

	private int teile_x = 3, teile_y = 3;
	private Texture2D[] teil;
	/// <summary>
	/// gemischt[slot] is the index into teil of the tile shown at that slot; the puzzle is solved
	/// when gemischt[i] == i for every i.
	/// </summary>
	private int[] gemischt;

	private int menu_breite = 60;
	private Texture2D bmpGitter;
	private bool gitter_an = true;
	private float pos_x, pos_y, sc_x, sc_y;
	private float p_breite, p_hoehe; // Breite und Hoehe der Puzzleteile
	/// <summary>
	/// -1 means no selection; selTeil1 is filled first, selTeil2 second.
	/// </summary>
	private int selTeil1 = -1, selTeil2 = -1;
	public bool spiel_laeuft;
	public int gesamt_punkte;
	public int bonus_punkte;
	/// <summary>
	/// Time.time at which the bonus next drops by 10.
	/// </summary>
	private float bonus_timer;
	private float druck_start;
	private GUIScript gui_script;
	private hiscore hs_script;

	public void Start() {
		gui_script = (GUIScript) GetComponent(typeof(GUIScript));
		hs_script = (hiscore) GetComponent(typeof(hiscore));
		bmpGitter = (Texture2D) Resources.Load("gfx/gitter");
		// The menu bar height follows the screen, e.g. a 1080-pixel-high screen gives 72.
		menu_breite = Screen.height / 15;
		
		
		var zufall = UnityEngine.Random.Range(0, gui_script.pthema.Length);
		// The int overload of Random.Range excludes its maximum, so the +1 lets the range reach
		// the last motif, e.g. a count of 4 yields 1 to 4.
		var zufall2 = UnityEngine.Random.Range(1, gui_script.thema_anzahl[zufall] + 1);
		var puzzle_bild = gui_script.pthema[zufall] + "/" + zufall2;
		Debug.Log("datei: " + puzzle_bild);
		gui_script.akt_thema = zufall;
		gui_script.akt_motiv = zufall2;

		Init_Puzzle(puzzle_bild, 3, 3);
	
	}
	
	public void Update() {
		if (gui_script.menu_modus > 0) return;
		
		if (Input.GetKeyDown("mouse 0") && spiel_laeuft) Click_Puzzle();
		// From 500 the bonus falls by 10 each second and reaches the clamp at 0 after 50 seconds.
		if (Time.time > bonus_timer && spiel_laeuft) {
			bonus_punkte -= 10;
			if (bonus_punkte < 0) bonus_punkte = 0;
			bonus_timer = Time.time + 1;
		}
	}
	
	public void OnGUI() {
		if (gui_script.menu_modus == 10) return;
		Draw_Puzzle();
		
	}

	public void Spiel_Ende() {
		Debug.Log("*** Spiel_Ende()");
		// The guard keeps a repeated call from replaying the sound or opening a second highscore
		// entry.
		if (spiel_laeuft) {
			spiel_laeuft = false;
			utils.Klang("sieg");
			if (gui_script.akt_modus == 2) hs_script.Init_Eintrag(gesamt_punkte);
		}
	}
	
	public void Save_Puzzle(int slot) {
		Debug.Log("*** Save_Puzzle()");
		PlayerPrefs.SetString("save_thema_" + slot, gui_script.pthema[gui_script.akt_thema]);
		PlayerPrefs.SetString("save_motiv_" + slot, gui_script.akt_motiv.ToString());
		PlayerPrefs.SetInt("save_tx_" + slot, teile_x);
		PlayerPrefs.SetInt("save_ty_" + slot, teile_y);

		var array = "";
		// Produces a list with a trailing comma, e.g. "2,0,1,"; loading reads only the first
		// teile_x * teile_y entries, so the empty last entry is never parsed.
		for (var pos = 0; pos < gemischt.Length; pos++) array = array + gemischt[pos] + ",";
		PlayerPrefs.SetString("save_gemischt_" + slot, array);
		PlayerPrefs.SetInt("save_punkte_" + slot, gesamt_punkte);
		PlayerPrefs.SetFloat("save_zeit_" + slot, gui_script.spiel_zeit);
		var datum = DateTime.Now.ToString("dd.MM.yy HH:mm");
		Debug.Log("dname: " + datum);
		PlayerPrefs.SetString("save_name_" + slot, datum);
	}
	
	public IEnumerator Load_Puzzle(int slot) {

		Debug.Log("*** Load_Puzzle()");
		var tname = PlayerPrefs.GetString("save_thema_" + slot);
		var mname = PlayerPrefs.GetString("save_motiv_" + slot);
		teile_x = PlayerPrefs.GetInt("save_tx_" + slot);
		teile_y = PlayerPrefs.GetInt("save_ty_" + slot);
		var gstring = PlayerPrefs.GetString("save_gemischt_" + slot);
		var puzzle_bild = tname + "/" + mname;
		// Init_Puzzle reshuffles and zeroes the points; both are overwritten below with the saved
		// values.
		Init_Puzzle(puzzle_bild, teile_x, teile_y);
		// Being an iterator, none of this method runs unless it is started as a coroutine; the
		// saved state is applied one frame after Init_Puzzle.
		yield return null;
		var garray = gstring.Split(',');
		gemischt = new int[teile_x * teile_y];
		for (var pos = 0; pos < gemischt.Length; pos++) gemischt[pos] = Int32.Parse(garray[pos]);
		gesamt_punkte = PlayerPrefs.GetInt("save_punkte_" + slot);
		Debug.Log("start_zeit: " + PlayerPrefs.GetFloat("save_zeit_" + slot));
		gui_script.spiel_zeit = PlayerPrefs.GetFloat("save_zeit_" + slot);
	}			
	
	
	public void Click_Puzzle() {
		var pos = 0;
		int px;
		int py;		
		for (var y = 1; y <= teile_y; y = y + 1) {
			for (var x = 1; x <= teile_x; x = x + 1) {
				// Slots are numbered row by row, e.g. in a 3x3 grid row 2, column 3 is slot 5.
				pos = (y - 1) * teile_x + (x - 1);
				px = (int) ((x - 1) * p_breite * sc_x + pos_x);
				// Uses the same offsets as Draw_Puzzle, so each hit rectangle matches a drawn
				// tile.
				py = (int) ((y - 1) * p_hoehe * sc_y + pos_y + menu_breite);
				if (utils.MausRect(new Rect(px, py, p_breite * sc_x, p_hoehe * sc_y))) {
					// The first hit becomes selTeil1 and a different slot becomes selTeil2;
					// clicking the selected slot again changes nothing.
					if (selTeil1 == -1) selTeil1 = pos; else
					if ((selTeil1 >= 0) && (pos != selTeil1) && (selTeil2 == -1)) selTeil2 = pos;
				}
			}
		}
		if ((selTeil1 >= 0) && (selTeil2 >= 0)) Tausche_Teile();
	}
	
	public void Reset_Puzzle() {
		Mische_Puzzle();
	}
	
	public void Tausche_Teile() {
		var temp = gemischt[selTeil1];
		gemischt[selTeil1] = gemischt[selTeil2];
		gemischt[selTeil2] = temp;
		// Only the tile now at selTeil2 is tested; if it is home, the current bonus is banked and
		// reset to 500.
		if (gemischt[selTeil2] == selTeil2) {
			utils.Klang("ok");
			gesamt_punkte += bonus_punkte;
			bonus_punkte = 500;
		}
		else utils.Klang("tauschen");
		
		var siegeflag = true;
		for (var zahl = 0; zahl < teile_x * teile_y; zahl++) if (gemischt[zahl] != zahl) siegeflag = false;
		if (siegeflag) Spiel_Ende();
		
		selTeil1 = -1;
		selTeil2 = -1;
	}
	
	public void Draw_Puzzle() {
		var pos = 0;
		float px;
		float py;

		for (var y = 1; y <= teile_y; y = y + 1) {
			for (var x = 1; x <= teile_x; x = x + 1) {
				pos = (y - 1) * teile_x + (x - 1);
				px = (x - 1) * p_breite * sc_x + pos_x;
				py = (y - 1) * p_hoehe * sc_y + pos_y + menu_breite;
				var tpos = gemischt[pos];
				// The tile texture comes from the permutation; the selection and grid overlays are
				// drawn on top of it.
				GUI.DrawTexture(new Rect(px, py, p_breite * sc_x, p_hoehe * sc_y), teil[tpos]);
				if (pos == selTeil1) GUI.DrawTexture(new Rect(px, py, p_breite * sc_x, p_hoehe * sc_y), puzzle_select1);
				if (pos == selTeil2) GUI.DrawTexture(new Rect(px, py, p_breite * sc_x, p_hoehe * sc_y), puzzle_select2);
				if (gitter_an && spiel_laeuft) GUI.DrawTexture(new Rect(px, py, p_breite * sc_x, p_hoehe * sc_y), bmpGitter);
			}
		}
	}
	
	public void Init_Puzzle(string was, int res_x, int res_y) {
		Debug.Log("*** Init_Puzzle() " + was);
		gemischt = new int[] {};
		teil = new Texture2D[] {};
		Resources.UnloadUnusedAssets();
		
		teile_x = res_x;
		teile_y = res_y;
		org_bild = (Texture2D) Resources.Load("motiv/" + was);
		puzzle_select1 = (Texture2D) Resources.Load("gfx/puzzle_select1");
		puzzle_select2 = (Texture2D) Resources.Load("gfx/puzzle_select2");
 		pos_x = 0; 
 		pos_y = 0; 
 		// Stretches the picture to the full width and to the height left below the menu and ad
 		// areas, e.g. a 512-pixel picture on a 1024-pixel screen gives 2.
 		sc_x = Screen.width * 1.0f / org_bild.width;
 		sc_y = (Screen.height - menu_breite - gui_script.ad_height) * 1.0f / org_bild.height;
 		selTeil1 = -1; 
 		selTeil2 = -1; 
  		Make_PuzzleTeile();
  		Mische_Puzzle();
 		spiel_laeuft = true;
 		gesamt_punkte = 0;
 		bonus_punkte = 500;
	}

	public void Mische_Puzzle() {
		gemischt = new int[teile_x * teile_y];
		var pos = 0;
		for (; pos < teile_x * teile_y; pos++) { gemischt[pos] = pos; }
		var halt = false;
		// Starting from the identity, 300 random swaps are repeated until no slot holds its own
		// tile, so every piece starts out misplaced.
		while (!halt) {
			for (var durchlauf = 1; durchlauf <= 300; durchlauf = durchlauf + 1) {
				var p1 = UnityEngine.Random.Range(0, teile_x * teile_y);
				var p2 = UnityEngine.Random.Range(0, teile_x * teile_y);
				var p3 = gemischt[p1];
				gemischt[p1] = gemischt[p2];
				gemischt[p2] = p3;
			}
			var check = true;
			for (pos = 0; pos < teile_x * teile_y; pos++) {
				if (gemischt[pos] == pos) {
					check = false;
					break;
				}
			}
			if (check) halt = true;
		}
	}
	
	public void Make_PuzzleTeile() {
		// The division is done in integers, e.g. 512 / 3 gives 170, so the leftover pixels along
		// the right and top edges are not used.
		p_breite = org_bild.width / teile_x;
		p_hoehe = org_bild.height / teile_y;
		teil = new Texture2D[teile_x * teile_y];
		Debug.Log("breite * hoehe : " + p_breite + " " + p_hoehe);
		for (var y = 1; y <= teile_y; y = y + 1) {
			for (var x = 1; x <= teile_x; x = x + 1) {
				var pos = (y - 1) * teile_x + (x - 1);
				teil[pos] = new Texture2D((int) p_breite, (int) p_hoehe, TextureFormat.ARGB32, false);
				var wo_x = (x - 1) * p_breite;
				// GetPixels counts rows from the bottom, so the top screen row y = 1 reads from
				// (teile_y - 1) * p_hoehe, e.g. 340 for three rows of 170.
				var wo_y = (teile_y - y) * p_hoehe;
				var data = org_bild.GetPixels((int) wo_x, (int) wo_y, (int) p_breite, (int) p_hoehe);
				teil[pos].SetPixels(data);
				// Uploads the copied pixels without generating mipmaps.
				teil[pos].Apply(false);
			}
		}
		Resources.UnloadUnusedAssets();
	}
	
	
	

}
