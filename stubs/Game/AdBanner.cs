// Stand-in for the game's wrapper of its ad network: no ads are fetched. It records what it was
// asked; a shown ad stays up until it is hidden, which closes it and runs its callback.
using System;
using System.Collections.Generic;

public class AdBanner
{
	public enum AdBannerType
	{
		Bottom,
		FullScreen,
	}

	public const int BannerTypesCount = 2;

	public static readonly List<string> Asked = new List<string>();

	Action _closedCallback;

	public AdBanner(AdBannerType bannerType)
	{
		BannerType = bannerType;
	}

	public AdBannerType BannerType { get; private set; }

	public bool IsShowing { get; private set; }

	public bool Show(Action closedCallback)
	{
		Asked.Add("Show " + BannerType);
		_closedCallback = closedCallback;
		IsShowing = true;
		return true;
	}

	public void Hide()
	{
		Asked.Add("Hide " + BannerType);
		IsShowing = false;
		var callback = _closedCallback;
		_closedCallback = null;
		if (callback != null)
			callback();
	}

	public void Update()
	{
	}
}
