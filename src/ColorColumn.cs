/*
 * Describes the colors of one grid column: a default color and one color for each listed cell
 * value.
 */
using System.Collections.Generic;

namespace EvviRio
{
    public class ColorColumn
    {
        public string Name { get; set; }
        public System.Drawing.Color DefaultColor { get; set; }
        public List<ValueColorColumn> Value { get; set; }
    }
    public class ValueColorColumn
    {
        public string Value { get; set; }
        public System.Drawing.Color Color { get; set; }
    }

}
