/*
 * Factory methods that return non-generic IComparer objects for ordering FileManager items by
 * name, size (FullSize), type, last-modified time or full path, each ascending or descending.
 * Every call creates a new helper instance, and the helpers hold no state. Each comparer casts
 * both arguments to FileManager, so any other item type makes Compare throw InvalidCastException.
 * Descending comparers swap the two operands instead of negating the result. The results can be
 * passed to ArrayList.Sort or any API that takes a non-generic IComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace every_back.ixmeren.diff {
    /// <summary>
    /// ファイルリスト ソートプロバイダ
    /// </summary>
    public class FileSortProvider {
        // 名前昇順
        public static IComparer NameAscending() {
            return new SortFileNameAscendingHelper();
        }
        // 名前降順
        public static IComparer NameDescending() {
            return new SortFileNameDescendingHelper();
        }
        // サイズ昇順
        public static IComparer SizeAscending() {
            return new SortFileSizeAscendingHelper();
        }
        // サイズ降順
        public static IComparer SizeDescending() {
            return new SortFileSizeDescendingHelper();
        }
        // タイプ昇順
        public static IComparer TypeAscending() {
            return new SortFileTypeAscendingHelper();
        }
        // タイプ降順
        public static IComparer TypeDescending() {
            return new SortFileTypeDescendingHelper();
        }
        // タイムスタンプ昇順
        public static IComparer DateAscending() {
            return new SortFileDateAscendingHelper();
        }
        // タイムスタンプ降順
        public static IComparer DateDescending() {
            return new SortFileDateDescendingHelper();
        }
        // ファイルパス昇順
        public static IComparer PathAscending() {
            return new SortFilePathAscendingHelper();
        }
        // ファイルパス降順
        public static IComparer PathDescending() {
            return new SortFilePathDescendingHelper();
        }

        #region Helper Class
        private class SortFileNameAscendingHelper : IComparer {
            int IComparer.Compare(object x, object y) {
                FileManager fx = (FileManager)x;
                FileManager fy = (FileManager)y;

                // string.CompareTo compares by the current culture, not ordinally; a null Name on
                // x throws, while a null Name on y makes x sort after it.
                return fx.Name.CompareTo(fy.Name);
            }
        }

        private class SortFileNameDescendingHelper : IComparer {
            int IComparer.Compare(object x, object y) {
                FileManager fx = (FileManager)x;
                FileManager fy = (FileManager)y;

                // Operands are swapped, so "b" comes before "a".
                return fy.Name.CompareTo(fx.Name);
            }
        }

        private class SortFileSizeAscendingHelper : IComparer {
            int IComparer.Compare(object x, object y) {
                FileManager fx = (FileManager)x;
                FileManager fy = (FileManager)y;

                // Comparing instead of subtracting keeps the result at -1, 0 or 1 whatever
                // FullSize's range; sizes 100 and 2048 give -1 here and 1 in the descending
                // comparer.
                if (fx.FullSize > fy.FullSize) {
                    return 1;
                }
                if (fx.FullSize < fy.FullSize) {
                    return -1;
                }

                return 0;
            }
        }

        private class SortFileSizeDescendingHelper : IComparer {
            int IComparer.Compare(object x, object y) {
                FileManager fx = (FileManager)x;
                FileManager fy = (FileManager)y;

                // Mirror of the ascending size test: larger sizes come first.
                if (fx.FullSize < fy.FullSize) {
                    return 1;
                }
                if (fx.FullSize > fy.FullSize) {
                    return -1;
                }

                return 0;
            }
        }

        private class SortFileTypeAscendingHelper : IComparer {
            int IComparer.Compare(object x, object y) {
                FileManager fx = (FileManager)x;
                FileManager fy = (FileManager)y;

                // Order follows the CompareTo of Type's own type.
                return fx.Type.CompareTo(fy.Type);
            }
        }

        private class SortFileTypeDescendingHelper : IComparer {
            int IComparer.Compare(object x, object y) {
                FileManager fx = (FileManager)x;
                FileManager fy = (FileManager)y;

                return fy.Type.CompareTo(fx.Type);
            }
        }

        private class SortFileDateAscendingHelper : IComparer {
            int IComparer.Compare(object x, object y) {
                FileManager fx = (FileManager)x;
                FileManager fy = (FileManager)y;

                // Equal timestamps compare as 0, so their relative order is left to the sort
                // algorithm, which may not keep the original order.
                return fx.LastModified.CompareTo(fy.LastModified);
            }
        }

        private class SortFileDateDescendingHelper : IComparer {
            int IComparer.Compare(object x, object y) {
                FileManager fx = (FileManager)x;
                FileManager fy = (FileManager)y;

                return fy.LastModified.CompareTo(fx.LastModified);
            }
        }

        private class SortFilePathAscendingHelper : IComparer {
            int IComparer.Compare(object x, object y) {
                FileManager fx = (FileManager)x;
                FileManager fy = (FileManager)y;

                // Full paths compare by the current culture, so punctuation and case follow
                // culture rules rather than character codes.
                return fx.FullPath.CompareTo(fy.FullPath);
            }
        }

        private class SortFilePathDescendingHelper : IComparer {
            int IComparer.Compare(object x, object y) {
                FileManager fx = (FileManager)x;
                FileManager fy = (FileManager)y;

                return fy.FullPath.CompareTo(fx.FullPath);
            }
        }

        #endregion

    }
}
