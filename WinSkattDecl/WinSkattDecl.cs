namespace WinSkattDecl
{
	/// <summary>
	/// Form numbers under the names K15A and BN use. kK4 is the main form (INK1, 102): K15A links to
	/// its fields 102000064 and 102000047 and sums itself into it, as the main form's recalculation
	/// reads 120000030 from the linked K15A.
	/// </summary>
	public static class EnumFormCode
	{
		public enum FormCode : long
		{
			kK4 = 102,
			kP_K15A = 120,
			kN3A = 196,
			kP_BN = 661
		}
	}

	/// <summary>
	/// The forms BN (661) is summed into. BN always links to 4314 (410), which reads its boxes
	/// 661000010, 661000011, 661000900 and its result 661000101, so a change of a box sums only
	/// kN3A; 4620 (412) reads only the result 661000101 and is summed with 410 when it changes.
	/// </summary>
	public static class BalansEnum
	{
		public enum LinkedForms : long
		{
			kN3A = 410,
			kNE_KT_BOSKATT = 412
		}
	}

	/// <summary>
	/// Copy number passed to ShowForm when a link leads back to the main form: 0 opens its first
	/// copy.
	/// </summary>
	public enum GoBackToForm : long
	{
		GoBack = 0
	}
}
