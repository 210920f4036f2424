/*
 * Defines the settings vocabulary for a tween component. It covers which property a tween drives,
 * its axis, direction, startup mode, sound playback and channel, fill orientation, point shape and
 * the play state. Unity saves enum fields as their underlying integers whether or not they carry
 * Serializable. Renumbering any member therefore changes the meaning of previously saved values.
 */
namespace SA.TweenAlways {

	/// <summary>
	/// Axis used for field of view, where x is 0 (the default) and y is 1.
	/// </summary>
	public enum CameraFOVMode {
		x  =  0,
		y  =  1
	}


	[System.Serializable]
    public enum CompomentAxis { 
		x,
		y, 
		z, 
		w 
	}


	/// <summary>
	/// Forward is 0 and Backward is 1, unlike AnimationOrTween.Direction (Reverse -1, Forward 1).
	/// Code importing both namespaces must qualify Direction to avoid an ambiguous reference.
	/// </summary>
	[System.Serializable]
    public enum Direction {  
		Forward, 
		Backward 
	}


	/// <summary>
	/// Five startup modes numbered 0 to 4, with ClassicStart as the default.
	/// </summary>
	[System.Serializable]
    public enum StartupMode { 
		ClassicStart, 
		ClassicRewind, 
		ClassicPause, 
		SavedRewind, 
		FinalState 
	}


	[System.Serializable]
    public enum SoundPlayAt { 
		Start, 
		End 
	}


	/// <summary>
	/// All four fill enums use Horizontal 0 and Vertical 1 but are distinct types. Moving a value
	/// between them needs an explicit cast.
	/// </summary>
	[System.Serializable]
	public enum TAFillSpriteType {
		Horizontal = 0,
		Vertical   = 1,
	}


	[System.Serializable]
	public enum TAFillTextType {
		Horizontal = 0,
		Vertical   = 1,
	}


	public enum TAFillImageType {
		Horizontal = 0,
		Vertical   = 1,
	}


	public enum TAFillUIImageType {
		Horizontal = 0,
		Vertical   = 1,
	}


	/// <summary>
	/// C# has no octal literals, so the leading zeros are ignored: 010 is ten and 020 is twenty,
	/// not eight and sixteen. Members group by number: position 1 to 7, rotation 10 to 17, scale 20
	/// to 26, RectT in the 100s, colors 150 to 153, IOS emitter 615 to 645, path, camera and light
	/// 700 to 711, and sprite and material colors 900 and 920. No member is 0, so
	/// default(TweenType) names none.
	/// </summary>
	[System.Serializable]
    public enum TweenType {
		PositionX               = 001, 
		PositionY               = 002, 
		PositionZ               = 003, 
		PositionXY              = 004, 
		PositionXZ              = 005, 
		PositionYZ              = 006, 
		PositionXYZ             = 007, 
		RotationX               = 010, 
		RotationY               = 011, 
		RotationZ               = 012, 
		RotationXY              = 013, 
		RotationXZ              = 014, 
		RotationYZ              = 015, 
		RotationXYZ             = 016, 
		RotationW               = 017, 
		ScaleX                  = 020, 
		ScaleY                  = 021, 
		ScaleZ                  = 022, 
		ScaleXY                 = 023, 
		ScaleXZ                 = 024, 
		ScaleYZ                 = 025, 
		ScaleXYZ                = 026,
		RectTXPos               = 101, 
		RectTYPos               = 102, 
		RectTZPos               = 103, 
		RectTXYPos              = 104, 
		RectTXZPos              = 105, 
		RectTYZPos              = 106, 
		RectTXYZPos             = 107, 
		RectTXSize              = 111, 
		RectTYSize              = 112, 
		RectTZSize              = 113, 
		RectTXYSize             = 114, 
		RectTXZSize             = 115, 
		RectTYZSize             = 116, 
		RectTXYZSize            = 117, 
		RectTRotateX            = 121, 
		RectTRotateY            = 122, 
		RectTRotateZ            = 123, 
		RectTScaleX             = 131, 
		RectTScaleY             = 132, 
		RectTScaleZ             = 133, 
		RectTScaleXY            = 134, 
		RectTScaleXZ            = 135, 
		RectTScaleYZ            = 136, 
		RectTScaleXYZ           = 137,
		RawImageColor           = 150, 
		ImageColor              = 151, 
		TextColor               = 152, 
		BGColor                 = 153,
		IOSEmittorVelocity      = 615, 
		IOSEmittorVelocityX     = 616, 
		IOSEmittorVelocityY     = 617, 
		IOSEmittorVelocityZ     = 618, 
		IOSEmittorVelocityXY    = 619,
		IOSEmittorVelocityXZ    = 620, 
		IOSEmittorVelocityYZ    = 621, 
		IOSEmittorVelocityXYZ   = 622, 
		IOSBirthrate            = 640,
		IOSLifetime             = 641, 
		IOSColor                = 642,
		IOSSize                 = 644, 
		IOSRotation             = 645, 
		FollowPositionPathX     = 700, 
		FollowPositionPathY     = 701, 
		FollowPositionPathZ     = 702, 
		FollowPositionPathXY    = 703,
		FollowPositionPathXYZ   = 704, 
		FollowPositionPathSpeed = 705, 
		FollowPositionPathSpeedUP= 706,
		CameraFieldOfView       = 709, 
		LightIntensity          = 710, 
		LightShadowStrength     = 711,
		SpriteRenderColor       = 900, 
		MaterialColor           = 920,
	}


	[System.Serializable]
	public enum SoundPlayMode {
		ClassicPlay,
		Ballistic,
		ClassicLoop,
		LoopBack,
	}


	[System.Serializable]
	public enum SoundChannelMode {
		Repeate,
		Repeate_Wait,
		One_Shot,
		One_Shot_Wait,
	}


	public enum TAPointShape {
		Off   = 0,
		Dot   = 1,
		Arrow = 2,
		Star  = 3,
	}


	// internal tween state 
	public enum TAState {
        /// <summary>
        /// Null 0 is the default, and the remaining states follow declaration order from Start 1 to
        /// Rewinded 5.
        /// </summary>
        Null = 0, 
        Start = 1, 
        Playing = 2, 
        Completed = 3, 
        Rewinding = 4, 
        Rewinded = 5 
    }


    /// <summary>
    /// CLASSIC 0 is the default, and FREEZFRAME is 1.
    /// </summary>
    public enum PlayMode {
		CLASSIC = 0,
		FREEZFRAME = 1,
	}
}
