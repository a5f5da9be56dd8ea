/*
 * Sorts a private copy of the given array in place with a recursive quicksort, ordering elements
 * by IComparable.CompareTo. The constructor takes the copy, Sort starts Sorting on the whole
 * range, and Sorting recurses on each side of the index that getPivotPoint settles. Output hands
 * back that same internal array, so it is sorted only after Sort has run.
 */
using System;

namespace Extensions.Collections
{
    /// <summary>
    /// クイックソートによる配列のソート処理を提供するクラスです
    /// <para>配列を入力し、Sort()メソッドの実行でソートします</para>
    /// </summary>
    /// 
    /// <typeparam name="T">ソートする配列の型（IComparableインターフェース実装型必須）</typeparam>
    /// <example>
    /// 整数値配列のソートサンプル
    /// <code>
    /// int[] arry = {16,9,5,8,4,19,21,17,45,1,57,32};
    /// QuickSort&lt;int&gt; qs = new QuickSort&lt;int&gt;( arry );
    /// qs.Sort();
    /// int[] result = qs.Output;
    /// </code>
    /// </example>
    public partial class QuickSort<T> where T : IComparable
    {
        private T[] input;
        /// <summary>
        /// オブジェクトを初期化する
        /// </summary>
        /// <param name="values">ソートする配列</param>
        public QuickSort(T[] values)
        {
            // The copy is made element by element so that sorting never reorders the caller's
            // array.
            this.input = new T[values.Length];
            for (int i = 0; i < values.Length; i++) this.input[i] = values[i];
        }
        /// <summary>
        /// ソートした配列を取得する
        /// </summary>
        public T[] Output
        {
            // Returns the internal array itself, so any change the caller makes to it also changes
            // this object's data.
            get { return this.input; }
        }
        /// <summary>
        /// ソートを実行する
        /// </summary>
        public void Sort()
        {
            Sorting(0, this.input.Length - 1);
        }
        /// <summary>クイックソートのルーチン</summary>
        public void Sorting(int beg, int end)
        {
            // A one-element range is already sorted. For an empty array, Sort passes (0, -1),
            // getPivotPoint returns 0, and neither recursive call runs.
            if (end == beg) return;
            int pivot = getPivotPoint(beg, end);
            if (pivot > beg) Sorting(beg, pivot - 1);
            if (pivot < end) Sorting(pivot + 1, end);
        }
        /// <summary>
        /// input[beg..end]を中央の値で分割し、その値の最終位置を返す
        /// </summary>
        private int getPivotPoint(int beg, int end)
        {
            // 空の範囲（要素数0の配列）は分割しない
            if (end < beg) return beg;
            // The middle element is moved to the end and used as the pivot. Smaller elements are
            // swept to the front through store, then the pivot is swapped into store. Example
            // [3,1,2]: moving the middle 1 to the end gives [3,2,1]; nothing is smaller, so store
            // stays 0; the final swap gives [1,2,3] and 0 is returned.
            swap((beg + end) / 2, end);
            int store = beg;
            for (int i = beg; i < end; i++)
            {
                // Elements equal to the pivot are not moved and end up on its right.
                if (this.input[i].CompareTo(this.input[end]) < 0) swap(i, store++);
            }
            swap(store, end);
            return store;
        }
        private void swap(int a, int b)
        {
            T tmp = this.input[a];
            this.input[a] = this.input[b];
            this.input[b] = tmp;
        }
    }
}
