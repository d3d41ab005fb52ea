// Plain stand-in for OxyPlot.Xamarin.Forms' Android renderer: Init registers with the phone's
// Screen how a PlotView is shown, as its title and the points of its line series.
using System.Globalization;
using System.Linq;
using OxyPlot.Series;

namespace OxyPlot.Xamarin.Forms.Platform.Android
{
    public static class PlotViewRenderer
    {
        public static void Init()
        {
            Phone.Screen.Renderers[typeof(PlotView)] = view =>
            {
                PlotModel model = ((PlotView)view).Model;
                if (model == null)
                    return "plot: (empty)";
                var points = model.Series.OfType<LineSeries>().SelectMany(series => series.Points)
                    .Select(point => string.Format(CultureInfo.InvariantCulture, "({0}, {1:0.00})", point.X, point.Y));
                return "plot: " + model.Title + ": " + string.Join(" ", points);
            };
        }
    }
}
