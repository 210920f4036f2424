namespace Creatures
{
	/// <summary>
	/// 씬 번호 열거형.
    /// AssetManager의 scene_name 배열과 인덱스 순서가 동일해야 함
	/// </summary>
	public enum SceneList
	{
		/// <summary>
		/// None is -1 so Intro lines up with index 0; Count is 10, one past Prologue.
		/// </summary>
		None = -1,
		Intro,
        Title,
		Tutorial,
		Contents,
		InGame,
		InGamePvP,
		Loading,
		InGameReplay,
		Create,
		Prologue,
		Count,
	}
}
