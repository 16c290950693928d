// Stand-in for the game's stamina system: how long until the player's stamina is full again.
using System;

public static class StaminaController
{
	public static TimeSpan TimeToRestoreStamina { get; set; }
}
