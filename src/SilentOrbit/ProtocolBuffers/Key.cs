namespace SilentOrbit.ProtocolBuffers
{
	/// <summary>
	/// A field key as it stands on the wire: the varint (Field &lt;&lt; 3) | WireType.
	/// </summary>
	public class Key
	{
		public uint Field { get; set; }
		public Wire WireType { get; set; }

		public Key(uint field, Wire wireType)
		{
			Field = field;
			WireType = wireType;
		}
	}
}
