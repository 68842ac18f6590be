/*
 * Holds two public integer widths: record width and row header width.
 */
namespace Navigator
{
	public class vgcSettings
	{
		public int RecordWidth;
		public int RowHeaderWidth;
	}
}
