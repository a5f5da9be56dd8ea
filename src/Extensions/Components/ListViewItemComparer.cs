/*
 * Orders ListView rows by the text of one sub-item column, read as a string, an Int32 or a
 * DateTime, so it can serve as a ListView's item sorter. Column picks the sub-item, Mode gives the
 * default reading, ColumnModes can override it per column, and Order reverses or cancels each
 * result. Setting Column to the column already selected toggles between Ascending and Descending.
 * Assigning the clicked column on each header click therefore sorts it one way and then the other,
 * and the list must be sorted again for the change to show.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Extensions.Components
{
    /// <summary>
    /// ListViewItem クラスのプロパティを比較するクラス
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// 使用方法：
    /// </para>
    /// <para>
    /// 1) ListView オブジェクトのListViewItemSorterにこのクラスのインスタンスを指定します<br />
    /// 2) 必要に応じてColumnClickイベントのハンドラを追加し、クリックされた列番号をColumnプロパティに設定します<br />
    /// 3) 最後に、ListView.Sort()メソッドで並び替えを適用させる
    /// </para>
    /// </remarks>
    public class ListViewItemComparer : IComparer
    {
        /// <summary>
        /// 表示形式
        /// </summary>
        public enum ComparerMode { String, Integer, DateTime };

        /// <summary>
        /// This is an index into SubItems and must be lower than every item's SubItems count, or
        /// Compare throws.
        /// </summary>
        private int _column;
        private SortOrder _order;
        private ComparerMode _mode;

        /// <summary>比較対象とする列番号</summary>
        public int Column
        {
            get
            {
                return _column;
            }
            set
            {
                // 以前の値と同じならフリップフロップさせる
                if (_column == value)
                {
                    // SortOrder.None is left unchanged. Switching to a different column keeps the
                    // current direction.
                    if (_order == SortOrder.Ascending) _order = SortOrder.Descending;
                    else if (_order == SortOrder.Descending) _order = SortOrder.Ascending;
                }
                _column = value;
            }
        }

        /// <summary>並び方向(SortOrder.Ascending：昇順, SortOrder.Descending：降順)</summary>
        public System.Windows.Forms.SortOrder Order
        {
            get
            {
                return _order;
            }
            set
            {
                _order = value;
            }
        }

        /// <summary>列ごとの比較モード</summary>
        private ComparerMode[] _colmode;

        /// <summary>比較モードを取得または設定する</summary>
        public ComparerMode Mode
        {
            get
            {
                return this._mode;
            }
            set
            {
                this._mode = value;
            }
        }
        /// <summary>列ごとの比較モードを設定する</summary>
        public ComparerMode[] ColumnModes
        {
            // Element i gives the mode for column i.
            set { _colmode = value; }
        }

        /// <summary>
        /// ときのオブジェクトを初期化します
        /// </summary>
        /// <param name="col"></param>
        /// <param name="ord"></param>
        /// <param name="cmod"></param>
        public ListViewItemComparer(int col, SortOrder ord, ComparerMode cmod)
        {
            this._column = col;
            this._order = ord;
            this._mode = cmod;
        }

        /// <summary>
        /// 初期化時の設定
        /// </summary>
        public ListViewItemComparer()
        {
            // Column 0 is the item's own text, because SubItems[0] holds the ListViewItem text.
            this._column = 0;
            this._order = SortOrder.Ascending;
            this._mode = ComparerMode.String;
        }

        /// <summary>
        /// ソート処理
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(object x, object y)
        {
            int result = 0;

            // Both arguments must be ListViewItem instances, or the cast throws
            // InvalidCastException.
            ListViewItem listViewX = (ListViewItem)x;
            ListViewItem listViewY = (ListViewItem)y;

            // 列別の順の定義があるとき適用させる
            ComparerMode mode = this._mode;
            // If the array is null or too short, Mode is used. Example: with ColumnModes {String,
            // Integer} and Column 2, the length is 2, which is not greater than 2, so Mode
            // applies.
            if (_colmode != null && _colmode.Length > _column)
                mode = this._colmode[_column];

            switch (mode)
            {
                case ComparerMode.String: // 文字列として比較
                    // In a string comparison "10" sorts before "9", because '1' is compared with
                    // '9'; Integer mode gives numeric order instead.
                    result = String.Compare(listViewX.SubItems[this._column].Text, listViewY.SubItems[this._column].Text);
                    break;
                case ComparerMode.Integer: // 整数値として比較
                    // Text such as "" or "abc" makes Int32.Parse throw FormatException, and the
                    // exception propagates out of the sort. DateTime.Parse below fails the same
                    // way on unparsable text.
                    int val1 = System.Int32.Parse(listViewX.SubItems[this._column].Text);
                    int val2 = System.Int32.Parse(listViewY.SubItems[this._column].Text);
                    result = val1.CompareTo(val2);
                    break;
                case ComparerMode.DateTime: // 時刻として比較
                    DateTime dt1 = DateTime.Parse(listViewX.SubItems[this._column].Text);
                    DateTime dt2 = DateTime.Parse(listViewY.SubItems[this._column].Text);
                    result = DateTime.Compare(dt1, dt2);
                    break;
            }

            // 降順
            if (_order == SortOrder.Descending) result = -result;
            // 並べ替えなし
            else if (_order == SortOrder.None) result = 0;

            // With SortOrder.None every pair compares as equal.
            return result;
        }

    }
}
