/*
 * Forwards clicks on the dialog to DialogPopup.GoNextText. Clicks that arrive within _clickDelay
 * seconds of the last accepted one are dropped. Timing uses a Stopwatch, so it keeps working while
 * Time.timeScale is 0.
 */
using System.Diagnostics;
using UnityEngine;

namespace Creatures
{
	public class DialogPopupOnClick: MonoBehaviour 
	{
		protected Stopwatch _stopWatch = new Stopwatch();	
		private float _clickTime;
        public float _clickDelay = 0.25f;
		private bool _isEnableClick = true; 

		void Update()
	    {   
	    }

	    void OnClick()
	    {   
	        double time = _stopWatch.Elapsed.TotalSeconds;   
	        
	        // Example: with a 0.25 s delay, a second click 0.1 s later is dropped. Once 0.25 s has
	        // passed, the watch resets and the next click goes through.
	        if (time >= _clickDelay)
	        {   
            	_stopWatch.Stop();
	            _stopWatch.Reset();
	            _isEnableClick = true; 
            }  

	        if (_isEnableClick == false)
	            return;             
        
            _stopWatch.Start();
            _isEnableClick = false;    

	        DialogPopup.instance.GoNextText(); 
	    }  
	}
}
