/// <summary>
/// Connection states numbered 0 to 3, with UNDEFINED as the default.
/// </summary>
public enum UM_ConnectionState {
	UNDEFINED,
	CONNECTING,
	CONNECTED,
	DISCONNECTED
}
