/*
 * Carries one selected object, which may be null, to handlers of an object-selection event.
 */
using System;

namespace Extensions.Events
{
    /// <summary>
    /// オブジェクト選択イベントのデータを含むクラス
    /// </summary>
    public class TSelectObjectEventArgs : EventArgs
    {
        /// <summary>
        /// The object is stored by reference as given.
        /// </summary>
        public TSelectObjectEventArgs(object o) { this.selectedObject = o; }
        public TSelectObjectEventArgs() { this.selectedObject = null; }
        private object selectedObject;
        /// <summary>オブジェクトを取得または設定する</summary>
        public object SelectedObject
        {
            get { return selectedObject; }
            set { selectedObject = value; }
        }
    }
}
