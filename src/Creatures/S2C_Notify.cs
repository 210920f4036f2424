namespace creatures
{
	/// <summary>
	/// The arena notifications as int constants, for the duel's switch over the received rmi id.
	/// </summary>
	public static class S2C_Notify
	{
		public const int NOTIFY_PING = (int)S2C_Command.NOTIFY_PING;
		public const int NOTIFY_START_DUEL = (int)S2C_Command.NOTIFY_START_DUEL;
		public const int NOTIFY_DUEL_COMMAND = (int)S2C_Command.NOTIFY_DUEL_COMMAND;
		public const int NOTIFY_DISCONNECTED_OPPONENT = (int)S2C_Command.NOTIFY_DISCONNECTED_OPPONENT;
		public const int NOTIFY_RECONNECTED_OPPONENT = (int)S2C_Command.NOTIFY_RECONNECTED_OPPONENT;
		public const int NOTIFY_GAME_OVER = (int)S2C_Command.NOTIFY_GAME_OVER;
	}
}
