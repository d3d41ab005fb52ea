/*
 * Platform-supplied base URL given to web views showing bundled HTML.
 */
namespace Dr.SybeLia
{
	public interface IBaseUrl {string Get(); }
}
