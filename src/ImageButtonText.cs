/*
 * Draws a push button with a centered image and a caption beneath it, painting into an offscreen
 * bitmap that is copied to the screen in one step. Mouse down and up toggle a pressed state that
 * greys the background, shifts the image and caption by one pixel and replaces the border with a
 * thin gray frame. The image's top-left pixel colour is made transparent, and text in square
 * brackets in Tag is drawn over the image.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

public class ImageButtonText : System.Windows.Forms.Control
{
    private System.Drawing.Image image;
    private bool bPushed;
    private Bitmap m_bmpOffscreen;
    private int borderWidth;
    public int BorderWidth
    {

        // A stored zero reads back as 2; any other value, including a negative one, is returned
        // unchanged.
        get { return borderWidth == 0 ? 2 : borderWidth; }
        set { this.borderWidth = value; }
    }

    public System.Drawing.Image Image
    {
        get { return image; }
        set { image = value; }
    }

    int ofRe = 0;
    bool circle = false;

    public ImageButtonText()
    {
        bPushed = false;
        BorderWidth = 2;

    }

    protected override void OnPaint(PaintEventArgs e)
    {




        // A new bitmap the size of the client area is created and disposed on every paint, so a
        // half-drawn button never reaches the screen.
        m_bmpOffscreen = new Bitmap(ClientSize.Width, ClientSize.Height);
        Graphics g = Graphics.FromImage(m_bmpOffscreen);
        g.Clear(this.BackColor);
        Rectangle rect;

        Brush forBrush =
           new SolidBrush(this.Enabled ? this.ForeColor : Color.Silver);

        Brush bgBrush;

        if (!bPushed)
            bgBrush =
               new SolidBrush(System.Drawing.Color.WhiteSmoke);
        else
            bgBrush =
               new SolidBrush(System.Drawing.Color.LightGray);


        g.FillRectangle(bgBrush, base.ClientRectangle);

        // The caption and the Tag overlay are drawn only inside this branch, so a button without
        // an image shows just its background and border.
        if (image != null)
        {
            int x = (this.Width - image.Width - ofRe) / 2;
            // A non-empty caption raises the image 10 pixels to make room. For a 112x53 button and
            // a 32x32 image, x = 40 and y = 10 - 10 = 0.
            int y = (this.Height - image.Height - ofRe) / 2 - (this.Text != string.Empty ? 10 : 0);

            if (!bPushed)
            {

                rect = new Rectangle(x, y, image.Width - ofRe, image.Height - ofRe);
            }
            else
            {

                rect = new Rectangle(x + 1, y + 1, image.Width - ofRe, image.Height - ofRe);

            }

            ImageAttributes imageAttr = new ImageAttributes();
            Color kluczKoloru = BackgroundImageColor(image);
            // Using the same colour as the low and high key makes only that colour transparent.
            imageAttr.SetColorKey(kluczKoloru, kluczKoloru);
            g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttr);
            imageAttr.Dispose();


            // If reading Font throws, a bold 10-point Tahoma font is assigned so the measuring
            // below has a font to use.
            try
            {

                Font fon2 = this.Font;
            }
            catch
            {
                this.Font = new Font("Tahoma", 10.0f, FontStyle.Bold);
            }


            SizeF stringSize = g.MeasureString(this.Text, Font);
            // The caption starts just below the vertical middle and is centered horizontally; with
            // a height of 53, topTxt is 26 + 5 = 31.
            int topTxt = this.Height / 2 + 5; int leftTxt = this.Width / 2 - (System.Convert.ToInt16(stringSize.Width) / 2);
            if (!bPushed)
                g.DrawString(
                      this.Text,
                      this.Font,
                      forBrush,
                      leftTxt,
                      topTxt);
            else
                g.DrawString(
                      this.Text,
                      this.Font,
                      forBrush,
                      leftTxt + 1,
                      topTxt + 1
                    );

            #region Napis na ikonie wniesienia i wyniesienia

            if (this.Tag != null)
            {
                string[] strNaKoniuKola = (this.Tag).ToString().Split('[');
                if (strNaKoniuKola.Length > 1)
                {
                    // A Tag of A[IN]B gives IN; a Tag with no [ is skipped.
                    string txtWIW = strNaKoniuKola[1].Split(']')[0];
                    int ofValP = this.bPushed ? 1 : 0;
                    if (circle)
                    {
                        Font txtFont = new Font("Tahoma", 10.0f, FontStyle.Bold);

                        int widTxtWIW = System.Convert.ToInt16(g.MeasureString(txtWIW, txtFont).Width / 2);
                        g.DrawString(txtWIW, txtFont, new SolidBrush(BackColor), 18 - widTxtWIW + ofValP, 9 + ofValP);

                        g.DrawEllipse(new Pen(BackColor, 2), 5 + ofValP, 5 + ofValP, 25, 25);
                    }
                    else
                    {
                        using (Font txtFont = new Font("Tahoma", 12.0f, FontStyle.Bold))
                        using (Brush txtBrush = new SolidBrush(BackColor))
                            g.DrawString(txtWIW, txtFont, txtBrush, 8, 5);
                    }

                }

            }
            #endregion

        }
        if (bPushed)
        {
            rect = this.ClientRectangle;
            // Shrinking the rectangle by one keeps the right and bottom edges of the drawn frame
            // inside the client area.
            rect.Width -= 1;
            rect.Height -= 1;
            using (Pen pushedPen = new Pen(System.Drawing.Color.Gray))
                g.DrawRectangle(pushedPen, rect);
        }
        else
        {
            Pen borderPen = new Pen(BackColor, this.BorderWidth);
            rect = this.ClientRectangle;
            rect.Width -= 1;
            rect.Height -= 1;
            g.DrawRectangle(borderPen, rect);
            borderPen.Dispose();
        }
        e.Graphics.DrawImage(m_bmpOffscreen, 0, 0); base.OnPaint(e);
        forBrush.Dispose(); bgBrush.Dispose(); g.Dispose(); m_bmpOffscreen.Dispose();
    }

    protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
    {
        // Blank out the background to avoid flashing
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        this.bPushed = true; this.Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        this.bPushed = false; this.Invalidate();
    }

    private Color BackgroundImageColor(System.Drawing.Image image)
    {
        // Copies the image into a Bitmap so the pixel can be read, and the copy is disposed after
        // the read.
        using (Bitmap bmpTrans = new Bitmap(image))
            return bmpTrans.GetPixel(0, 0);
    }
}
