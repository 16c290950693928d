using System;

namespace ZentaRia.Utility
{
	public static class TimeUtility
	{
		/// <summary>
		/// The current time in UTC, which the game's timers and stored times use.
		/// </summary>
		public static DateTime UtcNow
		{
			get { return DateTime.UtcNow; }
		}
	}
}
