/*
 * Subclass of the XLabs extended entry that adds no members or behaviour of its own.
 */
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace Dr.SybeLia
{
	public class CustomExtendedEntry : ExtendedEntry
	{
		public CustomExtendedEntry()
		{
		}
	}
}
