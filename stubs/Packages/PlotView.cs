// Replacement for OxyPlot.Xamarin.Forms, which no registry serves here: PlotView, a View holding
// the PlotModel that a platform renderer draws.
namespace OxyPlot.Xamarin.Forms
{
    public class PlotView : global::Xamarin.Forms.View
    {
        public PlotModel Model { get; set; }
    }
}
