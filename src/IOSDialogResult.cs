/// <summary>
/// Dialog outcomes, numbered implicitly from YES 0 to DECLINED 4.
/// </summary>
public enum IOSDialogResult {YES, NO, RATED, REMIND, DECLINED}
