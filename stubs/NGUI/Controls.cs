// Stand-in for NGUI's controls (UIButtonColor, UIButton, UIToggle, UIInput): NGUI's OnClick message runs their delegates.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of buttons: the state they show.</summary>
public class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	[SerializeField] protected State mState = State.Normal;

	public State state { get { return mState; } set { SetState(value, false); } }

	public virtual void SetState(State state, bool instant)
	{
		mState = state;
	}
}

/// <summary>
/// A button: NGUI's OnClick message (sent to its object on a click) runs onClick with current set to it,
/// unless the button is disabled. Without a collider, isEnabled follows the component's enabled flag.
/// </summary>
public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;

	public bool isEnabled
	{
		get
		{
			if (!enabled)
			{
				return false;
			}
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value)
			{
				return;
			}
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
			else
			{
				enabled = value;
			}
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	/// <summary>The sprite shown in the normal state; setting it while normal changes the sprite.</summary>
	public string normalSprite
	{
		get
		{
			UISprite sprite = GetComponent<UISprite>();
			return mNormalSprite ?? (sprite != null ? sprite.spriteName : null);
		}
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null && mState == State.Normal)
			{
				sprite.spriteName = value;
			}
		}
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}
}

/// <summary>
/// A checkbox: OnClick flips value, and each change runs onChange. Its Start applies startsActive and
/// runs onChange once. Turning on a toggle of a group (group != 0) turns the others of that group off;
/// clicking the one that is on leaves it on.
/// </summary>
public class UIToggle : UIWidgetContainer
{
	static List<UIToggle> list = new List<UIToggle>();
	static UIToggle current;

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
			{
				startsActive = value;
			}
			else if (group == 0 || value)
			{
				Set(value);
			}
		}
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			return;
		}
		if (mIsActive == state)
		{
			return;
		}
		if (group != 0 && state)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != null && other != this && other.group == group)
				{
					other.Set(false);
				}
			}
		}
		mIsActive = state;
		if (current == null)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
		}
	}
}

/// <summary>
/// A text field: setting value runs onChange and shows the text on its label (defaultText while empty);
/// Submit runs onSubmit, as when the player presses enter. The label is the one on it or below it.
/// </summary>
public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (mValue == value)
			{
				return;
			}
			mValue = value;
			UpdateLabel();
			Run(onChange);
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	/// <summary>Would read the value saved under the field's key; no field here is saved.</summary>
	public void LoadValue()
	{
	}

	/// <summary>Runs onSubmit with current set to this field, if it is active.</summary>
	public void Submit()
	{
		if (enabled && gameObject.activeInHierarchy)
		{
			Run(onSubmit);
		}
	}

	void Run(List<EventDelegate> delegates)
	{
		if (current != null)
		{
			return;
		}
		current = this;
		try
		{
			EventDelegate.Execute(delegates);
		}
		finally
		{
			current = null;
		}
	}

	void UpdateLabel()
	{
		if (label == null)
		{
			label = GetComponentInChildren<UILabel>();
		}
		if (label != null)
		{
			label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
		}
	}
}
