/// <summary>
/// Where an ad is asked for; AdsManager.ShowAds picks its rule by it.
/// </summary>
public enum Location {
	MainMenu,
	Garage,
	Preview,
	Pause,
	MissionEnd,
	Quit,
	MoreGames
}
