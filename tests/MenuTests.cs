using Xunit;

public class MenuTests
{
    [Fact]
    public void IntroStoryEndsInTheGameScene()
    {
        string output = Play.Run("click UIManager.Play", "wait 90");
        Assert.True(output.IndexOf("Before our lands were invaded") < output.IndexOf("And now they come here."));
        Assert.True(output.IndexOf("And now they come here.") < output.IndexOf("Scene 1 loaded"));
    }
}
