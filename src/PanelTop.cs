/*
 * Shows a leaderboard popup whose rows are cell prefabs stacked down a scroll view. SetData
 * appends one cell per user and records both the users and the cells, so a later call continues
 * below the rows already shown. Half a second after each batch, a coroutine asks active cells to
 * load their avatars. Clicking a cell opens a player-info panel for that cell's user. Closing
 * fades the popup out through PopupBase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelTop : PopupBase {
	/// <summary>
	/// Vertical pitch between rows; each new cell sits this far below the previous one.
	/// </summary>
	private const float H_CELL = 106;
	public GameObject goScrollLevelUser;
	private UIScrollView uiScrollLevelView;
	public GameObject goTitle;
	
	private List<bem.proto.User> mListUserLevel = new List<bem.proto.User> ();  
	private List<GameObject>  mLstGoUserLevel = new List<GameObject> ();
    // Use this for initialization
    void Start() {
		uiScrollLevelView = goScrollLevelUser.GetComponent<UIScrollView>();
		goTitle.GetComponent <UILabel>().text = BemUtil.GetGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode );
	}
	
	// Update is called once per frame
	void Update () {
	}
	 
	public void  SetData(bem.proto.GameTopUser gameTopUser){
	  UIPanel aUIPanel = goScrollLevelUser.GetComponent<UIPanel>();
	  float yViewSize = aUIPanel.GetViewSize().y ;
	  float yOffset = -109;
	  // The first row is centred at the top of the visible area, shifted by yOffset. For example,
	  // a view height of 400 gives 200-53-109 = 38; with 3 users already listed, y starts at
	  // 38-318 = -280.
	  float yStart = yViewSize/2-H_CELL/2+yOffset;
	  float y = yStart - mListUserLevel.Count*H_CELL;
	  float x =0;
	  foreach (bem.proto.User  protoUser in gameTopUser.lstUser){
		  
		  Object UserResource = Resources.Load("CellPlayerTopLevel",typeof(Object));
		  GameObject go = null;
		  go = NGUITools.AddChild(goScrollLevelUser,(GameObject)UserResource);
		  CellTopLevel aCellTopLevel =  go.GetComponent<CellTopLevel>();
		  // The running cell count is passed as the row index, so numbering continues across
		  // calls.
		  int count = mLstGoUserLevel.Count;
		  aCellTopLevel.SetUserGameInfo(protoUser,count );
		  aCellTopLevel.SetPosition(new Vector2(x,y));
		  go.GetComponent<ButtonBaseScript>().callback = new ButtonBaseCallback(TableCellPlayerLevelClick);
		  y -= H_CELL;
		  mLstGoUserLevel.Add(go);
	  }
	  // Users are appended after the loop, so mListUserLevel.Count equals the cell count when the
	  // next call computes y.
	  mListUserLevel.AddRange(gameTopUser.lstUser); 
	  // Avatar loading is deferred by 0.5 s rather than done per cell inside the loop.
	  StartCoroutine(DelayFirstLoadAvatarLevel());
	}
	
	public  void TableCellPlayerLevelClick(GameObject go){
      CellTopLevel aCellLevel =  go.GetComponent<CellTopLevel>();
	  bem.proto.User protoUser =  aCellLevel.protoUser;

	  GameObject goUIRoot = GameObject.Find("UI Root");
	  // Without an object named "UI Root", the click does nothing.
	  if(goUIRoot==null)return;
	  Object PanelUIResource = Resources.Load("PanelPlayerInfo",typeof(Object));
	  GameObject goPanelPlayerInfo = NGUITools.AddChild(goUIRoot,(GameObject)PanelUIResource);
	  PanelPlayerInfo aPanelPlayerInfo =  goPanelPlayerInfo.GetComponent<PanelPlayerInfo>();
	  aPanelPlayerInfo.SetPlayerInfo(protoUser,aCellLevel.mTextureAvt);
	  
  }
	
  IEnumerator DelayFirstLoadAvatarLevel(){
	  yield return new WaitForSeconds(0.5f); ScrollPlayerLevelStop();
	}
	
  public void ScrollPlayerLevelStop(){
	  foreach (GameObject aGoCellLevel in mLstGoUserLevel){
		  // Only active cells are asked to load, and cells whose mIsLoadAvtImage is already true
		  // are skipped on repeat runs.
		  if(aGoCellLevel.activeSelf ){
			  CellTopLevel aCell = aGoCellLevel.GetComponent<CellTopLevel>();
			  if(!aCell.mIsLoadAvtImage){
				  aCell.LoadAvatarImage();   
			  }
		  }
	  }
	}	
	
	public void ButtonCloseClick(){
		ClosePopup ();
	}
}
