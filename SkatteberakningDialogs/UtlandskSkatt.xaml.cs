using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using WinSkattDialogs;
using SkatteberakningMain;

namespace SkatteberakningDialogs
{
	/// <summary>
	/// Foreign tax of a company or foundation (Avräkning utländsk skatt): the seventeen figures and
	/// the manual-entry mark that the Summering method of the type copies between the debiting
	/// form and the calculation form (fields ...000114 to ...000131 there).
	/// </summary>
	public partial class UtlandskSkatt : Window
	{
		/// <summary>
		/// Static, so the caller reads the result of the last dialog closed after ShowDialog.
		/// </summary>
		public static bool Cancel = false;

		public UtlandskSkatt(Window tmpWindow)
		{
			InitializeComponent();
			Cancel = true;
			// Centres the dialog on tmpWindow: 296 and 195 are half of the declared height 592
			// and width 390.
			Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 296;
			Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 195;
			GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
		}

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			GeneralDialogFunctions.DialogInitializeManager.Add(this);
		}

		private void WindowInitialized(object sender, EventArgs e)
		{
			if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
			{
				Owner = WinSkattMain.Instance.TestSkatteBerakning;
			}
			else
			{
				Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
			}
		}

		private void WindowClosed(object sender, EventArgs e)
		{
			foreach (TextBox box in Boxes())
			{
				WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(box);
			}
			GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
		}

		/// <summary>
		/// Fills the boxes from the debiting form of the type: 935 (Aktiebolag), 937
		/// (AktiebolagNY), 939 (Stiftelse) or 941 (StiftelseNY). Any other type, or a missing
		/// form, leaves them empty.
		/// </summary>
		public void Initialize(int typeOfBerakning, int typeOfDebitering)
		{
			TextBox[] boxes = Boxes();
			foreach (TextBox box in boxes)
			{
				WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(box);
			}

			long[] fields = GetFields(typeOfBerakning, typeOfDebitering);
			if (fields != null)
			{
				for (int i = 0; i < boxes.Length; i++)
				{
					boxes[i].Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(fields[i], 1));
				}
				Manuell.IsChecked = WinSkattMain.Instance.AnyForm.GetField(fields[boxes.Length], 1) == 1;
			}

			Text1.Focus();
		}

		/// <summary>
		/// Writes the boxes back to the fields Initialize read them from.
		/// </summary>
		public void ProcessDialog(int typeOfBerakning, int typeOfDebitering)
		{
			TextBox[] boxes = Boxes();
			long[] fields = GetFields(typeOfBerakning, typeOfDebitering);
			if (fields == null)
			{
				return;
			}
			for (int i = 0; i < boxes.Length; i++)
			{
				WinSkattMain.Instance.AnyForm.SetField(fields[i], FormatString.StringToDouble(boxes[i].Text), 1);
			}
			WinSkattMain.Instance.AnyForm.SetField(fields[boxes.Length], Manuell.IsChecked == true ? 1 : 0, 1);
		}

		private TextBox[] Boxes()
		{
			return new TextBox[] { Text1, Text2, Text3, Text4, Text5, Text6, Text7, Text8, Text9, Text10, Text11, Text12, Text13, Text14, Text15, Text16, Text17 };
		}

		/// <summary>
		/// The eighteen fields in the order of the boxes, the manual-entry mark last, or null when
		/// the type has no foreign-tax block or its form does not exist. The debiting list of the
		/// year the Summering method tests (2012 for 935 and 939, 2013 for 937 and 941) keeps them
		/// at 010020 and 010022-010037 with the mark at 010021; the other list at 010001-010018.
		/// </summary>
		private static long[] GetFields(int typeOfBerakning, int typeOfDebitering)
		{
			long form;
			Skatteberakning.DebiteringsForteckning secondList;
			switch (typeOfBerakning)
			{
				case (int)Skatteberakning.TypeOfBerakning.Aktiebolag:
					form = 935; secondList = Skatteberakning.DebiteringsForteckning.Debitering2012; break;
				case (int)Skatteberakning.TypeOfBerakning.AktiebolagNY:
					form = 937; secondList = Skatteberakning.DebiteringsForteckning.Debitering2013; break;
				case (int)Skatteberakning.TypeOfBerakning.Stiftelse:
					form = 939; secondList = Skatteberakning.DebiteringsForteckning.Debitering2012; break;
				case (int)Skatteberakning.TypeOfBerakning.StiftelseNY:
					form = 941; secondList = Skatteberakning.DebiteringsForteckning.Debitering2013; break;
				default:
					return null;
			}
			if (!WinSkattMain.Instance.AnyForm.FormExist(form, 1))
			{
				return null;
			}

			long[] fields = new long[18];
			for (int i = 0; i < 18; i++)
			{
				if (typeOfDebitering == (int)secondList)
				{
					fields[i] = form * 1000000 + (i == 0 ? 10020 : i == 17 ? 10021 : 10021 + i);
				}
				else
				{
					fields[i] = form * 1000000 + 10001 + i;
				}
			}
			return fields;
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			TextBox tempTextBox = sender as TextBox;

			if (tempTextBox == null)
				return;

			switch (e.Key)
			{
				case Key.Return:
					GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
					e.Handled = true;
					break;

				case Key.Up:
					GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
					e.Handled = true;
					break;

				case Key.Down:
					GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
					e.Handled = true;
					break;
			}
		}

		private void Avbryt(object sender, RoutedEventArgs e)
		{
			Cancel = true;
			Close();
		}

		private void Ok(object sender, RoutedEventArgs e)
		{
			Cancel = false;
			Close();
		}
	}
}
