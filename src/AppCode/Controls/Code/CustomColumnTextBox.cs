/*
 * Paints a DataGrid text column with a background colour chosen from the row's data. For each cell
 * it uses reflection to read the property of the bound row object named by the ColorColumn. It
 * compares that value as text with the ColorColumn's entries and paints with the first matching
 * entry's colour, or with the default colour when none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using EvviRio.Properties;


namespace EvviRio.AppCode.Controls.Code
{
    class CustomColumnTextBox : DataGridTextBoxColumn
    {

        private ColorColumn colorColumn = null;

        public CustomColumnTextBox(ColorColumn _colorColumn)
        {
            colorColumn = _colorColumn;           
        }
        
        /// <summary>
        /// Property names are compared case-insensitively, but the value must equal an entry's
        /// Value exactly as text, so a property holding 3 matches an entry "3". If no property has
        /// the name, or any step throws (for example on a null value), the caller's backBrush is
        /// used unchanged.
        /// </summary>
        protected override void Paint(Graphics g,
            Rectangle bounds,
            CurrencyManager source,
            int rowNum,
            Brush backBrush,
            Brush foreBrush,
            bool alignToRight)
        {
            SolidBrush cellBrush = null;
            try
            {
                Type dataItemType = Type.GetType(source.List[rowNum].GetType().FullName);
                System.Reflection.PropertyInfo[] pi = dataItemType.GetProperties();
                IEnumerable<System.Reflection.PropertyInfo> pp = pi.Where(d => d.Name.ToUpper() == colorColumn.Name.ToUpper());
                if (pp.Any())
                {
                    var v = pp.First().GetValue(source.List[rowNum], null).ToString();
                    var colors = colorColumn.Value.Where(d => d.Value == v);
                    if (colors.Any())
                    {
                        backBrush = cellBrush = new SolidBrush(colors.First().Color);
                    }
                    else
                    {
                        backBrush = cellBrush = new SolidBrush(colorColumn.DefaultColor);
                    }
                }
            }
            catch
            {
            }
            base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
            // Only the brush created here is disposed, and only after the base paint has used it;
            // the brush passed in belongs to the caller.
            if (cellBrush != null) cellBrush.Dispose();
        }


        

    }


}
