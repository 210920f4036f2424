/*
 * Shows a row of prefab copies under a generated grid child and rebuilds the row to a given count.
 * SetStackinfo must run once, after Start, before UpdateStackinfo is called.
 */
using UnityEngine;

public class StactViewer : MonoBehaviour {

	private GameObject			_prefebObject;
	private UILabel				_textTitle;
	private GameObject			_gridObj;
	public Vector3				_sellPadding = Vector3.zero;


	// Use this for initialization
	void Start () {

		_textTitle = this.gameObject.transform.FindChild("TextViewer-Title").GetComponent<UILabel>();

	}

	public void	SetStackinfo(string title, GameObject prefebObj)
	{
		if(title.Equals(string.Empty) == false)
			_textTitle.text= title;

		_prefebObject = prefebObj;

		_gridObj = new GameObject("grid");

		_gridObj.transform.parent = this.gameObject.transform;
		_gridObj.transform.localScale = new Vector3(1,1,1);
		_gridObj.transform.localPosition = Vector3.zero;
	}
	public void	UpdateStackinfo(int value)
	{
			// GetComponentsInChildren includes the grid itself, which is why it is skipped.
			// Destroy takes effect at the end of the frame.
			Transform[]  children = _gridObj.transform.GetComponentsInChildren<Transform>(true);

		    for (int i=0; i<children.Length;i++)
		    {
		        if (children[i] != _gridObj.transform)
		            Destroy(children[i].gameObject);
		    }

		    for(int i=0; i<value; ++i)
		    {
		        GameObject obj = (GameObject)Instantiate(_prefebObject);
		        obj.transform.parent = _gridObj.transform;
		        obj.transform.localScale = new Vector3(1,1,1);
		        // Each copy is offset by _sellPadding times its index. With padding (20, 0, 0) and
		        // value 3, copies sit at x 0, 20 and 40.
		        obj.transform.localPosition = new Vector3(0f+_sellPadding.x * i, 0f+ _sellPadding.y * i,0f+_sellPadding.z * i);
		    }
	}
}
