// Stand-in for the game's social network sign-in: the current player of the game's own (internal) network.
public interface IPlayerProfile
{
	string SocialNetworkId { get; set; }
	int InternalNetworkId { get; set; }
}

public static class SocialNetworkManager
{
	public static readonly SocialNetworkController InternalSocialNetworkController = new SocialNetworkController();

	public class SocialNetworkController
	{
		public IPlayerProfile CurrentPlayer { get; set; } = new PlayerProfile();
	}

	class PlayerProfile : IPlayerProfile
	{
		public string SocialNetworkId { get; set; }
		public int InternalNetworkId { get; set; }
	}
}
