/// <summary>
/// Picker modes are numbered from 1, so the default 0 names no mode.
/// </summary>
public enum IOSDateTimePickerMode{
	Time			=	1,
	Date			=	2,
	DateAndTime		=	3,
	CountdownTimer	=	4
}
