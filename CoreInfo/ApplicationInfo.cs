/*
 * Defines an abstract contract for looking up form and worksheet metadata by form number or name,
 * and a static holder that exposes one shared implementation plus the program name. Callers assign
 * ApplicationInfo.FormInfo and then query through it. Until it is assigned, FormInfo reads null.
 */
using System;
using System.Collections.Generic;

namespace CoreInfo
{
	public abstract class CoreInfo
	{
		public abstract string GetVisualFormName(string name);
		public abstract long GetWorksheetNo(string name);
		public abstract string GetWorksheetName(long formNo);
		public abstract bool LandscapeOrientation(long formNo);
		public abstract bool GetFatherFormNo(ref long refFormNo, long mainForm = 0L);
		public abstract string GetGeneralFormContextPanelName(long formNo);
		public abstract bool MultOK(long formNo);
		public abstract bool IsMultiple(long formNo);
		public abstract bool IsShortcutValid(long formNo);
		public abstract bool IsXBRL(long formNo);
		public abstract long GetSerie(long formNo);
		public abstract string GetPageName(long formNo, int page);
		public abstract bool IsMainForm(long formNo);
		public abstract List<String> GetWorksheetNameList();
		public abstract void InitializeWorksheetList();
		public abstract int GetWorksheetIndex(long formNo);
		public abstract bool IsTabHidden(long formNo);
		public abstract bool IsRootTabHidden(string tabName);
		public abstract string GetTabCtrl_ID(long formNo);
		public abstract string GetMainTabCtrl_ID(long formNo);
		public abstract bool IsFormValid(long formNo);
	}

	public class ApplicationInfo
	{
		/// <summary>
		/// Static, so every caller in the process sees the same implementation. It is only ever set
		/// through the FormInfo setter.
		/// </summary>
		private static CoreInfo formInfo;
		private static string program_name;

		public static CoreInfo FormInfo
		{
			get { return formInfo; }
			set { formInfo = value; }
		}

		/// <summary>
		/// Plain static storage: nothing here validates or derives the name, so it reads null until
		/// something assigns it.
		/// </summary>
		public static string PROGRAM_NAME
		{
			get { return program_name; }
			set { program_name = value; }
		}
	}
}
