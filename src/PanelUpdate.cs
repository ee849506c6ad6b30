/*
 * Shows an update prompt: initData stores the URL and force flag and sets the message, accepting
 * opens the URL, and closing a non-forced prompt calls GetLstBlind and loads SceneGames before the
 * fade-out starts.
 */
using UnityEngine;

public class PanelUpdate : PopupBase
{
    public UILabel lmessage;
    public string url;
    public bool isForce;
	
	public void initData( string message, string url, bool isForce){
		this.url = url;
		this.isForce = isForce;
		lmessage.text = message;
	}
   
	
	public void aceptUpdate(){
		Application.OpenURL(url);
	}
	
    public void onClose()
    {
        if (!isForce)
        {
			BemContext.GetInstance().session.GetLstBlind();
            Application.LoadLevel("SceneGames");
        }
        ClosePopup();
    }
	// Use this for initialization
	void Start()
	{
		
		            
	}
	// Update is called once per frame
	void Update()
	{
	   
	}
}
