/*
 * Shows one object's fields as caption and value label pairs in a WinForms panel. SetLabels stores
 * the definition and the object, then fills each field's Value by reflection or from a constant.
 * SetEachLabel then disposes the old labels and stacks new ones from top to bottom. The caption
 * column takes the width of the widest caption, and each value's height follows its wrapped row
 * count. The stored _def and _obj let the Resize handler repeat both steps, at most four times for
 * the panel's lifetime. MaxWH and LabelWH carry the measured maximum sizes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using System.Reflection;

namespace EvviRio.AppCode.Controls
{
    public class DetailPanel : UserControl
    {
        private Controls.Code.FieldDef _def = null;
        private object _obj = null;
        private string _typeName = null;
        private System.ComponentModel.IContainer components = null;
        public DetailPanel()
        {
            InitializeComponent();
        }

        public void SetLabels<T>(Controls.Code.FieldDef def, object obj)
        {
            // SetValue resolves this namespace-qualified name with Type.GetType, so T must be
            // found that way, in the calling assembly or mscorlib.
            _typeName = typeof(T).Namespace + "." + typeof(T).Name;
            _def = def; _obj = obj;
            // For a null object, _obj is stored as null, so later resizes skip their rebuild.
            if (_obj != null)
            {
                SetValue(def, obj);
                SetEachLabel(def);
            }
            else
            {
                this.Clear();
            }
            Tools.Collect();
        }

        private void SetEachLabel(EvviRio.AppCode.Controls.Code.FieldDef def)
        {
            Clear();
            // _h is the top of the next row, starting 2 px down; x is the gap between the caption
            // column and the value.
            int _h = 2; int x = 3;
            MaxWH mx = this.CountMaxLabelWidth(def);
            // Values get the width left beside the caption column, less 25 px; at the designer
            // width of 502 with an 80 px column, that is 397.
            int _w = this.Width - mx.label.width - 25;
            foreach (Code.FieldDetail fd in def.fields)
            {
                Label l = GetDefaultLabel(fd.Label);
                Label v = GetDefaultValue(fd.Value);

                l.Width = mx.label.width;
                l.Height = mx.label.height;
                l.Location = new System.Drawing.Point(1, _h);

                v.Width = _w;
                double tx = CountRows(v);
                // Height is the tallest measured single-line value height times the wrapped rows,
                // so 15 px by 3 rows gives 45.
                var h = Convert.ToInt16(mx.value.height * tx);
                v.Height = h;
                // A field with an empty caption puts its value at the left edge instead of beside
                // the caption column.
                v.Location = new System.Drawing.Point(fd.Label != string.Empty ? mx.label.width + x : 1, _h);


                // A value that is empty or equals the zero-date text is left out and takes no
                // height, unless DisplayEmpty is set.
                if ((v.Text != "0000/00/00" && v.Text != string.Empty) || fd.DisplayEmpty)
                {
                    Controls.Add(l);
                    Controls.Add(v);
                    _h += v.Height;
                }
            }
            Tools.Collect();
        }

        /// <summary>
        /// Greedy word wrap: a word that pushes the line to the label width or beyond starts a new
        /// row. "aaa bbb ccc" with room for two words gives 2 rows, and a single word wider than
        /// the label counts as 2, as the label breaks it over two lines.
        /// </summary>
        private int CountRows(Label v)
        {
            int rows = 1;
            string[] s = v.Text.Split(' ');
            float w = 0;
            string text = string.Empty;
            for (int i = 0; i < s.Length; i++)
            {
                text += " " + s[i]; w = CountWidth(text, v);
                if (w >= v.Width)
                {
                    text = s[i]; rows++;
                }
            }
            return rows;
        }

        private float CountWidth(string o, Label l)
        {
            // A fresh Graphics is created for every measurement, and CountRows calls this once per
            // word.
            float w = 1;
            using (Graphics g = this.CreateGraphics())
            {
                w = g.MeasureString(o, l.Font).Width;
            }
            return w;
        }

        /// <summary>
        /// Every caption and value is measured in the regular caption font, and each value's width
        /// is saved into its FieldDetail.
        /// </summary>
        private MaxWH CountMaxLabelWidth(EvviRio.AppCode.Controls.Code.FieldDef defs)
        {
            Label l = GetDefaultLabel(string.Empty);
            MaxWH _wh = new MaxWH() { label = new LabelWH(), value = new LabelWH() };
            int w = 2;
            using (Graphics graphics = this.CreateGraphics())
            {
                foreach (Code.FieldDetail fd in defs.fields)
                {
                    SizeF labelSize = graphics.MeasureString(fd.Label, l.Font);
                    int lh = (int)Math.Ceiling(labelSize.Height);
                    int lw = (int)Math.Ceiling(labelSize.Width);
                    SizeF valueSize = graphics.MeasureString(fd.Value, l.Font);
                    int vh = (int)Math.Ceiling(valueSize.Height);
                    int vw = (int)Math.Ceiling(valueSize.Width);
                    fd.Width = vw;
                    // A stored maximum already includes the 2 px padding, so a new size replaces
                    // it only when larger than that: captions 40 and 41 px wide give 42, not 43.
                    _wh.label.height = lh > _wh.label.height ? (lh + w) : _wh.label.height;
                    _wh.label.width = lw > _wh.label.width ? (lw + w) : _wh.label.width;

                    _wh.value.height = vh > _wh.value.height ? (vh + w) : _wh.value.height;
                    _wh.value.width = vw > _wh.value.width ? (vw + w) : _wh.value.width;
                }
            }
            return _wh;
        }

        /// <summary>
        /// Captions are gray regular text, and values from GetDefaultValue are black bold; each
        /// gets its own Font, which Clear disposes.
        /// </summary>
        private Label GetDefaultLabel(string text)
        {
            Label l = new Label()
            {
                Font = new Font("Tahoma", 8, FontStyle.Regular),
                ForeColor = Color.Gray,
                Text = text,
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
            };
            return l;
        }
        private Label GetDefaultValue(string text)
        {
            Label t = new Label()
            {
                Font = new Font("Tahoma", 8, FontStyle.Bold),
                ForeColor = Color.Black,
                Text = text
            };
            return t;
        }

        private void SetValue(Controls.Code.FieldDef def, object obj)
        {
            if (obj != null)
            {
                Type t = Type.GetType(_typeName);
                PropertyInfo[] propInfoArr = t.GetProperties();
                IEnumerable<PropertyInfo> query;
                foreach (EvviRio.AppCode.Controls.Code.FieldDetail item in def.fields)
                {
                    if (item.ConstantValue == null)
                    {
                        // Properties match ColName ignoring case, and the first match is used; a
                        // field with no matching property keeps its previous Value.
                        query = from xy in propInfoArr where xy.Name.ToUpper() == item.ColName.ToUpper() select xy;
                        if (query.Any())
                        {
                            object propValue = query.First().GetValue(obj, null);
                            // A null property value becomes an empty string before any
                            // translation.
                            item.Value = propValue != null ? propValue.ToString() : string.Empty;
                            // A Translator lookup that throws is ignored, which leaves the
                            // untranslated text.
                            if (item.Translator != null)
                                try { item.Value = item.Translator[item.Value].ToString(); }
                                catch { }
                        }
                    }
                    else
                    {
                        // A ConstantValue replaces the property lookup entirely.
                        item.Value = item.ConstantValue;
                    }

                }
            }
            Tools.Collect();
        }

        private int _resize = 0;

        private void DetailPanel_Resize(object sender, EventArgs e)
        {
            // The counter starts at 0 and allows runs at 0 through 3, so the layout is rebuilt
            // four times at most.
            if (_resize <= 3 && _def != null && _obj != null)
            {
                SetValue(_def, _obj);
                SetEachLabel(_def);
                _resize++;
            }
        }

        internal void Clear()
        {
            // The labels are the panel's own, each with its own font, so both are disposed.
            foreach (Control c in this.Controls.Cast<Control>().ToList())
            {
                c.Dispose(); c.Font.Dispose();
            }
            this.Controls.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer
        /// <summary>
        /// Wires the Resize handler that rebuilds the layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Name = "DetailPanel";
            this.Size = new System.Drawing.Size(502, 150);
            this.Resize += new System.EventHandler(this.DetailPanel_Resize);
            this.ResumeLayout(false);
        }
        #endregion
    }
    /// <summary>
    /// Holds the widest and tallest caption and value found by CountMaxLabelWidth, padding
    /// included.
    /// </summary>
    public class MaxWH
    {
        public LabelWH label { get; set; }
        public LabelWH value { get; set; }
    }
    public class LabelWH
    { 
        public int width { get; set; }
        public int height { get; set; }
    }
}
