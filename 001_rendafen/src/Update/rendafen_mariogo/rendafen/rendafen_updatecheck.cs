using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System;
using UnityEngine.UI;


//////////////////////////////////////////////////
public class rendafen_updatecheck : MonoBehaviour
{

  bool DEBUG_ON = false;

  public string start_scene;
  
  string data_return;

  public Rect rectMenu;
  public float scf = 0;

  Rect rectHG ;
  Texture2D bmpHG;

  Rect rectVerlauf;
  Texture2D bmpVerlauf;

  public Rect rectHinweis;


  string service_url  = "https://promo.example/hub/update_check.php?mode=check";

  string update_text = string.Empty;
  string update_url = string.Empty;


  void Start()
  { 
    Check_Update();
  }



  void Update()
  {
    Update_Hinweis();
  }

  void OnGUI()
  { 
    Draw_Hinweis();
  }


  void Check_Update()
  {
    string os = "android";

    #if UNITY_ANDROID && !UNITY_EDITOR 
    os = "android"; 
    #endif  
    #if UNITY_IOS && !UNITY_EDITOR  
    os = "ios"; 
    #endif     

    string was = "&app_version=" + Application.version + "&app_os=" + os + "&bundle=" + Application.bundleIdentifier + "&lang=" + Application.systemLanguage;
    StartCoroutine(WWW_Update(was));
  }

  void Make_Update_URL()
  {
    #if UNITY_ANDROID && !UNITY_EDITOR
    update_url = "market://details?id=" + Application.bundleIdentifier; 
    #endif   
    #if UNITY_IOS && !UNITY_EDITOR  
    update_url = "https://itunes.apple.com/app/" + Application.bundleIdentifier;
    #endif    
  }

  void Init_Hinweis()
  {
    if (DEBUG_ON) Debug.Log("Init_Hinweis()");

    bmpHG = Resources.Load("rendafen/screen_update") as Texture2D;

    rectHG = GetRectMenu();


    rectHinweis = new Rect(rectHG.x + 108 * scf, rectHG.y + 193 * scf, 807 * scf, 509 * scf);


    rectVerlauf = new Rect(0, 0, Screen.width, Screen.height);
    bmpVerlauf = Resources.Load("rendafen/verlauf") as Texture2D;

  }

  void Update_Hinweis()
  { 
    if (bmpHG == null) return;


    if (Input.GetKeyDown("mouse 0"))
    {


      if (MausMenuRect(new Rect( 157, 816, 709, 134)))
      {
        Init_Link_AppStore();
      }

      // CANCEL
      if (MausMenuRect(new Rect(879, 20, 132, 132)))
      {      
       if (DEBUG_ON) Debug.Log("Cancel!");

        if (start_scene != string.Empty)
        {
         Application.LoadLevel(start_scene); 
       }
     }    

     
   }
 }

 void Draw_Hinweis()
 { 
  if (bmpVerlauf != null) GUI.DrawTexture(rectVerlauf, bmpVerlauf);

  if (bmpHG != null) GUI.DrawTexture(rectHG, bmpHG);

  GUI.skin.label.normal.textColor = Color.black;
  GUI.skin.label.alignment = TextAnchor.MiddleCenter;

  int pad = (int) (50*scf);
  GUI.skin.label.padding = new RectOffset(pad, pad, pad, pad);
  GUI.skin.label.fontSize = (int) (40 * scf);
  GUI.Label(rectHinweis, update_text); 
}
void Init_Link_AppStore()
{
if (DEBUG_ON) Debug.Log("Init_Link_AppStore() " + update_url);
Application.OpenURL(update_url);
}
void Weiter_Nach_Error()
{
if (start_scene != string.Empty)
{
Application.LoadLevel(start_scene); 
}
}
//////////////////////////////////////////////////////
public IEnumerator WWW_Update(string was) 
{
string url = service_url + System.Uri.EscapeUriString(was);

if (DEBUG_ON) Debug.Log("URL: " + url);

WWW www = new WWW(url); 

yield return www; 

if (!string.IsNullOrEmpty(www.error)) 
{ 
if (DEBUG_ON) Debug.Log("www error: " + www.error);

Weiter_Nach_Error();

yield break; 
}  




					//////////////////////////////////////////////////////////////
if (DEBUG_ON) Debug.Log("www.text: " + www.text);



data_return = www.text;



if (Get_Data("ok=") == "1")
{
update_text = Get_Data("update_text=");
Make_Update_URL();
Init_Hinweis();

}



if (Get_Data("ok=") == "0")
{
Debug.Log("kein Update noetig!");

if (start_scene != string.Empty)
{
Application.LoadLevel(start_scene); 
}
}
else if (Get_Data("ok=") != "1")
{
Weiter_Nach_Error();
}


}


//////////////////////////////////
string Get_Data(string was)
{
  string s = string.Empty;

  string[] sa = data_return.Split('&');

  for (int i = 0; i < sa.Length; i++)
  {
    if (sa[i].IndexOf(was) >= 0)
    {
      string[] sa2 = sa[i].Split('=');
      return sa2[1];
    }
  }

  return s;
}
//////////////////////////////////////////////////////
Rect GetRectMenu()
{  
  Rect rectA;
  float rectF = 1f;

  if (Screen.width > Screen.height) // landscape
  {
    float h = Screen.height;
    float w = h * rectF;

    float dw = (Screen.width - w) / 2;
    float dh = (Screen.height - h) / 2;

    rectA = new Rect(dw, dh, w, h);

    scf = Screen.height / 1024f;
  }
  else
  {
    float w = Screen.width;
    float h = w / rectF;

    float dw = (Screen.width - w) / 2;
    float dh = (Screen.height - h) / 2;

    rectA = new Rect(dw, dh, w, h);
    scf = Screen.width / 1024f;

  }

  rectMenu = rectA;
  
  return rectA;
}
//////////////////////////////////////////////////////
bool MausMenuRect(Rect r)
{

  float mausposx = Input.mousePosition.x;    
  float mausposy =  Math.Abs(Input.mousePosition.y - Screen.height);

  r.x = r.x * scf;
  r.y = r.y * scf;
  r.width = r.width * scf;
  r.height = r.height * scf;


  r.x = r.x + rectMenu.x;
  r.y = r.y + rectMenu.y;

  if (mausposx > r.x && mausposx < r.x + r.width
   && mausposy > r.y && mausposy < r.y + r.height)
  {
    return true;

  }

  return false;
}
//////////////////////////////////////////////////////
}
