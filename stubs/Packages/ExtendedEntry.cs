// Replacement for XLabs.Forms, which no registry serves here: ExtendedEntry, the Entry that
// CustomExtendedEntry derives from.
namespace XLabs.Forms.Controls
{
    public class ExtendedEntry : Xamarin.Forms.Entry
    {
    }
}
