/*
 * Holds two public values: a collapsed flag and a splitter position.
 */
namespace Navigator
{
	public class sccSettings
	{
		public bool Collapsed;
		public int SplitterPosition;
	}
}
