namespace Quest.DataCompare.PLOracle
{
    /// <summary>
    /// INDEX_TYPE of an index (function-based ones by the type they are built as).
    /// </summary>
    public enum IndexType
    {
        Normal,
        Bitmap,
        IOT_Top,
        Domain
    }
}
