/*
 * A FlowLayoutPanel that, after each normal paint, draws the bundled 128×128 logo at half opacity
 * in its bottom-right corner. The constructor fixes the panel's default position, size, anchoring
 * and scrolling and builds the image attributes once. WndProc lets the base class handle WM_PAINT
 * and only then calls Drawing, so the logo is painted over the finished background. Dispose
 * releases the image and the attributes.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace every_back.ixmeren.controls {
    public class TaskFlowLayout : FlowLayoutPanel {
        private const int WM_PAINT = 0x000F;

        private Image _bgimg = null;
        private ImageAttributes _imgattr = null;

        public TaskFlowLayout() {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            this.Location = new Point(0, 31);
            this.Size = new Size(575, 363);
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.AutoScroll = true;

            _bgimg = Properties.Resources.logo128;
            ColorMatrix clrMatrix = new ColorMatrix();
            clrMatrix.Matrix00 = 1.0F;
            clrMatrix.Matrix11 = 1.0F;
            clrMatrix.Matrix22 = 1.0F;
            // Matrix33 scales alpha, so an opaque logo pixel (alpha 255) is drawn at about 128,
            // while Matrix00–22 keep red, green and blue unchanged.
            clrMatrix.Matrix33 = 0.5F;
            clrMatrix.Matrix44 = 1.0F;
            _imgattr = new ImageAttributes();
            _imgattr.SetColorMatrix(clrMatrix);
        }

        protected override void WndProc(ref Message m) {
            if (m.Msg == WM_PAINT) {
                this.Invalidate();
                // The logo is drawn after the base paint; drawing it first would let the base
                // paint cover it.
                base.WndProc(ref m);
                Drawing();
            } else {
                base.WndProc(ref m);
            }
        }


        /// <summary>
        /// ユーザーコントロールの背景描画処理を行います
        /// </summary>
        private void Drawing() {
            Graphics g = this.CreateGraphics();
            int x, y;

            //画像の描画
            x = this.ClientRectangle.Right - 135;
            // The offset of 135 for a 128-pixel image leaves a 7-pixel margin: for the default
            // 575×363 client area the image starts at (440, 228).
            y = this.ClientRectangle.Bottom - 135;
            g.DrawImage(_bgimg, new Rectangle(x, y, 128, 128), 0, 0, 128, 128, GraphicsUnit.Pixel, _imgattr);

            g.Dispose();
            g = null;
        }
        protected override void Dispose(bool disposing) {
            if (disposing) {
                _bgimg.Dispose();
                _imgattr.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
