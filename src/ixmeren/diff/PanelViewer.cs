/*
 * Hosts a file viewer in a bordered panel, with a read-only box docked on top and a tooltip that
 * both show the viewer's root path. Controls arrive through AddComponent, and a FileViewer among
 * them becomes the panel's view. When the mouse enters or leaves the panel, ControlRight is set on
 * that view and on its Sync partner.
 */
using System.Windows.Forms;
using System.Drawing;
using System;

namespace every_back.ixmeren.diff {

	internal class PanelViewer : Panel {

		/// <summary>
		/// Stays null until AddComponent receives a FileViewer, so the mouse handlers do nothing
		/// before then.
		/// </summary>
		private FileViewer _view = null;

		private TextBox _pathbox = new TextBox();

		private ToolTip _hovertips;

		internal PanelViewer(DockStyle dock) : this(dock, 0, 0) { }

		internal PanelViewer(DockStyle dock, int width, int height) {

			this.Dock = dock;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Padding = new Padding(5, 0, 5, 0);
						
			_pathbox.Dock = DockStyle.Top;
			
			_pathbox.Text = "";
			_pathbox.ReadOnly = true;
			
			_pathbox.Font = new Font("メイリオ", 9f);
			
			// The width is read from the client area before the size arguments apply; docking to
			// the top stretches the box on layout anyway.
			_pathbox.Size = new Size(this.ClientRectangle.Width - 25, _pathbox.Font.Height + 5);
			_pathbox.KeyDown += delegate(object sender, KeyEventArgs e) { if (e.Control && e.KeyCode == Keys.A) _pathbox.SelectAll(); };

			_hovertips = new ToolTip();

			// Zero or negative values keep the default size, which the one-argument constructor
			// relies on.
			if (width > 0) this.Width = width;
			if (height > 0) this.Height = height;

			this.MouseEnter += new EventHandler(PanelViewer_MouseEnter);
			this.MouseLeave += new EventHandler(PanelViewer_MouseLeave);
		
		}


		/// <summary>
		/// マウスが離れた時のイベント
		/// </summary>
		/// <param name="sender">コントロール</param>
		/// <param name="e">イベント引数</param>
		private void PanelViewer_MouseLeave(object sender, EventArgs e) {

			SetControlRight();

		}


		/// <summary>
		/// マウスが入った時のイベント
		/// </summary>
		/// <param name="sender">コントロール</param>
		/// <param name="e">イベント引数</param>
		private void PanelViewer_MouseEnter(object sender, EventArgs e) {

			SetControlRight();

		}


		/// <summary>
		/// コントロールの有効化を実行する
		/// </summary>
		private void SetControlRight() {
		
			if (_view == null) return;

			// Both enter and leave set this to true; nothing here sets it back to false.
			_view.ControlRight = true;
			if (_view.Sync != null)
				_view.Sync.ControlRight = true;

		}


		/// <summary>
		/// コンポーネントを追加します
		/// </summary>
		/// <param name="value">コントロール</param>
		internal void AddComponent(Control value) {

			this.Controls.Add(value);

			// Any other control is only added, without touching the path box or the tooltip.
			if (value is FileViewer) {
				
				_view = (FileViewer)value;
				_pathbox.Text = _view.RootPath;
				this.Controls.Add(_pathbox);

				_hovertips.SetToolTip(this, _view.RootPath);
			}

		}

	}

}
