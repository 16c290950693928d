namespace UniversalLib
{
	public enum ProgressHandling
	{
		None,
		/// <summary>
		/// Will try to use server progress and will fail if server is not available
		/// </summary>
		UseServerProgress,
		/// <summary>
		/// Will try to use client progress and will fail if there's not network connection
		/// </summary>
		UseClientProgress
	}
}
