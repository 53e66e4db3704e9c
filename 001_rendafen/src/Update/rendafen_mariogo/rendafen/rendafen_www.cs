using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System;
using UnityEngine.UI;

 
////////////////////////////////////////////////////
public class rendafen_www : MonoBehaviour 
{
  static bool DEBUG_ON = false;


	public static bool AKTIV = false;

  static UniWebView _webView;



  static Rect rectMenu;
  static Texture2D bmpMenu;




  static Rect rectClose;
  static Texture2D bmpClose;

  static Rect rectLogo;
  static Texture2D bmpLogo;




  static string main_url = "https://promo.example/hub/index.php";  
  static string logo_url = "https://promo.example/hub/logo/hub_logo.png";

  void Start()   
  {
    AKTIV = false;

    StartCoroutine(Load_Logo());

  }



  void Update()  
  {
    if (AKTIV) Update_Menu();
  } 

  void OnGUI()   
  {
    if (AKTIV) Draw_Menu();
  } 



  void OnApplicationPause(bool paused)
  {
    if (paused)
    {
      if (AKTIV)
      {
        DestroyImmediate(_webView);
        _webView = null;
      }
    }
    else
    {
      if (AKTIV) Open();
    }
  }


  void MSG_Open()
  {
    Open();      
  }

  public static void Open()
  {
    string os = "android";

    #if UNITY_ANDROID && !UNITY_EDITOR
    os = "android"; 
    #endif  
    #if UNITY_IOS && !UNITY_EDITOR
    os = "ios"; 
    #endif

    int w = Screen.width;
    int h = Screen.height;

    string lang = Application.systemLanguage.ToString();
    


   Init_Menu();

   Open_URL(main_url + "?os=" + os + "&width=" + w + "&height=" + h  + "&lang=" + lang);   
 }
	///////////////////////////////////////////////////////////////////////////////

 static void Init_Menu()
 {
  float menuh;

  if (Screen.width > Screen.height) // landscape
  {
    menuh = Screen.height / 10;
  }
  else // potrait
  {  
    menuh = Screen.height / 20;
  }

  rectMenu = new Rect(0, 0, Screen.width, menuh);
  

  bmpMenu = new Texture2D(1, 1, TextureFormat.ARGB32, false);
  bmpMenu.SetPixel(0, 0, new Color(0, 0, 0.7f));
  bmpMenu.Apply(false);

	// LOGO
  if (bmpLogo != null) Make_Logo();

    // CLOSE BUTTON    
  Make_Button_Close();

  AKTIV = true;
}


static void Update_Menu()
{
  if (Input.GetKeyDown("mouse 0"))
  {

    if (MausMenuRect(rectClose))
    {

      Close_WWW();
    }


  }
}

static void Draw_Menu()
{

  GUI.DrawTexture(rectMenu, bmpMenu);      

  if (bmpLogo != null) GUI.DrawTexture(rectLogo, bmpLogo);


  if (bmpClose != null) GUI.DrawTexture(rectClose, bmpClose);

}



static void Close_WWW()
{
  DestroyImmediate(_webView);
  _webView = null;

  GameObject.Find("_MAIN").SendMessage("WWW_Close");	

  AKTIV = false;		
}


public static void Open_URL(string was)
{
  if (_webView != null) 
  {
    Destroy(_webView);
    _webView = null;
  }

  _webView = GameObject.Find("_MAIN").AddComponent<UniWebView>();
  _webView.OnLoadComplete += OnLoadComplete;
  _webView.OnReceivedMessage += OnReceivedMessage;


  int menuh = (int) rectMenu.height;



  _webView.SetUseWideViewPort(true);
  _webView.insets = new UniWebViewEdgeInsets(menuh,  0 , 0,0);

    _webView.ShowToolBar(false);
    _webView.SetTransparentBackground(false);

    _webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f);

    _webView.LoadWithOverviewMode(true);


		_webView.url = was;

		_webView.Load(); 
	}




////////////////////////////////////////
// NACHRICHTEN von der NUTZER-Webseite

//////////////////
static void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
{

  if (message.path == "close") 
  {
    Close_WWW();
  }


  if (message.path == "interstitial") 
  {
  }




  if (message.path == "test" && DEBUG_ON) 
  {
    Debug.Log("WWW ACTION: test");
  } 





  if (message.path == "link") 
  {
  if (DEBUG_ON) Debug.Log("WWW ACTION: link"); 


   if (message.args["os"] == "android"  )
   {

    string store_id = message.args["id"];

    string store_url = "market://details?id=" + store_id;

    if (DEBUG_ON) Debug.Log("store_url: " + store_url);


    DestroyImmediate(_webView);
    _webView = null;
      Application.OpenURL(store_url);
    }    

    if (message.args["os"] == "ios"  )
    {



     string store_id = message.args["id"];

     string store_url = "https://itunes.apple.com/app/" + store_id;

     if (DEBUG_ON) Debug.Log("store_url: " + store_url);


     DestroyImmediate(_webView);
     _webView = null;
     Application.OpenURL(store_url);  

   }

 }
}
/////////////////////

static void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
{
  if (success) 
  {
    webView.Show();
  } 
  else 
  {
		if (DEBUG_ON) Debug.LogError("Something wrong in web view loading: " + errorMessage);
	}

}

//////////////////////////////////////////////////////
public static IEnumerator Load_Logo()
{

	bmpLogo = new Texture2D(512,512);

     WWW www = new WWW(logo_url); 

	yield return www; 	


	if (!string.IsNullOrEmpty(www.error)) 
	{ 
	 	bmpLogo = null;
	 	if (DEBUG_ON) Debug.Log("LOGO www.error: " + www.error);
	 }
	 else if (www.isDone)
	 {		
	 	bmpLogo = www.texture; 

	 	if (DEBUG_ON) Debug.Log("Photo OK!");
	 }
	 else
	 {
	 	if (DEBUG_ON) Debug.Log("ERROR: Photo");
	 	bmpLogo = null;
	 }   
}

static void Make_Logo()
{

	if (DEBUG_ON) Debug.Log("bmpLogo " + bmpLogo.width + " " + bmpLogo.height );
	

	float ratio = (float) bmpLogo.width / bmpLogo.height;
  
	

	int rebx = 0;
	int reby = 0;

  	int rebh = (int) rectMenu.height;

  	int rebw = (int) (rebh * ratio);
	
	rectLogo = new Rect(rebx, reby, rebw, rebh);

		
	if (DEBUG_ON) Debug.Log("Make_Logo: " + rectLogo);	

}


static void Make_Button_Close()
{
  bmpClose = Resources.Load("rendafen/www_close") as Texture2D;
  float ratio = (float) bmpClose.width /  bmpClose.height;

  int rebh = (int) rectMenu.height;
  int rebw = (int) (rebh * ratio);

  int rebx = Screen.width - rebw;
  int reby = 0;

  rectClose = new Rect(rebx, reby, rebw, rebh);
}


static bool MausMenuRect(Rect r)
{

  float mausposx = Input.mousePosition.x;    
  float mausposy =  Math.Abs(Input.mousePosition.y - Screen.height);


  if (mausposx > r.x && mausposx < r.x + r.width
   && mausposy > r.y && mausposy < r.y + r.height)
  {
    return true;
  }

  return false;
}

//////////////////
}


////////////////////////////////////////////////////
public enum UniWebViewOrientation {
  Portrait,
	LandScape
}


////////////////////////////////////////////////////
public enum UniWebViewTransitionEdge {

  None,
  Top,
  Left,
  Bottom,
  Right,
}
////////////////////////////////////////////////////
