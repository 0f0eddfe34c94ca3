/// <summary>
/// Ids of the nine panels Scenes builds, also naming their animations.
/// </summary>
public enum HTSequenceId
{
	MainMenuScreen,
	NickScreen,
	GamePlayScreen,
	PauseScreen,
	GameOverScreen,
	ScoreScreen,
	PremiumScreen,
	TutorialScreen,
	LoadingScreen
}
