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
}
