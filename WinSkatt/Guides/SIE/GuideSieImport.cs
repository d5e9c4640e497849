/*
 * Holds the details of one import file as plain strings, with no parsing or checking.
 */
using System.Windows;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using WinSkattDialogs;

using System.Windows.Controls;

using CoreBotManager;




namespace WinSkatt.Guides.SIE
{
	#region GuideSieImport

	public class GuideSieImport
	{
		/// <summary>
		/// Each public field is also wrapped by a property below, and both reach the same stored
		/// value, so code may write through either. Nothing converts or checks values, so null
		/// stays null.
		/// </summary>
		public string filnamn;
		public string orgnr;
		public string namn;
		public string fildatum;
		public string rakenAr;
		public string filePath;
		public string sieniva;
        public string kontoplanTyp;

		public string Filnamn
		{
			get { return filnamn; }
			set { filnamn = value; }
		}
		public string Orgnr
		{
			get { return orgnr; }
			set { orgnr = value; }
		}
		public string Namn
		{
			get { return namn; }
			set { namn = value; }
		}
		public string Fildatum
		{
			get { return fildatum; }
			set { fildatum = value; }
		}
		/// <summary>
		/// This property's name differs from its backing field rakenAr, so keep the two paired when
		/// renaming either one.
		/// </summary>
		public string Räkenår
		{
			get { return rakenAr; }
			set { rakenAr = value; }
		}
		public string FilePath
		{
			get { return filePath; }
			set { filePath = value; }
		}
		public string SIEnivå
		{
			get { return sieniva; }
			set { sieniva = value; }
		}
        public string KontoplanTyp
        {
			get { return kontoplanTyp; }
			set { kontoplanTyp = value; }
		}

	}
	#endregion
}
