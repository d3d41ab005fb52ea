/*
 * Shows how a lifter's one-rep max has moved over three workouts and what to do next. The
 * constructor starts a background save of the shared data, plots the three stored 1RM values in
 * the stored unit, and fills the result labels from the stored progress percentage and
 * recommendation. Everything is read from DataHolder.Instance, so those values must be set before
 * the page is built. The x-axis labels come from _formatter and the progress figure from DoFormat.
 * The restart handler clears the pages below this one and pushes a new MainPage.
 */
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Dr.SybeLia
{
    public partial class ResultPage : ContentPage
    {
        /// <summary>
        /// All the work happens in the constructor, so the page shows the shared values as they are
        /// at creation; later changes to DataHolder.Instance do not redraw it.
        /// </summary>
        public ResultPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);

            // Saving runs on a background task so the page builds without waiting on storage;
            // nothing awaits it, so a failure inside the save is not reported here.
            var t = new Task(() =>
            {
                // This may run at the same time as the reads below, since both use the same shared
                // instance and nothing waits for the task.
                DataHolder.Instance.Save();               
            });
            t.Start();

            var plotModel1 = new PlotModel
            {
                Title = "Your 1RM progression",
                Subtitle = "for the 3 last workouts",
                Background = OxyColors.LightYellow,
                PlotAreaBackground = OxyColors.LightGray
            };

            List<decimal> data;
            // The unit chosen on the input page decides whether the Kg or Lb side of each stored
            // weight is read; the same test is repeated for the points and for the recommendation.
            if (DataHolder.Instance.WeightUnity == WeightUnities.Kg)
            {
                // The list runs oldest to newest (workout 3, then 2, then 1), matching the x
                // positions 1 to 3 used for the series and the axis labels.
                data = new List<decimal>() { 
                    DataHolder.Instance.Workout31RM.Kg, 
                    DataHolder.Instance.Workout21RM.Kg, 
                    DataHolder.Instance.Workout11RM.Kg 
                };
            }
            else
            {
                data = new List<decimal>() { 
                    DataHolder.Instance.Workout31RM.Lb, 
                    DataHolder.Instance.Workout21RM.Lb, 
                    DataHolder.Instance.Workout11RM.Lb 
                };
            }           


            // Axis bounds snap to whole tens around the data: a 1RM range of 83.4 to 97.2 gives
            // min 80 and max 100, and the padding below makes the axis 75 to 105.
            double min = Convert.ToDouble(Math.Floor(data.Min() / 10) * 10);
            // Floor and Ceiling work on the decimal values before conversion. If all three values
            // equal a multiple of ten, such as 90, min and max are both 90, and the padding still
            // gives an axis of 85 to 95.
            double max = Convert.ToDouble(Math.Ceiling(data.Max() / 10) * 10);

            // Pan and zoom are switched off just below, as they are for the x axis, so the view
            // stays fixed to these bounds.
            var yAxis = new LinearAxis
            {
                Position = AxisPosition.Left,
                Minimum = min - 5,
                Maximum = max + 5
            };

            // The x axis spans 0.5 to 3.5 so the three points at x = 1, 2 and 3 sit inside the
            // plot rather than on its borders.
            var xAxis = new LinearAxis
            {
                Position = AxisPosition.Bottom,
                Minimum = 0.5,
                Maximum = 3.5,
                MinorStep = 1,
                LabelFormatter = _formatter,
                IsPanEnabled = false,
                IsZoomEnabled = false
            };

            yAxis.IsPanEnabled = false;
            yAxis.IsZoomEnabled = false;

            plotModel1.Axes.Add(yAxis);
            plotModel1.Axes.Add(xAxis);

            // In the label format, index 1 is the point's y value, so each marker shows its 1RM
            // with two decimals: 92.5 is shown as 92.50.
            var lineSerie1 = new LineSeries
            {
                Color = OxyColors.SkyBlue,
                MarkerType = MarkerType.Circle,
                MarkerSize = 6,
                MarkerStroke = OxyColors.White,
                MarkerFill = OxyColors.SkyBlue,
                MarkerStrokeThickness = 1,
                LabelFormatString = "{1:0.00}"
            };

            // The points use the same order and unit as the data list, so the y range computed
            // from that list covers every plotted point.
            if (DataHolder.Instance.WeightUnity == WeightUnities.Kg)
            {
                lineSerie1.Points.Add(new DataPoint(1, Convert.ToDouble(DataHolder.Instance.Workout31RM.Kg)));
                lineSerie1.Points.Add(new DataPoint(2, Convert.ToDouble(DataHolder.Instance.Workout21RM.Kg)));
                lineSerie1.Points.Add(new DataPoint(3, Convert.ToDouble(DataHolder.Instance.Workout11RM.Kg)));
            }
            else
            {
                lineSerie1.Points.Add(new DataPoint(1, Convert.ToDouble(DataHolder.Instance.Workout31RM.Lb)));
                lineSerie1.Points.Add(new DataPoint(2, Convert.ToDouble(DataHolder.Instance.Workout21RM.Lb)));
                lineSerie1.Points.Add(new DataPoint(3, Convert.ToDouble(DataHolder.Instance.Workout11RM.Lb)));
            }
            
            plotModel1.Series.Add(lineSerie1);

            plotView.Model = plotModel1;

            // The recommended weight and rep count appear the same way in every band below; only
            // the wording, background and text colour change.
            Recommendation recommendation = DataHolder.Instance.Recommandation;
            string WeightDisplay;
            if (DataHolder.Instance.WeightUnity == WeightUnities.Kg)
            {
                // Two decimals are always shown, using the device culture's separator, so 60
                // becomes 60.00 kg.
                WeightDisplay = string.Format("{0:0.00} kg", recommendation.Weight.Kg);
            }
            else
            {
                WeightDisplay = string.Format("{0:0.00} lbs", recommendation.Weight.Lb);
            }           

            // The bands are checked from highest to lowest, so each later test only sees values
            // below the previous threshold: 7.5 and up, 2 to 7.5, 0.1 to 2, then anything under
            // 0.1, including negative progress.
            if ((double)DataHolder.Instance.OneRMProgress >= 7.5)
            {
                // DoFormat drops decimals that round to zero, so a progress of 8 reads "8%" rather
                // than "8.00%".
                lblResult1.Text = string.Format("Your 1RM has improved {0}%", DoFormat((double)DataHolder.Instance.OneRMProgress));
                lblResult2.Text = "You're improving fast";
                lblResult21.Text = "and you seem to recover well";
                lblResult22.Text = "Great!";
                lblResult3.Text = "Dr. Max recommends you:";
                lblResult4.Text = string.Format("- Do {0} for {1} reps", WeightDisplay, recommendation.NbReps);
                lblResult5.Text = "- Push hard and do 1 more set than last workout";
                // The bright green background takes black text, while the next band's dark green
                // takes white text to keep contrast.
                slResult.BackgroundColor = Color.FromHex("00CC00");

                Color cl = Color.Black;
                lblResult1.TextColor = cl;
                lblResult2.TextColor = cl;
                lblResult21.TextColor = cl;
                lblResult22.TextColor = cl;
                lblResult3.TextColor = cl;
                lblResult4.TextColor = cl;
                lblResult5.TextColor = cl;
            }
            else if ((double)DataHolder.Instance.OneRMProgress >= 2 && (double)DataHolder.Instance.OneRMProgress < 7.5)
            {
                lblResult1.Text = string.Format("Your 1RM has improved {0}%", DoFormat((double)DataHolder.Instance.OneRMProgress));
                lblResult2.Text = "You're improving steadily";
                lblResult21.Text = "and you seem to recover just fine";
                lblResult22.Text = "Good!";
                lblResult3.Text = "Dr. Max recommends you:";
                lblResult4.Text = string.Format("- Do {0} for {1} reps", WeightDisplay, recommendation.NbReps);
                lblResult5.Text = "- Do as many sets as last workout";
                slResult.BackgroundColor = Color.FromHex("005100");

                Color cl = Color.White;
                lblResult1.TextColor = cl;
                lblResult2.TextColor = cl;
                lblResult21.TextColor = cl;
                lblResult22.TextColor = cl;
                lblResult3.TextColor = cl;
                lblResult4.TextColor = cl;
                lblResult5.TextColor = cl;
            }
            else if ((double)DataHolder.Instance.OneRMProgress >= 0.1 && DataHolder.Instance.OneRMProgress < 2)
            {
                // A small positive value such as 0.05 misses this band and falls through to the
                // stalled message.
                lblResult1.Text = string.Format("Your 1RM has improved {0}%", DoFormat((double)DataHolder.Instance.OneRMProgress));
                lblResult2.Text = "Hmm... Your progress has slowed down";
                // The two extra lines are cleared because only the two upper bands give them text.
                lblResult21.Text = string.Empty;
                lblResult22.Text = string.Empty;
                lblResult3.Text = "Dr. Max recommends you:";
                lblResult4.Text = string.Format("- Do {0} for {1} reps", WeightDisplay, recommendation.NbReps);
                lblResult5.Text = "- Do 1 less set than last workout to deload";
                slResult.BackgroundColor = Color.FromHex("FFC107");

                Color cl = Color.Black;
                lblResult1.TextColor = cl;
                lblResult2.TextColor = cl;
                lblResult21.TextColor = cl;
                lblResult22.TextColor = cl;
                lblResult3.TextColor = cl;
                lblResult4.TextColor = cl;
                lblResult5.TextColor = cl;
            }
            else if ((double)DataHolder.Instance.OneRMProgress < 0.1)
            {
                // The wording says "changed" because the value may be negative: DoFormat(-1.5)
                // gives -1.50, shown as -1.50%.
                lblResult1.Text = string.Format("Your 1RM has changed {0}%", DoFormat((double)DataHolder.Instance.OneRMProgress));
                lblResult2.Text = "Uh oh, your progress has stalled";
                lblResult21.Text = string.Empty;
                lblResult22.Text = string.Empty;
                lblResult3.Text = "Dr. Max recommends you:";
                lblResult4.Text = string.Format("- Do {0} for {1} reps", WeightDisplay, recommendation.NbReps);
                lblResult5.Text = "- Do half the sets you normally would to deload";
                slResult.BackgroundColor = Color.Red;

                Color cl = Color.Black;
                lblResult1.TextColor = cl;
                lblResult2.TextColor = cl;
                lblResult21.TextColor = cl;
                lblResult22.TextColor = cl;
                lblResult3.TextColor = cl;
                lblResult4.TextColor = cl;
                lblResult5.TextColor = cl;
            }
        }

        /// <summary>
        /// Drops the decimals when they round to zero: 5.004 gives "5", while 5.25 stays "5.25".
        /// </summary>
        public static string DoFormat(double myNumber)
        {
            // Rounding to two places happens here, first, and decides which branch runs: 4.996
            // formats as 5.00, so the whole-number branch returns 5.
            var s = string.Format("{0:0.00}", myNumber);

            if (s.EndsWith("00"))
            {
                // Math.Round rounds exact halves to even, but any value reaching this branch is
                // within 0.005 of a whole number, so it rounds to that number.
                return ((int)Math.Round(myNumber)).ToString();
            }
            else
            {
                // A trailing zero that is not part of "00" is kept, so 5.1 stays "5.10".
                return s;
            }
        }

        #region Events managment
        /// <summary>
        /// Pushes a fresh input page on top of this one; the pages below this one are removed
        /// first, so restarting does not grow the navigation stack.
        /// </summary>
        public void OnBtnRestartClicked(object sender, EventArgs e)
        {
            // MainPage takes its starting unit from the shared data, so the new page opens with
            // the unit saved on the last recommendation.
            Page nextPage = new MainPage();
            // ToList copies the matching pages first, so RemovePage does not change the collection
            // that is being looped over.
            foreach (Page page in Navigation.NavigationStack.Where(page => page != this).ToList())
                Navigation.RemovePage(page);
            // Afterwards the stack holds this page with the new MainPage on top, and MainPage
            // hides its back button.
            Navigation.PushAsync(nextPage);
        }

        /// <summary>
        /// Only the exact tick values 1, 2 and 3 get a label; every other tick, including the 0.5
        /// and 3.5 ends, returns an empty string so no stray numbers appear.
        /// </summary>
        private static string _formatter(double d)
        {                        
            // The labels count back from the newest point, so x = 3, the most recent workout,
            // reads "1 workout back".
            if (d == 1)
                return "3 workouts back";
            if (d == 2)
                return "2 workouts back";
            if (d == 3)
                return "1 workout back";
            return string.Empty;
        }
        #endregion
    }
}
