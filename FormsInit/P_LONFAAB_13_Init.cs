using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.CodeDom.Compiler;
using CoreFormModel;
using CoreInfo;
using CoreEventManager;
using WinSkattMainClass;
using WorksheetInit;
using CoreTableModel;

namespace FormsInit {

	[GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
	public class P_LONFAAB_13_Init : ResourceDictionary, IComponentConnector, IStyleConnector {

		// Canvases
		private static Forms.P_LONFAAB_13 form = null;

		private static FormModel model;

		private bool _contentLoaded;

		public P_LONFAAB_13_Init() {

		}

		#region Methods

		public void CanvasLoaded(object sender, RoutedEventArgs e) {
			TabItem tabItem = WinSkattMain.Instance.GetRootTabItem();
			TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();
			if (tabItem != null && subTabItem != null && subTabItem.Tag != null && long.Parse(subTabItem.Tag.ToString()) == 782060)
			{
				long formNumber = ApplicationInfo.FormInfo.GetWorksheetNo(tabItem.Name);
				long formId = formNumber * 1000 + 60;
				long instanceId = tabItem.Tag != null ? (long)tabItem.Tag : 0;
				long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(formNumber, instanceId, formId);

				form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_LONFAAB_13;
				if (form != null)
					form = GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedElement, form, sender, e) as Forms.P_LONFAAB_13;
			}
		}

		public void CanvasUnloaded(object sender, RoutedEventArgs e) {
			form = GeneralFunctions.OnUnloaded(form) as Forms.P_LONFAAB_13;
		}
        public Forms.P_LONFAAB_13 ActiveForm
		{
			get { return form; }
			set { form = value; }
		}

		public FormModel Model
		{
			get { return model; }
			set { model = value; }
		}

		#endregion Methods


		#region Methods

		[DebuggerNonUserCode()]
		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}

			_contentLoaded = true;
			System.Uri resourceLocater = new System.Uri("/GaltaTra;component/1.%20forms%20xaml/f%c3%a5ab/p_lonfaab_13.xaml" + "", System.UriKind.Relative);

			System.Windows.Application.LoadComponent(this, resourceLocater);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		[DebuggerNonUserCode()]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			_contentLoaded = true;
		}


		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		[DebuggerNonUserCode()]
		void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
				case 1:
					((System.Windows.Controls.Canvas)target).Loaded += new RoutedEventHandler(CanvasLoaded);
					((System.Windows.Controls.Canvas)target).Unloaded += new RoutedEventHandler(CanvasUnloaded);
					break;
			}
		}

		#endregion Methods

	}
}
