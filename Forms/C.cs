namespace Forms
{
	/// <summary>
	/// Control numbers under the control names of the views ("P_18A_1_9" is form P_18A, page 1,
	/// field 9), worked out as MainForm.GetControlNo does: form number * 1000000 + (page - 1) *
	/// 5000 + field. The worksheet's popup-menu code generator writes its cases as "case C.name".
	/// Only the names the forms use stand here.
	/// </summary>
	public static class C
	{
		public const long P_18A_1_3 = 351000003;
		public const long P_18A_1_6 = 351000006;
		public const long P_18A_1_7 = 351000007;
		public const long P_18A_1_8 = 351000008;
		public const long P_18A_1_9 = 351000009;
		public const long P_18A_1_10 = 351000010;
		public const long P_18A_1_12 = 351000012;
	}
}
