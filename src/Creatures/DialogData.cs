/*
 * Parses a line-based dialog script and hands it out one displayable line at a time.
 * LoadDialogData fills the line list, and each PopDialogLine call moves a shared cursor forward.
 * Tag lines along the way update the talker, portrait, position, title and background state, until
 * the call reaches a text line or a control marker. The caller reads the properties after each
 * pop, and isChangedInfo stays set until the caller clears it. ResetDialogData rewinds the cursor
 * and runs every stored completion callback before dropping them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Creatures
{
	public class DialogData
	{
		/// <summary>
		/// Placeholder for the player's nickname. In text and talker lines it becomes the nickname,
		/// or "????" when the nickname is empty.
		/// </summary>
		public static readonly string MyNameTag 		= "(MyName)";
        public static readonly string HideDialog        = "-hidewindow";
        public static readonly string HideBackground    = "-hidebackground";
        public static readonly string CallFuncTag       = "-callfunc";
        /// <summary>
        /// A line containing this is skipped, but only if no earlier tag in the chain matched it.
        /// </summary>
        public static readonly string Comment           = "//";
        /// <summary>
        /// PopDialogLine returns EndOfFile when it meets the block end tag and EndOfTalk at a
        /// talk-end tag.
        /// </summary>
        public static readonly string EndOfFile         = "[eof]";
        public static readonly string EndOfTalk         = "[eot]";

        private EventDelegate.Callback[]    _completeCallFunc = null;
        private List<string>                _allLineTxt;
        private string                      _title;
        private int                         _creatureNo;
        private string                      _align;
        private bool                        _isFlip;
        private string                      _talkerName;
        private string                      _currentContents;
        private bool                        _isChangedInfo;
        private bool                        _isHideBackground;

        /// <summary>
        /// Tags are matched with Contains against the lower-cased line, so they are
        /// case-insensitive and may appear anywhere in the line.
        /// </summary>
        private readonly string     BlockStartTag   = "##start";
		private readonly string 	SubjectTag 		= "##title";
		private readonly string     BlockEndTag 	= "##end";
		private readonly string 	TalkEnd 		= "-talkend";
		private readonly string 	TalkerTag 		= "-talker";
		private readonly string 	PortraitNameTag	= "-imagename";
		private readonly string 	TalkerPosTag 	= "-position";  

		public string fileName              = string.Empty; 
		/// <summary>
		/// Index of the last consumed line. It starts at -1 because PopDialogLine increments the
		/// index before reading.
		/// </summary>
		public int _curLineOrder            = -1;  
        /// <summary>
        /// Callbacks are indexed by the number after a callfunc tag, and all of them run again on
        /// reset.
        /// </summary>
        public EventDelegate.Callback[] completeCallFunc
        {  
            set { _completeCallFunc = value; }
            get { return _completeCallFunc; }  
        }           
        public string title                 { get { return _title; } }
        public int creatureNo               { get { return _creatureNo; } }    
        public string align                 { get { return _align; } }      
        public bool isFlip                  { get { return _isFlip; } }          
        public string talkerName            { get { return _talkerName; } }
        public string currentContents       { get { return _currentContents; } }          
        public bool isChangedInfo {
            set { _isChangedInfo = value; } 
            get { return _isChangedInfo;}
        }
        public bool isHideBackground 
        {
            set { _isHideBackground = value; } 
            get { return _isHideBackground;}   
        }

        public void ResetDialogData() 
        { 
            _curLineOrder = -1; 
            _allLineTxt = null; 

            // Running the callbacks here makes a reset act as the completion signal for the
            // script. Clearing the array afterwards keeps them from running a second time.
            if (_completeCallFunc != null)
            {  
                for (int i = 0; i < _completeCallFunc.Length; i++)
                    _completeCallFunc[i](); 
            }  
            _completeCallFunc = null; 
        }

        public void LoadDialogData (string fullPath)
        {
            // Reloading while a script is still held resets first, which fires the previous
            // script's callbacks.
            if (_allLineTxt != null)    
                ResetDialogData();

            _allLineTxt = ReadLineTXT.LoadTxt(fullPath);       
        }

        public string PopDialogLine()
        {
            // Loops until a line yields a return value. Tag lines only change state and move on to
            // the next line.
            while(true)
            {
                _curLineOrder++;

                // The trimmed copy keeps the original case for values after ':'. curTxt is
                // lower-cased only for tag detection.
                string tempStr = _allLineTxt[_curLineOrder].Trim();

                if (string.IsNullOrEmpty(tempStr))
                    continue;

                string curTxt = _allLineTxt[_curLineOrder].ToLower();
                
                if (curTxt.Contains(BlockStartTag))
                {
                    // Block boundaries and the talk end clear background hiding, so it does not
                    // carry into the next block.
                    _isHideBackground = false;
                    continue; 
                }
            
                if (curTxt.Contains(BlockEndTag)) 
                {
                    _isHideBackground = false;
                    return EndOfFile;    
                }

                if (curTxt.Contains(SubjectTag)) 
                {
                    // Example: "##title:Intro" gives the title "Intro". Only the text between the
                    // first and second ':' is kept.
                    string[] arrText = tempStr.Split(':');
                    _title = arrText[1];
                    continue;
                }

                if (curTxt.Contains(CallFuncTag)) 
                {
                    // Example: "-callfunc:0" runs the first stored callback. A negative number
                    // runs none, and nothing runs while no callbacks are stored.
                    string[] arrFuncText = curTxt.Trim().Split(':');
                    int callFuncNo = Convert.ToInt32(arrFuncText[1]);

                    if ((_completeCallFunc != null) && (callFuncNo > -1))
                        _completeCallFunc[callFuncNo](); 
                    continue;  
                }
                                
                if (curTxt.Contains(TalkEnd))
                {
                    _isHideBackground = false;
                    return EndOfTalk;   
                }

                if (curTxt.Contains(TalkerTag))  
                {
                    string[] arrtemp = tempStr.Split(':');
                    
                    // The placeholder is searched in the untouched line, because the lower-cased
                    // curTxt would not contain "(MyName)".
                    if (_allLineTxt[_curLineOrder].Contains(MyNameTag))
                    {
                        if (GSingleton<StorageUser>.instance.nickName == string.Empty) 
                            _talkerName = "????"; 
                        else
                            _talkerName = GSingleton<StorageUser>.instance.nickName; 
                    }  
                    else 
                        _talkerName = arrtemp[1];
                    
                    // The flag tells DialogPopup to refresh the name and portrait. The loop then
                    // goes on, so several talker, portrait or position lines can stack up before
                    // the next text line is returned.
                    _isChangedInfo = true;
                }  
                else if (curTxt.Contains(PortraitNameTag))  
                {
                    string[] arrtemp = tempStr.Split(':');
                    // DialogPopup shows a portrait only for creature numbers above 0.
                    _creatureNo = Convert.ToInt32(arrtemp[1]); 
                    _isChangedInfo = true;
                } 
                else if (curTxt.Contains(TalkerPosTag))  
                {
                    string[] arrtemp = tempStr.Split(':');
                    // The stored align is lower-cased. A '+' anywhere in the value turns on
                    // horizontal flip.
                    _align = arrtemp[1].ToLower();
                    
                    if (arrtemp[1].Contains("+"))
                        _isFlip = true;
                    else
                        _isFlip = false;
                    
                    _isChangedInfo = true;
                }  
                else if (curTxt.Contains(HideDialog)) 
                {
                    // Returned so the popup hides its window; this line is not shown as text.
                    return HideDialog;   
                }  
                else if (curTxt.Contains(HideBackground)) 
                {
                    string[] arrtemp = tempStr.Split(':');
                    
                    // A value such as "-hidebackground:false" goes through Convert.ToBoolean. With
                    // no value, the background is hidden.
                    if (arrtemp.Length > 1)
                        _isHideBackground = Convert.ToBoolean(arrtemp[1].ToLower());
                    else
                        _isHideBackground = true; 
                    continue;       
                }             
                else if (curTxt.Contains(Comment)) 
                    continue;
                else
                {
                    // Text lines keep their original case, and only the nickname placeholder is
                    // replaced.
                    string tempTxt = _allLineTxt[_curLineOrder];
                    
                    if (string.IsNullOrEmpty(GSingleton<StorageUser>.instance.nickName))
                        tempTxt = tempTxt.Replace(MyNameTag, "????");
                    else
                        tempTxt = tempTxt.Replace(MyNameTag, GSingleton<StorageUser>.instance.nickName);
                    
                    return tempTxt;
                }
            }
        }
	}
}
