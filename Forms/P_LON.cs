/*
 * Shared base for the numbered P_LON pages: it only passes pageNo and multNo unchanged to
 * WinSkattFormWorksheet.
 */
namespace Forms
{
    using CommonWinSkattFunctions;

    public class P_LON : WinSkattFormWorksheet
    {
        #region Constructors
        public P_LON(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        #endregion Constructors
    }
}
