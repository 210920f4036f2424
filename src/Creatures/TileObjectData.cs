namespace Creatures
{
	/// <summary>
	/// 비공개 될 수 있도록 구조체로!
	/// </summary>
	public struct TileObjectData
	{
		// 타일 아이디
		public int _tileId;
		// 오브젝트(생명체) 아이디
		public int _objectId;
	}
}
