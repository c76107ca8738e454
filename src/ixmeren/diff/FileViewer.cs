/*
 * Shows one side of a file comparison as a details-view list, one row per file, with each row
 * colored by its difference type and linked through Sync to a partner viewer so that sorting, row
 * focus and vertical scrolling are mirrored. Rows enter through Add, which fills five columns,
 * appends an icon and stores the difference type only as the row's back color. Sort later reads
 * that color back into FileManager objects, sorts them and puts the rows back in the new order.
 * ControlRight decides which of the two linked views drives scroll mirroring, so that a scroll is
 * not echoed back and forth. A context menu copies columns of the selected rows to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Runtime.InteropServices;
using every_back.Properties;
using every_back.ixmeren.util;

namespace every_back.ixmeren.diff
{
    internal class FileViewer : ListView
    {
        /// <summary>
        /// Win32 message and scroll-bar request codes that WndProc compares against; for WM_VSCROLL
        /// the request code sits in the low word of wParam.
        /// </summary>
        private const int WM_PAINT = 0x000F;
        private const int SB_THUMBPOSITION = 4;
        private const int SB_THUMBTRACK = 5;
        private const int WM_VSCROLL = 0x0115;
        private const int SB_LINEUP = 0;
        private const int SB_LINEDOWN = 1;
        private const int SB_PAGEUP = 2;
        private const int SB_PAGEDOWN = 3;
        private const int SB_LINELEFT = 0;
        private const int SB_TOP = 6;
        private const int SB_BOTTOM = 7;
        private const int SB_RIGHT = 7;
        private const int WM_MOUSEWHEEL = 0x020A;

        /// <summary>
        /// Used only to send this control a synthetic WM_VSCROLL when the mouse wheel turns.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, IntPtr lParam);

        /// <summary>
        /// Per-column direction flags that Sort reads and then inverts, so repeated sorts on one
        /// column alternate direction.
        /// </summary>
        public SortAscendingManaged SortAscending { get; private set; }
        public SortOrders CurrentSort { get; private set; }
        public string RootPath { get; set; }
        /// <summary>
        /// Partner viewer. While it is null, FocusLine does nothing, WndProc stops after base
        /// handling and column clicks sort only this list.
        /// </summary>
        public FileViewer Sync { get; set; }
        /// <summary>
        /// True while this view is the side whose scrolling is pushed to the partner. OnMouseEnter
        /// sets it, and the partner clears it from SyncItemTopPosition.
        /// </summary>
        public bool ControlRight { get; set; }
        private System.ComponentModel.IContainer _components;

        private ExColumn _headerName;
        private ExColumn _headerSize;
        private ExColumn _headerType;
        private ExColumn _headerModified;
        private ExColumn _headerPath;
        /// <summary>
        /// Registered in _components, so Dispose releases it; Add appends one image per row and
        /// points that row at the newest image.
        /// </summary>
        private ImageList _images;

        public event EventHandler ItemClicked;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// RootPath is only stored by this class, so an empty path leaves the list itself
        /// unaffected.
        /// </summary>
        public FileViewer() : this("")
        {
            // 既定コンストラクタは空のパスで初期化
        }

        public FileViewer(string path)
        {
            // Created before the ImageList because the ImageList is registered in this container
            // for disposal.
            _components = new System.ComponentModel.Container();
            RootPath = path;
            Sync = null;
            ControlRight = true;
            SortAscending = new SortAscendingManaged();
            CurrentSort = SortOrders.Name;

            // The order of these columns fixes the SubItems indices 0 to 4 that ItemCopy_Click,
            // Sort and FileListViewer_ColumnClick rely on.
            _headerName = new ExColumn("名前", 140);
            _headerSize = new ExColumn("サイズ", 77, HorizontalAlignment.Right);
            _headerType = new ExColumn("種類", 77);
            _headerModified = new ExColumn("更新日時", 131);
            _headerPath = new ExColumn("パス", 210);

            // 画像リストを初期化して設定
            _images = new ImageList(_components);
            _images.ColorDepth = ColorDepth.Depth32Bit;
            _images.ImageSize = new Size(16, 16);
            _images.TransparentColor = System.Drawing.Color.Transparent;

            Columns.AddRange(new ColumnHeader[] {
                _headerName,
                _headerSize,
                _headerType,
                _headerModified,
                _headerPath
            });
            FullRowSelect = true;
            LabelEdit = false;
            Location = new Point(0, 54);
            Name = "FileListViewer";
            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.FixedSingle;
            Scrollable = true;
            SmallImageList = _images;
            TabIndex = 3;
            UseCompatibleStateImageBehavior = false;
            View = View.Details;
            ColumnClick += new ColumnClickEventHandler(FileListViewer_ColumnClick);
            ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(FileListViewer_ItemSelectionChanged);
            DoubleClick += new EventHandler(FileListView_DoubleClick);
            KeyDown += new KeyEventHandler(FileListView_KeyDown);
            KeyUp += new KeyEventHandler(FileListView_KeyUp);

            ContextMenu menu = new ContextMenu();
            // Each entry passes a column key as the sender argument; the last passes null to copy
            // every column.
            menu.MenuItems.Add(new MenuItem("名前をコピー", (sender, e) => ItemCopy_Click("Name", EventArgs.Empty)));
            menu.MenuItems.Add(new MenuItem("サイズをコピー", (sender, e) => ItemCopy_Click("Size", EventArgs.Empty)));
            menu.MenuItems.Add(new MenuItem("種類をコピー", (sender, e) => ItemCopy_Click("Type", EventArgs.Empty)));
            menu.MenuItems.Add(new MenuItem("更新日時をコピー", (sender, e) => ItemCopy_Click("Date", EventArgs.Empty)));
            menu.MenuItems.Add(new MenuItem("パスをコピー", (sender, e) => ItemCopy_Click("Path", EventArgs.Empty)));
            menu.MenuItems.Add(new MenuItem("全項目をコピー", (sender, e) => ItemCopy_Click(null, EventArgs.Empty)));
            ContextMenu = menu;

            MouseClick += new MouseEventHandler(FileListView_MouseClick);
        }

        /// <summary>
        /// The sender is cast to string, so callers must pass a string or null. Selected rows are
        /// visited in display order. For example, with two rows selected and key "Name", the
        /// clipboard gets "a.txt\r\nb.txt". A null key copies five tab-separated fields per row. An
        /// unrecognised key appends nothing, which leaves value empty.
        /// </summary>
        public void ItemCopy_Click(object sender, EventArgs e)
        {
            string type = (string)sender;
            StringBuilder value = new StringBuilder();
            foreach (ListViewItem file in Items)
            {
                if (file.Selected)
                {
                    string name = file.SubItems[0].Text;
                    string size = file.SubItems[1].Text;
                    string fileType = file.SubItems[2].Text;
                    string date = file.SubItems[3].Text;
                    string path = file.SubItems[4].Text;

                    // Separators go only between entries, so the text has no trailing line break.
                    if (value.Length > 0)
                    {
                        value.Append("\r\n");
                    }

                    if (type == null)
                    {
                        value.AppendFormat("{0}\t{1}\t{2}\t{3}\t{4}", name, size, fileType, date, path);
                    }
                    else if (type == "Name")
                    {
                        value.Append(name);
                    }
                    else if (type == "Size")
                    {
                        value.Append(size);
                    }
                    else if (type == "Type")
                    {
                        value.Append(fileType);
                    }
                    else if (type == "Date")
                    {
                        value.Append(date);
                    }
                    else if (type == "Path")
                    {
                        value.Append(path);
                    }
                }
            }

            // When nothing was appended, the call is skipped and the clipboard keeps its previous
            // contents.
            if (value.Length > 0)
            {
                Clipboard.SetText(value.ToString());
            }
        }

        /// <summary>
        /// Opens the copy menu at the click point only when some row is already selected.
        /// </summary>
        private void FileListView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && SelectedItems.Count > 0)
            {
                ContextMenu.Show(this, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Linear scan from the top: the lowest selected index, or -1 when nothing is selected.
        /// </summary>
        internal int SelectedIndex1st
        {
            get
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i].Selected)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Linear scan from the bottom: the highest selected index, or -1 when nothing is selected.
        /// </summary>
        internal int SelectedIndexEnd
        {
            get
            {
                for (int i = Items.Count - 1; i >= 0; i--)
                {
                    if (Items[i].Selected)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Works only with a partner and a row that exists in both lists. For example, row 5 with
        /// 10 items here and 4 in Sync changes nothing. col is only checked to be non-negative. The
        /// same row is selected and scrolled to the top in both views.
        /// </summary>
        public void FocusLine(int row, int col)
        {
            if (row >= 0 && col >= 0 && Sync != null && Items.Count > row && Sync.Items.Count > row)
            {
                SelectionClear(this);
                Items[row].Selected = true;
                this.TopItem = Items[row];

                SelectionClear(Sync);
                Sync.Items[row].Selected = true;
                Sync.TopItem = Sync.Items[row];
            }
        }

        /// <summary>
        /// Takes the view as an argument so the same helper can clear either this list or the
        /// partner.
        /// </summary>
        private void SelectionClear(FileViewer view)
        {
            foreach (ListViewItem selectedItem in view.SelectedItems)
            {
                selectedItem.Selected = false;
            }
        }

        /// <summary>
        /// ItemClicked carries no item data, so handlers must read the current selection
        /// themselves.
        /// </summary>
        private void FileListView_DoubleClick(object sender, EventArgs e)
        {
            if (ItemClicked != null)
            {
                ItemClicked(this, EventArgs.Empty);
            }
        }

        private void FileListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && ItemClicked != null)
            {
                ItemClicked(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Arrow keys can move the visible range, so once the key is released the partner is
        /// realigned to this view's top row.
        /// </summary>
        private void FileListView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                SyncItemTopPosition();
            }
            else if (e.KeyCode == Keys.Down)
            {
                SyncItemTopPosition();
            }
        }

        /// <summary>
        /// Column indices 0 to 4 map to the five sort orders; any other index keeps the previous
        /// CurrentSort and sorts by it again. Both views receive switching=true and each toggles
        /// its own flags, so their directions stay matched only while they get the same sequence of
        /// Sort calls.
        /// </summary>
        private void FileListViewer_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            int index = e.Column;
            if (index == 0)
            {
                CurrentSort = SortOrders.Name;
            }
            else if (index == 1)
            {
                CurrentSort = SortOrders.Size;
            }
            else if (index == 2)
            {
                CurrentSort = SortOrders.Type;
            }
            else if (index == 3)
            {
                CurrentSort = SortOrders.Date;
            }
            else if (index == 4)
            {
                CurrentSort = SortOrders.Path;
            }

            Sort(CurrentSort, true);

            if (Sync != null)
            {
                Sync.Sort(CurrentSort, true);
            }
        }

        private void FileListViewer_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Rows painted with the Remove back color cannot stay selected; this also undoes a
            // selection that FocusLine places on such a row.
            if (CompareColors.Remove.Back == e.Item.BackColor)
            {
                e.Item.Selected = false;
            }
        }

        /// <summary>
        /// Adds one row. The back color set here is the only record of the difference type, and
        /// Sort recovers the type from it later.
        /// </summary>
        public void Add(FileManager fobj)
        {
            string[] values = new string[6];

            values[0] = fobj.Name;
            values[1] = fobj.Size;
            values[2] = fobj.Type;
            values[3] = fobj.LastModified.ToString();
            values[4] = fobj.FullPath;

            var item = new ListViewItem(values);
            try
            {
                if (fobj.Difference != DifferenceTypes.Remove)
                {
                    try
                    {
                        // An icon is appended for every row, not shared per file type, so the
                        // image count follows the row count.
                        SmallImageList.Images.Add(ShFileInfo.GetIcon(fobj.FullPath));
                    }
                    catch
                    {
                        // Remove rows, and files whose icon lookup throws, get the placeholder
                        // image so the row still has an icon.
                        SmallImageList.Images.Add(Resources.folder_empty); // アイコンが取れなくても色分けは続ける
                    }
                }
                else
                {
                    SmallImageList.Images.Add(Resources.folder_empty);
                }

                // Colors are tested in this order. Sort tests Change, Add, Remove in the same way,
                // so a row keeps its difference type only while these back colors differ from each
                // other.
                if (fobj.Difference == DifferenceTypes.Change)
                {
                    item.ForeColor = CompareColors.Change.Fore;
                    item.BackColor = CompareColors.Change.Back;
                }
                else if (fobj.Difference == DifferenceTypes.Add)
                {
                    item.ForeColor = CompareColors.Add.Fore;
                    item.BackColor = CompareColors.Add.Back;
                }
                else if (fobj.Difference == DifferenceTypes.Remove)
                {
                    item.ForeColor = CompareColors.Remove.Fore;
                    item.BackColor = CompareColors.Remove.Back;
                }
                else if (fobj.Difference == DifferenceTypes.None)
                {
                    item.ForeColor = CompareColors.None.Fore;
                    item.BackColor = CompareColors.None.Back;
                }

                // The row points at the image appended just above. If anything in this block
                // throws, the row is still added, possibly without color or icon.
                item.ImageIndex = SmallImageList.Images.Count - 1;
            }
            catch
            {
                //pass
            }

            Items.Add(item);

        }

        /// <summary>
        /// Shortcut that builds the FileManager from a path and difference type and then adds it
        /// like any other row.
        /// </summary>
        public void Add(string path, DifferenceTypes diff)
        {
            FileManager file = new FileManager(path, diff);
            Add(file);
        }

        /// <summary>
        /// With switching=true the stored flag is used and then inverted, so consecutive calls
        /// alternate. With switching=false the flag is inverted before use and again after, so the
        /// last call's direction is applied again and the flag ends unchanged. For example,
        /// flag=true with switching=false sorts descending and leaves the flag true. CurrentSort is
        /// set before anything that can fail.
        /// </summary>
        public void Sort(SortOrders order, bool switching)
        {
            try
            {
                CurrentSort = order;
                DifferenceTypes diff;
                FileManager[] files = new FileManager[Items.Count];
                for (int i = 0; i < Items.Count; i++)
                {
                    // The difference type is rebuilt from the row's back color, and any color that
                    // matches none of the three becomes None.
                    diff = DifferenceTypes.None;
                    if (Items[i].BackColor == CompareColors.Change.Back)
                    {
                        diff = DifferenceTypes.Change;
                    }
                    else if (Items[i].BackColor == CompareColors.Add.Back)
                    {
                        diff = DifferenceTypes.Add;
                    }
                    else if (Items[i].BackColor == CompareColors.Remove.Back)
                    {
                        diff = DifferenceTypes.Remove;
                    }
                    // The path column is the only link between a FileManager and its row, both
                    // here and in the matching loop below.
                    files[i] = new FileManager(Items[i].SubItems[4].Text, diff);
                }
                if (order == SortOrders.Name)
                {
                    if (!switching)
                    {
                        SortAscending.Name = !SortAscending.Name;
                    }
                    if (SortAscending.Name)
                    {
                        Array.Sort(files, FileSortProvider.NameAscending());
                    }
                    else
                    {
                        Array.Sort(files, FileSortProvider.NameDescending());
                    }
                    SortAscending.Name = !SortAscending.Name;
                }
                else if (order == SortOrders.Size)
                {
                    if (!switching)
                    {
                        SortAscending.Size = !SortAscending.Size;
                    }
                    if (SortAscending.Size)
                    {
                        Array.Sort(files, FileSortProvider.SizeAscending());
                    }
                    else
                    {
                        Array.Sort(files, FileSortProvider.SizeDescending());
                    }
                    SortAscending.Size = !SortAscending.Size;
                }
                else if (order == SortOrders.Type)
                {
                    if (!switching)
                    {
                        SortAscending.Type = !SortAscending.Type;
                    }
                    if (SortAscending.Type)
                    {
                        Array.Sort(files, FileSortProvider.TypeAscending());
                    }
                    else
                    {
                        Array.Sort(files, FileSortProvider.TypeDescending());
                    }
                    SortAscending.Type = !SortAscending.Type;
                }
                else if (order == SortOrders.Date)
                {
                    if (!switching)
                    {
                        SortAscending.Date = !SortAscending.Date;
                    }
                    if (SortAscending.Date)
                    {
                        Array.Sort(files, FileSortProvider.DateAscending());
                    }
                    else
                    {
                        Array.Sort(files, FileSortProvider.DateDescending());
                    }
                    SortAscending.Date = !SortAscending.Date;
                }
                else if (order == SortOrders.Path)
                {
                    if (!switching)
                    {
                        SortAscending.Path = !SortAscending.Path;
                    }
                    if (SortAscending.Path)
                    {
                        Array.Sort(files, FileSortProvider.PathAscending());
                    }
                    else
                    {
                        Array.Sort(files, FileSortProvider.PathDescending());
                    }
                    SortAscending.Path = !SortAscending.Path;
                }

                // Rows are placed into a new array instead of being moved inside Items, so the
                // original order stays readable while each path is matched.
                ListViewItem[] sorted = new ListViewItem[files.Length];

                int start = 0;
                int end = files.Length - 1;
                foreach (FileManager file in files)
                {
                    for (int i = 0; i < Items.Count; i++)
                    {
                        // Each sorted entry takes the first row that has its path, so rows are
                        // told apart only by their path column.
                        if (file.FullPath == Items[i].SubItems[4].Text)
                        {
                            // For every order except Name, Remove rows fill the array from the
                            // end. For example, a sort giving [A(remove), B, C(remove), D] becomes
                            // [B, D, C, A], so removals appear last in reverse order.
                            if (order != SortOrders.Name && file.Difference == DifferenceTypes.Remove)
                            {
                                sorted[end--] = Items[i];    //削除は後ろに並べる
                            }
                            else
                            {
                                sorted[start++] = Items[i];
                            }
                            break;
                        }
                    }
                }

                // The list is rebuilt in one pass from the sorted array.
                Items.Clear();
                Items.AddRange(sorted);
            }
            catch
            {
                //pass
            }
        }

        /// <summary>
        /// Moving the mouse over a view makes it the driving side, so the scrolling the user does
        /// there is the scrolling that gets mirrored.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            ControlRight = true;
        }

        protected override void WndProc(ref Message m)
        {
            // The base call runs first so that the view has already scrolled when
            // SyncItemTopPosition reads TopItem.
            base.WndProc(ref m);
            if (Sync == null)
            {
                return;
            }

            // A view whose partner just pushed a position to it does not push that position back.
            if (!ControlRight)
            {
                return;
            }

            if (m.Msg == WM_VSCROLL)
            {
                // Only the low word of wParam carries the scroll request; the high word holds the
                // thumb position for thumb requests.
                int wParam = (int)(m.WParam.ToInt64() & 0xFFFF);
                switch (wParam)
                {
                    case SB_LINEUP:
                    case SB_LINEDOWN:
                    case SB_PAGEUP:
                    case SB_PAGEDOWN:
                    case SB_TOP:
                    case SB_BOTTOM:
                        {
                            SyncItemTopPosition();
                            break;
                        }
                    case SB_THUMBTRACK:
                    case SB_THUMBPOSITION:
                        {
                            SyncItemTopPosition();
                            break;
                        }
                }
            }
            else if (m.Msg == WM_MOUSEWHEEL)
            {
                // The synthetic WM_VSCROLL comes back through this same WndProc, and its line-up
                // or line-down case then mirrors the position. For example, a delta of +120 makes
                // a positive low 32 bits, which sends SB_LINEUP.
                SendMessage(Handle, WM_VSCROLL, ((int)m.WParam.ToInt64() > 0 ? SB_LINEUP : SB_LINEDOWN), IntPtr.Zero); // 回転量は下位32ビットの上位ワード（64ビットでも桁あふれしない）
            }
        }

        /// <summary>
        /// Copies this view's top row index to the partner. The partner's ControlRight is cleared
        /// first so that the scroll messages it handles are not pushed back here. The empty-list
        /// check comes before reading TopItem, and an index beyond the partner's item count leaves
        /// the partner where it is.
        /// </summary>
        private void SyncItemTopPosition()
        {
            if (Items.Count > 0)
            {
                int index = TopItem.Index;
                if (Sync != null)
                {
                    Sync.ControlRight = false;

                    if (index >= 0 && index < Sync.Items.Count)
                    {
                        Sync.TopItem = Sync.Items[index];
                    }
                }
            }
        }
    }
}
