/*
 * Splitter that docks to its container's left edge when constructed.
 */
using System.Windows.Forms;

namespace every_back.ixmeren.diff {
    class ExSplitter : Splitter {

        internal ExSplitter() 
            : base() {
                this.Dock = DockStyle.Left;
            }
    }
}
