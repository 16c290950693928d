// Stand-in for the game's sound system: whether effects and music are on.
public class SoundController
{
	public static readonly SoundController Instance = new SoundController();

	public bool EffectsEnabled = true;
	public bool MusicEnabled = true;
}
