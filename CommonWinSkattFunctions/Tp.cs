namespace CommonWinSkattFunctions
{
    /// <summary>
    /// Control numbers by form and field (F + form + F + field): F102F000027 is field 27 on the
    /// first page of form 102.
    /// </summary>
    public static class Tp
    {
        public const long F102F000027 = 102000027;
        public const long F102F000028 = 102000028;
    }
}
