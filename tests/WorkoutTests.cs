/*
 * Drives the main page through User to the result page, and builds ResultPage directly for the
 * four progress bands. AssertRecommendationFitsItsReps reads the recommendation line, checks that
 * its reps lie in range and recomputes its weight from Workout11RM at (102.78 - 2.78 × reps)
 * percent. That way the randomly drawn reps can be checked without fixing them.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Dr.SybeLia;
using Phone;
using Xamarin.Forms;
using Xunit;

public class WorkoutTests
{
    static DataHolder Data => DataHolder.Instance;

    static void AssertRecommendationFitsItsReps(string shown, int fewestReps, int mostReps)
    {
        Match recommendation = Regex.Match(shown, @"- Do ([\d.]+) (kg|lbs) for (\d+) reps");
        int reps = int.Parse(recommendation.Groups[3].Value);
        Assert.InRange(reps, fewestReps, mostReps);
        // With 110 kg at 10 reps and 5 reps drawn, 110 / 0.7498 × 0.8888 ≈ 130.39.
        var weight = new MultiUnityWeight(Data.Workout11RM.Kg * (decimal)(102.78 - 2.78 * reps) / 100, WeightUnities.Kg);
        decimal expected = recommendation.Groups[2].Value == "kg" ? weight.Kg : weight.Lb;
        Assert.Equal(expected.ToString("0.00", CultureInfo.InvariantCulture), recommendation.Groups[1].Value);
    }

    /// <summary>On the main page, with reps left at 10: the weights of workouts 3, 2 and 1, the unit, then the recommendation button.</summary>
    static void EnterWorkouts(string unit, params string[] weights)
    {
        User.Launch(tutorialDone: true, emailStored: true);
        foreach (string weight in weights)
            User.Does("type", "entry: (Weight)", weight);
        User.Does("tap", "button: " + unit);
        User.Does("tap", "button: Get my recommendation");
    }

    [Fact]
    public void WorkoutsInKgGiveTheChartProgressAndRecommendation()
    {
        EnterWorkouts("kg", "100", "100", "110");
        Assert.IsType<WaitPage>(Screen.Current);

        User.WaitFor<ResultPage>();
        string screen = User.Sees();
        // 100 and 110 kg at 10 reps give 133.37 and 146.71, and 146.71 over 133.37 is 10% up.
        Assert.Contains("plot: Your 1RM progression: (1, 133.37) (2, 133.37) (3, 146.71)", screen);
        Assert.Contains("background #FF00CC00", screen);
        Assert.Contains("label: Your 1RM has improved 10%", screen);
        AssertRecommendationFitsItsReps(screen, 4, 6);

        User.Does("tap", "button: Restart");
        Assert.IsType<MainPage>(Screen.Current);
    }

    [Fact]
    public void DecimalWeightsInLbAreReadWhateverTheSeparator()
    {
        // In the invariant culture a comma is not the decimal separator, so reading 80,5 as 80.5
        // must come from the app itself.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EnterWorkouts("lb", "80.5", "80,5", "90");

        Assert.Equal((80.5m, 80.5m, WeightUnities.Lb), (Data.Weight3.Entered, Data.Weight2.Entered, Data.Weight1.Unity));
        User.WaitFor<ResultPage>();
        // The points stay in lb: 80.5 / 0.7498 ≈ 107.36 and 90 / 0.7498 ≈ 120.03.
        Assert.Contains("plot: Your 1RM progression: (1, 107.36) (2, 107.36) (3, 120.03)", User.Sees());
        AssertRecommendationFitsItsReps(User.Sees(), 4, 6);
    }

    [Fact]
    public void MissingWeightShowsAnAlertAndStoresNothing()
    {
        // User.Launch leaves the weights alone, so 42 surviving shows that the first entered 100
        // was not stored into Weight3.
        Data.Weight3 = new MultiUnityWeight(42, WeightUnities.Kg);
        EnterWorkouts("kg", "100", "100");

        Assert.Contains("alert: Weight error | Please enter weights | [OK]", Screen.Out.ToString());
        Assert.Equal(42, Data.Weight3.Entered);
        Assert.IsType<MainPage>(Screen.Current);
    }

    [Theory]
    [InlineData(110, "improved 10%", "You're improving fast", "#FF00CC00", "#FF000000")]
    [InlineData(105, "improved 5%", "You're improving steadily", "#FF005100", "#FFFFFFFF")]
    [InlineData(101, "improved 1%", "Hmm... Your progress has slowed down", "#FFFFC107", "#FF000000")]
    [InlineData(100.05, "changed 0.05%", "Uh oh, your progress has stalled", "#FFFF0000", "#FF000000")]
    public void EachProgressBandHasItsMessageAndColours(double lastKg, string progress, string message, string background, string text)
    {
        User.Launch(tutorialDone: true, emailStored: true);
        Data.WeightUnity = WeightUnities.Kg;
        Data.Weight2 = new MultiUnityWeight(100, WeightUnities.Kg);
        Data.Weight1 = new MultiUnityWeight((decimal)lastKg, WeightUnities.Kg);
        // With equal reps the progress is just the weight ratio: 101 over 100 is 1%, and 100.05
        // over 100 is 0.05%.
        Data.Reps3 = Data.Reps2 = Data.Reps1 = 10;

        // Ten pages give the random recommendation ten chances to leave 4 to 6 reps, while the
        // fixed texts must stay the same on every page.
        for (int page = 0; page < 10; page++)
        {
            var result = new ResultPage();
            Assert.Equal("Your 1RM has " + progress, result.FindByName<Label>("lblResult1").Text);
            Assert.Equal(message, result.FindByName<Label>("lblResult2").Text);
            Assert.Equal(background, result.FindByName<StackLayout>("slResult").BackgroundColor.ToHex());
            Assert.Equal(text, result.FindByName<Label>("lblResult5").TextColor.ToHex());
            AssertRecommendationFitsItsReps(result.FindByName<Label>("lblResult4").Text, 4, 6);
        }
    }
}
