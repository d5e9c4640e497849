/*
 * Collects warnings for the tax return and shows them on screen. ReInitialize empties
 * Form_MessageList, and SetupFormMessages then runs a fixed sequence of static checks. Each check
 * reads field values through WinSkattMain.Instance.AnyForm and appends FormMessage entries to a
 * local list, which is copied into Form_MessageList at the end. The display side works from a
 * different source, P_BILAGEHANTERARE.DeklarationStatus: each display method sorts it, resolves
 * every entry to a Form object and keeps only entries that are the same object as the form being
 * drawn. From these it builds tab tooltips and tab flag types, and UpdateCurrentForm clears the
 * current canvas's red and orange text boxes before restyling the fields that still have entries.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using CoreCommonTypes;
using CoreDataBase;
using CoreFormModel;
using CoreInfo;
using CoreMain;
using CoreMainForm;
using CoreWarningManager;
using WinSkattInfo;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using System.Globalization;
using System;
using System.Windows.Media;
using System.Data;



using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using StackPanel = System.Windows.Controls.StackPanel;

namespace WinSkattWarningManager
{
  /// <summary>
  /// Warning manager for the tax return. It runs every check in SetupFormMessages to build
  /// Form_MessageList. It also marks text boxes and form tabs using the entries in
  /// P_BILAGEHANTERARE.DeklarationStatus, whose type strings are "Fel", "Varning" or "Tips".
  /// </summary>
  public class WinSkattWarningManager : WarningManager
  {
    /// <summary>
    /// One finding from a check. type is "Fel", "Varning" or "Tips". form is null when the finding
    /// concerns the whole return rather than one form. controlToSetFocusOn is a control number such
    /// as 187005050, 0 for no field, or a negative value when form is null.
    /// </summary>
    public class FormMessage
        {
            public string type;
            /// <summary>
            /// A short one-line heading for the finding. The checks put the longer explanation into
            /// description, which often contains \n line breaks and is sometimes left as an empty
            /// string.
            /// </summary>
            public string message;
            public string description;
            public Form form;
            public long controlToSetFocusOn;
            /// <summary>
            /// Stores the five values exactly as given and checks none of them. A null form, an
            /// empty description or a focus of 0 is kept as it is, and the consumers of the list
            /// decide what those mean.
            /// </summary>
            public FormMessage(string _type, string _message, string _description, Form _form, long _controlToSetFocusOn)
            {
                type = _type;
                message = _message;
                description = _description;
                form = _form;
                controlToSetFocusOn = _controlToSetFocusOn;
            }
        }

        private class MessageReturnObject
        {
            public double lastYear;
            public double thisYear;
            private MessageReturnObject() { }
        }

        /// <summary>
        /// Pairs a form number with two field numbers and a message template.
        /// </summary>
        private class SetupMessageObject
        {
            public long formNo;
            public long fieldNo1;
            public long fieldNo2;
            public string localTemplate;

            private SetupMessageObject() { }

            public SetupMessageObject(
            long _formNo,
            long _fieldNo1,
            long _fieldNo2,
            string _localTemplate)
            {
                formNo = _formNo;
                fieldNo1 = _fieldNo1;
                fieldNo2 = _fieldNo2;
                localTemplate = _localTemplate;
            }
        }

  #region class and member variables
    DataTable avsnittsMallAr;
      // will hold all warnings found
      List<FormMessage> Form_MessageList = new List<FormMessage>();
    #endregion

    #region properties
    private DataTable AvsnittsMallAr
    {
      get { return avsnittsMallAr; }
      set { avsnittsMallAr = value; }
    }

    /// <summary>
    /// Creates the shared instance on first access, so every later call returns the same
    /// WinSkattWarningManager.
    /// </summary>
    public static new WarningManager Instance
    {
      get
      {
        // The property is declared with new, so code that reads Instance through the
        // WarningManager type does not run this getter. Only access through
        // WinSkattWarningManager.Instance creates this subclass in the inherited instance slot,
        // and once the slot is filled every reader gets that object.
        if (instance == null)
        {
          instance = new WinSkattWarningManager();
        }
        return instance;
      }
    }
    #endregion

    #region constructors
    /// <summary>
    /// The constructor does no setup of its own. Form_MessageList starts as an empty list and is
    /// filled only when ReInitialize runs, so reading GetFormMessageList before that returns no
    /// findings.
    /// </summary>
    public WinSkattWarningManager()
      : base()
    {

    }
    #endregion

    #region methods

    #region public methods
    /// <summary>
    /// Uppdaterar varningsflaggan på alla flikarna
    /// </summary>
    public override void UpdateTabItemToWorksheets()
    {
      // Only forms with SerieNo 1 own a tab, so other instances are skipped here.
      for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
      {
        // Each entry is cast with as and its SerieNo is read straight away, so every Formlist
        // entry is expected to be a Form. Only entries with SerieNo 1 reach the tab update, and
        // each of those is identified by its FormNo and MultNo pair.
        Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
        if (form.SerieNo == 1)
        {
          WinSkattMain.Instance.UpdateTabItemToWorksheetStatus(form.FormNo, form.MultNo, "form_tab");
        }
      }
    }

    /// <summary>
    /// Hämtar felmeddelandet för den aktuella formulärinstansen/multipeln.
    /// Detta används för feltexten på varningsflaggorna som visas på flikarna.
    /// </summary>
    /// <param name="formNo">Formulärnumret</param>
    /// <param name="multNo">Instansnumret/multipeln</param>
    /// <returns>Felmeddelandet som formulärinstansen har</returns>
    public override string GetWarningTooltip(long formNo, long multNo)
    {
      // Messages are matched by Form reference rather than by number, so the form returned here
      // must be the same object the list entries resolve to.
      Form formToFind = WinSkattMain.Instance.FormModel.GetForm(formNo, multNo);
      // Sorting first makes the tooltip text come out in the same order as the message list.
      P_BILAGEHANTERARE.SortObjects();

      // Starts empty. A form with no visible entries therefore gets an empty tooltip rather than
      // null, and GetWarningType will report NoWarnings for the same form.
      string retVal = "";

      for (int i = 0;
        i < P_BILAGEHANTERARE.DeklarationStatus.Count;
        i++)
      {
        // Status entries carry form and instance numbers rather than Form objects, so each entry
        // is resolved through GetForm before it can be compared with the requested form by
        // reference.
        P_BILAGEHANTERARE.DeklarationObjects dObj = P_BILAGEHANTERARE.DeklarationStatus[i];

        // Hidden entries are skipped, so a message the user has chosen to hide never reaches the
        // tab tooltip.
        if (dObj.isHidden == false)
        {
          Form formInList =
            WinSkattMain.Instance.FormModel.GetForm(dObj.formNo, dObj.multNo);

          // if both forms, from list and the selected one, refers to teh same instance
          // let the warning build up
          if (formInList == formToFind)
          {
            // Separates consecutive messages with a blank line. Two messages give "A\n\nB", and
            // the text has no trailing separator.
            if (retVal.Length > 0)
            {
              retVal += "\n\n";
            }

            // Only the message text is appended, and its type is neither shown nor filtered.
            // "Fel", "Varning" and "Tips" entries therefore all appear in the tooltip and read the
            // same there.
            retVal += dObj.message;
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Hämtar en flags-enumerator för flaggan som visas på formulärets blankettflik.
    /// Returnerar FormWarningType.NoWarings om inga fel/varningsmeddelanden finns för formuläret.
    /// </summary>
    /// <param name="formNo">Formulärnumret</param>
    /// <param name="multNo">Instansnumret/multipeln</param>
    /// <returns>FormWarningType som indikerar om formuläret ska ha en varnings- eller felflagga på sig, eller inget alls</returns>
    public override FormWarningType GetWarningType(long formNo, long multNo)
    {
      // The resolved Form decides which branch runs, through its SerieNo. It is read without a
      // null check, so formNo and multNo must name an instance that exists in the form model.
      Form formToFind = WinSkattMain.Instance.FormModel.GetForm(formNo, multNo);

      // Two separate flags let the loops record both kinds before precedence is applied at the
      // end. An entry of type "Tips", or of any other type, sets neither flag and so never raises
      // a tab flag.
      bool isWarning = false;
      bool isError = false;
      // A form with SerieNo 1 stands for its series on the tab. Every list instance matching
      // formNo and multNo is examined so that the flag reflects all of them.
      if (formToFind.SerieNo == 1)
      {
        P_BILAGEHANTERARE.SortObjects();

        // Holds every Formlist entry whose FormNo and MultNo equal the requested ones, including
        // the head instance itself. SerieNo is not compared, so entries that differ only in
        // SerieNo are all gathered and examined.
        List<Form> FormList = new List<Form>();
        // Hitta alla multipler med detta formulärnr och kolla i dem, ifall vi är på serieblanketten som representerar formet
        for (int instance = 0; instance < WinSkattMain.Instance.FormModel.Formlist.Count; instance++)
        {
          Form multipleInList =
            WinSkattMain.Instance.FormModel.Formlist[instance] as Form;
          if ((multipleInList.FormNo == formNo) && (multipleInList.MultNo == multNo))
          {
            FormList.Add(multipleInList);
          }
        }

        // Each collected instance is compared against the whole status list. The work is therefore
        // the number of collected instances times the number of status entries, with GetForm
        // called once per pair.
        for (int multNoItt = 0; multNoItt < FormList.Count; multNoItt++)
        {
          // formToFind is overwritten with the current member. From here on it names the instance
          // being scanned, not the form first looked up, and the reference comparison below uses
          // that member.
          formToFind = FormList[multNoItt];
          for (int objectNo = 0; objectNo < P_BILAGEHANTERARE.DeklarationStatus.Count; objectNo++)
          {
            P_BILAGEHANTERARE.DeklarationObjects dObj = P_BILAGEHANTERARE.DeklarationStatus[objectNo];

            Form formInList = WinSkattMain.Instance.FormModel.GetForm(dObj.formNo, dObj.multNo);

            // if both forms, from list and the selected one, refers to the same instance
            // let the warning build up
            if (formInList == formToFind && dObj.isHidden == false)
            {
              // "Fel" outranks "Varning" in the result below. The loop keeps scanning so that an
              // error found after a warning still sets isError.
              if (dObj.type == "Fel")
              {
                isError = true; // !!! Do not break here
              }
              else if (dObj.type == "Varning")
              {
                isWarning = true; // do not break here
              }
            }
          }
        }

        // Empties the local list before it goes out of scope. The Form objects in the model are
        // not affected by this.
        FormList.Clear();
      }
      else
      {
        // A form that does not head a series is judged by its own entries only. Other instances
        // sharing its numbers are not consulted.
        P_BILAGEHANTERARE.SortObjects();

        for (int i = 0;
          i < P_BILAGEHANTERARE.DeklarationStatus.Count;
          i++)
        {
          P_BILAGEHANTERARE.DeklarationObjects dObj = P_BILAGEHANTERARE.DeklarationStatus[i];

          Form formInList =
            WinSkattMain.Instance.FormModel.GetForm(dObj.formNo, dObj.multNo);

          // if both forms, from list and the selected one, refers to teh same instance
          // let the warning build up
          if (formInList == formToFind && dObj.isHidden == false)
          {
            if (dObj.type == "Fel")
            {
              isError = true; // !!! Do not break here
            }
            else if (dObj.type == "Varning")
            {
              isWarning = true; // do not break here
            }
          }
        }
      }

      // Error takes precedence over warning, and NoWarnings is returned only when neither flag was
      // set.
      if (isError)
      {
        return FormWarningType.Error;
      }
      else if (isWarning)
      {
        return FormWarningType.Warning;
      }

      return FormWarningType.NoWarnings;
    }

    /// <summary>
    /// Uppdaterar varningsflaggorna i dialogen för det aktiva formuläret.
    /// </summary>
    public override void UpdateCurrentForm()
    {
      // With no active form there is nothing to repaint, so the call is a no-op.
      if (WinSkattMain.Instance.ActiveForm != null)
      {
        // The active form's own FormNo, MultNo and PageNo are passed on, so only fields on the
        // page currently shown can be marked by the overload.
        UpdateCurrentForm(
          WinSkattMain.Instance.ActiveForm.FormNo,
          WinSkattMain.Instance.ActiveForm.MultNo,
          WinSkattMain.Instance.ActiveForm.PageNo);
      }
    }

    /// <summary>
    /// Uppdaterar varningsflaggorna i dialogen för ett visst formulär.
    /// </summary>
    /// <param name="formNo">Formulärets nr</param>
    /// <param name="multNo">Multipel/Förekomst av formuläret</param>
    /// <param name="pageNo">Sidnumret i formuläret</param>
    public override void UpdateCurrentForm(long formNo, long multNo, long pageNo)
    {
      Form form = WinSkattMain.Instance.FormModel.GetForm(formNo, multNo);
      // A form number and instance that resolve to no form return here, before
      // ClearCurrentWorksheet runs, so any markings already on the canvas are left as they are.
      if (form == null)
      {
        return;
      }

      P_BILAGEHANTERARE.SortObjects();

      // Existing markings are cleared before new ones are applied, so a field whose problem has
      // been fixed loses its red or orange border.
      ClearCurrentWorksheet();

      // Every entry is visited rather than stopping at the first match, because one form can have
      // findings on several fields and each needs its own border and tooltip.
      for (int objectNo = 0; objectNo < P_BILAGEHANTERARE.DeklarationStatus.Count; objectNo++)
      {
        P_BILAGEHANTERARE.DeklarationObjects dObj =
          (P_BILAGEHANTERARE.DeklarationObjects)P_BILAGEHANTERARE.DeklarationStatus[objectNo];

        Form formInList = WinSkattMain.Instance.FormModel.GetForm(dObj.formNo, dObj.multNo);

        // if both forms, from list and the selected one, refers to the same instance
        // let the warning build up
        if (formInList == form && dObj.control > 0)
        {
          // UpdateControl applies further filters of its own: hidden entries, a canvas that
          // belongs to another visual form and controls on other pages are all skipped there. An
          // entry reaching this call may therefore still draw nothing.
          UpdateControl(dObj, pageNo);
        }
      }

      // Only the form that owns the tab refreshes the tab flag.
      if (form.SerieNo == 1)
      {
        WinSkattMain.Instance.UpdateTabItemToWorksheetStatus(form.FormNo, form.MultNo, "form_tab");
      }

      // if we just produced a warning list for one of the main form's sub forms
      // propagate problems back to the main form
      if (form.FormNo == 136 || form.FormNo == 137)
      {
        // Forms 136 and 137 feed form 135, so after one of them is redrawn the tab flag of 135 is
        // refreshed as well. HasForm guards the call, and only the first instance of 135 is
        // refreshed.
        if (WinSkattMain.Instance.HasForm(135))
        {
          WinSkattMain.Instance.UpdateTabItemToWorksheetStatus(135, WinSkattMain.Instance.FormModel.GetFirstMultNo(135), "form_tab");
        }
      }
    }

    /// <summary>
    /// Nollställer/Tar bort varningsflagga och meddelandetexter (tooltips) på samtliga objekt på formuläret.
    /// </summary>
    public void ClearCurrentWorksheet()
    {
      // The list is built fresh on each call, so only text boxes present under the current canvas
      // at this moment are considered, and boxes on other canvases keep their styling.
      List<TextBox> textBoxes = new List<TextBox>();
      // Collects every text box under the current canvas, including those inside tabs, expanders,
      // grids and stack panels.
      GetTextBoxes_Recursive(WinSkattMain.Instance.GetCurrentCanvas(), ref textBoxes);

      for (int box = 0; box < textBoxes.Count; box++)
      {
        TextBox currentBox = textBoxes[box];
        // Warning styling is recognised by the shared Red or Orange brush instances. A box with
        // any other border keeps it, and so does a box whose brush is a new Red brush object.
        if (currentBox.BorderBrush == Brushes.Red || currentBox.BorderBrush == Brushes.Orange)
        {
          // Resetting the style to NoWarnings and then clearing the tooltip undoes both parts of
          // what UpdateControl applies to a box, which is why both steps are needed.
          MainCore.SetWarningTextBoxStyle(currentBox, FormWarningType.NoWarnings);
          currentBox.ToolTip = null;
        }
      }

      textBoxes.Clear();
    }

    /// <summary>
    /// Sätter ut varningsflagga på alla kontroller i formuläret som finns med i parametern "objectToUpdate".
    /// </summary>
    /// <param name="objectToUpdate">Alla objekt med fel/varningsmeddelanden för formuläret</param>
    /// <param name="pagNo">Sidan i formuläret ska uppdateras</param>
    public void UpdateControl(P_BILAGEHANTERARE.DeklarationObjects objectToUpdate, long pagNo)
    {
      // Hidden messages never mark a field.
      if (objectToUpdate.isHidden)
      {
        return;
      }

      // Without a current canvas there is nothing to search by name, so the call does nothing and
      // the entry stays undrawn.
      if (WinSkattMain.Instance.GetCurrentCanvas() != null)
      {
        // The page number is mapped to a form number, then to a worksheet name and finally to a
        // visual form name. Both sides of the comparison below are therefore visual form names and
        // can be compared as plain strings.
        string visualNameFromPageNo = ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(CTMath.PageNoToFormNo(pagNo)));
        // The canvas name carries a two-character suffix, which is dropped before looking up the
        // visual form name. The method returns early when the page number and the canvas belong to
        // different visual forms, so a message is never drawn onto another form's canvas.
        string visualNameFromCurrentCanvas = ApplicationInfo.FormInfo.GetVisualFormName(WinSkattMain.Instance.GetCurrentCanvas().Name.Substring(0, WinSkattMain.Instance.GetCurrentCanvas().Name.Length - 2));

        if (visualNameFromPageNo != visualNameFromCurrentCanvas)
        {
          return;
        }

        // Only messages whose control lies on the requested page are drawn.
        if (pagNo == MainForm.ControlNoToPageNo(objectToUpdate.control))
        {
          string canvasName = WinSkattMain.Instance.GetCurrentCanvas().Name;
          // Text boxes are named "<canvasName>_<fieldNo>", so the field part of the control number
          // selects the box.
          string controlName = canvasName + "_" + MainForm.ControlNoToFieldNo(objectToUpdate.control).ToString();

          // FindName returns null when no element has that name, and the as cast also gives null
          // for a named element that is not a TextBox. Either case leaves the field unmarked
          // without raising an error.
          TextBox selectedTextBox = WinSkattMain.Instance.GetCurrentCanvas().FindName(controlName) as TextBox;
          if (selectedTextBox != null)
          {
            if (objectToUpdate.type == "Varning")
            {
              MainCore.SetWarningTextBoxStyle(selectedTextBox, FormWarningType.Warning);
            }
            else if (objectToUpdate.type == "Fel")
            {
              MainCore.SetWarningTextBoxStyle(selectedTextBox, FormWarningType.Error);
            }
            // The tooltip is replaced even for type "Tips", which gets no border style but still
            // shows its header and text.
            ScreenTip tip = new ScreenTip();
            tip.Header = objectToUpdate.type;
            tip.Description = objectToUpdate.message;
            // When several entries point to the same box, the last one visited replaces the
            // tooltip and may also change the border. The order of DeklarationStatus after
            // SortObjects therefore decides which message the user sees on a shared field.
            selectedTextBox.ToolTip = tip;
          }
        }
      }
    }


    /// <summary>
    /// Walks the visual tree through a fixed set of container types. Exact type comparison is used,
    /// so subclasses of these containers are not descended into. An Expander is followed only when
    /// its content is a Grid.
    /// </summary>
    private static void GetTextBoxes_Recursive(Object node, ref List<TextBox> textBoxes)
    {
      // A null node, such as an empty tab, simply ends that branch.
      if (node == null)
      {
        return;
      }

      // GetType() == typeof(...) matches the exact runtime type only. A control derived from
      // TextBox is neither collected nor searched, so a red or orange border on such a control
      // would not be cleared here.
      if (node.GetType() == typeof(TextBox))
      {
        textBoxes.Add(node as TextBox);
      }
      else if (node.GetType() == typeof(Expander))
      {
        Expander element = node as Expander;
        if (element.Content.GetType() == typeof(Grid))
        {
          GetTextBoxes_Recursive(element.Content, ref textBoxes);
        }
      }
      else if (node.GetType() == typeof(TabControl))
      {
        TabControl element = node as TabControl;
        // The TabControl's items are walked through the same type dispatch. TabItem entries are
        // handled by the branch below, and any item of an unlisted type is simply passed over.
        for (int i = 0; i < element.Items.Count; i++)
        {
          GetTextBoxes_Recursive(element.Items[i], ref textBoxes);
        }
      }
      else if (node.GetType() == typeof(TabItem))
      {
        TabItem element = node as TabItem;
        if (element.Content != null)
        {
          GetTextBoxes_Recursive(element.Content, ref textBoxes);
        }
      }
      else if (node.GetType() == typeof(Canvas))
      {
        Canvas element = node as Canvas;
        // Only the direct children are listed at this level. Nested panels and tabs are reached
        // through the recursive call, which is how text boxes at any depth end up in the same
        // list.
        for (int i = 0; i < element.Children.Count; i++)
        {
          GetTextBoxes_Recursive(element.Children[i], ref textBoxes);
        }
      }
      else if (node.GetType() == typeof(Grid))
      {
        Grid element = node as Grid;
        for (int i = 0; i < element.Children.Count; i++)
        {
          GetTextBoxes_Recursive(element.Children[i], ref textBoxes);
        }
      }
      else if (node.GetType() == typeof(StackPanel))
      {
        // The alias at the top of the file binds StackPanel to the WPF panel type. Only that exact
        // type matches this branch, whatever other StackPanel types are in scope.
        StackPanel element = node as StackPanel;
        for (int i = 0; i < element.Children.Count; i++)
        {
          GetTextBoxes_Recursive(element.Children[i], ref textBoxes);
        }
      }
    }

    /// <summary>
    /// Rebuilds all findings from scratch. Earlier messages are discarded, not merged.
    /// </summary>
    public override void ReInitialize()
    {
      // SetupFormMessages clears the list again before filling it. Either clear is enough for the
      // list to hold only this run's findings, and callers that keep a reference to the list see
      // it emptied and refilled in place.
      Form_MessageList.Clear();
      SetupFormMessages();
    }
    #endregion


    #region properties
    /// <summary>
    /// Returns the live list, so callers see the contents that were replaced by the last
    /// ReInitialize.
    /// </summary>
    public List<FormMessage> GetFormMessageList
    {
      get { return Form_MessageList; }
    }
    #endregion


    #region Private methods
    /// <summary>
    /// Each check receives the same local list by ref and only appends to it. None of them reads or
    /// removes earlier entries, so the checks are independent of one another apart from the order
    /// in which their messages end up in the list.
    /// </summary>
    private void SetupFormMessages()
    {
      // Make sure our list is empty
      Form_MessageList.Clear();

      //create our messages
      List<FormMessage> messageList = new List<FormMessage>();

      // The call order fixes the order of messages in the list, which is the order they are shown
      // in.
      CheckDifferenceInBasuppgifter(ref messageList);
      // Together with the difference check above and the municipality check below, these produce
      // the whole-return messages with a null form and a negative focus value. Their place in the
      // sequence puts them at the head of the list.
      CheckPersonNumber(ref messageList);
      CheckKommun(ref messageList);

      CheckXFields(ref messageList);
      CheckBeloppUnder1000Kr(ref messageList);
      CheckN1N2N6(ref messageList);
      CheckLopNumber(ref messageList);
      CheckJobbSkatt(ref messageList);
      CheckLeftOfPF(ref messageList);
      CheckAterforingEgenavgifter(ref messageList);
      CheckNE_N3A_BRE_kapital(ref messageList);
      CheckMoms(ref messageList);
      CheckRSchema(ref messageList);
      CheckForm1(ref messageList);
      CheckForm2(ref messageList);
      CheckForm3(ref messageList);
      CheckForm4(ref messageList);
      CheckFormN3B(ref messageList);
      CheckConnections(ref messageList);
      CheckPensionsPremier(ref messageList);
      CheckBN6_FN6(ref messageList);
      CheckFochASkatt(ref messageList);
      CheckExpansionsfond(ref messageList);
      Check4314(ref messageList);
      CheckSkattLagreAnInkomst(ref messageList);
      CheckFR(ref messageList);



      CheckBN6_N6_and_N1_or_N2(ref messageList);
      CheckK2K5K6K7K8(ref messageList);
      CheckK15A(ref messageList);
      CheckNE(ref messageList);
      CheckN3A(ref messageList);
      // The same check runs once for each of forms 187 and 196. The form number selects the field
      // pair inside CheckNettoIntakt, and any other number would make the call do nothing.
      CheckNettoIntakt(187, ref messageList);
      CheckNettoIntakt(196, ref messageList);
      CheckEgenavgifter(ref messageList);
      // Each pair is the allocation field followed by the income field on the same form. CheckPF
      // derives the form number from the first number of the pair, so the two numbers must belong
      // to the same form.
      CheckPF(187005050, 187005043, ref messageList);
      CheckPF(196000038, 196000036, ref messageList);


      CheckAvskrivningsbilagor(ref messageList);
      CheckFormSelvatoUtdelutrymme(ref messageList);
      Check2196(ref messageList);
      CheckK10(ref messageList);
      CheckSB(ref messageList);
      CheckAretsAvdragPaBPN(ref messageList);
      CheckRU(ref messageList);
      CheckOvrigSkatt(ref messageList);

      // Add each message copy from our list to the real list.
      foreach (FormMessage formMessage in messageList)
      {
        // The same FormMessage objects are added to Form_MessageList. Clearing messageList
        // afterwards empties only that local list and leaves the stored findings intact.
        Form_MessageList.Add(formMessage);
      }

      // Clear our list of unwanted
      messageList.Clear();
    }

    /// <summary>
    /// The 900005047 amount is read from instance 1 on every pass, so it is the same for all 335
    /// instances. Only the X box at 335000900 varies between instances, and each instance with that
    /// box set gets its own message with focus 0.
    /// </summary>
    private void CheckOvrigSkatt(ref List<FormMessage> messageList)
    {
      long multNo = 0;
      // A multNo of 0 means no instance exists. The same sentinel ends every GetNextMultNoInForm
      // loop in this class.
      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(335);
      if ((WinSkattMain.Instance.AnyForm.FormExist(900, 1) == true) && multNo != 0)
      {
        for (; multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(335, multNo))
        {
          // Warns once per 335 instance whose X box is set, provided form 900 holds a non-zero
          // amount at 900005047.
          if ((WinSkattMain.Instance.AnyForm.IsXSet(335000900, multNo) == true) && (WinSkattMain.Instance.AnyForm.GetField(900005047, 1, null) != 0))
          {
            string caseString , msgString , descString ;
            caseString = "Varning";
            msgString = "Ni har fyllt i belopp på övrig preliminär skatt.";
            descString = "Ni har fyllt i belopp på raden övrig preliminär skatt i dialogen preliminär skatt tax 2013.\nVänligen fyll i dialogen genom att klassificera skatten på rätt inkomstslag så att överföring kan ske";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(335, multNo), 0));
          }
        }
      }
    }

    /// <summary>
    /// Form 266's presence is tested through its first instance number. The loop inside starts from
    /// that same number and stops at 0, so each 266 instance is visited once.
    /// </summary>
    private void CheckRU(ref List<FormMessage> messageList)
    {
      if (WinSkattMain.Instance.AnyForm.FormExist(266, WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(266)))
      {
        // kolla så att den totala prel skatten har tappats då den ska tas bort från RU
        {
            string caseString , msgString , descString ;
            long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(266);
            for (; multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(266, multNo))
            {
                // Any non-zero 266000492 on an RU instance produces a warning for that instance.
                // The focus goes to 266000091.
                if (WinSkattMain.Instance.AnyForm.GetField(266000492, multNo, null) != 0)
                {
                    caseString = "Varning";
                    msgString = "På bilaga RU har det automatiskt beräknats avdragen preliminär skatt på schablonintäkterna.\nDetta har nu ändrats.";
                    descString = "Den avdragna preliminära skatten som tidigare beräknades på schablointäkterna har nu tagits bort.\nKontrollera så att du har rätt värden i dialogen \"Prel. skatt tax 2013\" och på RU-bilagan.";
                    // The message is placed on the 266 instance that holds the amount. Its focus
                    // is 266000091 rather than the tested field 266000492, so the outlined field
                    // is not the one whose value triggered the warning.
                    messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(266, multNo), 266000091));
                }
            }
        }


      }
    }
    

    /// <summary>
    /// Compares each BPN instance's deduction at 650000139 with a Sum built from the NE amount at
    /// 187005062 and the N3A amounts at 196000026. The check runs only when a BPN instance exists
    /// together with NE instance 1 or an N3A instance.
    /// </summary>
    private void CheckAretsAvdragPaBPN(ref List<FormMessage> messageList)
    {
      string caseString , msgString , descString ;

      // NE is checked only at instance 1, while N3A and BPN use their first existing instance.
      bool hasNE = WinSkattMain.Instance.AnyForm.FormExist(187, 1);
      bool hasN3A = WinSkattMain.Instance.AnyForm.FormExist(196, WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(196));
      bool hasBPN = WinSkattMain.Instance.AnyForm.FormExist(650, WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(650));

      if (hasBPN)
      {
        if (hasNE || hasN3A)
        {
          double avdragetPaBPN = 0;
          long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(650);

          long multN3A = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(196);



          for (; multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(650, multNo))
          {

            double Sum = 0;

            // Read per BPN instance, so each instance is compared with its own deduction, while
            // Sum is rebuilt from zero on every pass.
            avdragetPaBPN = WinSkattMain.Instance.AnyForm.GetField(650000139, multNo, null);

            // ta bara med SRU-koden om blanketten finns
            if (hasNE)
            {
              // The NE amount is added for every BPN instance. The N3A instances, however, are
              // summed only into the first BPN's Sum, because multN3A is not reset between BPN
              // instances.
              Sum = Sum + WinSkattMain.Instance.AnyForm.GetField(187005062, 1, null);
            }

            // loopar blanketterna N3A och totalar SRU-koden
            for (; multN3A != 0; multN3A = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(196, multN3A))
            {
              Sum = Sum + WinSkattMain.Instance.AnyForm.GetField(196000026, multN3A, null);
            }


            // Warns when the BPN deduction is below NE R38 plus the N3A amounts. For example, 10
            // 000 on BPN against 8 000 + 4 000 triggers it.
            if (avdragetPaBPN < Sum)
            {
              caseString = "Varning";
              msgString = "Årets avdrag på BPN understiger de sammanlagda beloppen i ruta R38 på NE och 23 på N3A";
              descString = "";
              // The message goes to BPN instance 1 with focus 650000139, whichever BPN instance
              // triggered it. Several triggering instances therefore give several identical
              // messages on the same form.
              messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(650, 1), 650000139));

            }




          }
        }

      }

    }

    /// <summary>
    /// Runs only when form 900 instance 1 exists and the main form is 102. It then makes
    /// independent tests for the pensioner reduction, an unused reduction, an early full pension
    /// and the number of distribution years. A second block applies the distribution-year test to
    /// form 910.
    /// </summary>
    private void CheckSB(ref List<FormMessage> messageList)
    {
      string caseString , msgString , descString ;
      if (WinSkattMain.Instance.AnyForm.FormExist(900, 1)
        && WinSkattMain.Instance.AnyForm.GetMainForm() == 102)
      {
        // Pensioner status comes from IsPensionar with an empty string argument. The X boxes at
        // 102000930 and 102000931 then choose the rate, and an X at 102000035 skips the
        // calculation entirely.
        if (WinSkattMain.Instance.AnyForm.IsPensionar(""))
        {
          if (WinSkattMain.Instance.AnyForm.IsXSet(102000930, 1) ||
            WinSkattMain.Instance.AnyForm.IsXSet(102000931, 1))
          {
            if (!WinSkattMain.Instance.AnyForm.IsXSet(102000035, 1))
            {
              double Andel = WinSkattMain.Instance.AnyForm.GetField(900000133, 1, null);
              // A zero share is treated as the full share, 1.
              if (Andel == 0)
              {
                Andel = 1;
              }
              // MaxAvdrag is 2800 multiplied by this factor after rounding it to four decimals,
              // which gives about 2800 × 1.0732 ≈ 3005.
              double MaxPeriodEfterPension = 1.0731707317073171;
              MaxPeriodEfterPension = CTMath.RoundDecimals(4, MaxPeriodEfterPension);
              double MaxAvdrag = 2800 * MaxPeriodEfterPension;
              double favFactor = CTMath.RoundDecimalsDown(4, 1.1375);
              // The factor 1.1375 already has four decimals. MaxFAV is therefore round(1.1375 ×
              // 6000) = 6825, and formularAFast is round(6825 / 0.0075) = 910 000.
              double MaxFAV = CTMath.Round(favFactor * 6000);
              double formularAFast = CTMath.Round(MaxFAV / 0.0075);
              double avdraget = 0;

              // 930 is tested first, so when both boxes are set the 0.75 % rate is the one used.
              // The outer test ensures that at least one of the two boxes is set before avdraget
              // is computed.
              if (WinSkattMain.Instance.AnyForm.IsXSet(102000930, 1))
              {
                // The value is capped at formularAFast times the share, then charged at 0.75 %.
                // For example, min(1 000 000, 910 000) × 0.0075 = 6825.
                avdraget = CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000080, 102000092, 1), (formularAFast * Andel));
                avdraget = avdraget * 0.0075;
              }
              else if (WinSkattMain.Instance.AnyForm.IsXSet(102000931, 1))
              {
                // GetOneOfTwoValues is given 102000083 and 102000092 here. The 930 branch passes
                // 102000080 instead, so only the second field of the pair is shared by the two
                // branches.
                avdraget = CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000083, 102000092, 1), (formularAFast * Andel));
                // The rate at 931 is half the rate at 930: 0.375 %.
                avdraget = avdraget * 0.00375;
              }



              // For example, with 930 set, a share of 1 and a value of 500 000, avdraget is 500
              // 000 × 0.0075 = 3 750. That is above 2800 × 1.0732 = 3 004.96, so the warning
              // appears. With 931 set, the same value gives 1 875 and no warning.
              if (avdraget > MaxAvdrag)
              {
                caseString = "Varning";
                msgString = "Deklaranten är pensionär och äger en permanentbostad.";
                descString = "Om du vill att programmet ska räkna reduktion på fastighetsavgiften\nmed automatik kontrollera att villkoren uppfylls och kryssa i så fall i det på INK1 sid 1.";
                messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102000035));

              }
            }

          }
        }

        // Any positive value at 900005064 means part of the reduction goes unused. The message has
        // no form and the focus value -5.
        if (WinSkattMain.Instance.AnyForm.GetField(900005064, 1, null) > 0)
        {
          caseString = "Varning";
          msgString = "Hela skattereduktionen utnyttjas inte";
          descString = "Summan av Kommunalskatt, statlig inkomstskatt och fastighetsskatt understiger den maximala skattereduktionssumman.\nOmfördela underskott av kapital eller husavdrag till maka om det är möjligt.";
          messageList.Add(new FormMessage(caseString, msgString, descString, null, -5));
        }

        // The full-pension flag is a numeric field converted with DoubleToBool. It is read once
        // and used only by the age test below.
        bool helAldersPension = CoreCommonTypes.FormatString.DoubleToBool(WinSkattMain.Instance.AnyForm.GetField(900000067, 1, null));
        string stringToCheck;
        // The person number comes from the basic data, not from a form field. An empty or very
        // short number is stopped by the length test before Substring runs.
        string sPersonNo = WinSkattMain.Instance.BasInfo.PersonNo;

        // A person number with two or fewer characters skips the age check, because Substring(0,
        // 2) needs the first two digits.
        if (!CommonWinSkattFunctions.WinSkattForm.OverHundredYearsOld(sPersonNo) && sPersonNo.Length > 2)
        {
          // The birth year is built as "19" followed by the first two digits. Anyone born after
          // 1952 (2012 − 60) who claims a full pension for the whole of 2012 gets the warning.
          stringToCheck = "19" + sPersonNo.Substring(0, 2);
          if (CoreCommonTypes.FormatString.StringToLong(stringToCheck) > CoreCommonTypes.FormatString.StringToLong("2012") - 60)
          {
            if (helAldersPension)
            {
              caseString = "Varning";
              msgString = "Du har angivit att deklaranten har tagit ut hel ålderspension under hela 2012 (förtida uttag).";
              descString = "Kontrollera att det verkligen stämmer då deklaranten inte var 61 år vid beskattningsårets ingång.\n"
              + "För att få nedsättning av egenavgifterna måste du ha tagit ut förtida uttag hela beskattningsåret med början senast i januari.\n"
              + "Man får normalt inte ta förtida uttag förrän man har fyllt 61 år.";
              // The message has neither a form nor a focus field, so it appears in the list
              // without pointing to a tab or text box.
              messageList.Add(new FormMessage(caseString, msgString, descString, null, 0));
            }
          }
        }

        // The two distribution-year fields together may not exceed 10. For example, 6 + 5 = 11
        // warns.
        if(WinSkattMain.Instance.AnyForm.GetField(900000046, 1, null) 
          + WinSkattMain.Instance.AnyForm.GetField(900000047, 1, null) 
          > 10) 
        {
            caseString = "Varning";
            msgString = "Du har angett fler än 10 fördelningsår.";
            descString = "Vid särskild beräkning med ackumulerad inkomst får du maximalt använda dig av 10 år totalt.\n"
            + "Skatteberäkningen tar bara hänsyn till maximalt 10 år trots att du angett fler år.";
            messageList.Add(new FormMessage(caseString, msgString, descString, null, 0));

        }

      }

      // Form 910 gets the same 10-year rule as form 900, checked independently.
      if (WinSkattMain.Instance.AnyForm.FormExist(910, 1)
        && WinSkattMain.Instance.AnyForm.GetMainForm() == 102)
      {
        if(WinSkattMain.Instance.AnyForm.GetField(910000046, 1, null) 
          + WinSkattMain.Instance.AnyForm.GetField(910000047, 1, null) 
          > 10) 
        {
            caseString = "Varning";
            msgString = "Du har angett fler än 10 fördelningsår.";
            descString = "Vid särskild beräkning med ackumulerad inkomst får du maximalt använda dig av 10 år totalt.\n"
            + "Skatteberäkningen tar bara hänsyn till maximalt 10 år trots att du angett fler år.";
            messageList.Add(new FormMessage(caseString, msgString, descString, null, 0));

        }
      }
    }

    /// <summary>
    /// Works on every form 205 instance in two passes. The first pass runs only when more than one
    /// instance exists and counts X marks at 205000007. The second pass makes three separate
    /// warnings per instance about sold shares, the cost amount and the main rule.
    /// </summary>
    private void CheckK10(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";
      long firstMultNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(205);
      long lastMultNo = WinSkattMain.Instance.AnyForm.GetLastMultNoInForm(205);
      int nofFSet = 0;
      bool setLastMultNo = false;

      // visa band bara på sista fsatta instansen
      if (firstMultNo != lastMultNo)
      {
        for (; firstMultNo != 0; firstMultNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(205, firstMultNo))
        {
          if (WinSkattMain.Instance.AnyForm.IsXSet(205000007, firstMultNo))
          {
            nofFSet++;
            // lastMultNo is repointed to the first instance with X at 205000007, so the error is
            // shown on that instance. The loop stops after one message, so a second X gives
            // exactly one error.
            if (!setLastMultNo)
            {
              lastMultNo = firstMultNo;
              setLastMultNo = true;
            }
          }
          if (nofFSet > 1)
          {
            caseString = "Fel";
            msgString = "Du har använt dig av Förenklingsregeln på mer än en K10-blankett";
            descString = "Beräkning enligt Förenklingsregeln (sida 1 K10) får endast göras på ett bolag.\n"
            + "I övriga bolag måste årets gränsbelopp beräknas enligt huvudregeln som finns på sidan 2.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(205, lastMultNo), 205000005));
            break;
          }
        }
      }
      // The number is reset because the loop above consumed it.
      firstMultNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(205);


      for (; firstMultNo != 0; firstMultNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(205, firstMultNo))
      {
        // Sold shares with no change between 205000907 and 205000905 suggest the base data was
        // never updated.
        if ((WinSkattMain.Instance.AnyForm.GetField(205000907, firstMultNo, null) - WinSkattMain.Instance.AnyForm.GetField(205000905, firstMultNo, null)) == 0
          && WinSkattMain.Instance.AnyForm.GetField(205010001, firstMultNo, null) > 0)
        {
          caseString = "Varning";
          // The count of sold shares is concatenated as a double, so it appears in the default
          // string form for the current culture rather than through DoubleToString as most other
          // amounts in this class do.
          msgString = "Du har angett " + WinSkattMain.Instance.AnyForm.GetField(205010001, firstMultNo, null) + " sålda aktier men inte angett någon förändring av antalet under Grunddata.";
          descString = "För att få korrekt beräkning på sidan 3 bör du\nange din förändring av antalet aktier under knappen Grunddata.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(205, firstMultNo), 205010001));
        }

        // Sold shares with zero at both 205000306 and 205010902 warn. A value in either field
        // suppresses the message. This test is independent of the previous one, so one instance
        // can receive both messages.
        if ((WinSkattMain.Instance.AnyForm.GetField(205010001, firstMultNo, null) != 0)
          && (WinSkattMain.Instance.AnyForm.GetField(205000306, firstMultNo, null) == 0)
          && (WinSkattMain.Instance.AnyForm.GetField(205010902, firstMultNo, null) == 0))
        {
          caseString = "Varning";
          msgString = "Du har angett " + WinSkattMain.Instance.AnyForm.GetField(205010001, firstMultNo, null) + " sålda aktier men inte angett något omkostnadsbelopp under knappen Grunddata.";
          descString = "För att få korrekt beräkning vid försäljning bör omkostnadsbeloppet anges.\nI vissa fall (exempelvis då både köp och försäljning skett under året)\nkan du behöva ange alternativt beräknat omkostnadsbelopp för dina aktier.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(205, firstMultNo), 205010001));
        }

        if (
          WinSkattMain.Instance.AnyForm.IsXSet(205000008, firstMultNo) &&
          WinSkattMain.Instance.AnyForm.GetField(205000306, firstMultNo, null) == 0
          )
        {
          caseString = "Varning";
          msgString = "Du har ej angett aktiernas omkostnadsbelopp för korrekt beräkning av huvudregeln.";
          // The rate 0.1065 is printed straight into the text.
          descString = "Vid beräkning av gränsbelopp enligt huvudregeln får du även\nberäkna " + 0.1065
                            + " multiplicerat med ditt omkostnadsbelopp (vanligtvis din anskaffningskostnad).\nAnge omkostnadsbeloppet under knappen Grunddata.";

          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(205, firstMultNo), 205005050));
        }
      }
    }

    /// <summary>
    /// Gives one error per form 184 instance whose value at 184005063 exceeds 184005043. Equal
    /// values pass, and each message focuses the tested field on its own instance.
    /// </summary>
    private void Check2196(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";
      for (long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(184); multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(184, multNo))
      {
        if (WinSkattMain.Instance.AnyForm.GetField(184005063, multNo, null) > WinSkattMain.Instance.AnyForm.GetField(184005043, multNo, null))
        {
          caseString = "Fel";
          msgString = "Din expansionsfond vid årets utgång överstiger din maximala expansionsfond.";
          descString = "På hjälpblankett 2196 har du angett en ökning av expansionsfond som överstiger din maximala expansionsfond.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(184, multNo), 184005063));

        }

      }
    }

    /// <summary>
    /// Called twice from SetupFormMessages, once for form 187 and once for form 196. cNo1 is the
    /// allocation being tested and cNo2 is the income it is limited by. Every instance of the
    /// derived form is tested, and each can give either an error or a tip, but not both.
    /// </summary>
    private static void CheckPF(long cNo1, long cNo2, ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";

      // Control numbers start with the form number, so integer division by 1 000 000 gives it. For
      // example, 187005050 / 1000 / 1000 = 187.
      long formNo = cNo1 / 1000 / 1000;
      long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      long cNoToUseWithVisualFeedback = 0;

      // These three values feed only the message texts. The comparisons below read the fields
      // again through cNo1 and cNo2, so a form number other than 187 or 196 would still be
      // compared but would show zero amounts in the text.
      double PF30Procent = 0;
      double Omgiven = 0;
      string sKVAR = "";


      // The focus field is fixed per form. Any other form number gets 0, which marks no field.
      switch (formNo)
      {
        case 187: cNoToUseWithVisualFeedback = 187005050; break;
        case 196: cNoToUseWithVisualFeedback = 196000038; break;
        default: break;
      }

      for (; multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo))
      {
        if (formNo == 187)
        {
          // The maximum allocation is 30 % of the income. For example, an income of 200 000 gives
          // 60 000. sKVAR is what is left, such as 60 000 − 45 000 = 15 000.
          PF30Procent = WinSkattMain.Instance.AnyForm.GetField(187005043, multNo, null) * 0.3;
          Omgiven = WinSkattMain.Instance.AnyForm.GetField(187005050, multNo, null);
          sKVAR = CoreCommonTypes.FormatString.DoubleToString(PF30Procent - Omgiven);
        }
        if (formNo == 196)
        {
          PF30Procent = WinSkattMain.Instance.AnyForm.GetField(196000036, multNo, null) * 0.3;
          Omgiven = WinSkattMain.Instance.AnyForm.GetField(196000038, multNo, null);
          sKVAR = CoreCommonTypes.FormatString.DoubleToString(PF30Procent - Omgiven);
        }

        // The comparison uses round(positive part × 0.3), so a negative income gives a limit of 0.
        // An equal value gives no message. Above the limit is an error, below it a tip.
        if (WinSkattMain.Instance.AnyForm.GetField(cNo1, multNo, null) >
          CTMath.Round(CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(cNo2, multNo, null)) * 0.3))
        {
          // An allocation of 70 000 against a limit of 60 000 reaches this branch as an error. The
          // text then shows 30 % of the raw income through DoubleToString.
          caseString = "Fel";
          // The form's worksheet name is shown with its "P_" prefix removed. The same naming is
          // used in the tip text below and in the other checks that name a form.
          msgString = "Avsättning till periodiseringsfond överstiger 30 % av inkomsten på blankett "
            + ApplicationInfo.FormInfo.GetWorksheetName(formNo).Replace("P_", "");
          descString = "Maximal avsättning till periodiseringsfond är 30% av inkomsten före avsättning.\n"
            + "I ditt fall innebär det att maximal avsättning är " + (CoreCommonTypes.FormatString.
            DoubleToString(PF30Procent)) + " kr.\nDu kan klicka på fältet för avsättning till periodiseringsfond med\nhöger musknapp " +
            "så beräknar programmet den maximala avsättningen.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), cNoToUseWithVisualFeedback));
        }
        else if (WinSkattMain.Instance.AnyForm.GetField(cNo1, multNo, null) <
          CTMath.Round(CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(cNo2, multNo, null)) * 0.3))
        {
          caseString = "Tips";
          msgString = "Du kan göra större avsättning till periodiseringsfond på blankett "
            + ApplicationInfo.FormInfo.GetWorksheetName(formNo).Replace("P_", "");
          descString = "Till periodiseringsfond kan du maximalt sätta av 30% av inkomsten före avsättning.\n"
            + "I ditt fall innebär det att maximal avsättning är " + (CoreCommonTypes.FormatString.DoubleToString(PF30Procent))
            + " kr.\nDu har satt av " + CoreCommonTypes.FormatString.DoubleToString(Omgiven) + " kr och kan således sätta av ytterligare " + sKVAR + " kr.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), cNoToUseWithVisualFeedback));
        }
      }
    }

    private static void CheckEgenavgifter(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";
      long multNo;
      long cNoAvdragFastatt = 196000047;
      long cNoSchablonAvdragAktiv = 196000045;
      long cNoSchablonAvdrag = 196000046;
      // Hard-coded to N3A, so the formNo guard below is always true.
      long formNo = 196;

      if (formNo != 0)
      {
        multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
        while (multNo != 0)
        {
          // Applies only when the base at 196000045 is positive. The limit rounds up base ×
          // percent / 100. For example, 100 000 × 25 / 100 = 25 000, so 25 001 fails.
          if ((WinSkattMain.Instance.AnyForm.GetField(cNoSchablonAvdragAktiv, multNo, null) > 0)
            && (WinSkattMain.Instance.AnyForm.GetField(cNoAvdragFastatt, multNo, null)
            > CTMath.RoundUp(WinSkattMain.Instance.AnyForm.GetField(cNoSchablonAvdragAktiv, multNo, null)
            * WinSkattMain.Instance.AnyForm.GetField(cNoSchablonAvdrag, multNo, null) / 100)))
          {
            caseString = "Fel";
            msgString = "Avsättningen till egenavgifterna på blankett "
              + ApplicationInfo.FormInfo.GetWorksheetName(formNo).Replace("P_", "")
              + " överstiger "
              + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(cNoSchablonAvdrag, multNo, null)) + " procent";
            descString = "Årets beräknade avdrag för egenavgifter överstiger"
              + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(cNoSchablonAvdrag, multNo, null)) + " % . (Avdrag medges maximalt med 25%) ";
            // The focus goes to the percent field 196000046, not to the allocation 196000047 that
            // was tested. Every failing 196 instance gets its own message.
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), cNoSchablonAvdrag));
          }
          multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
        }
      }
    }

    /// <summary>
    /// Both tests look only at instance 1 of the given form, so later instances of 187 or 196 are
    /// not examined here.
    /// </summary>
    private static void CheckNettoIntakt(long formNo, ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";


      long cNo1 = 0;
      long cNo2 = 0;
      switch (formNo)
      {
        case 187: cNo1 = 187005066; cNo2 = 187005071; break;
        case 196: cNo1 = 196000045; cNo2 = 196000047; break;
        // Any form other than 187 or 196 sets formNo to 0, which turns both checks into no-ops.
        default: formNo = 0; break;
      }
      if (formNo != 0)
      {
        // Warns when net income minus 187005071/196000047 is under 1000, but only if that second
        // field is positive.
        if ((WinSkattMain.Instance.AnyForm.FormExist(formNo, 1))
        && (WinSkattMain.Instance.AnyForm.GetField(cNo1, 1, null)
        - WinSkattMain.Instance.AnyForm.GetField(cNo2, 1, null) < 1000)
        && (WinSkattMain.Instance.AnyForm.GetField(cNo2, 1, null) > 0))
        {
          // For example, 1 500 at 187005066 and 800 at 187005071 give 700, which is under 1 000,
          // and the second field is positive, so the warning appears. A zero in the second field
          // suppresses it whatever the difference.
          caseString = "Varning";
          msgString = "Nettointäkten exklusive sjukpenning understiger 1000 kr";
          descString = "Nettointäkten exklusive sjukpenning understiger 1000 kr.\nDu kommer ej att påföras egenavgifter.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, 1), cNo2));
        }
      }


      if (formNo != 0)
      {
        if ((WinSkattMain.Instance.AnyForm.FormExist(formNo, 1)) && (WinSkattMain.Instance.AnyForm.FormExist(900, 1)))
        {
          // The base is 900000018 minus two deductions, clamped at zero.
          double NyttoNoSkat = CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(900000018, 1, null)
            - WinSkattMain.Instance.AnyForm.GetField(900000071, 1, null)
            - WinSkattMain.Instance.AnyForm.GetField(900000106, 1, null));
          // The 36 000–40 000 band, inclusive at both ends, is flagged only for people who are
          // neither pensioners nor young. It means just below the 40 000 threshold named in the
          // message.
          if (NyttoNoSkat <= 40000 && NyttoNoSkat >= 36000
            && !WinSkattMain.Instance.AnyForm.IsPensionar("")
            && !WinSkattMain.Instance.AnyForm.IsUngdom(""))
          {
            // For example, 45 000 at 900000018 with 3 000 and 4 000 in the two deduction fields
            // gives 38 000. That is inside the band, so a person who is neither a pensioner nor
            // young gets this warning.
            caseString = "Varning";
            msgString = "Du har en näringsinkomst precis under gränsen för nedsättning egenavgifter för åldersgruppen 26-65 år";
            descString = "Ditt underlag för egenavgifter är " + CoreCommonTypes.FormatString.DoubleToString(NyttoNoSkat) + " kr.\n"
            + "Du kommer inte att få någon nedsättning av egenavgifterna på 5 procent.\nDu kanske kan minska ditt schablonavdrag för egenavgifterna så du kommer över 40 000 kr.";
            // The message uses the same focus field cNo2 as the first test, even though the base
            // amount was taken from form 900.
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, 1), cNo2));
          }
        }
      }
    }

    /// <summary>
    /// Makes three reminders per form 196 instance. Two compare an empty field this year with a
    /// positive value from last year. The third flags a positive 196000033 when 196005028 is zero.
    /// </summary>
    private static void CheckN3A(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";
      long formNo = 196;


      long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      while (multNo != 0)
      {
        // An empty field this year with a positive value carried over from last year (the 9xx
        // field) prompts a reminder. The same pattern is used for 016/916.
        if (WinSkattMain.Instance.AnyForm.GetField(196000015, multNo, null) == 0
          && WinSkattMain.Instance.AnyForm.GetField(196000915, multNo, null) > 0)
        {
          caseString = "Varning";
          msgString = "Förra året tog du upp en bilförmån vid kod 802";
          descString = "Du har öppnat denna deklarationsfil från föregående år.\n"
              + "Förra årets taxering hade du förmånsvärde av fri bil, vid punkt 802 på N3A sidan 1 med  "
              + CoreCommonTypes.FormatString.DoubleToString(
              WinSkattMain.Instance.AnyForm.GetField(196000915, multNo, null)) + " kr.\n"
              + "Det kan vara troligt att du ska ta upp sådan förmån även i år.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 196000015));
        }

        if (WinSkattMain.Instance.AnyForm.GetField(196000016, multNo, null) == 0
          && WinSkattMain.Instance.AnyForm.GetField(196000916, multNo, null) > 0)
        {
          caseString = "Varning";
          msgString = "Förra året tog du upp hyresvärde av fri bostad och/eller andra förmåner vid kod 803";
          descString = "Du har öppnat denna deklarationsfil från föregående år.\n"
            + "Förra årets taxering hade du förmånsvärde av fri bostad eller andra förmåner, vid punkt 803 på N3A sidan 1 med "
            + CoreCommonTypes.FormatString.DoubleToString(
            WinSkattMain.Instance.AnyForm.GetField(196000916, multNo, null)) + " kr.\n"
            + "Det kan vara troligt att du ska ta upp sådan förmån även i år.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 196000016));
        }

        if (WinSkattMain.Instance.AnyForm.GetField(196000033, multNo, null) > 0
          && WinSkattMain.Instance.AnyForm.GetField(196005028, multNo, null) == 0)
        {
          caseString = "Varning";
          msgString = "Du har gjort positiv räntefördelning vid punkt 15 på N3A  men har inget\nräntefördelningsbelopp för i år vid punkt 40";
          descString = "Du har begärt positiv räntefördelning vid punkt 15 med "
            + WinSkattMain.Instance.AnyForm.GetField(196000033, multNo, null)
            + " kr.\nDu har dock inget fördelningsbelopp för i år vid punkt 40, och\ndå får du heller inte använda sparat fördelningsbelopp från tidigare år.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 196000033));
        }

        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
      }


    }

    /// <summary>
    /// For each form 187 instance it checks for negative R20 parts and makes two last-year
    /// reminders. Then every form 185 instance linked to it is checked for an interest allocation
    /// with no amount for this year.
    /// </summary>
    private static void CheckNE(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";
      long form_NE = 187;
      long mult_NE = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(form_NE);

      long form_BRE = 185;
      long mult_BRE = 0;



      while (mult_NE != 0)
      {
        // The BRE loop restarts from its first instance for every NE, so each pair of NE and BRE
        // is tested.
        mult_BRE = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(form_BRE);



        // Either part of R20 being negative warns. The focus is always the first field, 187005001.
        if (WinSkattMain.Instance.AnyForm.GetField(187005001, mult_NE, null) < 0
          || WinSkattMain.Instance.AnyForm.GetField(187005002, mult_NE, null) < 0)
        {
          caseString = "Varning";
          msgString = "Du har ett negativt värde vid punkten R20";
          descString = "Du har angett ett negativt värde vid kod R20 på NE sidan 2.\n"
          + "Vid filöverföring godkänns inte negativa belopp här.\nFlytta värdet till det andra fältet vid R20 och ta bort minustecknet";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(form_NE, mult_NE), 187005001));
        }

        // An empty 187005030 with a positive last-year 187005940 gives a tip, not a warning. The
        // next test uses the same pattern at 187005031 and 187005941 and gives a warning instead.
        if (WinSkattMain.Instance.AnyForm.GetField(187005030, mult_NE, null) == 0
          && WinSkattMain.Instance.AnyForm.GetField(187005940, mult_NE, null) > 0)
        {
          caseString = "Tips";
          msgString = "Förra året hade du skattemässiga justeringar";
          descString = "Du har öppnat denna deklarationsfil från föregående år.\n"
                    + "Förra årets taxering hade du skattemässiga justeringar vid punkten R22 på NE sidan 2 med "
                    + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(187005940, mult_NE, null))
                    + " kr.\nDet kan vara troligt att du ska göra sådana justeringar även i år.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(form_NE, mult_NE), 187005031));
        }

        if (WinSkattMain.Instance.AnyForm.GetField(187005031, mult_NE, null) == 0
          && WinSkattMain.Instance.AnyForm.GetField(187005941, mult_NE, null) > 0)
        {
          caseString = "Varning";
          msgString = "Förra året hade du en intäkt som skattemässig justering";
          descString = "Du har öppnat denna deklarationsfil från föregående år.\n"
            + "Förra årets taxering hade du skattemässiga justeringar, intäkt min andel,\nvid punkten R23 på NE sidan 2 med "
            + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(
            187005941, mult_NE, null)) + " kr.\nDet kan vara troligt att du ska göra sådana justeringar även i år.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(form_NE, mult_NE), 187005031));
        }




        while (mult_BRE != 0)
        {

          // Only a BRE linked to this NE is compared, and the message is placed on the BRE.
          if (WinSkattMain.Instance.FormModel.IsLinkedTo(form_BRE, mult_BRE, form_NE, mult_NE)
            && WinSkattMain.Instance.AnyForm.GetField(187005040, mult_NE, null) > 0
            && WinSkattMain.Instance.AnyForm.GetField(185000050, mult_BRE, null) == 0)
          {
            caseString = "Varning";
            msgString = "Du har gjort positiv räntefördelning vid R30 men har inget\nräntefördelningsbelopp för i år.";
            descString = "Du har begärt positiv räntefördelning vid kod R30 med "
              + WinSkattMain.Instance.AnyForm.GetField(187005040, mult_NE, null)
              + " kr.\nDu har dock inget fördelningsbelopp för i år på bilaga BRE, och\ndå får du heller inte använda sparat fördelningsbelopp från tidigare år.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(form_BRE, mult_BRE), 185000050));
          }
          mult_BRE = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(form_BRE, mult_BRE);
        }



        mult_NE = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(form_NE, mult_NE);
      }
    }

    /// <summary>
    /// Every form 120 instance is tested. The message focuses 120000003, not whichever of the six
    /// fields was negative, so the user is taken to the same place for any of them.
    /// </summary>
    private static void CheckK15A(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";
      long formNo = 120;


      long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      while (multNo != 0)
      {
        // Any of the six adjusted acquisition fields being negative warns once per instance.
        if (WinSkattMain.Instance.AnyForm.GetField(120000009, multNo, null) < 0
          || WinSkattMain.Instance.AnyForm.GetField(120000015, multNo, null) < 0
          || WinSkattMain.Instance.AnyForm.GetField(120000021, multNo, null) < 0
          || WinSkattMain.Instance.AnyForm.GetField(120000027, multNo, null) < 0
          || WinSkattMain.Instance.AnyForm.GetField(120000049, multNo, null) < 0
          || WinSkattMain.Instance.AnyForm.GetField(120000059, multNo, null) < 0)
        {
          caseString = "Varning";
          msgString = "Du har en negativ justerad anskaffningsutgift på K15A";
          descString = "Om du ska exportera denna fil till Skatteverket måste du öka ersättningen med din negativa justerade anskaffningsutgift.\nDeklarationen går annars inte igenom deras filkontroll";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 120000003));
        }

        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
      }
    }

    /// <summary>
    /// Walks five forms in a fixed order. 180 and 195 are checked for an empty text and also set
    /// the flag. 240 is checked for a reversed deferral while the flag is set. 115 and 245 are
    /// checked for empty texts.
    /// </summary>
    private static void CheckK2K5K6K7K8(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";

      bool bohabTaxFreeSale = false;

      long formNo, multNo;

      formNo = 180;
      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      while (multNo != 0)
      {
        // A non-zero 180000019 or 195000027 on any K5/K6 sets the flag used by the K2 check below.
        // The K5/K6 loops must therefore run first.
        if (WinSkattMain.Instance.AnyForm.GetField(180000019, multNo, null) != 0) bohabTaxFreeSale = true;

        // Ingen fastighetsbeteckning har fyllts i
        if (WinSkattMain.Instance.AnyForm.GetXField(180000003, multNo, null).Length == 0)
        {
          // Only an empty text triggers this. Any characters at all, even spaces, count as filled
          // in, because the test is on the string length.
          caseString = "Varning";
          msgString = "Du har inte fyllt i någon fastighetsbeteckning.";
          descString = "Om du ska skicka in denna deklaration till skatteverket via filöverföring måste\ndu fylla i avsnitt A Uppgifter om den sålda bostaden på sidan 1 på K5.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 180000003));
        }

        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
      }

      formNo = 195;
      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      while (multNo != 0)
      {
        if (WinSkattMain.Instance.AnyForm.GetField(195000027, multNo, null) != 0) bohabTaxFreeSale = true;

        // Inget namn på bostadsrättsföreningen har fyllts i
        if (WinSkattMain.Instance.AnyForm.GetXField(195000006, multNo, null).Length == 0)
        {
          caseString = "Varning";
          msgString = "Du har inte fyllt i något namn på bostadsrättsföreningen.";
          descString = "Om du ska skicka in denna deklaration till skatteverket via filöverföring måste\ndu fylla i avsnitt A Uppgifter om den sålda bostadsrätten på sidan 1 på K6.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 195000006));
        }

        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
      }

      formNo = 240;
      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      while (multNo != 0)
      {
        // Only a non-zero 240005032 matters, and the message is placed at 240000034. Every form
        // 240 instance with a value gets its own message while the flag is set.
        if (WinSkattMain.Instance.AnyForm.GetField(240005032, multNo, null) != 0)
        {
          if (bohabTaxFreeSale == true)
          {
            caseString = "Varning";
            msgString = "Du har återfört uppskovsbelopp på K2 samtidigt som du har en K5 eller K6.";
            descString = "Om du har sålt ersättningsfastigheten och deklarerat det på K5 eller K6 så ska\nuppskovsbeloppet återföras på K5 eller K6 till sin helhet enligt SKV:s riktlinjer.\nOm avyttringen inte avser ersättningsfastigheten så kan du bortse från denna varning.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 240000034));
          }
        }

        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);

      }


      formNo = 115;
      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      while (multNo != 0)
      {
        // Ingen fastighetsbeteckning har fyllts i
        if (WinSkattMain.Instance.AnyForm.GetXField(115000003, multNo, null).Length == 0
          && WinSkattMain.Instance.FormModel.GetForm(135, 1) == null)
        {
          // The 115 test is skipped whenever form 135 instance 1 exists, judged by GetForm
          // returning a non-null form.
          caseString = "Varning";
          msgString = "Du har inte fyllt i någon fastighetsbeteckning.";
          descString = "Om du ska skicka in denna deklaration till skatteverket via filöverföring måste\ndu fylla i avsnitt A Uppgifter om den sålda näringsfastigheten på sidan 1 på K7.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 115000003));
        }

        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
      }

      formNo = 245;
      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);

      // K8 names are checked only when no form 135 exists.
      bool multNoAndFormExist_2 = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(135) != 0;


      // The 245 loop runs only when form 135 has no instance at all. The 115 test above uses
      // GetForm(135, 1) instead, so the two use different ways to detect form 135.
      if (multNoAndFormExist_2 == false)
      {
        while (multNo != 0)
        {
          // Inget namn har fyllts i på K8
          if (WinSkattMain.Instance.AnyForm.GetXField(245000020, multNo, null).Length == 0)
          {
            caseString = "Varning";
            msgString = "Du har inte fyllt i något namn på bostadsrättsföreningen";
            descString = "Om du ska skicka in denna deklaration till skatteverket via filöverföring måste\ndu fylla i avsnitt A Uppgifter om den sålda bostaden på sidan 1 på K8.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 245000020));
          }

          multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
        }
      }
    }

    /// <summary>
    /// Runs only when 185 and 585 are linked, and looks only at the first form 585 instance. A
    /// later 585 instance holding values is not examined.
    /// </summary>
    private static void CheckBN6_N6_and_N1_or_N2(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";




      if (WinSkattMain.Instance.AnyForm.IsLinked(185, 585))
      {
        long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(585);
        long controlNo = 0;

        // When several of the four fields hold data, the last one in this order wins as the focus
        // field.
        if (WinSkattMain.Instance.AnyForm.IsAnythingInField(585000012, multNo))
        {
          controlNo = 585000012;
        }
        if (WinSkattMain.Instance.AnyForm.IsAnythingInField(585000028, multNo))
        {
          controlNo = 585000028;
        }
        if (WinSkattMain.Instance.AnyForm.IsAnythingInField(585005012, multNo))
        {
          controlNo = 585005012;
        }
        if (WinSkattMain.Instance.AnyForm.IsAnythingInField(585005028, multNo))
        {
          controlNo = 585005028;
        }

        // The same four fields are read again to decide whether any of them holds data. controlNo
        // is therefore non-zero whenever this branch is entered, so the error always points at a
        // filled field.
        if (WinSkattMain.Instance.AnyForm.IsAnythingInField(585000012, multNo)
          || WinSkattMain.Instance.AnyForm.IsAnythingInField(585000028, multNo)
          || WinSkattMain.Instance.AnyForm.IsAnythingInField(585005012, multNo)
          || WinSkattMain.Instance.AnyForm.IsAnythingInField(585005028, multNo))
        {
          // Applies only when NE is linked to BRE and NE has 187000910 set.
          if (WinSkattMain.Instance.AnyForm.IsLinked(187, 185)
            && WinSkattMain.Instance.AnyForm.IsXSet(187000910, 1))
          {
            caseString = "Fel";
            msgString = "Du har angivit en momsskuld/fordran på BN6";
            descString = "Då man redovisar ettårsmoms skall momsfordran/momsskuld inte tas upp som tillgång/skuld på blanket BN6/N6.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(585, multNo), controlNo));
          }
        }
      }
    }

    private static void CheckFR(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";

      long formNo = 265;
      long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      long cNo = 0;

      while (multNo != 0)
      {
        if (WinSkattMain.Instance.AnyForm.FormExist(265, multNo))
        {
          // Eleven rows at steps of 5, from 265000071 to 265000121. In each row the field at +1 is
          // the withheld tax and must not exceed the interest at the row field when both are
          // non-zero.
          for (long cNoPrr = 265000071; cNoPrr <= 265000121; cNoPrr += 5)
          {
            if (WinSkattMain.Instance.AnyForm.GetField(cNoPrr, multNo, null) != 0
              && WinSkattMain.Instance.AnyForm.GetField(cNoPrr + 1, multNo, null) != 0
              && WinSkattMain.Instance.AnyForm.GetField(cNoPrr, multNo, null) < WinSkattMain.Instance.AnyForm.GetField(cNoPrr + 1, multNo, null))
            {
              // For example, 500 of interest at 265000071 and 600 of withheld tax at 265000072
              // warn with focus 265000071. A zero in either field skips the row, and equal amounts
              // pass.
              cNo = cNoPrr;
              caseString = "Varning";
              msgString = "Avdragen prel. skatt på ränteinkomst överstiger angiven ränta på FR sidan 1";
              descString = "";
              messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), cNo));
            }
          }
        }
        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
      }
    }

    /// <summary>
    /// Applies only to main form 102 with 535 linked. A single flag collects the result over all
    /// 535 instances, and one warning covers the whole form however many rows tripped it.
    /// </summary>
    private static void CheckSkattLagreAnInkomst(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";

      bool skatteVarning = false;

      if (WinSkattMain.Instance.AnyForm.GetMainForm() == 102)
      {
        skatteVarning = WinSkattMain.Instance.AnyForm.IsLinked(102, 535);
      }

      if (skatteVarning)
      {
        long formNo = 535;
        long forfallandeSkatt, preliminarSkatt;
        long cNo;
        bool isPrelmoreHogreThanSkatt = false;
        long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
        while (multNo != 0)
        {
          //F - TAX
          for (cNo = 535000004; cNo <= 535000031; cNo += 3)
          {
            // Ten pairs from 535000004 to 535000031 at steps of 3. The field at +1 is compared
            // with the row field, and a zero in either one skips the row.
            if (WinSkattMain.Instance.AnyForm.GetField(cNo, multNo, null) != 0
              && WinSkattMain.Instance.AnyForm.GetField(cNo + 1, multNo, null) != 0)
            {
              // The doubles are cast to long, which drops any fraction before the two amounts are
              // compared.
              forfallandeSkatt = (long)WinSkattMain.Instance.AnyForm.GetField(cNo, multNo, null);
              preliminarSkatt = (long)WinSkattMain.Instance.AnyForm.GetField(cNo + 1, multNo, null);

              if (preliminarSkatt > forfallandeSkatt)
              {
                isPrelmoreHogreThanSkatt = true;
              }
            }
          }
          multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
        }


        // A-tax and special F-tax rows are examined only when no F-tax row has already tripped the
        // flag.
        if (!isPrelmoreHogreThanSkatt)
        {


          multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
          while (multNo != 0)
          {
            // A-TAX
            for (cNo = 535000038; cNo <= 535000047; cNo += 3)
            {
              if (WinSkattMain.Instance.AnyForm.GetField(cNo, multNo, null) != 0
                && WinSkattMain.Instance.AnyForm.GetField(cNo + 1, multNo, null) != 0)
              {
                forfallandeSkatt = (long)WinSkattMain.Instance.AnyForm.GetField(cNo, multNo, null);
                preliminarSkatt = (long)WinSkattMain.Instance.AnyForm.GetField(cNo + 1, multNo, null);

                if (preliminarSkatt > forfallandeSkatt)
                {
                  isPrelmoreHogreThanSkatt = true;
                }
              }
            }
            // Both special F-tax pairs are compared without the non-zero test used for the rows. A
            // positive 535000057 against an empty 535000056 therefore also sets the flag.
            if (!isPrelmoreHogreThanSkatt)
            {
              // SÄRSKILD F-TAX
              forfallandeSkatt = (long)WinSkattMain.Instance.AnyForm.GetField(535000056, multNo, null);
              preliminarSkatt = (long)WinSkattMain.Instance.AnyForm.GetField(535000057, multNo, null);
              if (preliminarSkatt > forfallandeSkatt)
              {
                isPrelmoreHogreThanSkatt = true;
              }
              // SÄRSKILD F-TAX
              forfallandeSkatt = (long)WinSkattMain.Instance.AnyForm.GetField(535000059, multNo, null);
              preliminarSkatt = (long)WinSkattMain.Instance.AnyForm.GetField(535000060, multNo, null);
              if (preliminarSkatt > forfallandeSkatt)
              {
                isPrelmoreHogreThanSkatt = true;
              }
            }
            multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
          }
        }
        if (isPrelmoreHogreThanSkatt)
        {
          caseString = "Varning";
          msgString = "På blankett KL har du angivit mer i preliminär skatt än vad inkomsten är.";
          descString = "";

          // When the loops finish, multNo is 0 here, so the form passed is whatever GetForm
          // returns for instance 0.
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 535000004));
        }
      }


    }

    /// <summary>
    /// Runs when form 410 is linked to 661, 662 or 414. All three forms are then counted, but only
    /// instances linked to 410 instance 1 add to the total.
    /// </summary>
    private static void Check4314(ref List<FormMessage> messageList)
    {
      if (WinSkattMain.Instance.AnyForm.IsLinked(410, 661) ||
        WinSkattMain.Instance.AnyForm.IsLinked(410, 662) ||
        WinSkattMain.Instance.AnyForm.IsLinked(410, 414))
      {
        int VaningOmFlerBilagorTillI4 = 0;
        long formNo = 661;
        long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
        while (multNo != 0)
        {
          // Counts attachments of all three kinds linked to form 410 instance 1. Two or more gives
          // a single warning.
          if (WinSkattMain.Instance.AnyForm.FormModel.IsLinkedTo(formNo, multNo, 410, 1))
          {
            VaningOmFlerBilagorTillI4 += 1;
          }
          multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
        }

        formNo = 662;
        multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
        while (multNo != 0)
        {
          if (WinSkattMain.Instance.AnyForm.FormModel.IsLinkedTo(formNo, multNo, 410, 1))
          {
            VaningOmFlerBilagorTillI4 += 1;
          }
          multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
        }

        formNo = 414;
        multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
        while (multNo != 0)
        {
          if (WinSkattMain.Instance.AnyForm.FormModel.IsLinkedTo(formNo, multNo, 410, 1))
          {
            VaningOmFlerBilagorTillI4 += 1;
          }
          multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
        }

        if (VaningOmFlerBilagorTillI4 > 1)
        {
          string caseString = "Varning";
          string msgString = "Du har flera än en bilaga kopplad till din inkomst av näringsverksamhet";
          string descString = "Du bör kontrollera så det inte blir dubbelt vid överföring till avsnitt 1 på blankett 4314 då du har mer än en bilaga kopplad";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(410, 1), 410000026));
        }
      }
    }

    /// <summary>
    /// Makes two tests per form 196 instance. One flags a reduction of expansion funds larger than
    /// needed. The other flags a 196010046 amount that does not match 26.3 % of 196010045.
    /// </summary>
    private static void CheckExpansionsfond(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";

      double maxExpfond = 0;
      double expfondinkomst = 0;

      for (long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(196); multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(196, multNo))
      {
        // A reduction larger than |196005042| × 1.3889 + 2 is flagged. For example, −10 000 allows
        // up to 13 891, so 14 000 warns. The +2 absorbs rounding.
        if (WinSkattMain.Instance.AnyForm.GetField(196005042, multNo, null) < 0 &&
          WinSkattMain.Instance.AnyForm.GetField(196000042, multNo, null) > CTMath.AbsValue(1.3889 * WinSkattMain.Instance.AnyForm.GetField(196005042, multNo, null)) + 2)
        {
          caseString = "Varning";
          msgString = "Du har en minskat dina expansionsmedel fast du inte behöver";
          descString = "Du har en minskning av expansionsmedel som är " + GetFieldString(196000042, multNo)
          + " kr vid kod 878 på N3A sidan 1.\nDu behöver bara minska med "
          + CoreCommonTypes.FormatString.DoubleToString(CTMath.AbsValue(CTMath.RoundUp(1, 1.3889 * WinSkattMain.Instance.AnyForm.GetField(196005042, multNo, null))))
          + " enl kod 868 sidan 2.\nI vissa fall kan det uppkomma en 'omöjlig situation' i programmet som gör att denna minskning inte uppdateras som den ska.\nDärför har vi lagt in en varning istället.\nDu kan bortse från varningen om du manuellt har lagt in denna minskning.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(196, multNo), 196000042));
        }
        if (WinSkattMain.Instance.AnyForm.GetField(196010045, multNo, null) != 0)
        {
          // The expected value is 196010045 × 0.263, rounded down, and 1 kr of difference is
          // tolerated either way. For example, 100 000 gives 26 300, and 26 299–26 301 is
          // accepted.
          maxExpfond = CTMath.RoundDown(1, WinSkattMain.Instance.AnyForm.GetField(196010045, multNo, null) * 0.263);
          expfondinkomst = WinSkattMain.Instance.AnyForm.GetField(196010046, multNo, null);
          if (maxExpfond < expfondinkomst - 1 || maxExpfond > expfondinkomst + 1)
          {
            caseString = "Varning";
            msgString = "Beräkningen för SRU kod 797 stämmer inte överens med värdet för SRU kod 796 på N3A sid 3";
            descString = "Går ej att lösa med automatik";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(196, multNo), 196010030));
          }
        }
      }
    }

    private static void CheckFochASkatt(ref List<FormMessage> messageList)
    {
      // 102005927 holding any non-zero value is taken to mean both kinds of tax were filled in.
      if (WinSkattMain.Instance.AnyForm.FormExist(102, 1))
        if (WinSkattMain.Instance.AnyForm.GetField(102005927, 1, null) != 0)
        {
          string caseString = "Varning";
          string msgString = "Ni har fyllt i värde för både F-skatt och särskild A-skatt";
          string descString = "Ni har fyllt i värde för både F-skatt och särskild A-skatt,\n"
            + "men har sannolikt bara en av dem. Kontrollera om detta stämmer";

          messageList.Add(new FormMessage(caseString, msgString,
            descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(
            102, 1), 102005927));
        }
    }

    /// <summary>
    /// Needs instance 1 of both 585 and 185. A 585 instance linked to 185 instance 1 makes every
    /// 590 instance that is linked directly to that 185 produce a warning.
    /// </summary>
    private static void CheckBN6_FN6(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";

      bool hasBN6LinkedToBRE = false;

      if (WinSkattMain.Instance.AnyForm.FormExist(585, 1) && WinSkattMain.Instance.AnyForm.FormExist(185, 1))
      {
        long BN6multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(585);
        while (BN6multNo != 0)
        {
          // The loop goes through every 585 instance even after a link is found. The flag only
          // records whether any link exists at all.
          if (WinSkattMain.Instance.AnyForm.FormModel.IsLinkedTo(585, BN6multNo, 185, 1))

          {
            hasBN6LinkedToBRE = true;
          }

          BN6multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(585, BN6multNo);
        }

        // Om det finns formuläret 585 på flera sidor och endast på en sida har anknytning till formuläret 185 så är inte detta koppling korrekt.
        // Data kommer inte hämtas i samtliga formulär och detta bör varnas för.
        long FN6multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(590);

        // FN6 instances linked directly to BRE are reported only once some BN6 is linked to BRE.
        while (FN6multNo != 0 && hasBN6LinkedToBRE != false)
        {
          if (WinSkattMain.Instance.AnyForm.FormModel.IsLinkedTo(590, FN6multNo, 185, 1))
          {
            caseString = "Varning";
            // GetEnclNo supplies the attachment number shown in parentheses. LongToString formats
            // it, so instances can be told apart in the list.
            msgString = "FN6 (Bilaga: " + CoreCommonTypes.FormatString.LongToString(WinSkattMain.Instance.AnyForm.FormModel.GetEnclNo(590, FN6multNo)) + ") ligger direkt kopplad till BRE.";
            descString = ("Eftersom BN6 finns skapad, koppla FN6 till BN6.");
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(590, FN6multNo), 0));
          }
          FN6multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(590, FN6multNo);
        }
      }
    }

    /// <summary>
    /// Sums the NE and N3A premiums and income bases over all instances and tests each sum against
    /// 12 000 + 35 %. It then compares the combined premiums with the BPN amount at 650000139.
    /// </summary>
    private static void CheckPensionsPremier(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";

      double sumNEavdr = 0;
      double sumN3Aavdr = 0;
      double sumNEinkomst = 0;
      double sumN3Ainkomst = 0;

      double avdragetPaBPN = 0;
      double sumAvdrag = 0;

      //nettointäkt NE + pensionspremier med max 35 procent nettointäkt
      for (long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(187); multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(187, multNo))
      {
        sumNEavdr = sumNEavdr + WinSkattMain.Instance.AnyForm.GetField(187005062, multNo, null);
        // The income base is net income plus the premiums and 187005063. The deduction is compared
        // against 12 000 + 35 % of its positive part. For example, a base of 100 000 allows 47
        // 000.
        sumNEinkomst = sumNEinkomst + WinSkattMain.Instance.AnyForm.GetField(187005066, multNo, null) + WinSkattMain.Instance.AnyForm.GetField(187005062, multNo, null) + WinSkattMain.Instance.AnyForm.GetField(187005063, multNo, null);
      }

      if (sumNEavdr > 12000 + CTMath.PosValue(sumNEinkomst) * 0.35)
      {
        caseString = "Varning";
        msgString = "Du har gjort ett större avdrag än 12 000 + 35% av näringsinkomsten";
        descString = "Kontrollera att ditt avdrag för pensionsförsäkring är korrekt.\n"
          + "Avdraget överstiger 12 000 + 35 % av din näringsinkomst för i år";
        // The message sits on the first form 187 instance even when the amounts came from several
        // instances.
        messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(187, WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(187)), 187005062));
      }

      //nettointäkt NEA + pensionspremier med max 35 procent nettointäkt
      for (long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(196); multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(196, multNo))
      {
        sumN3Aavdr = sumN3Aavdr + WinSkattMain.Instance.AnyForm.GetField(196000026, multNo, null);
        // The N3A base adds four fields, including the premium itself. The same 12 000 + 35 % rule
        // applies separately.
        sumN3Ainkomst = sumN3Ainkomst + WinSkattMain.Instance.AnyForm.GetField(196000045, multNo, null) + WinSkattMain.Instance.AnyForm.GetField(196000026, multNo, null) + WinSkattMain.Instance.AnyForm.GetField(196000027, multNo, null) + WinSkattMain.Instance.AnyForm.GetField(196000048, multNo, null);
      }

      if (sumN3Aavdr > 12000 + CTMath.PosValue(sumN3Ainkomst) * 0.35)
      {
        caseString = "Varning";
        msgString = "Du har gjort ett större avdrag än 12 000 + 35% av näringsinkomsten";
        descString = "Kontrollera att ditt avdrag för pensionsförsäkring är korrekt.\n"
          + "Avdraget överstiger 12 000 + 35 % av din näringsinkomst för i år";
        messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(196, WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(196)), 196000026));
      }

      // Avdrag för pensionspremier ska bara göras i lk 2 en gång och inte en gång för näringen och en gång för inkomst av tjänst
      // om man redan dragit av pp på ink1 (alt) så ska man helt enkelt inte göra avdraget på N
      if (WinSkattMain.Instance.AnyForm.FormExist(650, 1))
      {
        avdragetPaBPN = WinSkattMain.Instance.AnyForm.GetField(650000139, 1, null);
        // For example, NE 8 000 plus N3A 4 000 gives 12 000. With 10 000 entered on BPN, the error
        // appears. Premiums summing to exactly the BPN amount pass.
        sumAvdrag = sumNEavdr + sumN3Aavdr;
        // An empty BPN field skips the error, so only an entered BPN amount can be exceeded.
        if (!WinSkattMain.Instance.AnyForm.EmptyField(650000139, 1)
          && sumAvdrag > avdragetPaBPN)
        {
          caseString = "Fel";
          msgString = "Avdragsbeloppen för pensionspremier på N-blanketterna överstiger avdragsbeloppet i BPN blanketten";
          descString = "Du har använt dig av beräkningsbilaga BPN för att beräkna fram pensionspremieavdraget.\n"
            + "Du har enligt bilaga BPN kommit fram till att du kan dra av " + CoreCommonTypes.FormatString.DoubleToString(avdragetPaBPN) + " kr"
            + " men du har dragit av " + CoreCommonTypes.FormatString.DoubleToString(sumAvdrag) + " kr.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(650, 1), 650000139));
        }
      }
    }

    /// <summary>
    /// Has three independent parts. The first finds BAR instances (546) with no link to any BAA
    /// (545) and a negative difference. The second finds FR and RU both linked to INK1. The third
    /// walks a list of forms and warns for every instance that has no link at all.
    /// </summary>
    private static void CheckConnections(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";

      bool foundBAALink = false;
      long formNo;
      long multNo;
      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(546);
      long multBAA = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(545);


      while (multNo != 0)
      {
        // Each BAR is tested against every BAA. multBAA and foundBAALink are reset at the end of
        // each pass so the next BAR starts fresh.
        if (multBAA != 0)
          if (WinSkattMain.Instance.AnyForm.FormExist(545, multBAA))
          {
            // Scanning does not stop on a match. The flag simply stays true for the rest of the
            // inner loop.
            for (; multBAA != 0; multBAA = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(545, multBAA))
            {
              if (WinSkattMain.Instance.AnyForm.FormModel.IsLinkedTo(546, multNo, 545, multBAA))
              {
                foundBAALink = true;
              }
            }
          }

        // Without a link to BAA, a negative difference between 546000265 and 546000266 warns.
        if (!foundBAALink)
          if (WinSkattMain.Instance.AnyForm.GetField(546000265, multNo, null) -
            WinSkattMain.Instance.AnyForm.GetField(546000266, multNo, null) < 0)
          {
            // For example, 5 000 at 546000265 and 7 000 at 546000266 give −2 000, which warns when
            // this BAR has no BAA link. Equal values or a positive difference do not warn.
            caseString = "Varning";
            msgString = "Kontrollera hur BAR kopplats, kan vara felaktigt då fållan ska tillämpas.";
            descString = "Då räntebärande papper har sålts som ska ingå i fållan, måste BAR kopplas till BAA för att deklarationen ska bli rätt";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(546, multNo), 546000014));
          }


        foundBAALink = false;
        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(546, multNo);
        multBAA = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(545);
      }

      //som ovan, men så att man kollar så ifall man har både FR och Ru bilagorna, endast RU-värdena ska 
      //överföras till inkomstslaget
      bool haveFR = false;
      bool haveRU = false;
      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(265);

      Form form;
      // form holds INK1 instance 1 only as a presence test for both loops below. The link tests
      // themselves use the fixed pair 102, 1.
      form = WinSkattMain.Instance.FormModel.GetForm(102, 1);


      // Both loops stop at the first link found and never run when INK1 instance 1 is missing.
      while (multNo != 0 && !haveFR && form != null)
      {
        if (WinSkattMain.Instance.AnyForm.FormModel.IsLinkedTo(265, multNo, 102, 1))
        {
          haveFR = true;
        }

        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(265, multNo);
      }

      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(266);
      while (multNo != 0 && !haveRU && form != null)
      {
        if (WinSkattMain.Instance.AnyForm.FormModel.IsLinkedTo(266, multNo, 102, 1))
        {
          haveRU = true;
        }

        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(266, multNo);
      }

      // When both FR and RU are linked to INK1, only RU values are transferred, and the warning
      // says so.
      if (haveFR)
      {
        if (haveRU)
        {
          caseString = "Varning";
          msgString = "Om du har både bilaga RU samt FR kopplade är det endast värden från bilaga RU som överförs till Ink 1.";
          descString = "Om du har både bilaga RU samt FR kopplade är det endast värden från bilaga RU som överförs till Ink 1.\n"
            + "Om du vill ha värden från FR-bilagan överförda måste du frikoppla RU-bilagan.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102000));
        }
      }

      //list of all forms which are checked wether they are unconnected or not
      List<long> formToCheckList = new List<long>();
      // Thirty form numbers, whose order fixes the order of the unlinked messages. 265 is in the
      // list, so an unlinked FR is reported here independently of the FR and RU test above.
      formToCheckList.Add(136);
      formToCheckList.Add(137);
      formToCheckList.Add(115);
      formToCheckList.Add(245);
      formToCheckList.Add(545);
      formToCheckList.Add(547);
      formToCheckList.Add(548);
      formToCheckList.Add(546);
      formToCheckList.Add(604);
      formToCheckList.Add(197);
      formToCheckList.Add(250);
      formToCheckList.Add(186);
      formToCheckList.Add(189);
      formToCheckList.Add(194);
      formToCheckList.Add(565);
      formToCheckList.Add(575);
      formToCheckList.Add(570);
      formToCheckList.Add(560);
      formToCheckList.Add(126);
      formToCheckList.Add(191);
      formToCheckList.Add(202);
      formToCheckList.Add(204);
      formToCheckList.Add(203);
      formToCheckList.Add(613);
      formToCheckList.Add(265);
      formToCheckList.Add(198);
      formToCheckList.Add(199);
      formToCheckList.Add(270);
      formToCheckList.Add(225);
      formToCheckList.Add(187);

      


      for (int i = 0; i < formToCheckList.Count; i++)
      {
        formNo = formToCheckList[i];
        // The first instance number is tested before the loop. The loop then continues from that
        // same number through GetNextMultNo until it returns 0.
        if (WinSkattMain.Instance.AnyForm.FormExist(formNo, WinSkattMain.Instance.FormModel.GetFirstMultNo(formNo)))
        {
          multNo = WinSkattMain.Instance.FormModel.GetFirstMultNo(formNo);
          while (multNo != 0)
          {
            Form form2 = WinSkattMain.Instance.FormModel.GetForm(formNo, multNo);
            // HasLink is asked of the Form object itself. Every unlinked instance gets a message
            // on that instance with focus 0, and the message has no description.
            if (!form2.HasLink())
            {
              string formName = ApplicationInfo.FormInfo.GetWorksheetName(formNo).Replace("P_", "");

              caseString = "Varning";
              msgString = formName + " är okopplad";

              // Instance 1 is named by form alone. Later instances get " - <multNo>" appended,
              // such as "K7 - 2 är okopplad".
              if (multNo != 1) msgString = formName + " - " + multNo + " är okopplad";

              descString = "";

              messageList.Add(new FormMessage(caseString, msgString, descString, form2, 0));
            }
            multNo = WinSkattMain.Instance.FormModel.GetNextMultNo(formNo, multNo);
          }
        }
      }
    }

    /// <summary>
    /// Gives one error per form 197 instance whose number at 197000004 is empty or fails
    /// ValidatePersonNumber.
    /// </summary>
    private static void CheckFormN3B(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";

      string personNo;

      long formNo = 197;
      long multNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);



      while (multNO != 0)
      {
        personNo = WinSkattMain.Instance.AnyForm.GetXField(197000004, multNO, null);
        // An empty number and an invalid number produce the same error.
        if ((personNo.Length == 0) || (!WinSkattMain.Instance.AnyForm.ValidatePersonNumber(personNo)))
        {
          caseString = "Fel";
          msgString = "Handelsbolagets organisationsnummer är felaktigt eller saknas på blankett N3B.";
          descString = "På N3B vid kod 55 ska du ange organisationsnumret för handelsbolaget som företaget äger andel i.";
          messageList.Add(new FormMessage(caseString, msgString, descString,
            WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNO), 197000004));
        }
        multNO = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNO);
      }
    }

    /// <summary>
    /// Runs on INK1 instance 1 only. It separately tests business income without a linked NE or
    /// 196, service income against pension premiums, the 12 000 premium limit, an unchanged
    /// pre-printed premium, a large deduction at 102005080, and the premium plus BPN limit.
    /// </summary>
    private static void CheckForm1(ref List<FormMessage> messageList)
    {
      if (WinSkattMain.Instance.AnyForm.FormExist(102, 1))
      {
        string caseString = "";
        string msgString = "";
        string descString = "";

        // With no NE linked, any value in the business income fields 102005028 or 102005034 warns,
        // one message per field.
        if (false == WinSkattMain.Instance.AnyForm.IsLinked(102, 187))
        {
          if (WinSkattMain.Instance.AnyForm.IsAnythingInField(102005028, 1) == true)
          {
            caseString = "Varning";
            msgString = "Du har ingen blankett NE kopplad till inkomsten för näringsverksamhet";
            descString = "Du har värde för inkomst från näringsverksamhet angiven på blankett 1 sid 2.\n"
              + "Normalt är blankett NE kopplad till detta fält, men du har ingen NE blankett kopplad.\n"
              + "Kontrollera att beloppet stämmer.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102005028));
          }

          if (WinSkattMain.Instance.AnyForm.IsAnythingInField(102005034, 1) == true)
          {
            caseString = "Varning";
            msgString = "Du har ingen blankett NE kopplad till inkomsten för näringsverksamhet";
            descString = "Du har värde för inkomst från näringsverksamhet angiven på blankett 1 sid 2.\n"
              + "Normalt är blankett NE kopplad till detta fält, men du har ingen NE blankett kopplad.\n"
              + "Kontrollera att beloppet stämmer.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102005034));
          }

        }
        // Without a linked 196 form, four more fields warn one message each, all sharing the same
        // heading and description.
        if (false == WinSkattMain.Instance.AnyForm.IsLinked(102, 196))
        {
          if (WinSkattMain.Instance.AnyForm.IsAnythingInField(102005029, 1) == true)
          {
            caseString = "Varning";
            msgString = "Du har ingen bilaga kopplad till inkomsten för näringsverksamhet";
            descString = "Du har värde för inkomst från näringsverksamhet angiven på blankett 1 sid 2.\n"
              + "Normalt är underbilaga kopplad till detta fält, men du har ingen bilaga kopplad.\n"
              + "Kontrollera att beloppet stämmer.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102005029));
          }

          if (WinSkattMain.Instance.AnyForm.IsAnythingInField(102005033, 1) == true)
          {
            caseString = "Varning";
            msgString = "Du har ingen bilaga kopplad till inkomsten för näringsverksamhet";
            descString = "Du har värde för inkomst från näringsverksamhet angiven på blankett 1 sid 2.\n"
              + "Normalt är underbilaga kopplad till detta fält, men du har ingen bilaga kopplad.\n"
              + "Kontrollera att beloppet stämmer.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102005033));
          }


          if (WinSkattMain.Instance.AnyForm.IsAnythingInField(102005035, 1) == true)
          {
            caseString = "Varning";
            msgString = "Du har ingen bilaga kopplad till inkomsten för näringsverksamhet";
            descString = "Du har värde för inkomst från näringsverksamhet angiven på blankett 1 sid 2.\n"
              + "Normalt är underbilaga kopplad till detta fält, men du har ingen bilaga kopplad.\n"
              + "Kontrollera att beloppet stämmer.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102005035));
          }
          if (WinSkattMain.Instance.AnyForm.IsAnythingInField(102005038, 1) == true)
          {
            caseString = "Varning";
            msgString = "Du har ingen bilaga kopplad till inkomsten för näringsverksamhet";
            descString = "Du har värde för inkomst från näringsverksamhet angiven på blankett 1 sid 2.\n"
              + "Normalt är underbilaga kopplad till detta fält, men du har ingen bilaga kopplad.\n"
              + "Kontrollera att beloppet stämmer.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102005038));
          }
        }

        // Each pair is read through GetOneOfTwoValues, and the six results are summed as service
        // income.
        long inkomstTjanst = (long)(WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000010,
          102000011, 1) + WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000012,
          102000013, 1) + WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000020,
          102000021, 1) + WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000022,
          102000023, 1) + WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000024,
          102000025, 1) + WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000027,
          102000028, 1));
        long pensionsPremier = (long)WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000032, 102000033, 1);

        // 4400 × 100 = 440 000 is the income ceiling for this warning.
        if (inkomstTjanst < pensionsPremier && inkomstTjanst + WinSkattMain.Instance.AnyForm.GetField(102000029, 1, null) -
          (WinSkattMain.Instance.AnyForm.GetField(102000014, 1, null) +
          WinSkattMain.Instance.AnyForm.GetField(102000016, 1, null) +
          WinSkattMain.Instance.AnyForm.GetField(102000017, 1, null) +
          WinSkattMain.Instance.AnyForm.GetField(102000018, 1, null)) <= (4400 * 100))
        {
          // This branch requires inkomstTjanst < pensionsPremier, so the minimum is always
          // inkomstTjanst. For example, 8 000 of service income and 12 000 of premiums give a
          // maximum of 8 000.
          long maxAvdrPP = pensionsPremier;
          maxAvdrPP = (long)CTMath.MinValue((double)inkomstTjanst, (double)maxAvdrPP);

          caseString = "Varning";
          msgString = "Inkomst av tjänst är lägre än yrkat allmänt avdrag";

          // With business income at 102005028 or 102005029, the text adds that the excess can be
          // deducted in the business. Otherwise the shorter text is used.
          if ((WinSkattMain.Instance.AnyForm.IsAnythingInField(102005028, 1) == true)
            || (WinSkattMain.Instance.AnyForm.IsAnythingInField(102005029, 1) == true))
          {
            descString = "Du har fyllt i erlagd pensionsförsäkringspremie m.m. med " + CoreCommonTypes.FormatString.LongToString(pensionsPremier)
               + " kr.\nEftersom inkomst av tjänst uppgår till " + CoreCommonTypes.FormatString.LongToString(inkomstTjanst)
               + " kr så är högsta tillåtna avdrag för pensionsförsäkringspremie m.m. " + CoreCommonTypes.FormatString.LongToString(maxAvdrPP)
               + " kr. Överstigande del av avdraget kan dras av som kostnad i näringsverksamheten";
          }
          else
          {
            descString = "Du har fyllt i erlagd pensionsförsäkringspremie m.m. med " + CoreCommonTypes.FormatString.LongToString(pensionsPremier)
            + " kr.\nEftersom inkomst av tjänst uppgår till " + CoreCommonTypes.FormatString.LongToString(inkomstTjanst)
            + " kr så är högsta tillåtna avdrag för pensionsförsäkringspremie m.m. "
            + CoreCommonTypes.FormatString.LongToString(maxAvdrPP) + " kr.";
          }
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102000033));

        }

        // Premiums at INK1 above 12 000 warn whatever the income.
        if (pensionsPremier > 12000)
        {
          caseString = "Varning";
          msgString = "Du har gjort större pensionsavsättningar än vad som är tillåtet";
          descString = "Från inkomståret 2008 är det allmänna avdraget under tjänst för pensionsförsäkringspremier\neller insättning på pensionssparkonto begränsat till 12 000 kr.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102000032));
        }

        // Varning om det förtryckta värdet inte är ändrat trots att NE är kopplad
        if (WinSkattMain.Instance.AnyForm.IsLinked(102, 187) &&
          WinSkattMain.Instance.AnyForm.GetField(102000032, 1, null) != 0 &&
          WinSkattMain.Instance.AnyForm.GetField(102000033, 1, null) == 0 &&
          !WinSkattMain.Instance.AnyForm.IsShowZero(102000033, 1) &&
          WinSkattMain.Instance.AnyForm.GetField(102000032, 1, null) ==
          WinSkattMain.Instance.AnyForm.GetField(187005062, 1, null))
        {
          // All six conditions must hold: NE is linked, 102000032 is non-zero and equal to NE's
          // 187005062, and 102000033 holds neither a value nor an explicit zero.
          caseString = "Varning";
          msgString = "Du har lagt in pensionsförsäkringspremier på NE men inte ändrat ditt förtryckta värde";
          descString = "Du har lagt in ett förtryckt allmänt avdrag på INK1 med " + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(102000032, 1, null)) + " kr och samma belopp vid NE kod R38.\n"
        + "Har du glömt att ändra det förtryckta värdet till noll?";

          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102000032));
        }

        // Only a value strictly above 100 000 warns. Exactly 100 000 passes.
        if (WinSkattMain.Instance.AnyForm.GetField(102005080, 1, null) > 100000)
        {
          caseString = "Varning";
          msgString = "Du har yrkat avdrag över 100 000 kr på kod 45";
          descString = "Yrkat allmänt avdrag är över 100 000 kr. Om avdraget avser underskott av aktiv näringsverksamhet\n"
          + "så får avdraget vara max 100 000 kr. Om avdraget avser konstnärlig verksamhet så kan du bortse från denna varning.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102005080));
        }

        // Kontrollera allmänna avdrag mot BPN
        if (WinSkattMain.Instance.AnyForm.FormExist(650, 1))
        {
          // The INK1 amount plus the BPN amount at 650000132 above 12 000, in either INK1 column,
          // warns.
          if ((WinSkattMain.Instance.AnyForm.GetField(102000032, 1, null)
            + WinSkattMain.Instance.AnyForm.GetField(650000132, 1, null)) > 12000
            || (WinSkattMain.Instance.AnyForm.GetField(102000033, 1, null)
            + WinSkattMain.Instance.AnyForm.GetField(650000132, 1, null)) > 12000)
          {
            // For example, 5 000 at 102000032 and 8 000 at 650000132 make 13 000, which warns. The
            // message sits on BPN instance 1, not on INK1.
            caseString = "Varning";
            msgString = "Pensionssparavdrag vid Allmänna avdrag ska minska maxbeloppet i denna ruta";
            descString = "Du har fyllt i ett belopp vid Allmänna avdrag på INK1. Den del av detta belopp som avser\n"
              + "pensionssparande ska minska det maximala fasta beloppet på 12 000 kr vid avdrag i näringsverksamhet.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(650, 1), 650000132));
          }
        }
      }
    }

    /// <summary>
    /// Runs only when the main form is 135. It looks up the first instances of 136 and 137 once and
    /// uses them as presence tests for the checks below.
    /// </summary>
    private static void CheckForm2(ref List<FormMessage> messageList)
    {
      if (WinSkattMain.Instance.AnyForm.GetMainForm() == 135)
      {
        string caseString;
        string msgString;
        string descString;

        long multNoSkattemassigaAkt = 0;
        long multNoIntakterKostnaderAktieAgande = 0;

        multNoSkattemassigaAkt = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(136);
        multNoIntakterKostnaderAktieAgande =
          WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(137);

        // Annual VAT at 135000901 with nothing in 135000028, and no explicit zero, is an error.
        if (WinSkattMain.Instance.AnyForm.IsXSet(135000901, 1))
        {
          if (!WinSkattMain.Instance.AnyForm.IsAnythingInField(135000028, 1) &&
            !WinSkattMain.Instance.AnyForm.IsShowZero(135000028, 1))
          {
            caseString = "Fel";
            msgString = "Ingen ingående moms finns redovisad på blankett 2 sid 1 (SRU kod 110)";
            descString = "Du har markerat att bolaget redovisar ettårsmoms men du har ingen ingående moms specificerad på INK2 sid 1.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(135, 1), 135000028));
          }
        }

        // multNoSkattemassigaAkt only proves that a 136 instance exists. The value tested is read
        // from instance 1.
        if ((multNoSkattemassigaAkt != 0) &&
          (WinSkattMain.Instance.AnyForm.GetField(136005018, 1, null) != 0) &&
          (WinSkattMain.Instance.AnyForm.GetField(135000021, 1, null) == 0))
        {
          caseString = "Varning";
          msgString = "Ni har uppgett att ni har personalkostnader i punkt 3.8 på R2\nmen ni har inte angivit något underlag för särskild löneskatt i punkt 1.4 på Ink2.";
          descString = "Ni har uppgett att ni har personalkostnader i punkt 3.8 med " +
            CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(136005018, 1, null)) + " kr.\n" +
            "Det kan vara troligt att det finns pensionskostnader som\ndu måste betala särskild löneskatt på.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(135, 1), 135000021));
        }

        //kolla varningstrianglar för 4.7 punkt c, d, e, f
        if ((CoreCommonTypes.FormatString.DoubleToBool(multNoIntakterKostnaderAktieAgande) == true) &&
            (WinSkattMain.Instance.AnyForm.GetField(137000033, multNoIntakterKostnaderAktieAgande, null) +
            WinSkattMain.Instance.AnyForm.GetField(137000034, multNoIntakterKostnaderAktieAgande, null) -
            WinSkattMain.Instance.AnyForm.GetField(137000032, multNoIntakterKostnaderAktieAgande, null) -
            WinSkattMain.Instance.AnyForm.GetField(137000035, multNoIntakterKostnaderAktieAgande, null) < 0))
        {
          // DoubleToBool on the instance number acts as an existence test for form 137. For
          // example, 1 000 + 500 − 2 000 − 0 = −500 warns, while a total of zero passes.
          caseString = "Varning";
          msgString = "Summan av beloppen vid 4.7 punkt c till och med f får inte vara negativ.";
          descString = "Vid avyttring av delägarrätter får inte summan av beloppen vid 4.7 punkt c till och med f vara negativ. Aktiefållan träder in här.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(137, 1), 137000035));
        }

        if ((CoreCommonTypes.FormatString.DoubleToBool(multNoIntakterKostnaderAktieAgande) == true) &&
            (WinSkattMain.Instance.AnyForm.GetField(137000915, multNoIntakterKostnaderAktieAgande, null) > 0) &&
            (WinSkattMain.Instance.AnyForm.GetField(137000028, multNoIntakterKostnaderAktieAgande, null) <
            CTMath.RoundDown(WinSkattMain.Instance.AnyForm.GetField(137000115, multNoIntakterKostnaderAktieAgande, null) * 0.1)))
        {
          // For example, 25 000 at 137000115 gives RoundDown(2 500) = 2 500, so 2 000 at 137000028
          // warns. The test also needs a positive value at 137000915.
          caseString = "Varning";
          msgString = "Du har inte tagit upp tillräckligt stort belopp vid 4.6 d";
          descString = "Du har angivit att det var en negativ JAU 1 januari 2010 på ägda andelar i handelsbolag på "
            + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(137000115, multNoIntakterKostnaderAktieAgande, null)) + " kr.\n"
            + "Du måste ta upp en intäkt på minst " + CoreCommonTypes.FormatString.DoubleToString(CTMath.RoundDown(WinSkattMain.Instance.AnyForm.GetField(137000115, multNoIntakterKostnaderAktieAgande, null) * 0.1))
            + " kr (en tiondel av den negativa JAU) vid punkten 4.6 d";

          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(137, multNoIntakterKostnaderAktieAgande), 137000028));
        }

        // ackordsvinst och inrullat underskott
        if ((CoreCommonTypes.FormatString.DoubleToBool(multNoIntakterKostnaderAktieAgande) == true) &&
            (WinSkattMain.Instance.AnyForm.GetField(137000064, multNoIntakterKostnaderAktieAgande, null) > 0) &&
            (WinSkattMain.Instance.AnyForm.GetField(137000021, multNoIntakterKostnaderAktieAgande, null) != 0) &&
            (WinSkattMain.Instance.AnyForm.GetField(137000065, multNoIntakterKostnaderAktieAgande, null) == 0))
        {
          caseString = "Varning";
          msgString = "Du har ackordsvinst vid kod 4.5 a och inrullat underskott";
          descString = "Vid ackord utan konkurs medges inte avdrag för underskott till den del det\n"
          + "motsvarar skulder som fallit bort genom ackordet. Det beskattningsår som bolaget fått ackord reduceras därför\n"
          + "avdrag för underskott från tidigare år med ett belopp motsvarande ackordsvinsten.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(137, multNoIntakterKostnaderAktieAgande), 137000065));
        }

        if ((CoreCommonTypes.FormatString.DoubleToBool(multNoIntakterKostnaderAktieAgande) == true) &&
            (CoreCommonTypes.FormatString.DoubleToBool(multNoSkattemassigaAkt) == true) &&
            (WinSkattMain.Instance.AnyForm.GetField(137000013, multNoIntakterKostnaderAktieAgande, null) == 0) &&
            (WinSkattMain.Instance.AnyForm.GetField(136005041, multNoIntakterKostnaderAktieAgande, null) != 0))
        {
          caseString = "Varning";
          msgString = "Ni har uppgett att ni har nedskrivningar av finansiella anläggningstillgångar och\n"
            + "kortfristiga placeringar i punkt 3.16 på R2 med " + WinSkattMain.Instance.AnyForm.GetField(136005041, multNoIntakterKostnaderAktieAgande, null) + " kr.\nDet kan vara troligt att det måste återföras som en ej avdragsgill kostnad.";
          descString = "Ni har uppgett att ni har nedskrivningar av finansiella anläggningstillgångar och\n"
          + "kortfristiga placeringar i punkt 3.16 på R2 men ni har inte återfört några bokförda kostnader\n"
          + "som inte ska dras av under nedskrivning av finasiella tillgångar i punkt 4.3b på 2S.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(137, multNoIntakterKostnaderAktieAgande), 137000013));
        }

        string rakAr = WinSkattMain.Instance.AppData.RakenAr;
        // Only a literal "X" at 135000015, together with an empty financial year, triggers this.
        // The message carries focus value -4.
        if (rakAr.Length == 0 && WinSkattMain.Instance.AnyForm.GetXField(135000015, 1, null) == "X")
        {
          caseString = "Varning";
          msgString = "Du har ej angett räkenskapsår i Basuppgifterna.";
          descString = "Du har kryssat på INK2 att du har annat räkenskapsår än kalenderår, men du har inte angett något räkenskapsår i Basuppgifterna.\n"
            + "Du måste ange det där för att få rätt beräkning av Inkomstskatten.";
          messageList.Add(new FormMessage(caseString, msgString, descString, null, -4));
        }
      }
    }

    /// <summary>
    /// Checks five depreciation attachments for instances with no link, in the same way as the list
    /// in CheckConnections. For 510, 515 and 330 the heading may include owner text. For those
    /// forms and 525, the description becomes drag-and-drop instructions when form 137 or 202
    /// exists for the matching main form.
    /// </summary>
    private static void CheckAvskrivningsbilagor(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";
      long formNo = 0;
      long cNo = 0;
      long mainForm = WinSkattMain.Instance.AnyForm.GetMainForm();

      bool koppladMaskinerOchInventarierPP_INK2s = false;
      bool koppladMaskinerOchInventarierPP_INK3s = false;

      // Form 137 or 202 existing, depending on the main form, changes the descriptions of unlinked
      // depreciation attachments.
      if (mainForm == 135) koppladMaskinerOchInventarierPP_INK2s = WinSkattMain.Instance.AnyForm.FormExist(137, 0);
      if (mainForm == 190) koppladMaskinerOchInventarierPP_INK3s = WinSkattMain.Instance.AnyForm.FormExist(202, 0);

      List<long> formToCheckList = new List<long>();
      formToCheckList.Add(510);
      formToCheckList.Add(515);
      formToCheckList.Add(525);
      formToCheckList.Add(330);
      formToCheckList.Add(110);


      for (int i = 0; i < formToCheckList.Count; i++)
      {
        formNo = formToCheckList[i];
        if (WinSkattMain.Instance.AnyForm.FormExist(formNo, WinSkattMain.Instance.FormModel.GetFirstMultNo(formNo)))
        {
          long multipleNo = WinSkattMain.Instance.FormModel.GetFirstMultNo(formNo);
          while (multipleNo != 0)
          {
            Form form = WinSkattMain.Instance.FormModel.GetForm(formNo, multipleNo);
            if (!form.HasLink())
            {
              string formName = ApplicationInfo.FormInfo.GetWorksheetName(formNo).Replace("P_", "");
              string message = formName + " är okopplad";
              if (formNo == 510 || formNo == 515 || formNo == 330)
              {
                if (koppladMaskinerOchInventarierPP_INK2s == true || koppladMaskinerOchInventarierPP_INK3s == true)
                {
                  // MakeControlNo(formNo × 1000, 8) addresses field 8 of the same form, which
                  // holds the owner text shown in parentheses.
                  cNo = MainForm.MakeControlNo(formNo * 1000, 8);
                  string ownerTemp = WinSkattMain.Instance.AnyForm.GetXField(cNo, multipleNo, null);
                  // Without owner text the heading is the plain unlinked text. With it, the owner
                  // follows in parentheses. Either way, instance numbers other than 1 are added
                  // after the form name.
                  if (ownerTemp.Length == 0)
                  {
                    msgString = formName + " är okopplad";
                    if (multipleNo != 1)
                      msgString = formName + " - " + multipleNo + " är okopplad";
                  }
                  else
                  {
                    msgString = formName + " är okopplad (" + ownerTemp + ")";
                    if (multipleNo != 1)
                      msgString = formName + " - " + multipleNo + " är okopplad (" + ownerTemp + ")";
                  }
                  if (mainForm == 135)
                  {
                    message = "Koppla " + formName + " genom att dra och släppa den på INK2S.\nVärdeminskningsavdragen för byggnader förs över från " + formName + " till INK2S 4.17";
                  }
                  else if (mainForm == 190)
                  {
                    message = "Koppla " + formName + " genom att dra och släppa den på INK3S.\nVärdeminskningsavdragen för byggnader förs över från " + formName + " till INK3S 7.11";
                  }
                }
                else
                {
                  msgString = formName + " är okopplad";
                  if (multipleNo != 1)
                    msgString = formName + " - " + multipleNo + " är okopplad";
                }
              }
              else if (formNo == 525)
              {
                if (koppladMaskinerOchInventarierPP_INK2s == true || koppladMaskinerOchInventarierPP_INK3s == true)
                {
                  if (mainForm == 135)
                  {
                    // The 525 description uses a fixed label in place of formName.
                    message = "Koppla 1150 genom att dra och släppa den på INK2S.\nVärdeminskningsavdragen för markanläggningar förs över från 1150 till INK2S 4.18";
                  }
                  else if (mainForm == 190)
                  {
                    message = "Koppla 1150 genom att dra och släppa den på INK3S.\nVärdeminskningsavdragen för markanläggningar förs över från 1150 till INK3S 7.12";
                  }

                }
                msgString = formName + " är okopplad";
                if (multipleNo != 1)
                  msgString = formName + " - " + multipleNo + " är okopplad";
              }
              else
              {
                msgString = formName + " är okopplad";
                if (multipleNo != 1)
                  msgString = formName + " - " + multipleNo + " är okopplad";
              }
              caseString = "Varning";
              // message defaults to "<name> är okopplad" unless it was replaced above.
              descString = message;
              messageList.Add(new FormMessage(caseString, msgString,
                descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multipleNo), 0));
            }
            multipleNo = WinSkattMain.Instance.FormModel.GetNextMultNo(formNo, multipleNo);
          }
        }
      }
    }

    /// <summary>
    /// Runs only for main form 190 and makes three tests. The first compares 202 against a tenth of
    /// a negative value. The second compares 191 personnel costs against the payroll-tax base on
    /// 190. The third compares 203 against the summed reversals on every form 250 instance.
    /// </summary>
    private static void CheckForm3(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";

      long formNO = 0;
      long multNO = 0;

      if (WinSkattMain.Instance.AnyForm.GetMainForm() == 190)
      {
        //kolla varningstrianglar för 7.5 b
        formNO = 202;
        multNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
        // For example, 30 000 at 202000035 gives RoundDown(3 000) = 3 000, so 2 500 at 202000032
        // warns when 202000915 is positive.
        if ((multNO != 0) && (WinSkattMain.Instance.AnyForm.GetField(202000915, multNO, null) > 0) &&
          (WinSkattMain.Instance.AnyForm.GetField(202000032, multNO, null) <
          CTMath.RoundDown(WinSkattMain.Instance.AnyForm.GetField(202000035, multNO, null) * 0.1)))
        {
          caseString = "Varning";
          msgString = "Du har inte tagit upp tillräckligt stort belopp vid 7.5 b";
          descString = "Du har angivit att det var en negativ JAU 1 januari 2010 på ägda andelar i handelsbolag på "
            + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(202000035, multNO, null)) + " kr.\n"
            + "Du måste ta upp en intäkt på minst " + CoreCommonTypes.FormatString.DoubleToString(CTMath.RoundDown(WinSkattMain.Instance.AnyForm.GetField(202000035, multNO, null) * 0.1))
            + " kr (en tiondel av den negativa JAU) vid punkten 7.5 b";

          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(202, multNO), 202000032));
        }

        //kolla löneskatteunderlag på förmåner
        formNO = 191;
        multNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
        // Personnel costs over 2000 with no payroll-tax base warn. The text reads instance 1 of
        // 191 whatever multNO is.
        if ((multNO != 0) && (WinSkattMain.Instance.AnyForm.GetField(191005027, multNO, null) > 2000) &&
          (WinSkattMain.Instance.AnyForm.GetField(190000036, multNO, null) == 0))
        {
          caseString = "Varning";
          msgString = "Du har angett att det finns personalkostnader på R3 men inget underlag för löneskatt finns på INK3.";
          descString = "På blankett R3 finns personalkostnader med " + WinSkattMain.Instance.AnyForm.GetField(191005027, 1, null) + " kr.\n" +
            "Inget underlag för löneskatt finns dock upptaget på INK3 vid punkt 1.3.\nOm det finns pensionskostnader som det ska betalas löneskatt på måste du korrigera detta.";

          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(190, multNO), 190000036));
        }

        //kolla 3K mot N4 om uppskov
        formNO = 203;
        multNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
        long formNoN4 = 250;
        long multNoN4 = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNoN4);

        if ((multNO != 0) && (multNoN4 != 0))
        {
          double aterforingsbeloppInk3 = WinSkattMain.Instance.AnyForm.GetField(203000038, multNO, null);

          double aterforingsbeloppN4 = 0;
          while (multNoN4 != 0)
          {
            // Both reversal fields on every N4 are summed and compared with 3K 2.8. For example,
            // 3K 5 000 against N4 3 000 + 4 000 warns.
            aterforingsbeloppN4 += WinSkattMain.Instance.AnyForm.GetField(250000112, multNoN4, null);
            aterforingsbeloppN4 += WinSkattMain.Instance.AnyForm.GetField(250000152, multNoN4, null);

            multNoN4 = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNoN4, multNoN4);
          }

          // A zero total on the 250 instances never warns, whatever 3K holds.
          if ((aterforingsbeloppInk3 < aterforingsbeloppN4) && aterforingsbeloppN4 != 0)
          {
            caseString = "Varning";
            msgString = "Återfört uppskov på blankett 3K saknas eller är mindre än värdet på N4";
            descString = "På blankett N4 har du " + aterforingsbeloppN4 + " kr som du normalt ska återföra på blankett 3K vid punkten 2.8.\n" +
              "Där finns nu " + aterforingsbeloppInk3 + " kr. Kontrollera att detta är korrekt";

            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(203, multNO), 203000038));
          }
        }
      }
    }

    /// <summary>
    /// Runs only for main form 140 with form 209 instance 1. It compares 4S income minus loss with
    /// the column A total minus the column B total of every 4DU connected to 140. Separately, it
    /// warns when 209000047 has a value but 209000046 has none.
    /// </summary>
    private static void CheckForm4(ref List<FormMessage> messageList)
    {
      string caseString = "";
      string msgString = "";
      string descString = "";

      double SumDelagaruppKvarLast1A = 0;
      double SumDelagaruppKvarLast1B = 0;
      double inkomstAvAktiv_4S = 0;
      double sumDelagareOverskottaktivt = 0;

      if (WinSkattMain.Instance.AnyForm.GetMainForm() == 140)
        if (WinSkattMain.Instance.AnyForm.FormExist(209, 1))
        {
          // hämta ur det man har angivit i 4S
          inkomstAvAktiv_4S = WinSkattMain.Instance.AnyForm.GetField(209000060, 1, null)
            - WinSkattMain.Instance.AnyForm.GetField(209000061, 1, null);
          // Räkna ut det från uppgifter in blankett(ar) 4DU
          SumDelagaruppKvarLast1A = WinSkattMain.Instance.AnyForm.SumFieldsOnAllConnectedMultiples(
            140, 145, new long[] { 145000041, 145000051, 145000061, 145000071,
									145000081, 145000091, 145000101, 145000111, 145000121, 145000131, 145000141, 145000151, 145000161,
									145000171, 145000181, 145000191, 145000201, 145000211, 145000221, 145000231, 145000241, 145000251, 145000261 } );

          // Column A and column B totals from every linked 4DU. Their difference must equal 4S
          // income minus loss exactly.
          SumDelagaruppKvarLast1B = WinSkattMain.Instance.AnyForm.SumFieldsOnAllConnectedMultiples(
            140, 145, new long[] { 145000042, 145000052, 145000062, 145000072,
									145000082, 145000092, 145000102, 145000112, 145000122, 145000132, 145000142, 145000152, 145000162,
									145000172, 145000182, 145000192, 145000202, 145000212, 145000222, 145000232, 145000242, 145000252, 145000262 } );

          // For example, 4S 100 000 − 20 000 = 80 000 matches 4DU columns 120 000 − 40 000 = 80
          // 000, so no error is raised. A 4S figure of 79 999 would be reported with a difference
          // of 1.
          sumDelagareOverskottaktivt = SumDelagaruppKvarLast1A - SumDelagaruppKvarLast1B;

          long form4Sovstka = 145000042;

          // The focus goes to the loss column when 4S shows a loss, otherwise to the surplus
          // column.
          if (inkomstAvAktiv_4S < 0)
          {
            form4Sovstka = 145000042;
          }
          else
          {
            form4Sovstka = 145000041;
          }

          // kolla om de inte stämmer överens
          if (inkomstAvAktiv_4S != sumDelagareOverskottaktivt)
          {
            string SinkomstAvAktiv_4S;
            string sumDelagareOverskottaktivt1;

            // Zero is written as "0" explicitly because DoubleToString's output for zero is not
            // relied on.
            if (inkomstAvAktiv_4S == 0)
            {
              SinkomstAvAktiv_4S = "0";
            }
            else
            {
              SinkomstAvAktiv_4S = CoreCommonTypes.FormatString.DoubleToString(inkomstAvAktiv_4S);
            }
            if (sumDelagareOverskottaktivt == 0)
            {
              sumDelagareOverskottaktivt1 = "0";
            }
            else
            {
              sumDelagareOverskottaktivt1 = CoreCommonTypes.FormatString.DoubleToString(sumDelagareOverskottaktivt);
            }

            caseString = "Fel";
            msgString = "Inkomstuppgifter på blankett 4S stämmer inte överens med summa delägaruppgifter på blankett 4DU";
            descString = "Summan av alla delägaruppgifter, (överskott och underskott) är " + sumDelagareOverskottaktivt1
              + " kr.\nInkomsten av handelsbolaget är enligt 4S, " + SinkomstAvAktiv_4S + " kr.\nDifferensen är " + CoreCommonTypes.FormatString.DoubleToString(CTMath.AbsValue(inkomstAvAktiv_4S - sumDelagareOverskottaktivt)) + " kr.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(145, 1), form4Sovstka));
          }
          // kolla om avskrivningsbilaga har fyllts i och om även bokslutsbilaga inte har fyllts i
          if (WinSkattMain.Instance.AnyForm.IsAnythingInField(209000047, 1) && !WinSkattMain.Instance.AnyForm.IsAnythingInField(209000046, 1))
          {
            caseString = "Varning";
            msgString = "Bokförda avskrivningar måste återföras vid SRU-kod 7666 på blankett 4S";
            descString = "Du har skattemässiga avskrivningar vid SRU-kod 7765 på " + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(209000047, 1, null)) + " kr.\nMen du har inte några bokförda avskrivningar vid SRU-kod 7666.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(209, 1), 209000046));
          }
        }
    }

    /// <summary>
    /// Picks the test set by main form. 102 checks NE's first instance and every 188 instance. 135
    /// checks 136 and compares its tax with 137. 190 checks 191, and 140 checks 141. Any difference
    /// between the asset and liability totals, however small, warns. Other main forms get no
    /// messages.
    /// </summary>
    private static void CheckRSchema(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;
      double diff = 0;
      bool isDiff = false;

      long formNO;
      long multNO;

      switch (WinSkattMain.Instance.AnyForm.GetMainForm())
      {
        case 102:
          {
            formNO = 187;
            multNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
            if (multNO != 0)
              if (WinSkattMain.Instance.AnyForm.GetField(187000044, multNO, null) !=
                WinSkattMain.Instance.AnyForm.GetField(187000104, multNO, null))
              {
                if ((!isDiff) || ((isDiff) && (CTMath.AbsValue(WinSkattMain.Instance.AnyForm.Diff(187000044, multNO, 187000104, multNO)) > diff)))
                {
                  caseString = "Varning";
                  msgString = "Balansräkningen på blanketten går inte jämnt ut";
                  descString = "Summa Tillgångar skiljer sig från summa Skulder och Eget kapital på balansräkningen/räkenskapsschemat.\nDifferensen är "
                    + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(187000044, multNO, null) - WinSkattMain.Instance.AnyForm.GetField(187000104, multNO, null)) + " kr.";
                  messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(187, multNO), 187000043));
                }
              }

            // Varning om räntor flyttats till näringen men det förtryckta värdet på INK1 är oförändrat
            formNO = 187;
            multNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
            // Interest moved to NE while INK1's pre-printed interest is unchanged warns, unless
            // 102000051 shows an explicit zero.
            if (multNO != 0
              && WinSkattMain.Instance.AnyForm.GetField(187005091, multNO, null) > 0
              && WinSkattMain.Instance.AnyForm.GetField(102000050, 1, null) != 0)
            {
              if ((WinSkattMain.Instance.AnyForm.GetField(102000948, 1, null) == 0
                && WinSkattMain.Instance.AnyForm.GetField(102000917, 1, null) == 0)
                || WinSkattMain.Instance.AnyForm.GetField(187005091, multNO, null) == WinSkattMain.Instance.AnyForm.GetField(102000050, 1, null))
              {
                if (!WinSkattMain.Instance.AnyForm.IsShowZero(102000051, 1))
                {
                  caseString = "Varning";
                  msgString = "Du har angivit på NE sidan 2 att du har flyttat räntor till näringen.\nDu har dock samma belopp för utskrift på INK1";
                  descString = "Du har flyttat " + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(187005091, multNO, null))
                    + " kr i ränta enligt Övriga uppgifter på NE sidan 2\nmen du har inte korrigerat ditt förtryckta värde för utgiftsräntor.\nDu bör kontrollera om det är korrekt";
                  messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(187, multNO), 102000050));
                }
              }
            }

            formNO = 188;
            multNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
            while (multNO != 0)
            {
              if (WinSkattMain.Instance.AnyForm.GetField(188000044, multNO, null) !=
                WinSkattMain.Instance.AnyForm.GetField(188000104, multNO, null))
              {
                if ((!isDiff) || ((isDiff) && (CTMath.AbsValue(WinSkattMain.Instance.AnyForm.Diff(188000044, multNO, 188000104, multNO)) > diff)))
                {
                  caseString = "Varning";
                  msgString = "Balansräkningen på blanketten går inte jämnt ut";
                  descString = "Summa Tillgångar skiljer sig från summa Skulder och Eget kapital på balansräkningen/räkenskapsschemat.\nDifferensen är "
                    + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(188000044, multNO, null) - WinSkattMain.Instance.AnyForm.GetField(188000104, multNO, null)) + " kr.";
                  messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(188, multNO), 188000044));
                }
              }
              multNO = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNO, multNO);
            }

            break;
          }

        case 135:
          {
            formNO = 136;
            multNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
            if (multNO != 0)
              if (WinSkattMain.Instance.AnyForm.GetField(136000048, multNO, null) !=
                WinSkattMain.Instance.AnyForm.GetField(136000098, multNO, null))
                if (!isDiff || (isDiff && (CTMath.AbsValue(WinSkattMain.Instance.AnyForm.Diff(136000048, multNO, 136000098, multNO)) > diff)))
                {

                  caseString = "Varning";
                  msgString = "Räkenskapschemat går inte jämnt ut på blankett R2.";
                  descString = "Summa tillgångar skiljer sig från summa skulder och eget kapital på räkenskapsschemat.\nDifferensen är "
                    + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(136000048, multNO, null) - WinSkattMain.Instance.AnyForm.GetField(
                    136000098, multNO, null)) + " kr.";
                  messageList.Add(new FormMessage(caseString, msgString,
                    descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(136, multNO), 136000043));
                }
            // The 136 tax at 136005053 is compared with 137000012 on the first 137 instance. The
            // text reads the amount from 136 instance 1 through GetFieldString.
            long cNO = 137000012;

            long multNoForm137 = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(137);

            // kolla om svensk skatt är samma på både R2 och 2S, annars ge varning.
            if (multNO != 0 && multNoForm137 != 0
              && WinSkattMain.Instance.AnyForm.GetField(136005053, multNO, null) != WinSkattMain.Instance.AnyForm.GetField(cNO, multNoForm137, null))
            {
              caseString = "Varning";
              msgString = "Du har " + GetFieldString(136005053, 1) + " kr vid avsnitt 3.26 (skatter) på R2 sidan 2 men\nbeloppet överensstämmer inte med beloppet vid avsnitt 4.3a på 2S.";
              descString = "Svenska allmänna skatter är ingen avdragsgill kostnad och måste tas upp som en skattemässig justering.\nDetta görs vid kod 4.3a på skattemässiga justeringar (2S).";

              messageList.Add(new FormMessage(caseString, msgString,
                descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(137, 1), cNO));
            }

            break;
          }
        case 190:
          {
            formNO = 191;
            multNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
            if (multNO != 0)
              if (WinSkattMain.Instance.AnyForm.GetField(191000040, multNO, null) !=
                WinSkattMain.Instance.AnyForm.GetField(191000090, multNO, null))
                if (!isDiff || (isDiff && (CTMath.AbsValue(WinSkattMain.Instance.AnyForm.Diff(191000040, multNO, 191000090, multNO)) > diff)))
                {
                  caseString = "Varning";
                  msgString = "Räkenskapsschemat går inte jämt ut på R3.";
                  descString = "Summa tillgångar skiljer sig från summa skulder och eget kapital på räkenskapsschemat.\n"
                    + "Differensen är " + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(191000040, multNO, null) - WinSkattMain.Instance.AnyForm.GetField(191000090, multNO, null)) + "kr";
                  messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(191, multNO), 191000034));
                }

            break;
          }
        case 140:
          {
            formNO = 141;
            multNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
            if (multNO != 0)
              if (WinSkattMain.Instance.AnyForm.GetField(141000048, multNO, null) !=
                WinSkattMain.Instance.AnyForm.GetField(141000088, multNO, null))
                if (!isDiff || (isDiff && (CTMath.AbsValue(WinSkattMain.Instance.AnyForm.Diff(141000048, multNO, 141000088, multNO)) > diff)))
                {
                  caseString = "Varning";
                  msgString = "Räkenskapschemat går inte jämnt ut på blankett " + ApplicationInfo.FormInfo.GetWorksheetName(formNO).Replace("P_", "");
                  descString = "Summa tillgångar skiljer sig från summa skulder och eget kapital på räkenskapsschemat.\nDifferensen är" + CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(141000048, multNO, null) - WinSkattMain.Instance.AnyForm.GetField(141000088, multNO, null)) + " kr.";
                  messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(141, multNO), 141000030));
                }

            break;
          }
      } // slut på switch

      return;
    }

    /// <summary>
    /// Has three parts. The first flags annual VAT marked on 135 or 187 with no form 194. The
    /// second flags annual VAT on any 188 instance while 187 lacks it. The third is a plausibility
    /// test on the first 194 instance, comparing turnover implied by output VAT with the turnover
    /// reported.
    /// </summary>
    private static void CheckMoms(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;

      long multNOBilageMOMS = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(194);
      // The value -1 is only a starting value. The loop assigns the variable before it is used.
      long multNONEA = -1;

      if (WinSkattMain.Instance.AnyForm.FormExist(135, 1))
      {
        if (WinSkattMain.Instance.AnyForm.IsXSet(135000901, 1) &&
          (multNOBilageMOMS == 0))
        {
          caseString = "Varning";
          msgString = "Du har angivit att rörelsen redovisar ettårsmoms, men du har inte skapat upp någon MOMS-blankett";
          descString = "Du ska redovisa din utgående moms på blankett MOMS som du hittar under menyn Blanketter och Näringsverksamhet.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(135, 1), 194000005));
        }
      }
      if (WinSkattMain.Instance.AnyForm.FormExist(187, 1))
      {
        if (WinSkattMain.Instance.AnyForm.IsXSet(187000910, 1) && (multNOBilageMOMS == 0))
        {
          caseString = "Varning";
          msgString = "Du har angivit att du redovisar ettårsmoms, men du har inte skapat upp någon MOMS-blankett";
          descString = "Du ska redovisa din utgående moms på blankett MOMS som du hittar under menyn Blanketter och Näringsverksamhet.";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(187, 1), 194000005));
        }
        // 187000910 is read from instance 1 on every pass, so only the 188 box varies. Each 188
        // instance with its own box set then gets a message.
        for (multNONEA = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(188); multNONEA != 0; multNONEA = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(188, multNONEA))
        {
          if (!WinSkattMain.Instance.AnyForm.IsXSet(187000910, 1) && WinSkattMain.Instance.AnyForm.IsXSet(188000910, multNONEA))
          {
            caseString = "Varning";
            msgString = "Du har kryssat att du har ettårsmoms på NEA men inte på NE";
            descString = "Du kan inte ha ettårsmoms på bara en av verksamhetsgrenarna.\nÄr du momsregistrerad med månadsmoms/kvartalsmoms för din huvudverksamhet så gäller detta också din underverksamhet.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(188, multNONEA), 188000910));
          }
        }
      }

      // moms
      double sum = 0;
      double diffFragForm = 0;
      if (multNOBilageMOMS != 0)
      {
        // Output VAT divided by its rate gives the turnover it implies. For example, 2 500 / 0.25
        // = 10 000. More than 10 000 difference from the reported turnover in either direction
        // warns.
        sum = WinSkattMain.Instance.AnyForm.GetField(194000045, multNOBilageMOMS, null) / 0.25 +
          WinSkattMain.Instance.AnyForm.GetField(194000046, multNOBilageMOMS, null) / 0.12 +
          WinSkattMain.Instance.AnyForm.GetField(194000047, multNOBilageMOMS, null) / 0.06;
        // For example, 2 500 / 0.25 + 0 + 0 = 10 000 implied against 25 000 reported gives −15
        // 000. That is beyond −10 000, so the warning appears.
        diffFragForm = WinSkattMain.Instance.AnyForm.GetField(194000015, multNOBilageMOMS, null) +
          WinSkattMain.Instance.AnyForm.GetField(194000016, multNOBilageMOMS, null) +
          WinSkattMain.Instance.AnyForm.GetField(194000017, multNOBilageMOMS, null);
        // Skipped when both totals are zero or negative.
        if (sum > 0 || diffFragForm > 0)
          if (sum - diffFragForm < -10000 || sum - diffFragForm > 10000)
          {
            caseString = "Varning";
            msgString = "Kontrollera om momsbilagan fyllts i korrekt eftersom du har en differens\n(mellan omsättningen och den utgående momsen) som överstiger 10 000 kr i omsättning.";
            descString = "Du har en differens mellan omsättningen och den utgående momsen som överstiger 10 000 kr i omsättning.\nKontrollera att momsbilagan fyllts i korrekt. Vanliga fel kan vara att omsättningen är angiven\ninklusive moms eller att inventarier har sålts och att föräljningssumman inte tagits med i omsättningen.\nNär du har kontrollerat momsbilagan kan du ta bort denna varning genom att klicka\npå den med höger musknapp och välja att Visa inte denna varning mer.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(194, multNOBilageMOMS), 194000015));
          }

        // The same test for reverse-charge purchases, using five purchase fields.
        sum = WinSkattMain.Instance.AnyForm.GetField(194005050, multNOBilageMOMS, null) / 0.25 +
          WinSkattMain.Instance.AnyForm.GetField(194005051, multNOBilageMOMS, null) / 0.12 +
          WinSkattMain.Instance.AnyForm.GetField(194005052, multNOBilageMOMS, null) / 0.06;
        diffFragForm = WinSkattMain.Instance.AnyForm.GetField(194005025, multNOBilageMOMS, null) +
          WinSkattMain.Instance.AnyForm.GetField(194005026, multNOBilageMOMS, null) +
          WinSkattMain.Instance.AnyForm.GetField(194005027, multNOBilageMOMS, null) +
          WinSkattMain.Instance.AnyForm.GetField(194005028, multNOBilageMOMS, null) +
          WinSkattMain.Instance.AnyForm.GetField(194005029, multNOBilageMOMS, null);
        if (sum > 0 || diffFragForm > 0)
          if (sum - diffFragForm < -10000 || sum - diffFragForm > 10000)
          {
            caseString = "Varning";
            msgString = "Kontrollera om momsbilagan fyllts i korrekt eftersom du har en differens (mellan inköp vid omvänd skattskyldighet och\nden utgående momsen) som överstiger 10 000 kr i inköp.";
            descString = "Du har en differens mellan inköp vid omvänd skattskyldighet och den utgående momsen som överstiger 10 000 kr i inköp.\nKontrollera att momsbilagan fyllts i korrekt. När du har kontrollerat momsbilagan kan du ta bort denna varning\ngenom att klick på den med höger musknapp och välja att Visa inte denna varning mer.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(194, multNOBilageMOMS), 194005025));
          }
      }
    }

    /// <summary>
    /// Runs only when BRE and NE instance 1 exist and are linked, and at least one N3A exists. It
    /// sums N3A capital-base amounts and sets a flag when a single source is above 50 000. It warns
    /// when the combined total is non-zero and below 50 000 while an interest-allocation amount is
    /// present.
    /// </summary>
    private static void CheckNE_N3A_BRE_kapital(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;
      double RantefordelningOverskott = 0;
      double RantefordelningsmedelBegransningsregel = 0;
      double RantefordelningsmedelTakbelopp = 0;
      long badControlNo = 0;

      // gör bara denna kollen om bilaga BRE finns och blankett NE finns.

      long formNOBilagaN3A = 196;
      long multNOBilagaN3A = 0;
      double temp1_Rantefordelningsmedel = 0;
      double RantefordelningOverskottFran185 = 0;
      bool hasMoreThan50TSEK = false;

      if (WinSkattMain.Instance.AnyForm.FormExist(185, 1) &&
        WinSkattMain.Instance.AnyForm.FormExist(187, 1) &&
        WinSkattMain.Instance.AnyForm.FormModel.IsLinkedTo(185, 1, 187, 1) &&
        WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNOBilagaN3A) != 0)
      {
        // badControlNo keeps the first non-zero field in the order 185000050, 185000051,
        // 196005028, 196005030.
        RantefordelningOverskott = WinSkattMain.Instance.AnyForm.GetField(185000050, 1, null);
        // flagga första fältet med värde
        if (RantefordelningOverskott != 0)
          badControlNo = 185000050;

        RantefordelningsmedelTakbelopp = WinSkattMain.Instance.AnyForm.GetField(185000051, 1, null);
        if (RantefordelningsmedelTakbelopp != 0 && badControlNo == 0)
          badControlNo = 185000051;

        multNOBilagaN3A = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNOBilagaN3A);
        // The loop ends either at the last N3A or after the first instance whose 196005026 exceeds
        // 50 000. Later instances are not added to the sums.
        while (multNOBilagaN3A != 0 && hasMoreThan50TSEK == false)
        {
          temp1_Rantefordelningsmedel += WinSkattMain.Instance.AnyForm.GetField(196005026, multNOBilagaN3A, null);
          RantefordelningsmedelBegransningsregel += WinSkattMain.Instance.AnyForm.GetField(196005028, multNOBilagaN3A, null);

          RantefordelningOverskottFran185 += WinSkattMain.Instance.AnyForm.GetField(196005030, multNOBilagaN3A, null);
          // flagga första fältet med värde
          if (WinSkattMain.Instance.AnyForm.GetField(196005028, multNOBilagaN3A, null) != 0
            && badControlNo == 0)
          {
            badControlNo = 196005028;
          }
          // flagga första fältet med värde
          if (WinSkattMain.Instance.AnyForm.GetField(196005030, multNOBilagaN3A, null) != 0
            && badControlNo == 0)
          {
            badControlNo = 196005030;
          }

          // Together the two comparisons pass only for a value above 50 000.
          if ((WinSkattMain.Instance.AnyForm.GetField(196005026, multNOBilagaN3A, null) > -50000) && (WinSkattMain.Instance.AnyForm.GetField(196005026, multNOBilagaN3A, null) > 50000))
          {
            hasMoreThan50TSEK = true;
          }

          multNOBilagaN3A = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNOBilagaN3A, multNOBilagaN3A);
        }
        // om ingen N3A har mer än 50k
        if (hasMoreThan50TSEK == false)
        {
          if (WinSkattMain.Instance.AnyForm.GetField(185000016, 1, null) > 50000)
          {
            hasMoreThan50TSEK = true;
            temp1_Rantefordelningsmedel = temp1_Rantefordelningsmedel + WinSkattMain.Instance.AnyForm.GetField(185000016, 1, null);
          }
          if (WinSkattMain.Instance.AnyForm.GetField(185000034, 1, null) > 50000)
          {
            hasMoreThan50TSEK = true;
            temp1_Rantefordelningsmedel = temp1_Rantefordelningsmedel - WinSkattMain.Instance.AnyForm.GetField(185000034, 1, null);
          }
        }
        if (hasMoreThan50TSEK == true)
        {
          // For example, N3A at 30 000 with 185000034 at 70 000 sets the flag and gives 30 000 −
          // 70 000 = −40 000. That is non-zero and below 50 000, so the warning appears when any
          // allocation amount is present. N3A alone at 60 000 gives 60 000 and no warning.
          if (temp1_Rantefordelningsmedel != 0 && temp1_Rantefordelningsmedel < 50000)
          {
            if (RantefordelningsmedelBegransningsregel != 0 || RantefordelningOverskottFran185 != 0 || RantefordelningOverskott != 0 || RantefordelningsmedelTakbelopp != 0)
            {
              caseString = "Varning";
              msgString = "Totalt sett blir ditt kapitalunderlag under 50 000 kr";
              descString = "Du har både en NE och en N3A till din inkomstdeklaration.\n"
                + "I en av förvärvskällorna överstiger kapitalunderlaget för räntefördelning 50 000 kr,\nmen totalt sett är det under 50 000. Du kan behöva korrigera detta manuellt";

              // multNOBilagaN3A is 0 here when the loop ran out. When the loop stopped early, it
              // holds the instance after the one that set the flag. badControlNo is the first
              // non-zero field found, or 0.
              messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(196, multNOBilagaN3A), badControlNo));
            }
          }
        }
      }
    }

    private static void CheckAterforingEgenavgifter(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;

      long formNO = 0;
      long multNO = 0;

      //avdrag vid NE
      formNO = 187;
      multNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
      while (multNO != 0)
      {
        // Returned fees at R40 with nothing at R41 warn, per NE instance. The same pattern at N3A
        // 25/26 follows below.
        if (WinSkattMain.Instance.AnyForm.IsAnythingInField(187005064, multNO) &&
            !WinSkattMain.Instance.AnyForm.IsAnythingInField(187005065, multNO))
        {
          caseString = "Varning";
          msgString = "Du har återfört egenavgifter vid kod R40, men har inte påförda egenavgifter vid kod R41 på blankett NE sid 2";
          descString = "Du har återfört avdragna egenavgifter från föregående års taxering på blankett NE sid 2 kod R40,\n"
            + "men du har inte angivit några påförda egenavgifter enligt slutskattsedeln vid kod R41";
          // The NE message focuses the empty field 187005065, while the N3A message below focuses
          // the filled field 196000043.
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNO, multNO), 187005065));
        }
        multNO = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNO, multNO);
      }

      //avdrag vid NEA
      formNO = 196;
      multNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
      while (multNO != 0)
      {
        if (WinSkattMain.Instance.AnyForm.IsAnythingInField(196000043, multNO) &&
            !WinSkattMain.Instance.AnyForm.IsAnythingInField(196000044, multNO))
        {
          caseString = "Varning";
          msgString = "Du har återfört egenavgifter vid punkt 25, men har inte påförda egenavgifter vid punkt 26 på blankett N3A sid 1";
          descString = "Du har återfört avdragna egenavgifter från föregående års taxering på blankett N3A sid 1 punkt 25,\n"
            + "men du  har inte angivit några påförda egenavgifter enligt slutskattsedeln vid kod punkt 26";
          messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNO, multNO), 196000043));
        }
        multNO = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNO, multNO);
      }
    }

    /// <summary>
    /// Works in three steps. First, NE is compared against the first 730 linked to the first NE.
    /// Second, the first linked pair of 730 and N3A is compared. Third, a totals test runs when 730
    /// exists but is linked to neither form.
    /// </summary>
    private static void CheckLeftOfPF(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;
      double ovrigtBelopp = 0;

      // Kolla återföring av periodiseringsfond tax2007

      long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(730);
      bool foundLinkToOurForm = false;
      ovrigtBelopp = 0;
      // Only the first 730 linked to the first NE is used. Every NE instance is then compared with
      // its amount.
      while (multNo != 0 && !foundLinkToOurForm)
      {
        // Connected to our pf "bunt"
        if (WinSkattMain.Instance.AnyForm.FormModel.IsLinkedTo(730, multNo, 187, WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(187)))
        {
          ovrigtBelopp = WinSkattMain.Instance.AnyForm.GetField(730000016, multNo, null);
          foundLinkToOurForm = true;
        }
        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(730, multNo);
      }
      if (foundLinkToOurForm == true)
      {
        multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(187);
        while (multNo != 0)
        {
          // For example, 20 000 at 730000016 with 15 000 reversed at 187005042 gives an error on
          // that NE instance. A reversal of 20 000 or more passes.
          if (WinSkattMain.Instance.AnyForm.GetField(187005042, multNo, null) < ovrigtBelopp)
          {
            caseString = "Fel";
            msgString = "Du måste återföra periodiseringsfonden från tax 2007";
            descString = "Du måste minst återföra " + CoreCommonTypes.FormatString.DoubleToString(ovrigtBelopp) + "kr.\nDet är det belopp du satte av till periodiseringsfond vid 2007 års taxering.";
            messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(187, multNo), 187005042));
          }
          multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(187, multNo);
        }
      }
      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(730);
      foundLinkToOurForm = false;
      ovrigtBelopp = 0;
      long multNo3A = 0;
      // Both loops stop at the first linked pair. multNo still advances once after the link is
      // found, but only multNo3A is used afterwards.
      while (multNo != 0 && foundLinkToOurForm == false)
      {
        multNo3A = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(196);
        while (multNo3A != 0 && foundLinkToOurForm == false)
        {
          // Connected to our pf "bunt"
          if (WinSkattMain.Instance.AnyForm.FormModel.IsLinkedTo(730, multNo, 196, multNo3A))
          {
            ovrigtBelopp = WinSkattMain.Instance.AnyForm.GetField(730000016, multNo, null);
            foundLinkToOurForm = true;
          }
          if (foundLinkToOurForm == false)
            multNo3A = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(196, multNo3A);
        }
        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(730, multNo);
      }

      // multNo3A stays on the linked N3A because the inner loop stops advancing once a link is
      // found.
      if (foundLinkToOurForm == true &&
        WinSkattMain.Instance.AnyForm.GetField(196000041, multNo3A, null) < ovrigtBelopp)
      {
        caseString = "Fel";
        msgString = "Du måste återföra periodiseringsfonden från tax 2007";
        descString = "Du måste minst återföra " + CoreCommonTypes.FormatString.DoubleToString(ovrigtBelopp) + "kr.\nDet är det belopp du satte av till periodiseringsfond vid 2007 års taxering.";
        messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(196, multNo3A), 196000041));
      }

      // 730 amounts are summed over all instances. The warning fires when NE plus N3A reversals
      // fall short and neither form is linked to 730.
      if (WinSkattMain.Instance.AnyForm.FormExist(730, 0))
      {
        if (WinSkattMain.Instance.AnyForm.FormExist(187, 0) || WinSkattMain.Instance.AnyForm.FormExist(196, 0))
        {
          // maxPeriodiseringsfond is the sum of 730000016 over all 730 instances. Nothing is
          // reported unless that sum is positive.
          double maxPeriodiseringsfond = WinSkattMain.Instance.AnyForm.SumFieldsOnAllMultiples(730000016);
          double summaPeriodiseringsfond = 0;
          double periodiseringsfondNE = 0;
          long lastMN = 0;
          long lastFormNo = 0;
          long controlNo = 0;

          if (maxPeriodiseringsfond > 0)
          {
            if (WinSkattMain.Instance.AnyForm.FormExist(187, 0))
            {
              periodiseringsfondNE = WinSkattMain.Instance.AnyForm.SumFieldsOnAllMultiples(187005042);
              lastFormNo = 187;
              lastMN = WinSkattMain.Instance.AnyForm.GetLastMultNoInForm(187);
              controlNo = 187005042;
            }

            summaPeriodiseringsfond = WinSkattMain.Instance.AnyForm.SumFieldsOnAllMultiples(196000041);
            // N3A becomes the target when its total is at least NE's, so NE wins only when it
            // reversed more.
            if (WinSkattMain.Instance.AnyForm.FormExist(196, 0) && summaPeriodiseringsfond >= periodiseringsfondNE)
            {
              summaPeriodiseringsfond = WinSkattMain.Instance.AnyForm.SumFieldsOnAllMultiples(196000041);
              lastFormNo = 196;
              lastMN = WinSkattMain.Instance.AnyForm.GetLastMultNoInForm(196);
              controlNo = 196000041;
            }

            bool NEkopplad = false;
            bool N3Akopplad = false;

            if (WinSkattMain.Instance.AnyForm.IsLinked(187, 730))
            {
              NEkopplad = true;
            }
            if (WinSkattMain.Instance.AnyForm.IsLinked(196, 730))
            {
              N3Akopplad = true;
            }
            // For example, a 730 total of 50 000 with NE 20 000 and N3A 10 000 gives 50 000 > 30
            // 000. With neither form linked to 730, the warning goes to the last instance of the
            // chosen form.
            if (!NEkopplad && !N3Akopplad && lastFormNo != 0 && maxPeriodiseringsfond > (periodiseringsfondNE + summaPeriodiseringsfond))
            {
              caseString = "Varning";
              msgString = "Kontrollera att periodiseringsfonderna är återförda från taxeringsår 2013";
              descString = "Kontrollera att periodiseringsfonderna är återförda från taxeringsår 2013";

              messageList.Add(new FormMessage(caseString, msgString, descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(lastFormNo, lastMN), controlNo));
            }
          }
        }
      }

    }

    private static void CheckExpN3A(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;

      long formNo = 196;

      long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      while (multNo != 0)
      {
        if (WinSkattMain.Instance.AnyForm.GetField(196000040, multNo, null) != 0 && WinSkattMain.Instance.AnyForm.GetField(196005042, multNo, null) < WinSkattMain.Instance.AnyForm.GetField(196000040, multNo, null))
        {
          caseString = "Fel";
          msgString = "Avsättning till expansionsmedel överstiger takbelopp på blanketten.";
          descString = "Korrigera på blankett N3A";
          messageList.Add(new FormMessage(caseString, msgString,
            descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 196000040));
        }
        if (WinSkattMain.Instance.AnyForm.GetField(196000040, multNo, null) != 0 &&
          WinSkattMain.Instance.AnyForm.GetField(196000040, multNo, null) > WinSkattMain.Instance.AnyForm.GetField(196000039, multNo, null))
        {

          if (WinSkattMain.Instance.AnyForm.GetField(196000039, multNo, null) < 0)
          {
            caseString = "Fel";
            msgString = "Ingen avsättning till expansionsmedel får göras då det finns ett underskott på blanketten.";
            descString = "Korrigera på blankett N3A";

            messageList.Add(new FormMessage(caseString, msgString,
              descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 196000039));

          }
          else
          {
            caseString = "Fel";
            msgString = "Avsättning till expansionsmedel överstiger överskott på blanketten.";
            descString = "Korrigera på blankett N3A";
            messageList.Add(new FormMessage(caseString, msgString,
              descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 196000039));

          }
        }
        if (WinSkattMain.Instance.AnyForm.GetField(196005042, multNo, null) < 0 &&
          WinSkattMain.Instance.AnyForm.GetField(196010048, multNo, null) > 0)
        {
          if (CTMath.RoundDown(1, CTMath.MinValue(CTMath.AbsValue(WinSkattMain.Instance.AnyForm.GetField(196005042, multNo, null) * 1.3889), WinSkattMain.Instance.AnyForm.GetField(196010048, multNo, null))) >
              WinSkattMain.Instance.AnyForm.GetField(196010050, multNo, null) &&
            WinSkattMain.Instance.AnyForm.GetField(196010048, multNo, null) -
              WinSkattMain.Instance.AnyForm.GetField(196010050, multNo, null) >= 0)
          {
            caseString = "Fel";
            msgString = "Takbeloppet är negativt. du måste återföra "
              + CoreCommonTypes.FormatString.DoubleToString(CTMath.RoundDown(1, CTMath.MinValue(CTMath.AbsValue(WinSkattMain.Instance.AnyForm.GetField(196005042, multNo, null) * 1.3889), WinSkattMain.Instance.AnyForm.GetField(196010048, multNo, null)))) + " kr på blanketten.";
            descString = "Korrigera på blankett N3A";

            messageList.Add(new FormMessage(caseString, msgString,
              descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 196000042));
          }
        }
        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
      }
    }

    private static void CheckDifferenceInBasuppgifter(ref List<FormMessage> messageList)
    {
      // Requires the flag NotWK, a person number, a working database connection and a detected
      // difference.
      if (WinSkattMain.Instance.AppData.NotWK
        && WinSkattMain.Instance.BasInfo.PersonNo != ""
        && DataBase.IsConnectionOK()
        && WinSkattMain.Instance.DifferenceBasuppgifter)
      {
        string caseString = "Varning";
        string msgString = "Det finns en differens i basuppgifterna mellan deklarationen och ZenroTra.";
        string descString = "Kontrollera vilka skillnaderna är genom att öppna basuppgiftsdialogen.\nDär kan du synkronisera mellan filen och ZenroTra.";
        // Focus −1 with no form, the same value the basic-data person-number errors use.
        messageList.Add(new FormMessage(caseString, msgString, descString, null, -1));
      }
    }

    /// <summary>
    /// Tests the basic-data number first, then every 196 and 205 instance. The first part reports
    /// at most one error, because its branches form an else-if chain.
    /// </summary>
    private static void CheckPersonNumber(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;

      // Gör varning om personnummer ej är angiven som korrekt
      if (WinSkattMain.Instance.BasInfo.PersonNo == "XXXXXX-XXXX"
        || (WinSkattMain.Instance.BasInfo.PersonNo.Length != 0)
        && (!WinSkattMain.Instance.AnyForm.ValidatePersonNumber(WinSkattMain.Instance.BasInfo.PersonNo)))
      {
        // && binds tighter than ||, so this branch takes either the all-X pattern or a non-empty
        // number that fails ValidatePersonNumber.
        caseString = "Fel";
        msgString = "Felaktigt personnummer/organisationsnummer i basuppgifterna";
        descString = "Korrigera i basuppgiftsdialogen";
        messageList.Add(new FormMessage(caseString, msgString, descString, null, -1));
      }
      else if ((WinSkattMain.Instance.AnyForm.GetMainForm() != 0) && (WinSkattMain.Instance.BasInfo.PersonNo.Length == 0))
      {
        // Reached only when the number is valid or empty. An empty number is an error only once a
        // main form has been chosen.
        caseString = "Fel";
        msgString = "Personnummer/Organisationsnummer saknas på huvudblanketten";
        descString = "Fyll i personnummer/organisationsnummer i basuppgiftsdialogen";
        messageList.Add(new FormMessage(caseString, msgString, descString, null, -1));
      }
      else if ((WinSkattMain.Instance.AnyForm.GetMainForm() != 135)
        && (CommonWinSkattFunctions.WinSkattForm.IsBolag(WinSkattMain.Instance.BasInfo.PersonNo)))
      {
        // A valid number that IsBolag recognises is an error for any main form other than 135.
        // This includes the case where no main form has been chosen.
        caseString = "Fel";
        msgString = "Organisationsnummer stämmer ej överens med vald huvudblankett";
        descString = "Korrigera i basuppgiftsdialogen";
        messageList.Add(new FormMessage(caseString, msgString, descString, null, -1));
      }

      string org_no;
      // Check for valitity of org.nr
      long formNo = 196;
      long multNo = 0;
      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      while (multNo != 0)
      {
        // If a source file was given, use the person id inside the source file,
        // even if it seems wrong.
        if (WinSkattMain.Instance.AnyForm.GetXField(196000942, multNo, null) != "")
        {
          // With a file path present, the typed number at 196000004 is ignored, and the number
          // from the file is validated instead.
          org_no = WinSkattMain.Instance.AnyForm.GetPNoFromFile(
            WinSkattMain.Instance.AnyForm.GetXField(196000942, multNo, null), WinSkattMain.DeclarationType.P4);
        }
        else
        {
          org_no = WinSkattMain.Instance.AnyForm.GetXField(196000004, multNo, null);
        }

        if ((org_no == "") || (!WinSkattMain.Instance.AnyForm.ValidatePersonNumber(org_no)))
        {
          caseString = "Fel";
          msgString = "Handelsbolagets organisationsnummer är felaktigt eller saknas på N3A";
          descString = "Kontrollera att ni angivit rätt sökväg";
          messageList.Add(new FormMessage(caseString, msgString, descString,
            WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 196000004));
        }

        // An automatic fetch with no number resolved means the file could not be read. This is
        // reported in addition to the validation error above.
        if (WinSkattMain.Instance.AnyForm.IsXSet(196000902, multNo) &&
          org_no == "")
        {
          caseString = "Fel";
          msgString = "Handelsbolagsdeklarationen kan inte hittas";
          descString = "Ni har markerat att överskott/underskott ska hämtas automatiskt från 4DU, men angiven sökväg är inte korrekt.";
          messageList.Add(new FormMessage(caseString, msgString, descString,
            WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 196000004));
        }

        if (WinSkattMain.Instance.AnyForm.IsXSet(196000903, multNo) &&
          org_no == "")
        {
          // 196000903 repeats the test for the second automatic-fetch box. With both boxes set and
          // no number, the instance gets two messages.
          caseString = "Fel";
          msgString = "Handelsbolagsdeklarationen kan inte hittas";
          descString = "Ni har markerat att tillskott/uttag ska hämtas automatiskt från 4DU, men angiven sökväg är inte korrekt.";
          messageList.Add(new FormMessage(caseString, msgString, descString,
            WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 196000004));
        }

        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
      }



      // Check for valitity of org.nr
      formNo = 205;
      multNo = 0;
      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      while (multNo != 0)
      {
        // An empty or invalid number on any 205 instance is an error with an empty description.
        org_no = WinSkattMain.Instance.AnyForm.GetXField(205000006, multNo, null);

        if (org_no.Length == 0 || (!WinSkattMain.Instance.AnyForm.ValidatePersonNumber(org_no)))
        {
          caseString = "Fel";
          msgString = "Företagets organisationsnummer är felaktigt eller saknas på blankett K10.";
          descString = "";
          messageList.Add(new FormMessage(caseString, msgString, descString,
            WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 205000006));
        }

        multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo);
      }
    }

    /// <summary>
    /// Warns only for main form 102 when the municipality is empty. Upper-casing does not change
    /// whether the text is empty.
    /// </summary>
    private static void CheckKommun(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;

      // Gör en varning ifall kommun/församling inte är angiven i någon form
      string kommun = WinSkattMain.Instance.AppData.Kommun.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
      string forsamling = WinSkattMain.Instance.AppData.Forsamling.ToUpper(System.Globalization.CultureInfo.CurrentCulture);

      if (WinSkattMain.Instance.AnyForm.GetMainForm() != 0)
      {
        if ((kommun.Length == 0) && (WinSkattMain.Instance.AnyForm.GetMainForm() == 102))
        {
          caseString = "Varning";
          msgString = "Du har inte valt någon kommun/församling i basuppgifterna";
          descString = "Du har inte angivit någon kommun i basuppgifterna.\nFör fysiska personer kan detta innebära att skatteberäkningen inte blir korrekt";
          messageList.Add(new FormMessage(caseString, msgString, descString, null, -2));
        }
      }
    }

    /// <summary>
    /// Makes two warnings per form 205 instance. One fires when the chosen rule leaves less saved
    /// space than the other rule would. The other fires when no rule is chosen at all.
    /// </summary>
    private static void CheckXFields(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;

      long formNO = 205;
      long multipleNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
      while (multipleNO != 0)
      {
        // With the simplification rule, a lower 205000025 than 205005055 means the other rule
        // would have saved more, and the reverse holds for the main rule.
        if ((WinSkattMain.Instance.AnyForm.IsXSet(205000007, multipleNO) &&
          WinSkattMain.Instance.AnyForm.GetField(205000025, multipleNO, null) <
          WinSkattMain.Instance.AnyForm.GetField(205005055, multipleNO, null)) ||
          (WinSkattMain.Instance.AnyForm.IsXSet(205000008, multipleNO) &&
          WinSkattMain.Instance.AnyForm.GetField(205005055, multipleNO, null) <
          WinSkattMain.Instance.AnyForm.GetField(205000025, multipleNO, null)))
        {
          // For example, an X at 205000007 with 10 000 at 205000025 and 15 000 at 205005055 warns.
          // With the X at 205000008 instead, the same amounts would not warn.
          caseString = "Varning";
          msgString = "Vid SRU-exporten av blankett K10 har du inte valt det bästa alternativet inför 2014 års taxering";
          descString = "Denna varning kontrollerar bara hur mycket du har kvar i sparat utdelningsutrymme till nästa år.\n"
            + " Den tar exempelvis inte hänsyn till om du använt"
            + " Schablonregeln på mer än ett bolag. Du kanske kan bortse från denna varning";

          messageList.Add(new FormMessage(caseString, msgString,
            descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNO, multipleNO), 205000005));
        }

        // Varning om ingen regel är kryssad
        if (!WinSkattMain.Instance.AnyForm.IsXSet(205000007, multipleNO) && !WinSkattMain.Instance.AnyForm.IsXSet(205000008, multipleNO))
        {
          caseString = "Varning";
          msgString = "Du måste under knappen Grunddata på K10 välja vilken regel du vill tillämpa.\n"
            + "Förenklingsregeln sidan 1 eller Huvudregeln sidan 2.";
          descString = "Du måste aktivt välja vilken regel du vill tillämpa.\nHar du räknat på både sidan 1 och 2 bör du kontrollera vilken som är bäst för din kund.\nObservera att du bara kan använda förenklingsregeln på en K10-blankett.";

          messageList.Add(new FormMessage(caseString, msgString,
            descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNO, multipleNO), 205000005));
        }

        multipleNO = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNO, multipleNO);
      }
    }

    /// <summary>
    /// Only main form 102 with 535 linked is checked. Other main forms fall through the switch and
    /// leave the flag false.
    /// </summary>
    private static void CheckBeloppUnder1000Kr(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;

      bool isTaxSwedenDefault = false;
      bool underlagFinns = false;
      long formNO = WinSkattMain.Instance.AnyForm.GetMainForm();
      long cNO;
      switch (formNO)
      {
        case 102:
          isTaxSwedenDefault = WinSkattMain.Instance.AnyForm.IsLinked(102, 535);
          break;
      }
      if (isTaxSwedenDefault)
      {
        formNO = 535;
        underlagFinns = false;
        long multipleNO = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNO);
        while (multipleNO != 0)
        {
          // Eight income rows at steps of 3, from 535000004 to 535000025. Any value strictly
          // between 0 and 1000 sets the flag once.
          for (cNO = 535000004; cNO <= 535000025; cNO += 3)
          {
            // For example, 800 in a row warns, while 1 000 or 0 does not. The != 0 test is already
            // implied by > 0.
            if ((WinSkattMain.Instance.AnyForm.GetField(cNO, multipleNO, null) != 0) && (WinSkattMain.Instance.AnyForm.GetField(cNO, multipleNO, null) > 0) && (WinSkattMain.Instance.AnyForm.GetField(cNO, multipleNO, null) < 1000))
            {
              underlagFinns = true;
            }
          }
          multipleNO = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNO, multipleNO);
        }
        if (underlagFinns == true)
        {
          caseString = "Varning";
          msgString = "Tjänsteinkomster under 1000 kr finns angivna på KL.";
          descString = "Består dessa av sjukpenning eller rehabiliteringspenning, måste detta korrigeras manuellt i skatteberäkningen.\n"
          + "Korrigera underlaget för pensionsavgift. Gå till skatteberäkningen och tryck på knappen pensionsavgift.\n"
          + "Ändra beloppet vid (Avgår belopp under 1000 kr) så ingen sjukpenning eller rehabiliteringpenning ingår i detta belopp";
          // One message for the whole return, with no form and focus 0, however many rows matched.
          messageList.Add(new FormMessage(caseString, msgString, descString, null, 0));
        }

      }
    }

    /// <summary>
    /// Counts and checks every 185 instance. It compares the transition item in columns A and B,
    /// special items that give a positive base, and special items below their original value at
    /// 185000917. More than one 185 instance is an error on its own.
    /// </summary>
    private static void CheckN1N2N6(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;

      int nrOfN6 = 0;
      long mult = 0;

      // Every 185 instance is counted. More than one gives one error after the loop.
      for (mult = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(185); mult != 0; mult = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(185, mult))
      {
        nrOfN6++;
        // Columns A and B may differ only when one of them is zero.
        if ((WinSkattMain.Instance.AnyForm.GetField(185000031, mult, null) != 0)
          && (WinSkattMain.Instance.AnyForm.GetField(185000071, mult, null) != 0)
          && (WinSkattMain.Instance.AnyForm.GetField(185000031, mult, null) !=
          WinSkattMain.Instance.AnyForm.GetField(185000071, mult, null)))
        {
          // For example, 5 000 in column A and 6 000 in column B is an error. 5 000 and 0 passes.
          caseString = "Fel";
          msgString = "Övergångsposten på blanketten skiljer sig mellan kolumn A och B";
          descString = "";
          messageList.Add(new FormMessage(caseString, msgString, descString,
            WinSkattMain.Instance.AnyForm.FormModel.GetForm(185, mult), 185000031));
        }
        if ((WinSkattMain.Instance.AnyForm.GetField(185000016, mult, null) > 0)
          && (WinSkattMain.Instance.AnyForm.GetField(185000033, mult, null) != 0))
        {
          caseString = "Fel";
          msgString = "Du har en Särskild post angiven som ger positivt kapitalunderlag";
          descString = "Den särskilda posten får bara minska det negativa kapitalunderlaget, ej medföra överskott";
          messageList.Add(new FormMessage(caseString, msgString, descString,
            WinSkattMain.Instance.AnyForm.FormModel.GetForm(185, mult), 185000033));
        }
        if ((WinSkattMain.Instance.AnyForm.GetField(185000074, mult, null) > 0)
          && (WinSkattMain.Instance.AnyForm.GetField(185000072, mult, null) != 0))
        {
          caseString = "Fel";
          msgString = "Du har en Särskild post angiven som ger positivt kapitalunderlag";
          descString = "Den särskilda posten får bara minska det negativa kapitalunderlaget, ej medföra överskott";
          messageList.Add(new FormMessage(caseString, msgString, descString,
            WinSkattMain.Instance.AnyForm.FormModel.GetForm(185, mult), 185000072));
        }
        // For example, 185000917 at 10 000 and 185000033 at 8 000 warn when 185000034 is positive.
        if ((WinSkattMain.Instance.AnyForm.GetField(185000917, mult, null) > WinSkattMain.Instance.AnyForm.GetField(185000033, mult, null))
          && (WinSkattMain.Instance.AnyForm.GetField(185000034, mult, null) > 0))
        {
          caseString = "Varning";
          msgString = "Du har ett större ursprungligt värde för Särskild post än du har vid srukod 929.";
          descString = "Du kan minska ditt negativa underlag ytterligare genom att öka din Särskilda post vid kod 929";
          messageList.Add(new FormMessage(caseString, msgString, descString,
            WinSkattMain.Instance.AnyForm.FormModel.GetForm(185, mult), 185000033));
        }
        if ((WinSkattMain.Instance.AnyForm.GetField(185000917, mult, null) > WinSkattMain.Instance.AnyForm.GetField(185000072, mult, null))
          && (WinSkattMain.Instance.AnyForm.GetField(185000075, mult, null) > 0))
        {

          caseString = "Varning";
          msgString = "Du har ett större ursprungligt värde för Särskild post än du har vid srukod 948.";
          descString = "Du kan minska ditt negativa underlag ytterligare genom att öka din Särskilda post vid kod 948";
          messageList.Add(new FormMessage(caseString, msgString, descString,
            WinSkattMain.Instance.AnyForm.FormModel.GetForm(185, mult), 185000072));
        }
      }

      // Fler än en N6 blankett
      if (nrOfN6 > 1)
      {
        caseString = "Fel";
        msgString = "Deklarationen innehåller " + CoreCommonTypes.FormatString.LongToString(nrOfN6) + " N6 blanketter, endast en är tillåten";
        descString = "Om du har flera verksamheter som drivs som enskilda firmor ska de slås ihop och redovisas på en N6.\n"
          + "Du kan använda dig av vår beräkningsbilaga BN6. Den kan du skapa upp en för varje verksamhet.\n"
          + "Du kan även göra SIE-importer till denna bilaga. ";
        messageList.Add(new FormMessage(caseString, msgString,
          descString, null, 0));
      }
    }

    private static void CheckLopNumber(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;

      // NofMultiples gives the instance count that is compared with the threshold below.
      long nofMults = WinSkattMain.Instance.AnyForm.NofMultiples(188);
      long mN = 0;

      // Numbering is required only once more than one 188 exists.
      if (nofMults > 1)
      {
        mN = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(188);

        for (; mN != 0; mN = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(188, mN))
        {
          if (WinSkattMain.Instance.AnyForm.GetField(188000015, mN, null) == 0)
          {
            caseString = "Fel";
            msgString = "Numrering på blanketten är noll.";
            descString = "";
            messageList.Add(new FormMessage(caseString, msgString,
              descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(188, mN), 188000015));
          }
        }
      }
    }

    /// <summary>
    /// Runs on INK1 instance 1. It tests code 03 income against the job-tax base, then codes 16 and
    /// 19 for an unmarked job-tax split.
    /// </summary>
    private static void CheckJobbSkatt(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;

      long tiondelRutaNo = 102000010;
      long deklarationsBlankettNo = 102;
      long multipleNo = 1;

      if (WinSkattMain.Instance.AnyForm.FormExist(102, 1))
      {
        for (long KLmultNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(
          535); KLmultNo != 0; KLmultNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(
          535, KLmultNo))
        {
          // When KL is linked, the focus is moved to KL's field 535000104, the last KL instance.
          if (WinSkattMain.Instance.AnyForm.IsLinked(102, 535))
          {
            deklarationsBlankettNo = 535;
            multipleNo = KLmultNo;
            tiondelRutaNo = 535000104;
          }
        }


        // An explicit zero at 102000928 counts as an entered base and suppresses the warning.
        if (!WinSkattMain.Instance.AnyForm.IsShowZero(102000928, 1))
        {
          if (WinSkattMain.Instance.AnyForm.GetField(102000010, 1, null) != 0
            || WinSkattMain.Instance.AnyForm.GetField(102000011, 1, null) != 0)
          {
            if (WinSkattMain.Instance.AnyForm.GetField(102000928, 1, null) == 0)
            {
              caseString = "Varning";
              msgString = "Du har tjänsteinkomst vid punkten 03 på INK1 men du har inget underlag för jobbskatteavdrag";
              descString = "För att få korrekt skatteberäkning måste underlag för jobbskatteavdrag\nanges under knappen jobbskatteavdrag (eller på bilaga KL om du använt den). "
                + "Om du bara har inkomst från A-kassa, sjukpenning, föräldrapenning\noch liknande får du dock inget jobbskatteavdrag och då kan du bortse från denna varning";
              messageList.Add(new FormMessage(caseString, msgString,
                descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(deklarationsBlankettNo, multipleNo), tiondelRutaNo));
            }
          }
        }

        // A base larger than code 03 is an error.
        if (WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000010,
          102000011, 1) <
          WinSkattMain.Instance.AnyForm.GetField(102000928, 1, null))
        {
          // For example, 300 000 at code 03 with a base of 320 000 gives this error. The message
          // goes to INK1 whether or not KL is linked.
          caseString = "Fel";
          msgString = "Kontrollera din jobbskatteavdragsgrundande inkomst för kod 03";
          descString = "Du har angett högre inkomst som jobbskatteavdragsgrundande under knapppen jobbskatteavdrag än vad du har vid kod 03 på INK1.";
          messageList.Add(new FormMessage(caseString, msgString,
            descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1), 102000010));
        }

        // Warns when 102000024 has a value, 102000025 has no explicit zero and 102000947 is zero.
        // The next test repeats this with 102000027, 102000028 and 102000946.
        if ((WinSkattMain.Instance.AnyForm.GetField(102000024, 1, null) != 0)
          && (!WinSkattMain.Instance.AnyForm.IsShowZero(102000025, 1))
          && (WinSkattMain.Instance.AnyForm.GetField(102000947, 1, null) == 0))
        {
          caseString = "Varning";
          msgString = "Kontrollera att dina inkomster vid kod 16 på INK1 ger rätt till jobbskatteavdrag.";
          descString = "Om någon av inkomsterna vid kod 16 på INK1 inte ger rätt till\njobbskatteavdrag ska du gå in under knappen Jobbskatteavdrag (eller på bilaga KL om du använt den) och lägga in vilket belopp\n"
            + "som INTE är jobbskatteavdragsgrundande eller ändra på KL om du använt den.";
          messageList.Add(new FormMessage(caseString, msgString,
            descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(deklarationsBlankettNo, multipleNo), tiondelRutaNo));
        }

        if ((WinSkattMain.Instance.AnyForm.GetField(102000027, 1, null) != 0)
          && (!WinSkattMain.Instance.AnyForm.IsShowZero(102000028, 1))
          && (WinSkattMain.Instance.AnyForm.GetField(102000946, 1, null) == 0))
        {
          caseString = "Varning";
          msgString = "Kontrollera att dina inkomster vid kod 19 på INK1 ger rätt till jobbskatteavdrag.";
          descString = "Om någon av inkomsterna vid kod 19 på INK1 inte ger rätt till\njobbskatteavdrag ska du gå in under knappen Jobbskatteavdrag (eller på bilaga KL om du använt den) och lägga in vilket belopp\n"
            + "som INTE är jobbskatteavdragsgrundande eller ändra på KL om du använt den.";
          messageList.Add(new FormMessage(caseString, msgString,
            descString, WinSkattMain.Instance.AnyForm.FormModel.GetForm(deklarationsBlankettNo, multipleNo), tiondelRutaNo));
        }
      }
    }

    private static void CheckFormSelvatoUtdelutrymme(ref List<FormMessage> messageList)
    {
      string caseString;
      string msgString;
      string descString;

      long formNo = 780;
      long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      for (; multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo))
      {
        // Any text at 780000040 or 784000040 means the salary requirement failed. The focus goes
        // to field 90.
        if (WinSkattMain.Instance.AnyForm.GetXField(780000040, multNo, null) != "")
        {
          caseString = "Varning";
          msgString = "Du uppfyller inte lönekravet";
          descString = "Du uppfyller inte lönekravet på sidan 2. Inget löneutrymme kommer att beräknas";
          messageList.Add(new FormMessage(caseString, msgString, descString,
            WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 780000090));
        }
      }

      formNo = 784;
      multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo);
      for (; multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo))
      {
        if (WinSkattMain.Instance.AnyForm.GetXField(784000040, multNo, null) != "")
        {
          caseString = "Varning";
          msgString = "Du uppfyller inte lönekravet";
          descString = "Du uppfyller inte lönekravet på sidan 2. Inget löneutrymme kommer att beräknas";
          messageList.Add(new FormMessage(caseString, msgString, descString,
            WinSkattMain.Instance.AnyForm.FormModel.GetForm(formNo, multNo), 784000090));
        }
      }
    }

    private static string GetFieldString(long fieldNo, long multNo)
    {
      // A zero field or instance number, or an empty formatted result, yields "0".
      string retVal = "0";
      if ((fieldNo != 0) && (multNo != 0))
      {

        // Used for message text only, so callers always get a displayable number.
        retVal = CoreCommonTypes.FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(fieldNo, multNo, null));
        if (retVal.Length == 0)
          retVal = "0";
      }

      return retVal;
    }
    #endregion

    #endregion




  }
}
