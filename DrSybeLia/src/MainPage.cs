/*
 * Collects three weights and three rep counts into the shared DataHolder, then opens WaitPage.
 * Each slider writes its rounded-up value to DataHolder and to its label as it moves. The Lb and
 * Kg buttons act as a two-way toggle that recolours both buttons and sets the page's unit field.
 * That unit starts from the stored one and goes back to DataHolder only when a recommendation is
 * requested, along with the weights tagged in that unit.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Dr.SybeLia
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Only the toggle buttons change this field, so switching units without requesting a
        /// recommendation leaves the stored unit as it was.
        /// </summary>
        WeightUnities _currentUnity = DataHolder.Instance.WeightUnity;

        public MainPage()
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);

            sldReps3.Value = 10;
            sldReps3.Minimum = 1;

            sldReps2.Value = 10;
            sldReps2.Minimum = 1;

            sldReps1.Value = 10;
            sldReps1.Minimum = 1;

            // The click handlers are called directly with null arguments; they ignore sender and
            // e, so this only applies the colours for the stored unit.
            if (this._currentUnity == WeightUnities.Kg)
                this.btnKgClicked(null, null);
            else
                this.btnLbClicked(null, null);
        }

        #region Events managment
        public void OnReps3ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // Math.Ceiling rounds the slider's double upward, so 7.2 becomes 8 and 7.0 stays 7;
            // the label then reads the value back from DataHolder.
            var intValue = Convert.ToInt32(Math.Ceiling(e.NewValue));
            DataHolder.Instance.Reps3 = intValue;

            lblReps3.Text = string.Format("{0} reps", DataHolder.Instance.Reps3);
        }

        public void OnReps2ValueChanged(object sender, ValueChangedEventArgs e)
        {
            var intValue = Convert.ToInt32(Math.Ceiling(e.NewValue));
            DataHolder.Instance.Reps2 = intValue;

            lblReps2.Text = string.Format("{0} reps", DataHolder.Instance.Reps2);
        }

        public void OnReps1ValueChanged(object sender, ValueChangedEventArgs e)
        {
            var intValue = Convert.ToInt32(Math.Ceiling(e.NewValue));
            DataHolder.Instance.Reps1 = intValue;

            lblReps1.Text = string.Format("{0} reps", DataHolder.Instance.Reps1);
        }


        public void btnGetRecommendationClicked(object sender, EventArgs e)
        {
            // Only null or empty fields are rejected here; text with letters or just spaces goes
            // on to the conversions below.
            if (string.IsNullOrEmpty(eWeight3.Text) ||
                string.IsNullOrEmpty(eWeight2.Text) ||
                string.IsNullOrEmpty(eWeight1.Text))
            {
                DisplayAlert("Weight error", "Please enter weights", "OK");
                return;
            }

            // The unit is stored together with the weights, so DataHolder keeps the unit those
            // numbers were typed in.
            DataHolder.Instance.WeightUnity = this._currentUnity;

            // Commas are turned into dots and spaces removed, then parsed with the invariant culture,
            // so "80.5" and "80,5" both give 80.5 on any device; text that still fails to parse
            // throws here.
            DataHolder.Instance.Weight3 = new MultiUnityWeight(Convert.ToDecimal(eWeight3.Text.Replace(",", ".").Replace(" ", string.Empty), CultureInfo.InvariantCulture), this._currentUnity);            
            DataHolder.Instance.Weight2 = new MultiUnityWeight(Convert.ToDecimal(eWeight2.Text.Replace(",", ".").Replace(" ", string.Empty), CultureInfo.InvariantCulture), this._currentUnity);            
            DataHolder.Instance.Weight1 = new MultiUnityWeight(Convert.ToDecimal(eWeight1.Text.Replace(",", ".").Replace(" ", string.Empty), CultureInfo.InvariantCulture), this._currentUnity);

            Page nextPage = new WaitPage();
            // PushAsync is not awaited, so the handler returns before the navigation finishes.
            Navigation.PushAsync(nextPage);
        }

        /// <summary>
        /// Only the colours and the unit field change; weights already typed keep their numbers and
        /// are read in the new unit.
        /// </summary>
        public void btnLbClicked(object sender, EventArgs e)
        {
            btnLb.BackgroundColor = Color.Blue;
            btnKg.BackgroundColor = Color.Transparent;

            btnLb.TextColor = Color.White;
            btnKg.TextColor = Color.Blue;

            this._currentUnity = WeightUnities.Lb;
        }

        public void btnKgClicked(object sender, EventArgs e)
        {
            btnKg.BackgroundColor = Color.Blue;
            btnLb.BackgroundColor = Color.Transparent;

            btnKg.TextColor = Color.White;
            btnLb.TextColor = Color.Blue;

            this._currentUnity = WeightUnities.Kg;
        }
        #endregion
    }
}
