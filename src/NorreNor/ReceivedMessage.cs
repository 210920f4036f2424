namespace NorreNor
{
	/// <summary>
	/// One message from the server as NetClient.FrameMove hands it to the attached stubs: the
	/// frame's rmi_id and its whole body.
	/// </summary>
	public class ReceivedMessage
	{
		public int rmi_id;
		public byte[] buffer;
	}
}
