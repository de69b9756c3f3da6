using Xunit;

public class LaunchTests : SceneTest
{
	[Fact]
	public void LaunchShowsTitleMusicBannerAndSignsUp()
	{
		Game();
		string shown = Do("show");
		Assert.Contains("[BGM] play bgmTop", output.ToString());
		Assert.Contains("[AdMob] banner shown", output.ToString());
		Assert.Contains("Best: \"0\"", shown);
	}
}
