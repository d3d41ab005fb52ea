/*
 * Platform-supplied loader that returns an HTML file's text by name.
 */
using System;

namespace Dr.SybeLia
{
	public interface ILoadHtml { string LoadHtml(String filename); }
}
