using System.Collections.Generic;

namespace EvviRio.AppCode.Controls.Code
{
    /// <summary>
    /// The fields a DetailPanel shows, in order.
    /// </summary>
    public class FieldDef
    {
        public List<FieldDetail> fields = new List<FieldDetail>();
    }

    /// <summary>
    /// One row of a DetailPanel: the property ColName shown as Label, or ConstantValue when set.
    /// </summary>
    public class FieldDetail
    {
        public string ColName { get; set; }
        public string Label { get; set; }
        public bool DisplayEmpty { get; set; } = true;
        public string Value { get; set; }
        public Dictionary<string, string> Translator { get; set; }
        public string ConstantValue { get; set; }
        public int Width { get; set; }
    }
}
