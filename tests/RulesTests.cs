/*
 * Checks the values DataHolder derives, on the shared DataHolder.Instance, plus one save to the
 * data file and ResultPage.DoFormat. Workouts sets all six weights and reps, so no earlier test's
 * values leak in. The expected values fit a weight divided by (102.78 - 2.78 × reps) / 100: 100 kg
 * at 10 reps gives 100 / 0.7498 ≈ 133.37.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dr.SybeLia;
using Newtonsoft.Json;
using Xunit;

public class RulesTests
{
    static DataHolder Data => DataHolder.Instance;

    static void Workouts(decimal kg3, int reps3, decimal kg2, int reps2, decimal kg1, int reps1)
    {
        Data.Weight3 = new MultiUnityWeight(kg3, WeightUnities.Kg);
        Data.Weight2 = new MultiUnityWeight(kg2, WeightUnities.Kg);
        Data.Weight1 = new MultiUnityWeight(kg1, WeightUnities.Kg);
        Data.Reps3 = reps3;
        Data.Reps2 = reps2;
        Data.Reps1 = reps1;
    }

    [Fact]
    public void OneRepMaxOfEachWorkoutInKgAndLb()
    {
        Workouts(100, 10, 0, 1, 60, 1);
        // 220.462 lb is 100 kg, so workout 2 at 10 reps matches workout 3, and 133.37 kg × 2.20462
        // ≈ 294.03 lb.
        Data.Weight2 = new MultiUnityWeight(220.462m, WeightUnities.Lb);
        Data.Reps2 = 10;

        Assert.Equal(133.37m, Math.Round(Data.Workout31RM.Kg, 2));
        Assert.Equal(294.03m, Math.Round(Data.Workout31RM.Lb, 2));
        Assert.Equal(133.37m, Math.Round(Data.Workout21RM.Kg, 2));
        Assert.Equal(60m, Math.Round(Data.Workout11RM.Kg, 6));
    }

    [Fact]
    public void OneRMProgressIsThePercentFromWorkout2ToWorkout1()
    {
        Workouts(100, 1, 120, 1, 132, 1);
        // At 1 rep the factor is 100 / 100, so each 1RM equals its weight, and 132 over 120 is 10%
        // up.
        Assert.Equal(10m, Math.Round(Data.OneRMProgress, 6));
    }

    [Theory]
    [InlineData(10, 10, 11, 11)]
    [InlineData(0, 0, 0, 1)]
    public void RepsAverageRoundsUpAndLiftsZeroToOne(int reps3, int reps2, int reps1, int average)
    {
        // Reps of 10, 10 and 11 average 10.33, which rounds up to 11; three zeros average 0, which
        // is lifted to 1.
        Workouts(100, reps3, 100, reps2, 100, reps1);
        Assert.Equal(average, Data.RepsAverage);
    }

    [Fact]
    public async Task SaveWritesTheDataFileThatInstanceReadsBack()
    {
        Workouts(100, 8, 105, 9, 110.5m, 7);
        Data.email = "saved@example.com";
        Data.WeightUnity = WeightUnities.Kg;

        await Data.Save();
        DataHolder read = JsonConvert.DeserializeObject<DataHolder>(User.Stored("email", "saved@example.com"));

        Assert.Equal(("saved@example.com", WeightUnities.Kg, 110.5m, WeightUnities.Kg, 7, 9),
            (read.email, read.WeightUnity, read.Weight1.Entered, read.Weight1.Unity, read.Reps1, read.Reps2));
    }

    [Theory]
    [InlineData(1, new[] { 2, 3 })]
    [InlineData(7, new[] { 3, 4, 11, 12 })]
    public void RecommendedRepsCoverTheirWholeRange(int reps, int[] range)
    {
        Workouts(100, reps, 100, reps, 100, reps);
        var seen = new SortedSet<int>();
        // With 400 draws, missing one of four values is very unlikely, so seen should end up
        // holding the whole range.
        for (int draw = 0; draw < 400; draw++)
        {
            Recommendation recommendation = Data.Recommandation;
            seen.Add(recommendation.NbReps);
            Assert.Equal(Data.Workout11RM.Kg * (decimal)(102.78 - 2.78 * recommendation.NbReps) / 100, recommendation.Weight.Kg);
        }
        Assert.Equal(range, seen.ToArray());
    }

    [Theory]
    [InlineData(4.999, "5")]
    [InlineData(5.25, "5.25")]
    public void DoFormatRoundsToWholeNumbersOnlyWhenTheDecimalsDo(double number, string shown)
    {
        Assert.Equal(shown, ResultPage.DoFormat(number));
    }
}
