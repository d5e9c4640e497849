namespace CoreInfo
{
    /// <summary>
    /// Series numbers as ApplicationInfo.FormInfo.GetSerie returns them (FormInfo.Serie):
    /// SkattDeklaration is the series of the declaration's own forms (FORMS).
    /// </summary>
    public static class Series
    {
        public const long SkattDeklaration = 1;
    }
}
