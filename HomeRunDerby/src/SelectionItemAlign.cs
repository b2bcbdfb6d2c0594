/*
 * Gives two alignments for a selection item: Left is 0 and Center is 1.
 */
namespace HomeRunDerby
{
	public enum SelectionItemAlign
	{
		Left = 0,
		Center = 1
	}
}
