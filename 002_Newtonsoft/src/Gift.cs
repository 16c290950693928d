/// <summary>
/// A gift one player sends another.
/// </summary>
public static class Gift
{
	/// <summary>
	/// Sent to the server as the underlying integer, so the numbers must stay as they are.
	/// </summary>
	public enum GiftType
	{
		Live = 0,
		Key = 1,
	}
}
