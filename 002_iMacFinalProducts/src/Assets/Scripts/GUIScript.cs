/*
 * Drives the menus and the top info bar of a tile puzzle with Unity's immediate-mode GUI. A single
 * integer, menu_modus, picks the page. OnGUI draws that page, and Update passes each left-button
 * release to the matching Event_ method. The values are 0 for play with only the menu button, 1
 * for the icon bar, 2 for new game, 3 for options, 4 for save/load, 5 for help, and 10 to suspend
 * this script. Each Init_ method loads a background, sizes the square rectMenu and the scale scf,
 * then sets menu_modus, so Init must run before its Draw_/Event_ pair. Puzzle, high-score, banner
 * and interstitial work goes to sibling components directly or through SendMessage.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUIScript : MonoBehaviour
{

	/// <summary>
	/// 0 puts the icons in a column at the right edge, 1 puts them in a row along the bottom; it
	/// also decides whether menu pages are sized from Screen.width or Screen.height.
	/// </summary>
	public int orient = 1;

	public string debug_text = "DEBUG...";

	/// <summary>
	/// Theme folder names under Resources "motiv/", also used as "lang_" localisation keys; indexed
	/// by akt_thema.
	/// </summary>
	public string[] pthema = new string[] {
		"animals",
		"building",
		"landscape",
		"sea",
		"traffic",
		"trees",
		"work",
		"plants",
		"mixed"
	};

	/// <summary>
	/// Motif count per theme, parallel to pthema, so it must keep the same length; akt_motiv runs
	/// from 1 to this count.
	/// </summary>
	public int[] thema_anzahl = new int[] {
		12,
		12,
		13,
		6,
		6,
		7,
		8,
		29,
		9
	};

	private string[] pbild;

	/// <summary>
	/// Parallel to presy: akt_res indexes both, so index 2 gives a 4 x 4 grid for Init_Puzzle.
	/// </summary>
	private int[] presx = new int[] {
		2,
		3,
		4,
		5,
		6,
		7
	};

	private int[] presy = new int[] {
		2,
		3,
		4,
		5,
		6,
		7
	};

	/// <summary>
	/// Sizes the icon arrays in the constructor; the name switch in Init_Menu covers indices 0 to
	/// 7.
	/// </summary>
	private int max_icons = 8;

	private Texture2D[] bmpIcon;

	private Rect[] rectIcon;

	/// <summary>
	/// Icon side length in pixels, capped at 150 in Init_Menu.
	/// </summary>
	private float breite_icons;

	/// <summary>
	/// Page width divided by 1024: all page coordinates are authored for a 1024-unit square and
	/// multiplied by this.
	/// </summary>
	private float scf;

	public int menu_modus;

	private Texture2D bmpDunkel;

	private Texture2D bmpHaken;

	private Texture2D bmpKreis;

	private Texture2D bmpMenu;

	private Rect rectMenu;

	private int level_seite;

	private Rect rectMenuButton;

	private Texture2D bmpMenuButton;

	private int stein_seite;

	private int bg_seite;

	private int option_seite;

	private int hilfe_seite;

	private Rect rectHakenSound;

	private Texture2D bmpMotiv;

	/// <summary>
	/// 1-based, matching the texture names inside a theme folder.
	/// </summary>
	public int akt_motiv = 1;

	public int akt_thema;

	private int akt_res;

	private Texture2D bmpSterne;

	/// <summary>
	/// Only used to pick the "gfx/stern_" texture.
	/// </summary>
	private int akt_level = 1;

	/// <summary>
	/// Slots are read as indices 1 to 4.
	/// </summary>
	private string[] save_datei = new string[6];

	private string[] load_datei = new string[6];

	/// <summary>
	/// 1 is the relax game and 2 the high-score game; the info bar is drawn only in 2.
	/// </summary>
	public int akt_modus = 2;

	/// <summary>
	/// Mode being edited on the new-game page; it reaches akt_modus only in Start_Puzzle, so
	/// leaving with Back discards it.
	/// </summary>
	private int neu_modus;

	/// <summary>
	/// Elapsed play time in whole seconds, counted in Update only while game_script.spiel_laeuft is
	/// true.
	/// </summary>
	public float start_zeit;

	public float spiel_zeit;

	/// <summary>
	/// Time.time at which the next second is added.
	/// </summary>
	private float spiel_zeit_timer;

	private Rect rectInfoLeiste;

	private Texture2D bmpInfoLeiste;

	private Font fntInfo;

	public Font fntGame;

	/// <summary>
	/// Height kept free for the banner: 110 pixels at a 1024-pixel screen height.
	/// </summary>
	public float ad_height;

	private TilePuzzleScript game_script;

	private hiscore hs_script;

	public GUIScript()
	{
		// max_icons is already 8 here, because field initializers run before the constructor body.
		bmpIcon = new Texture2D[max_icons];
		rectIcon = new Rect[max_icons];
	}

	public virtual void Awake()
	{
		utils.Get_Sound();
		utils.Set_Language();
		// With a screen height of 768 this gives 0.75, so ad_height is 82.5.
		float screen_scf = Screen.height / 1024f;
		Debug.Log("scf: " + screen_scf);
		ad_height = 110f * screen_scf;
	}

	public virtual void Start()
	{
		// Both components must sit on the same GameObject: Update and OnGUI dereference hs_script
		// every frame.
		game_script = (TilePuzzleScript)GetComponent(typeof(TilePuzzleScript));
		hs_script = (hiscore)GetComponent(typeof(hiscore));
		bmpDunkel = (Texture2D)Resources.Load("gfx/abdunkeln");
		bmpHaken = (Texture2D)Resources.Load("gfx/haken");
		bmpKreis = (Texture2D)Resources.Load("gfx/kreis");
		// Integer division: a 1024-pixel height gives 68, so the button is 136 x 68 at the
		// top-left.
		int menu_breite = Screen.height / 15;
		rectMenuButton = new Rect(0f, 0f, menu_breite * 2, menu_breite);
		bmpMenuButton = (Texture2D)Resources.Load("gfx/icon_menu");
		fntGame = (Font)Resources.Load("fonts/fntGame");
		gameObject.SendMessage("MSG_Create_Banner", "unten");
		gameObject.SendMessage("MSG_Show_Banner");
		Init_SpielInfo();
	}

	public virtual void Update()
	{
		// While the high-score display is active, this script handles no input and draws nothing.
		if (hs_script.hs_modus > 0)
		{
			return;
		}
		if (menu_modus == 10)
		{
			return;
		}
		// GetKeyUp fires only in the frame the left button is released, so each click is handled
		// once.
		if (Input.GetKeyUp("mouse 0"))
		{
			switch (menu_modus)
			{
			case 1:
				Event_Menu();
				break;
			case 2:
				Event_Neu();
				break;
			case 3:
				Event_Option();
				break;
			case 4:
				Event_SaveLoad();
				break;
			case 5:
				Event_Hilfe();
				break;
			case 10:
				break;
			}
			// Checked after the page dispatch; menu_modus == 0 restricts the button to when no
			// page is open.
			if (utils.MausRect(rectMenuButton) && menu_modus == 0)
			{
				Init_Menu();
			}
		}
		// Adds at most one second per frame and rearms from the current time: at Time.time 12.3
		// with the timer at 12.0, spiel_zeit gains 1 and the timer becomes 13.3.
		if (Time.time > spiel_zeit_timer && game_script.spiel_laeuft)
		{
			spiel_zeit += 1f;
			spiel_zeit_timer = Time.time + 1f;
		}
	}

	public virtual void OnGUI()
	{
		GUI.contentColor = Color.white;
		GUI.depth = 0;
		if (hs_script.hs_modus > 0)
		{
			return;
		}
		if (menu_modus == 10)
		{
			return;
		}
		if (akt_modus == 2)
		{
			Draw_SpielInfo();
		}
		if (menu_modus == 0)
		{
			GUI.DrawTexture(rectMenuButton, bmpMenuButton);
		}
		switch (menu_modus)
		{
		case 1:
			Draw_Menu();
			break;
		case 2:
			Draw_Neu();
			break;
		case 3:
			Draw_Option();
			break;
		case 4:
			Draw_SaveLoad();
			break;
		case 5:
			Draw_Hilfe();
			break;
		case 10:
			break;
		}
	}

	/// <summary>
	/// Reopens the icon bar, which also lifts the suspended state 10.
	/// </summary>
	public virtual void WWW_Close()
	{
		Init_Menu();
	}

	public virtual void Init_SpielInfo()
	{
		int menu_breite = Screen.height / 15;
		// Full-width bar, 1/15 of the screen tall, matching the menu button height.
		rectInfoLeiste = new Rect(0f, 0f, Screen.width, menu_breite);
		bmpInfoLeiste = (Texture2D)Resources.Load("gfx/info_leiste");
	}

	public virtual void Draw_SpielInfo()
	{
		string zeit_text = utils.LANG("lang_time") + ": " + Get_Spielzeit();
		string punkte_text = utils.LANG("lang_score") + ": " + game_script.gesamt_punkte.ToString();
		string bonus_text = utils.LANG("lang_bonus") + ": " + game_script.bonus_punkte.ToString();
		string trenner = " ";
		GUI.skin.label.font = fntGame;
		// Text is half the bar height.
		GUI.skin.label.fontSize = (int)(rectInfoLeiste.height * 0.5f);
		GUI.DrawTexture(rectInfoLeiste, bmpInfoLeiste);
		GUI.skin.label.alignment = TextAnchor.MiddleRight;
		GUI.skin.label.normal.textColor = Color.black;
		// Right-aligned with a 10-pixel margin, so the menu button on the left stays clear.
		GUI.Label(new Rect(0f, 0f, Screen.width - 10, rectInfoLeiste.height), zeit_text + trenner + bonus_text + trenner + punkte_text);
	}

	public virtual string Get_Spielzeit()
	{
		// For 3725 seconds: 1 hour, 125 % 3600 / 60 = 2 minutes, 3725 % 60 = 5 seconds, giving
		// "1:02:05"; hours are not zero-padded.
		int stunden = (int)(spiel_zeit / 3600f);
		int minuten = (int)(spiel_zeit % 3600f) / 60;
		int sekunden = (int)(spiel_zeit % 60f);
		return stunden + ":" + minuten.ToString("00") + ":" + sekunden.ToString("00");
	}

	public virtual void Init_Menu()
	{
		// rand is the edge margin and platz the length available for the icon row or column.
		int rand = 0;
		int platz = 0;
		utils.Klang("menu");
		if (orient == 0)
		{
			rand = 20;
			platz = Screen.height - rand * 2;
		}
		if (orient == 1)
		{
			rand = 10;
			platz = Screen.width - rand * 2;
		}
		int abstand = 5;
		// Integer division before the float assignment: an 800-pixel width in orient 1 gives platz
		// 780 and (780 - 35) / 8 = 93.
		breite_icons = (platz - (max_icons - 1) * abstand) / max_icons;
		if (breite_icons > 150f)
		{
			breite_icons = 150f;
		}
		Debug.Log("breite_icons: " + breite_icons);
		for (int i = 0; i < max_icons; i++)
		{
			float icon_x = 0f;
			float icon_y = 0f;
			if (orient == 0)
			{
				icon_x = Screen.width - rand - breite_icons;
				icon_y = rand + i * (breite_icons + abstand);
			}
			if (orient == 1)
			{
				// Centres the row, whose total width is 8 × (size + 5) − 5; with size 93 on 800
				// pixels the first icon sits at x = 10.5.
				icon_x = (Screen.width - max_icons * (breite_icons + abstand) + abstand) / 2 + i * (breite_icons + abstand);
				// The row sits just above the area reserved for the banner.
				icon_y = Screen.height - rand - breite_icons - ad_height;
			}
			rectIcon[i] = new Rect(icon_x, icon_y, breite_icons, breite_icons);
			string icon_name = null;
			switch (i)
			{
			case 0:
				icon_name = "icon_neu";
				break;
			case 1:
				icon_name = "icon_option";
				break;
			case 2:
				icon_name = "icon_save";
				break;
			case 3:
				icon_name = "icon_hs";
				break;
			case 4:
				icon_name = "icon_frage";
				break;
			case 5:
				// Icons 5 to 7 carry text, so they load per language.
				icon_name = "icon_exit_" + utils.cur_lang;
				break;
			case 6:
				icon_name = "icon_games_" + utils.cur_lang;
				break;
			case 7:
				icon_name = "icon_quit_" + utils.cur_lang;
				break;
			}
			bmpIcon[i] = (Texture2D)Resources.Load("gfx/" + icon_name);
		}
		gameObject.SendMessage("MSG_Create_Banner", "unten");
		gameObject.SendMessage("MSG_Show_Banner");
		menu_modus = 1;
	}

	public virtual void Draw_Menu()
	{
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), bmpDunkel);
		// The second strip doubles the darkening behind an icon row placed by the orient 1
		// formula.
		GUI.DrawTexture(new Rect(0f, Screen.height - breite_icons - 20f - ad_height, Screen.width, breite_icons + 20f), bmpDunkel);

		for (int i = 0; i < max_icons; i++)
		{
			GUI.DrawTexture(rectIcon[i], bmpIcon[i]);
		}
	}

	public virtual void Event_Menu()
	{
		// If several rectangles match, the last one wins; -1 means the click hit no icon.
		int akt_icon = -1;
		for (int i = 0; i < max_icons; i++)
		{
			if (utils.MausRect(rectIcon[i]))
			{
				akt_icon = i;
			}
		}
		if (akt_icon < 0)
		{
			return;
		}
		Debug.Log("akt_icon: " + akt_icon);
		switch (akt_icon)
		{
		case 0:
			Init_Neu();
			break;
		case 1:
			Init_Option();
			break;
		case 2:
			Init_SaveLoad();
			break;
		case 3:
			hs_script.HS_Zeigen();
			break;
		case 4:
			Init_Hilfe();
			break;
		case 5:
			// Closes the bar and returns to play.
			menu_modus = 0;
			break;
		case 6:
			// Suspends this script's input and drawing until something changes menu_modus again,
			// e.g. WWW_Close.
			menu_modus = 10;
			gameObject.SendMessage("MSG_Open");
			break;
		case 7:
			Application.Quit();
			break;
		}
	}

	public virtual void Init_Neu()
	{
		bmpMenu = (Texture2D)Resources.Load("gfx/hg_neu");
		int width = 0;
		if (orient == 0)
		{
			// Square page size: a 1024 height in orient 1 gives 1024 − 40 − 110 = 874, so scf ≈
			// 0.853.
			width = (int)(Screen.width - 40f - ad_height);
		}
		if (orient == 1)
		{
			width = (int)(Screen.height - 40f - ad_height);
		}
		// Centred horizontally, top edge at 0.
		rectMenu = new Rect((Screen.width - width) / 2, 0f, width, width);
		scf = width / 1024f;
		bmpMotiv = (Texture2D)Resources.Load("motiv/" + pthema[akt_thema] + "/" + akt_motiv);
		bmpSterne = (Texture2D)Resources.Load("gfx/stern_" + akt_level);
		// Frees textures no longer referenced, such as a previous motif.
		Resources.UnloadUnusedAssets();
		neu_modus = akt_modus;
		menu_modus = 2;
	}

	public virtual void Draw_Neu()
	{
		float x = rectMenu.x;
		float y = rectMenu.y;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), bmpDunkel);
		GUI.DrawTexture(rectMenu, bmpMenu);
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.font = fntGame;
		GUI.skin.label.fontSize = (int)(40f * scf);
		// Localised theme name plus position, e.g. "<trees> 3 / 7".
		string motiv_text = utils.LANG("lang_" + pthema[akt_thema]) + " " + akt_motiv + " / " + thema_anzahl[akt_thema];
		GUI.Label(new Rect(x + 244f * scf, y + 20f * scf, 504f * scf, 80f * scf), motiv_text);
		GUI.DrawTexture(new Rect(x + 244f * scf, y + 111f * scf, 504f * scf, 378f * scf), bmpMotiv);
		string res_text = presx[akt_res] + " x " + presy[akt_res];
		GUI.Label(new Rect(x + 265f * scf, y + 520f * scf, 490f * scf, 80f * scf), res_text);
		string modus_text = null;
		// Only modes 1 and 2 have text; any other value draws a null label.
		if (neu_modus == 1)
		{
			modus_text = utils.LANG("lang_relax_game");
		}
		if (neu_modus == 2)
		{
			modus_text = utils.LANG("lang_highscore_game");
		}
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(x + 279f * scf, y + 640f * scf, 440f * scf, 122f * scf), modus_text);
	}

	public virtual void Event_Neu()
	{
		float x = rectMenu.x;
		float y = rectMenu.y;
		// Left arrows sit at x 45 and right arrows at x 841; rows are theme (28), motif (227),
		// grid (498), mode (637), and back/start (785).
		if (utils.MausRect(new Rect(x + 45f * scf, y + 28f * scf, 124f * scf, 124f * scf)))
		{
			int max_thema = pthema.Length - 1;
			if (akt_thema > 0)
			{
				akt_thema--;
			}
			else
			{
				akt_thema = max_thema;
			}
			// Resetting to motif 1 keeps akt_motiv within the new theme's count.
			akt_motiv = 1;
			bmpMotiv = (Texture2D)Resources.Load("motiv/" + pthema[akt_thema] + "/" + akt_motiv);
			Resources.UnloadUnusedAssets();
		}
		if (utils.MausRect(new Rect(x + 841f * scf, y + 28f * scf, 124f * scf, 124f * scf)))
		{
			int max_thema = pthema.Length - 1;
			if (akt_thema < max_thema)
			{
				akt_thema++;
			}
			else
			{
				akt_thema = 0;
			}
			akt_motiv = 1;
			bmpMotiv = (Texture2D)Resources.Load("motiv/" + pthema[akt_thema] + "/" + akt_motiv);
			Resources.UnloadUnusedAssets();
		}
		if (utils.MausRect(new Rect(x + 45f * scf, y + 227f * scf, 124f * scf, 124f * scf)))
		{
			int max_motiv = thema_anzahl[akt_thema];
			if (akt_motiv > 1)
			{
				akt_motiv--;
			}
			else
			{
				akt_motiv = max_motiv;
			}
			bmpMotiv = (Texture2D)Resources.Load("motiv/" + pthema[akt_thema] + "/" + akt_motiv);
			Resources.UnloadUnusedAssets();
		}
		if (utils.MausRect(new Rect(x + 841f * scf, y + 227f * scf, 124f * scf, 124f * scf)))
		{
			int max_motiv = thema_anzahl[akt_thema];
			if (akt_motiv < max_motiv)
			{
				akt_motiv++;
			}
			else
			{
				akt_motiv = 1;
			}
			bmpMotiv = (Texture2D)Resources.Load("motiv/" + pthema[akt_thema] + "/" + akt_motiv);
			Resources.UnloadUnusedAssets();
		}
		// Grid size clamps at both ends instead of wrapping like theme and motif.
		if (utils.MausRect(new Rect(x + 45f * scf, y + 498f * scf, 124f * scf, 124f * scf)))
		{
			if (akt_res > 0)
			{
				akt_res--;
			}
		}
		if (utils.MausRect(new Rect(x + 841f * scf, y + 498f * scf, 124f * scf, 124f * scf)))
		{
			int max_res = presx.Length - 1;
			if (akt_res < max_res)
			{
				akt_res++;
			}
		}
		// Only two modes exist, so both arrows simply toggle.
		if (utils.MausRect(new Rect(x + 45f * scf, y + 637f * scf, 124f * scf, 124f * scf)))
		{
			if (neu_modus == 1)
			{
				neu_modus = 2;
			}
			else
			{
				neu_modus = 1;
			}
		}
		if (utils.MausRect(new Rect(x + 841f * scf, y + 637f * scf, 124f * scf, 124f * scf)))
		{
			if (neu_modus == 1)
			{
				neu_modus = 2;
			}
			else
			{
				neu_modus = 1;
			}
		}
		if (utils.MausRect(new Rect(x + 45f * scf, y + 785f * scf, 190f * scf, 190f * scf)))
		{
			menu_modus = 1;
		}
		if (utils.MausRect(new Rect(x + 780f * scf, y + 785f * scf, 190f * scf, 190f * scf)))
		{
			// Runs as a coroutine so a frame can pass inside Start_Puzzle.
			StartCoroutine(Start_Puzzle());
		}
	}

	public virtual IEnumerator Start_Puzzle()
	{
		// Hides the pages first, then waits one frame after the interstitial request before
		// building the puzzle.
		menu_modus = 0;
		akt_modus = neu_modus;
		gameObject.SendMessage("MSG_Show_Interstitial");
		yield return null;
		game_script.Init_Puzzle(pthema[akt_thema] + "/" + akt_motiv, presx[akt_res], presy[akt_res]);
		utils.Klang("neu");
		// The clock is reset only after Init_Puzzle has run.
		spiel_zeit = 0f;
	}

	public virtual void Init_Option()
	{
		bmpMenu = (Texture2D)Resources.Load("gfx/hg_option");
		int width = 0;
		if (orient == 0)
		{
			width = (int)(Screen.width - 40f - ad_height);
		}
		if (orient == 1)
		{
			width = (int)(Screen.height - 40f - ad_height);
		}
		rectMenu = new Rect((Screen.width - width) / 2, 0f, width, width);
		scf = width / 1024f;
		menu_modus = 3;
	}

	public virtual void Draw_Option()
	{
		float x = rectMenu.x;
		float y = rectMenu.y;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), bmpDunkel);
		GUI.DrawTexture(rectMenu, bmpMenu);
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.normal.textColor = Color.white;
		GUI.skin.label.font = fntGame;
		GUI.skin.label.fontSize = (int)(60f * scf);
		// This label's rectangle is also the high-score reset button in Event_Option; one click
		// resets without confirmation.
		GUI.Label(new Rect(x + 182f * scf, y + 514f * scf, 673f * scf, 153f * scf), utils.LANG("lang_hsreset"));
		if (utils.sound_an)
		{
			// The check mark shares its rectangle with the sound toggle in Event_Option.
			GUI.DrawTexture(new Rect(x + 342f * scf, y + 317f * scf, 89f * scf, 89f * scf), bmpHaken);
		}
	}

	public virtual void Event_Option()
	{
		float x = rectMenu.x;
		float y = rectMenu.y;
		if (utils.MausRect(new Rect(x + 780f * scf, y + 785f * scf, 190f * scf, 190f * scf)))
		{
			Set_Options();
		}
		if (utils.MausRect(new Rect(x + 342f * scf, y + 317f * scf, 89f * scf, 89f * scf)))
		{
			if (utils.sound_an)
			{
				utils.sound_an = false;
			}
			else
			{
				utils.sound_an = true;
			}
			// Passes the changed flag to utils.Set_Sound.
			utils.Set_Sound();
		}
		if (utils.MausRect(new Rect(x + 182f * scf, y + 514f * scf, 673f * scf, 153f * scf)))
		{
			hs_script.HS_Reset();
		}
	}

	/// <summary>
	/// Closing the options page only returns to the icon bar; sound has already been applied by the
	/// toggle.
	/// </summary>
	public virtual void Set_Options()
	{
		menu_modus = 1;
	}

	public virtual void Init_SaveLoad()
	{
		bmpMenu = (Texture2D)Resources.Load("gfx/hg_save");
		int width = 0;
		if (orient == 0)
		{
			width = (int)(Screen.width - 40f - ad_height);
		}
		if (orient == 1)
		{
			width = (int)(Screen.height - 40f - ad_height);
		}
		rectMenu = new Rect((Screen.width - width) / 2, 0f, width, width);
		scf = width / 1024f;
		// Reads the slot names before the first draw.
		Get_Dateien();
		menu_modus = 4;
	}

	public virtual void Draw_SaveLoad()
	{
		float x = rectMenu.x;
		float y = rectMenu.y;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), bmpDunkel);
		GUI.DrawTexture(rectMenu, bmpMenu);
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.normal.textColor = Color.white;
		GUI.skin.label.font = fntGame;
		GUI.skin.label.fontSize = (int)(40f * scf);
		for (int i = 1; i <= 4; i++)
		{
			GUI.skin.label.normal.textColor = Color.black;
			// Slot rows are 163 units apart: slot 3 starts at 110 + 2 × 163 = 436 units.
			GUI.Label(new Rect(x + 327f * scf, y + (110 + (i - 1) * 163) * scf, 380f * scf, 145f * scf), save_datei[i]);
			GUI.skin.label.normal.textColor = Color.white;
			GUI.Label(new Rect(x + 60f * scf, y + (137 + (i - 1) * 163) * scf, 238f * scf, 105f * scf), utils.LANG("lang_save"));
			GUI.Label(new Rect(x + 736f * scf, y + (137 + (i - 1) * 163) * scf, 238f * scf, 105f * scf), utils.LANG("lang_load"));
		}
		GUI.skin.label.normal.textColor = Color.black;
		GUI.Label(new Rect(x + 89f * scf, y + 816f * scf, 612f * scf, 113f * scf), utils.LANG("lang_saveload"));
	}

	public virtual void Event_SaveLoad()
	{
		float x = rectMenu.x;
		float y = rectMenu.y;
		for (int i = 1; i <= 4; i++)
		{
			if (utils.MausRect(new Rect(x + 60f * scf, y + (137 + (i - 1) * 163) * scf, 238f * scf, 105f * scf)))
			{
				Debug.Log("Speichern Slot: " + i);
				game_script.Save_Puzzle(i);
				// Re-reads the names so the just-saved slot shows its new label.
				Get_Dateien();
			}
			if (utils.MausRect(new Rect(x + 736f * scf, y + (137 + (i - 1) * 163) * scf, 238f * scf, 105f * scf)))
			{
				Debug.Log("Load Slot: " + i);
				// Loading runs as a game_script coroutine while this page stays open.
				StartCoroutine(game_script.Load_Puzzle(i));
			}
		}
		if (utils.MausRect(new Rect(x + 780f * scf, y + 785f * scf, 190f * scf, 190f * scf)))
		{
			menu_modus = 1;
		}
	}

	public virtual void Get_Dateien()
	{
		for (int i = 1; i <= 4; i++)
		{
			// Missing keys fall back to the localised "empty" text.
			save_datei[i] = PlayerPrefs.GetString("save_name_" + i, utils.LANG("lang_empty"));
		}
	}

	public virtual void Init_Hilfe()
	{
		bmpMenu = (Texture2D)Resources.Load("gfx/hg_hilfe");
		int width = 0;
		if (orient == 0)
		{
			width = (int)(Screen.width - 40f - ad_height);
		}
		if (orient == 1)
		{
			width = (int)(Screen.height - 40f - ad_height);
		}
		rectMenu = new Rect((Screen.width - width) / 2, 0f, width, width);
		scf = width / 1024f;
		menu_modus = 5;
	}

	public virtual void Draw_Hilfe()
	{
		// The help page is a single picture; Event_Hilfe handles only its close button.
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), bmpDunkel);
		GUI.DrawTexture(rectMenu, bmpMenu);
	}

	public virtual void Event_Hilfe()
	{
		float x = rectMenu.x;
		float y = rectMenu.y;
		if (utils.MausRect(new Rect(x + 780f * scf, y + 785f * scf, 190f * scf, 190f * scf)))
		{
			menu_modus = 1;
		}
	}
}
