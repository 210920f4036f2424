// Stand-in for FXMaker's NgMath: the easing curves the game uses, computed as Penner's equations.
public class NgMath
{
	/// <summary>Maps progress value (0 to 1) to a point between start and end.</summary>
	public delegate float EasingFunction(float start, float end, float value);

	public enum EaseType
	{
		easeInQuart,
		easeOutQuart,
		easeOutBack,
	}

	public static EasingFunction GetEasingFunction(EaseType easeType)
	{
		switch (easeType)
		{
			case EaseType.easeInQuart: return easeInQuart;
			case EaseType.easeOutQuart: return easeOutQuart;
			case EaseType.easeOutBack: return easeOutBack;
		}
		return null;
	}

	static float easeInQuart(float start, float end, float value)
	{
		end -= start;
		return end * value * value * value * value + start;
	}

	static float easeOutQuart(float start, float end, float value)
	{
		value--;
		end -= start;
		return -end * (value * value * value * value - 1) + start;
	}

	/// <summary>Overshoots end by about a tenth of the distance, then settles on it.</summary>
	static float easeOutBack(float start, float end, float value)
	{
		const float s = 1.70158f;
		end -= start;
		value--;
		return end * (value * value * ((s + 1) * value + s) + 1) + start;
	}
}
