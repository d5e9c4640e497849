namespace Forms
{
	/// <summary>
	/// Return value of the form events (PreProcessForm, PostProcessForm, ProcessControl, ...):
	/// 0 means ok, as in the forms that return the number itself ("0=ok, -1=cancel").
	/// </summary>
	public static class Constants
	{
		public const int NoError = 0;
	}

	/// <summary>
	/// The same return value of the form events under the name some forms use.
	/// </summary>
	public static class ErrCode
	{
		public const int OK = 0;
	}

	/// <summary>
	/// The same return value of the form events under the name P_BAA_2 uses.
	/// </summary>
	public static class CoreExitCode
	{
		public const int SUCCESS = 0;
	}

	/// <summary>
	/// Named constants the forms compare field values with. "(409000040a)" is the end year of the
	/// accounting period for which rows 040 and 041 of form 4313 are not filled, as
	/// WinSkattForm.GetValuesFromINK2 compares it ("2013").
	/// </summary>
	public static class SumAllConstants
	{
		public static class DefineConst
		{
			public static string String(string name)
			{
				switch (name)
				{
					case "(409000040a)":
						return "2013";
				}
				return "";
			}
		}
	}

	/// <summary>
	/// Passed to the binding methods of SQLStatementGen, which read nothing from it.
	/// </summary>
	public class DBStoringRelatedInfo
	{
	}
}
