/*
 * Wraps the label's text in place by inserting a line break after every _limitLength characters,
 * on start and each time the object is enabled.
 */
using UnityEngine;

namespace Creatures
{
public class AutoLineChanger : MonoBehaviour
{
	public int _limitLength = 0;
	public UILabel _label;
	
	private int _limitLengthPlus = 0;
	private string _wrappedText = null;
	// Use this for initialization
	void Start ()
	{
		ChangeTextLine();
	}
	
	void OnEnable()
	{
		ChangeTextLine();
	}
	
	/// <summary>
	/// Skips text it produced itself. Otherwise each insert point moves one past the last inserted
	/// break: 12 characters at limit 5 get breaks at 5 and 11, giving "aaaaa\nbbbbb\ncc".
	/// </summary>
	public void ChangeTextLine()
	{
		if(0 >= _limitLength)
			return;
		
		if(_label.text == _wrappedText)
			return;
		
		if(_label.text.Length > _limitLength)
		{
			_limitLengthPlus = _limitLength;				

			int changeCount = _label.text.Length / _limitLength;
			
			string resultText = _label.text;
			for( int i = 0; i < changeCount; i++ ) 
			{
				resultText = resultText.Insert(_limitLengthPlus, "\n");
				_limitLengthPlus += _limitLength;
				_limitLengthPlus++;
			}

			_label.text = resultText;
			_wrappedText = resultText;
		}
	
	}
}
}
