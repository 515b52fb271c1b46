// Replacement of the DevComponents DotNetBar control library, written from the plug-in's calls.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class DataGridViewX : DataGridView
    {
    }

    /// <summary>A column of doubles, edited as text.</summary>
    public class DataGridViewDoubleInputColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewDoubleInputColumn()
        {
            ValueType = typeof(double);
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public double Increment { get; set; } = 1.0;

        public override object Clone()
        {
            var column = (DataGridViewDoubleInputColumn)base.Clone();
            column.Increment = Increment;
            return column;
        }
    }

    /// <summary>A column of read-only labels.</summary>
    public class DataGridViewLabelXColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewLabelXColumn()
        {
            ReadOnly = true;
        }
    }
}
