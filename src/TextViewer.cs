/*
 * Sets the title and value labels of a text row, found by their child names.
 */
using UnityEngine;

public class TextViewer : MonoBehaviour {

	private UILabel				_textTitle;
	private UILabel				_textValue;

	// Use this for initialization
	void Start () {

		_textTitle = this.gameObject.transform.FindChild("02_textTitle").GetComponent<UILabel>();
		_textValue = this.gameObject.transform.FindChild("01_textValue").GetComponent<UILabel>();
	}

	public void	UpdateTextinfo(string title, string value)
	{
		// Looks the labels up on demand, in case this is called before Unity has run Start.
		if(_textTitle == null)
			Start();

		if(_textValue == null)
			Start();

		// An empty title leaves the existing title unchanged.
		if(title.Equals(string.Empty) == false)
			_textTitle.text = title;

		_textValue.text = value;
	}

	public void	UpdateTextinfo(string value)
	{
		if(_textTitle == null)
			Start();

		if(_textValue == null)
			Start();
		
		_textValue.text = value;
	}
}
