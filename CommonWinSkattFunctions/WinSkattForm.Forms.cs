namespace CommonWinSkattFunctions
{
    /// <summary>
    /// Members of the worksheet base that only form classes call (P_K12_1, P_K12_2 and P_4_1 in
    /// Forms.cs, P_BUFS_1), written from those calls.
    /// </summary>
    public partial class WinSkattForm
    {
        /// <summary>
        /// Sets up the link areas firstControlNo..lastControlNo. Index 0 of the lists is unused;
        /// index 1 belongs to firstControlNo. An area with a target field gets its hyperlink text
        /// (the target's line number) and is enabled; an area without a target (0) is disabled, as
        /// the links of the other pages are when the main form is not 102. The clicks are handled
        /// by the page itself. The third list names the fields the main form links back to and is
        /// the same as the second in every call.
        /// </summary>
        public void EvalAreaContentTransfer(long firstControlNo, long lastControlNo, long[] hyperlinkTexts, long[] toControlNos, long[] backControlNos)
        {
            for (long controlNo = firstControlNo; controlNo <= lastControlNo; controlNo++)
            {
                int index = (int)(controlNo - firstControlNo) + 1;
                if (toControlNos[index] != 0)
                {
                    EnableControls(true, controlNo);
                    SetHyperlinkText(controlNo, hyperlinkTexts[index].ToString());
                }
                else
                {
                    EnableControls(false, controlNo);
                }
            }
        }

        /// <summary>
        /// The control numbers of two boxes on this page (given by field number) that form one
        /// either-or group, for ToggleCheckBoxStatusX. "OR" is the only kind of group the forms ask
        /// for.
        /// </summary>
        public long[] CheckAllNone(long fieldNo1, long fieldNo2, string group)
        {
            return new long[] { FormNoToControlNo(fieldNo1), FormNoToControlNo(fieldNo2) };
        }

        /// <summary>
        /// A box that is a group of its own: ToggleCheckBoxStatusX only toggles it.
        /// </summary>
        public long[] CheckAllNone(long controlNo)
        {
            return new long[] { controlNo };
        }

        /// <summary>
        /// The base amount (basbelopp) the income limits are computed from: 44 500 kr, the amount
        /// for the coming year.
        /// </summary>
        public double Grundbelopp()
        {
            return WinSkattConstants.Constants.BASBELOPP_NEXT_YEAR;
        }
    }
}
