namespace Extensions.Collections
{
    /// <summary>
    /// アイコンのサイズ
    /// </summary>
    public enum IconSize
    {
        /// <summary>ラージアイコン</summary>
        Large,
        /// <summary>スモールアイコン</summary>
        Small,
        /// <summary>シェルアイコン </summary>
        Shell
    }
}
