using Xunit;

// L5 (half): MySettings reads the user, the rights and the tokens from PlayerPrefs.
public class MySettingsTests
{
    [Fact]
    public void ReadsUserTokenAndRightsFromPrefs()
    {
        // TestHost.Init writes these prefs: usernick tester, userpublic 1, token tok-123 and
        // uptoken up-456.
        TestHost.Init();
        Assert.Equal("tester", MySettings.UserName);
        Assert.True(MySettings.CanEditThing);
        Assert.Equal("tok-123", MySettings.token);
        Assert.Equal("up-456", MySettings.uptoken);
    }
}
