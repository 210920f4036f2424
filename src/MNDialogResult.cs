/// <summary>
/// Same outcomes as the iOS dialog set, plus CLOSED at 5.
/// </summary>
public enum MNDialogResult
{
	YES, 
	NO, 
	RATED, 
	REMIND, 
	DECLINED,
	CLOSED
}
