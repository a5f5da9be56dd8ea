/*
 * Carries a message kind and one or more text lines for message events. Information reads or
 * replaces only the first line.
 */
using System;

namespace Extensions.Events
{
    /// <summary>
    /// TMessageEventHandlerイベントハンドラのデータを含むクラス
    /// </summary>
    public class TMessageEventArgs : EventArgs
    {
        /// <summary>メッセージの種類</summary>
        public enum MessageTypes { Command, Error, Information, Warning, Responce };

        /// <summary>TMessageEventArgsを初期化する</summary>
        /// <param name="mType">メッセージの種類</param>
        /// <param name="msg">メッセージの内容</param>
        public TMessageEventArgs(MessageTypes mType, params string[] msg)
        {
            this.messageType = mType;
            // The array is stored by reference, so later changes to the caller's array show here.
            // Called with no strings, params supplies an empty array.
            this.message = msg;
        }
        /// <summary>TMessageEventArgsを初期化する</summary>
        public TMessageEventArgs() { this.message = null; }
        /// <summary>TMessageEventArgsを初期化する</summary>
        /// <param name="msg">メッセージの内容</param>
        public TMessageEventArgs(string msg) { this.message = new string[] { msg }; }

        /// <summary>
        /// The other two constructors leave this at its default, Command, the first enum member.
        /// </summary>
        private MessageTypes messageType;
        /// <summary>メッセージの種類を表す列挙型の値を取得または設定する</summary>
        public MessageTypes MessageType
        {
            get { return this.messageType; }
            set { this.messageType = value; }
        }
        private string[] message;
        /// <summary>メッセージをリストで取得または設定する</summary>
        public string[] Message
        {
            get { return message; }
            set { message = value; }
        }
        /// <summary>メッセージ内容を取得または設定する　※ Messageリストの最初の内容</summary>
        public string Information
        {
            get
            {
                // Only the first entry is returned; a null or empty array gives string.Empty.
                if (message != null && message.Length>0) return message[0];
                else return string.Empty;
            }
            // Setting this replaces the whole list with a one-element array, dropping any further
            // lines.
            set { message = new string[] { value }; }
        }
    }
}
