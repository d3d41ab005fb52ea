/*
 * Checks which page the app opens from the stored tutorial and email flags, the tutorial's paging
 * through to its Try it button, and that sleep saves while resume picks the page again.
 */
using System;
using System.IO;
using Dr.SybeLia;
using Phone;
using Plugin.Connectivity;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Without a network the app is expected to open MainPage instead of LoginPage, so this
    /// expectation follows this machine's connection.
    /// </summary>
    static Type LoginWhenConnected => CrossConnectivity.Current.IsConnected ? typeof(LoginPage) : typeof(MainPage);

    [Fact]
    public void FirstPageFollowsTheStoredState()
    {
        User.Launch(tutorialDone: false, emailStored: true);
        // Screen.Current descends into navigation and carousel pages, so the tutorial appears as
        // the parent of the page shown.
        Assert.IsType<TutorialPage>(Screen.Current.Parent);
        User.Launch(tutorialDone: true, emailStored: true);
        Assert.IsType<MainPage>(Screen.Current);
        User.Launch(tutorialDone: true, emailStored: false);
        Assert.IsType(LoginWhenConnected, Screen.Current);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TutorialPagesThroughToTryIt(bool emailStored)
    {
        User.Launch(tutorialDone: false, emailStored);
        User.Does("tap", "button: Next");
        User.Does("tap", "button: Previous");
        Assert.Equal("Page0", Screen.Current.Title);
        string[] assets = { "tuto_weight.html", "tuto_reps.html", "tuto_3times.html", "tuto_chart.html", "tuto_reco.html" };
        for (int page = 1; page <= 7; page++)
        {
            User.Does("tap", "button: Next");
            Assert.Equal("Page" + page, Screen.Current.Title);
            // assets[page - 3] maps page 3 to the first file and page 7 to the fifth.
            if (page >= 3)
                Assert.Contains("web view: " + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", assets[page - 3])).Trim(), User.Sees());
        }

        User.Does("tap", "button: Try it");

        Assert.NotNull(User.Stored("TutorialDone", true));
        Assert.IsType(emailStored ? typeof(MainPage) : LoginWhenConnected, Screen.Current);
    }

    [Fact]
    public void SleepSavesAndResumePicksThePageAgain()
    {
        User.Launch(tutorialDone: true, emailStored: true);
        DataHolder.Instance.Reps1 = 7;
        // Deleting the file means only a save made by sleep can satisfy Stored.
        File.Delete(User.DataFile);

        Screen.Do("sleep");
        Assert.NotNull(User.Stored("Reps1", 7));

        // The flag is changed in memory only, so the page after resume follows the in-memory
        // value.
        DataHolder.Instance.TutorialDone = false;
        Screen.Do("resume");
        Assert.IsType<TutorialPage>(Screen.Current.Parent);
    }
}
