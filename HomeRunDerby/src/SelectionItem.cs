#region Using Statements
#endregion

namespace HomeRunDerby
{
    /// <summary>
    /// An item that can be selected, with its text, value and alignment.
    /// </summary>
    public class SelectionItem
    {
        public string Text;
        public object Value;
        public SelectionItemAlign Align;

        public SelectionItem(string text, object value, SelectionItemAlign align)
        {
            Text = text;
            Value = value;
            Align = align;
        }
    }
}
