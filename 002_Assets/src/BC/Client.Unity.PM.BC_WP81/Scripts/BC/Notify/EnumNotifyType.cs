namespace Studio.BC
{
    /// <summary>As the lobby buttons' NotifyIDs (their EnumFeature).</summary>
    public enum EnumNotifyType
    {
        Event = 5,
        CardPuzzle = 17
    }
}
