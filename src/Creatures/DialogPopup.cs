/*
 * Singleton that owns the dialog popup prefab and drives it with a DialogData script. Callers load
 * a script through a LoadDialogData overload and then call OpenDialogBox. Each GoNextText call,
 * whether from opening, the Escape key or a click handler, pops one line and then shows text,
 * hides the window, closes the box or ends the event. When the talker info has changed, the name,
 * portrait sprite and slide-in animations are refreshed. Opening can pause the game through
 * Time.timeScale. In Tutorial and InGame scenes the top UI and portraits are hidden while the box
 * is open and shown again on close.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Creatures
{
	public class DialogPopup: MonoSingleton<DialogPopup>
	{
		/// <summary>
		/// Set whenever a script is loaded. It is cleared only when the script reaches its
		/// end-of-file marker, so an end-of-talk leaves it set.
		/// </summary>
		public static bool isRunningEvent = false;

		private GameObject 	_contentsRoot;
		private UILabel 	_contents;
		private UILabel 	_talkerName;
		private UISprite 	_illust;
		private UISprite 	_dialogIllust;
		private GameObject 	_dialogPopup;
		
		private bool _isHideWindow;     
        private bool _isHideBackground; 
        private bool _isOpen;    
        private bool _isPauseGame;     
        private bool _isDialogIllust;  

        /// <summary>
        /// The default is replaced in Awake by the value from the prefab's DialogPopupValue
        /// component.
        /// </summary>
        private float _dialogIllustYPos = 120f;     
        /// <summary>
        /// Horizontal offset of a left or right portrait. PortraitAnimation uses 3× this value for
        /// the off-screen start and 0.8× for the overshoot.
        /// </summary>
        private float _alignRightPosX = 130f; 
       	private DialogData _curDialog = new DialogData(); 
        public bool isOpen { get { return _isOpen; } } 
        /// <summary>
        /// The integer values are keys into the dictionary that UI.GetUIChildList returns for the
        /// prefab's children.
        /// </summary>
        private enum Parts
        {
        	Background,
        	Contents,
        	Illust,
        	DialogIllust
        }

        /// <summary>
        /// Starts at 1 so that Contents and TalkerName match keys 1 and 2 of the contents root's
        /// child list.
        /// </summary>
        private enum ContentsParts
        {
        	Contents = 1,
        	TalkerName
        }  
        
        void Awake()
        {  
        	// The prefab is created once under this object and stays hidden, 300 units down, until
        	// the box is opened.
        	_dialogPopup = ResourceLoader.CreatePrefab("SystemPrefab", "DialogPopup",transform);

        	_dialogPopup.SetActive(false);
            _dialogPopup.transform.localPosition = Vector3.down * 300f; 
        	DialogPopupValue dialogPopupValue = _dialogPopup.GetComponent<DialogPopupValue>();

            _dialogIllustYPos           = dialogPopupValue._dialogIllustYPos;

            Dictionary<int, GameObject> objList = UI.GetUIChildList<GameObject>(_dialogPopup.gameObject);
            _illust                     = objList[(int)Parts.Illust].GetComponent<UISprite>();
            _dialogIllust               = objList[(int)Parts.DialogIllust].GetComponent<UISprite>();
            _contentsRoot               = objList[(int)Parts.Contents];
            
            Dictionary<int, GameObject> contentsObjList = UI.GetUIChildList<GameObject>(_contentsRoot);
            _contents                   = contentsObjList[(int)ContentsParts.Contents].GetComponent<UILabel>();
            _talkerName                 = contentsObjList[(int)ContentsParts.TalkerName].GetComponent<UILabel>();  
        }   

        void Update() 
        {    
            // Input is ignored while the popup is hidden.
            if (_dialogPopup.activeSelf == false) 
                return;

        	// On these platforms only, Escape (the Android back button) advances the dialog.
        	if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)
        	{   
        		if(Input.GetKeyUp(KeyCode.Escape))
        			GoNextText();
        	}    
        }

		
		public void CloseDialogBox()
		{
			// Time is restored only if this popup paused it. If the popup did not pause the game,
			// timeScale is not touched.
			if (_isPauseGame == true)
            {   
                _isPauseGame = false;
                Time.timeScale = 1f;
            }          
			if (SceneChanger.curScene == SceneList.Tutorial || SceneChanger.curScene == SceneList.InGame)
            {     
                // The top UI and portraits come back only while the game's result state is still
                // None.
                if (GameHandler.gameData.resultState == ResultState.None && GameHandler.gameMain.isShowTopUIOpenDialog == true)
                {  
                    GameHandler.gameMain.ShowTopUI(true, GameHandler.direction.setTopUITweenTime);   
                    GameHandler.gameMain.ShowPortraits(true, GameHandler.direction.setTopUITweenTime);   
                }                      
			}            
            
			_dialogPopup.gameObject.SetActive(false);
			_isOpen = false;
		}

		public void OpenDialogBox()
		{
            OpenDialogBox(false);
        }
        
		public void OpenDialogBox(bool isPause)
		{
		    // The background state is reset before the first line is popped. The first GoNextText
		    // call then syncs it with the script.
		    HideBackground(false);
            
            if (isPause == true)
            {          
                _isPauseGame = isPause;
                Time.timeScale = 0f;
            } 
            
            _dialogPopup.gameObject.SetActive(true);
            // The first line is popped before the open animations so that align and the portrait
            // are already set when PortraitAnimation reads them.
            GoNextText();
            _isOpen = true;
           
            PlayOpenAnimationForContents();  
            PortraitAnimation(_curDialog.align); 

            if (SceneChanger.curScene == SceneList.Tutorial || SceneChanger.curScene == SceneList.InGame)
            {             
                if (GameHandler.gameMain.isShowTopUIOpenDialog == true)
                {  
                    GameHandler.gameMain.ShowTopUI(false, GameHandler.direction.setTopUITweenTime);
                    GameHandler.gameMain.ShowPortraits(false, GameHandler.direction.setTopUITweenTime);
                }
            }
		}
        
        /// <summary>
        /// Builds "TextData/{lang}/{lang}_{dialogName}" from the Language preference, which
        /// defaults to "KOR". Example: "Intro" becomes "TextData/KOR/KOR_Intro".
        /// </summary>
        public void LoadDialogData(string dialogName)
        {
            isRunningEvent = true;   

            string curLanguage = PlayerPrefs.GetString("Language", "KOR");   
            StringBuilder sb = new StringBuilder();
            sb.Append("TextData/"); 
            sb.Append(curLanguage);
            sb.Append("/");  
            sb.Append(curLanguage);
            sb.Append("_");  
            sb.Append(dialogName); 
            
            _curDialog.LoadDialogData(sb.ToString());
        }

        /// <summary>
        /// Joins the path and name with '/', with no language prefix.
        /// </summary>
        public void LoadDialogData(string path, string dialogName)
        {
            isRunningEvent = true;   
            StringBuilder sb = new StringBuilder();
            sb.Append(path);
            sb.Append("/");   
            sb.Append(dialogName); 
            _curDialog.LoadDialogData(sb.ToString());
        } 

        /// <summary>
        /// Callbacks are stored after loading, because loading a new script resets the old one and
        /// fires its callbacks.
        /// </summary>
        public void LoadDialogData(string path, string dialogName, params EventDelegate.Callback[] completeCallFunc)
        {  
            LoadDialogData(path, dialogName);
            _curDialog.completeCallFunc = completeCallFunc;
        }

        public void LoadDialogData(string dialogName, params EventDelegate.Callback[] completeCallFunc)
        {
            LoadDialogData(dialogName);
            _curDialog.completeCallFunc = completeCallFunc;
        }                    

        public void HideBackground(bool isHide)
        {  
            _isHideBackground = isHide;
        }

        public void HideWindow(bool isHide)
        {  
            _isHideWindow = isHide;
        }

        public void GoNextText()
        {      
            if (_isHideWindow == true)
                HideWindow(false);
            
            if (_curDialog == null)
                return;  

            string line = _curDialog.PopDialogLine();

            // Copies the background flag that tag lines set in DialogData.
            if (_isHideBackground != _curDialog.isHideBackground)  
                HideBackground(_curDialog.isHideBackground);  

            if (line.Contains(DialogData.HideDialog))
            { 
                HideWindow(true);    
            }
            else if (DialogData.EndOfFile == line) 
            { 
                // At end of file the script is reset, which runs its completion callbacks, then
                // the box closes and the event flag is cleared.
                _curDialog.ResetDialogData();
                CloseDialogBox();
                isRunningEvent = false;
            }  
            else if (DialogData.EndOfTalk == line)
            {
                // End of talk only closes the box. The cursor stays where it is, so a later
                // OpenDialogBox continues with the next line.
                CloseDialogBox();
            }
            else      
            {          
                // When the talker, portrait or position changed since the last text, the header is
                // refreshed and the animations replay once before the flag is cleared.
                if (_curDialog.isChangedInfo == true)
                {
                    SetDialogInfo(_curDialog.talkerName, _curDialog.creatureNo, _curDialog.align, _curDialog.isFlip);
                    PlayOpenAnimationForContents();  

                    PortraitAnimation(_curDialog.align); 

                    _curDialog.isChangedInfo = false; 
                }

                // Script text stores line breaks as a backslash followed by n, and these become
                // real newlines here.
                _contents.text = line.Replace("\\n", "\n");
            }
        }

        /// <summary>
        /// Uses the dialog illustration when the creature table names a dialog atlas, otherwise the
        /// regular illustration. _isDialogIllust records which sprite PortraitAnimation must move.
        /// Both sprites start disabled, and one is enabled only if its atlas and sprite change
        /// succeeded.
        /// </summary>
        private void SetDialogInfo(string talkerName, int creatureNo, string portraitAlign, bool isFlip)
        {              
            _illust.enabled = false;
            _dialogIllust.enabled = false;
            _talkerName.text = talkerName;

            // For creature numbers of 0 or less no portrait is shown, and _isDialogIllust keeps
            // its previous value.
            if (creatureNo > 0)
            {
                _isDialogIllust = false;
                string atlasName = string.Empty;
                string spriteName = string.Empty;

                atlasName = TableCreature.GetDialogIllustAtlasName(creatureNo);  
                
                // The table uses "None" for a creature without a dialog illustration.
                if (false == atlasName.Equals("None"))
                {
                    _isDialogIllust = true;
                    
                    spriteName = TableCreature.GetDialogIllustName(creatureNo);
                    
                    bool result = Util.ChangeAtlasWithSprite(_dialogIllust, atlasName, spriteName);

                    if (result == true)
                    {
                        _dialogIllust.enabled = true;
                        _dialogIllust.flip = isFlip ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
                    }
                    else
                        _dialogIllust.enabled = false;
                }
                else
                {
                    atlasName = TableCreature.GetIllustAtlasName(creatureNo);
                    _isDialogIllust = false;
                    spriteName = TableCreature.GetIllustName(creatureNo);

                    bool result = true;
                    result = Util.ChangeAtlasWithSprite(_illust, atlasName, spriteName);
                    
                    if (result == true)
                    {
                        _illust.enabled = true;
                        _illust.flip = isFlip ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
                    }
                    else
                        _illust.enabled = false;
                }    
            }
            else
                _illust.enabled = false;
        }  
        
        /// <summary>
        /// Slides the active portrait in from off-screen on the given side with an overshoot, or
        /// places it at the center for any other align value. Every variant fades alpha from 0 to 1
        /// over 0.3 s.
        /// </summary>
        public void PortraitAnimation(string align)
		{
            UISprite tempIllust = null;

            Vector3 rightOutPos;   
            Vector3 leftOutPos;  
            Vector3 rightBouncePos;   
            Vector3 leftBouncePos;  
            Vector3 rightInPos;   
            Vector3 leftInPos;   
            Vector3 mainPos;

            // The dialog illustration uses the configurable height, while the regular one sits 220
            // units down. Example: with an offset of 130, a right portrait starts at x=390, passes
            // its rest point to 104, and settles at 130.
            if (_isDialogIllust == true)
            {    
                tempIllust = _dialogIllust;

                rightOutPos     = new Vector3(Vector3.right.x * _alignRightPosX * 3f, _dialogIllustYPos, 0f);
                leftOutPos      = new Vector3(Vector3.left.x * _alignRightPosX * 3f, _dialogIllustYPos, 0f);
                rightBouncePos  = new Vector3(Vector3.right.x * _alignRightPosX * 0.8f, _dialogIllustYPos, 0f);
                leftBouncePos   = new Vector3(Vector3.left.x * _alignRightPosX * 0.8f, _dialogIllustYPos, 0f);
                rightInPos      = new Vector3(Vector3.right.x * _alignRightPosX, _dialogIllustYPos, 0f);
                leftInPos       = new Vector3(Vector3.left.x * _alignRightPosX, _dialogIllustYPos, 0f);
                mainPos         = new Vector3(0f, _dialogIllustYPos, 0f);
            }   
            else
            {    
                tempIllust = _illust;

                rightOutPos     = Vector3.right * _alignRightPosX * 3f + Vector3.down * 220f;
                leftOutPos      = Vector3.left * _alignRightPosX * 3f + Vector3.down * 220f;
                rightBouncePos  = Vector3.right * _alignRightPosX * 0.8f + Vector3.down * 220f;
                leftBouncePos   = Vector3.left * _alignRightPosX * 0.8f + Vector3.down * 220f;
                rightInPos      = Vector3.right * _alignRightPosX + Vector3.down * 220f;
                leftInPos       = Vector3.left * _alignRightPosX + Vector3.down * 220f;
                mainPos         = Vector3.down * 220f;
            }

            tempIllust.alpha = 0f;
            // Tweens still running from an earlier call are destroyed, including those on inactive
            // children, so movements from consecutive lines do not stack.
            iTween[] itween = tempIllust.GetComponentsInChildren<iTween>(true);

            foreach (iTween component in itween)
                Destroy(component);
                
            if (align == "right")
            {  
                tempIllust.transform.localPosition = rightOutPos;       
                TweenAlpha.Begin(tempIllust.gameObject, 0.3f, 1f);  

                // Two chained moves: 0.15 s to the bounce point, then, after a 0.15 s delay, 0.1 s
                // to the rest point.
                iTween.MoveTo(tempIllust.gameObject, iTween.Hash("position", rightBouncePos, "easeType", "easeOutQuad", "time", 0.15f, "islocal", true));
                iTween.MoveTo(tempIllust.gameObject, iTween.Hash("position", rightInPos, "delay", 0.15f, "easeType", "easeInQuad", "time", 0.1f, "islocal", true));
            }
            else if (align == "left")
            {  
                TweenAlpha.Begin(tempIllust.gameObject, 0.3f, 1f);

                tempIllust.transform.localPosition = leftOutPos; 
                iTween.MoveTo(tempIllust.gameObject, iTween.Hash("position", leftBouncePos, "easeType", "easeOutQuad", "time", 0.15f, "islocal", true));
                iTween.MoveTo(tempIllust.gameObject, iTween.Hash("position", leftInPos, "easeType", "easeInQuad", "delay", 0.15f, "time", 0.1f, "islocal", true));
            }
            else
            {         
                // The scale tween targets this value, which is the scale read just before the
                // tween.
                Vector3 tempVec = tempIllust.transform.localScale;
            
                TweenAlpha.Begin(tempIllust.gameObject, 0.3f, 1f);
                
                tempIllust.transform.localPosition = mainPos;
                iTween.ScaleTo(tempIllust.gameObject, iTween.Hash("x", tempVec.x, "y", tempVec.y, "time", 0.1f));  
            } 
		}

		/// <summary>
		/// The content panel starts at 98%, bounces to 101% over 0.2 s, then settles at 100% in
		/// 0.05 s after a 0.2 s delay.
		/// </summary>
		private void PlayOpenAnimationForContents()
        {
			_contentsRoot.transform.localScale = new Vector3(0.98f, 0.98f, 1f);  

            iTween.ScaleTo(_contentsRoot, iTween.Hash("scale", new Vector3(1.01f, 1.01f, 1f), "time", 0.2f, "easeType", iTween.EaseType.easeInOutBounce));   
            iTween.ScaleTo(_contentsRoot, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.05f, "delay", 0.2f));    
        }       
	}
}
