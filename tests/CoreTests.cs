/*
 * Exercises the core model and import classes without any UI: EventManager's per-form focus memory
 * and undo history, FormModel's save list written and read back through FileSerializer, the Field,
 * Page and Form rules, the SIE and SRU importers fed by direct calls, and one ConversionManager
 * condition. Local subclasses replace the overridable hooks: Events counts undo calls, and
 * Conversions registers itself as the instance and maps one form name to a number. Each fact
 * builds its own objects, except that conversion state is reached through the instance set in the
 * Conversions constructor.
 */
using System.Collections.Generic;
using System.IO;
using CoreConversionManager;
using CoreEventManager;
using CoreFileSerializer;
using CoreFormMode;
using CoreFormModel;
using CoreImportExport.SIE;
using CoreMain;
using CoreMainForm;
using Xunit;

namespace GaltaTra.Tests
{
    // The SIE and SRU parsers (SieParser, SieKontoParser, SruParser) show QuickMessage in their
    // Statement methods and cannot run here; these tests feed their importers as the parsers do.
    public class CoreTests
    {
        /// <summary>
        /// EventManager whose undo hook only counts its calls, so undo can run without a form on
        /// screen.
        /// </summary>
        class Events : EventManager
        {
            public int undone;
            public override void HandleUndo() { undone++; }
        }

        [Fact]
        public void LastFocusedElementIsKeptPerFormCopyAndPage()
        {
            // Each form copy keeps the last focused element per page, and setting a page again
            // overwrites the earlier value, 5 becomes 7.
            var events = new Events();
            events.SetLastFocusedElement(12, 1, 12000, 5);
            events.SetLastFocusedElement(12, 1, 12000, 7);
            events.SetLastFocusedElement(12, 1, 12005, 3);
            events.SetLastFocusedElement(12, 2, 12000, 9);

            Assert.Equal(7, events.GetLastFocusedElement(12, 1, 12000));
            Assert.Equal(3, events.GetLastFocusedElement(12, 1, 12005));
            Assert.Equal(9, events.GetLastFocusedElement(12, 2, 12000));
            // A page that never had focus gives 0.
            Assert.Equal(0, events.GetLastFocusedElement(12, 1, 12010));
            // Two entries, one for each copy of form 12, with copy 1 holding both of its pages.
            Assert.Equal(2, events.formLastFocusedElements.Count);
        }

        [Fact]
        public void EditAfterUndoDropsTheRedoPart()
        {
            // The actions go into the history of the form set as current, so SetCurrentForm has to
            // come before Add.
            var events = new Events();
            var form = new Form { FormNo = 12, MultNo = 1 };
            events.SetCurrentForm(form);
            for (int i = 0; i < 3; i++)
                events.Add(new CoreEventManager.Action(ActionType.SET_FIELD, new SetField_Value(i, i + 1, 12001, form)));
            // After three edits, two undos leave only the first edit applied.
            events.Undo();
            events.Undo();
            // A new edit after undo drops the two undone edits, so the history holds the first
            // edit plus this one and its position points past the last action, at 2.
            events.Add(new CoreEventManager.Action(ActionType.SET_FIELD, new SetField_Value(1, 5, 12001, form)));

            EventManager.FormAction history = events.formActions[0];
            Assert.Equal(2, events.undone);
            Assert.Equal(2, history.actions.Count);
            Assert.Equal(2, history.currentAction);
            Assert.Equal(5, ((SetField_Value)history.actions[1].value).new_value);
        }

        [Fact]
        public void RemovingAnotherFormFromTheTrailKeepsTheCurrentFormsHistory()
        {
            // Entering first and then second gives each its own history, in the order they were
            // entered.
            var events = new Events();
            var first = new Form { FormNo = 1, MultNo = 1 };
            var second = new Form { FormNo = 12, MultNo = 1 };
            events.SetCurrentForm(first);
            events.SetCurrentForm(second);
            // Removing first from the trail of entered forms leaves its history entry in place at
            // index 0, and the edit still goes into second's entry at index 1.
            events.RemoveFromFormEntered(first);
            events.Add(new CoreEventManager.Action(ActionType.SET_FIELD, new SetField_Value(1, 2, 12001, second)));

            Assert.Empty(events.formActions[0].actions);
            Assert.Single(events.formActions[1].actions);
        }

        [Fact]
        public void FormModelIsSavedToFileAndReadBack()
        {
            // A FormMode is created before the model is built; the test keeps no reference to it.
            new FormMode();
            var model = new FormModel();
            // The three numbers after form 12 and copy 1 come back as internal and external
            // enclosure numbers 3 and 4 and series number 2.
            model.CreateStaticForm(12, 1, 3, 4, 2);
            Form form = model.GetForm(12, 1);
            form.Link = "7-1";
            var page = new Page { PageNo = 12000, Type = 1 };
            // A numeric field marked read-only, with both value and text.
            page.FieldList.Add(new Field(12001, 1, 1234.5, "1234,5", "D", "", true, true));
            // A text field with no numeric value and a line break in its text, plus a second field
            // object named Edit that is disabled.
            var text = new Field(12002, 2, null, "rad 1\r\nrad 2", "X", "");
            text.FieldObjects.Add(new Field.FieldObject(null, "Ja", "Edit", false));
            page.FieldList.Add(text);
            form.PageList.Add(page);

            string file = Path.GetTempFileName();
            FileSerializer.Serialize(file, model.GetAsSaveList());
            var loaded = new FormModel();
            // The file holds a list whose first item is the model's save list.
            loaded.FromSaveList((List<object>)FileSerializer.Deserialize(file, false)[0]);
            File.Delete(file);

            Form back = loaded.GetForm(12, 1);
            Assert.Equal(new long[] { 3, 4, 2 }, new[] { back.EnclNoInternal, back.EnclNoExternal, back.SerieNo });
            // The link "7-1" is read back as a link to form 7.
            Assert.True(back.IsLinkedTo(7));
            Field number = back.GetPage(12000).GetField(12001);
            Assert.Equal("D", number.Type);
            Assert.Equal(1234.5, number.GetCurrent().Value);
            Assert.True(number.GetCurrent().IsReadOnly);
            // The text field was built with 12002 and 2 and is found here under 2.
            Field textBack = back.GetPage(12000).GetField(2);
            Assert.Null(textBack.GetCurrent().Value);
            Assert.Equal("rad 1\r\nrad 2", textBack.GetCurrent().Text);
            // The extra field object survives the round trip with its name and its disabled state.
            Assert.False(textBack.Get("Edit").IsEnabled);
        }

        [Fact]
        public void FieldObjectFromAnOlderShorterSaveKeepsDefaults()
        {
            var fieldObject = new Field.FieldObject();
            // Only five entries, as an older save wrote them; settings beyond them keep their
            // defaults, and an empty value text gives a null value.
            fieldObject.FromSaveList(new List<object> { "", "False", "abc", "", "True" });
            Assert.Null(fieldObject.Value);
            Assert.True(fieldObject.IsUserChangedField);
            Assert.True(fieldObject.IsEnabled);
            Assert.False(fieldObject.IsReadOnly);
            Assert.Equal("", fieldObject.DefaultText);
        }

        [Fact]
        public void FieldTypeRulesOfTagsAndTextClearing()
        {
            // Tags map to field kinds: L is a whole number, DS a decimal number, FD a full sum,
            // ORG text and A a date.
            Assert.Equal(MainCore.NUMBER, MainForm.GetFieldType("L"));
            Assert.Equal(MainCore.FLOTING, MainForm.GetFieldType("DS"));
            Assert.Equal(MainCore.FULLSUM, MainForm.GetFieldType("FD"));
            Assert.Equal(MainCore.TEXT, MainForm.GetFieldType("ORG"));
            Assert.Equal(MainCore.DATE, MainForm.GetFieldType("A"));

            var page = new Page();
            page.FieldList.Add(new Field(1, 1, 5, "5", "L", ""));
            page.FieldList.Add(new Field(2, 2, null, "Namn", "X", ""));
            // Clearing text fields empties the text of the X field and leaves the numeric L
            // field's value 5 alone.
            page.ClearTextFields();
            Assert.Equal(5, ((Field)page.FieldList[0]).FieldObjects[0].Value);
            Assert.Equal("", ((Field)page.FieldList[1]).FieldObjects[0].Text);
        }

        [Fact]
        public void AFormWithoutPagesHasNoNextOrPreviousPage()
        {
            var form = new Form();
            // With no pages, 0 is returned for the next and the previous page.
            Assert.Equal(0, form.GetNextPageNo(1));
            Assert.Equal(0, form.GetPrevPageNo(1));
        }

        [Fact]
        public void RemovingTheLastLinkLeavesTheOthersReadable()
        {
            var form = new Form();
            form.AddLink("7-1");
            form.AddLink("8-2");
            // After the last of two links is removed, Link reads "7-1" with no leftover separator,
            // and form 8 is no longer linked.
            form.RemoveLink("8-2");
            Assert.Equal("7-1", form.Link);
            Assert.True(form.IsLinkedTo(7));
            Assert.False(form.IsLinkedTo(8));
        }

        [Fact]
        public void SieLinesBuildAccounts()
        {
            // #KONTO 1910 "Kassa", #IB 0 1910 100, #UB 0 1910 250, #SRU 1910 7281, #SRU 1910 7282
            var import = new SieKontoImport();
            import.CreateKontoName(1910, "Kassa");
            import.CreateIB(1910, 100);
            import.CreateUB(1910, 250);
            import.CreateSruNo(1910, 7281);
            import.CreateSruNo(1910, 7282);
            import.CreateUB(2440, -80);

            // Separate name, opening, closing and SRU calls for 1910 fill one account, while UB
            // for 2440 creates a second one.
            Konto kassa = import.FindKontoNoX(1910);
            Assert.Equal(2, import.kontoList.Count);
            // The first SRU number goes into sruNo1 and the second into sruNo2.
            Assert.Equal(("Kassa", 100.0, 250.0, 7281L, 7282L), (kassa.kontoName, kassa.IB, kassa.UB, kassa.sruNo1, kassa.sruNo2));
        }

        [Fact]
        public void SieLinesFollowARepeatedVoucherHeader()
        {
            // #VER A 1 ..., #TRANS 1910, #VER A 2 ..., #TRANS 1930, #VER A 1 ... again, #TRANS 3010
            var import = new SieKontoImport();
            import.CreateVerNo("A", 1, 20130105, "Kassa", 0);
            import.CreateTrans(1910, 100, "");
            import.CreateVerNo("A", 2, 20130106, "Bank", 0);
            import.CreateTrans(1930, 50, "");
            import.CreateVerNo("A", 1, 20130105, "Kassa", 0);
            import.CreateTrans(3010, -100, "");

            // A header already seen, A 1, is found again instead of added, so the transaction on
            // 3010 joins voucher 1, which then holds two.
            Assert.Equal(2, import.verList.Count);
            Assert.Equal(2, ((Ver)import.verList[0]).transList.Count);
            Assert.Single(((Ver)import.verList[1]).transList);
        }

        /// <summary>
        /// CreateKontoNo with a double stores an amount, and with a long the account's SRU number.
        /// </summary>
        [Fact]
        public void SieAmountsReachFormFieldsThroughTheSruMapping()
        {
            // #UB 0 1910 ... comes before #SRU 1910 7201: the amount stays on the same entry.
            var import = new SieImport();
            import.CreateKontoNo(1910, 250.0);
            import.CreateKontoNo(1910, 7201L);
            import.CreateKontoNo(2440, 80.0);
            import.CreateKontoNo(2440, 7301L);
            import.CreateKontoNo(2450, 20.0);
            import.CreateKontoNo(2450, 7301L);
            import.sruArray = new System.Collections.ArrayList { "SRUKOD 7201 = 12001;", "SRUKOD 7301 = -12002:x;" };

            // Each mapping line links an SRU code to a control number, and a minus sign turns the
            // sign around: 2440 with 80 and 2450 with 20 both use 7301 and add up to 100, stored
            // as -100 in 12002.
            Assert.True(import.CreateDataList());
            // One entry for each of the three accounts.
            Assert.Equal(3, import.sruList.Count);
            Assert.Equal(250, import.FindControlNo(12001).value);
            Assert.Equal(-100, import.FindControlNo(12002).value);
            // The code 7301 is found from 12002 even though its line has a minus sign and a :x
            // suffix.
            Assert.Equal(7301, import.ControlNoToSruNo("12002"));
        }

        [Fact]
        public void SruNumberIsFoundByTheWholeFieldCode()
        {
            var import = new SieImport();
            import.sruArray = new System.Collections.ArrayList { "SRUKOD 7201 = 112001;", "SRUKOD 7301 = -12001:x;" };
            // 12001 matches only the whole field code, not the end of 112001.
            Assert.Equal(7301, import.ControlNoToSruNo("12001"));
            Assert.Equal(7201, import.ControlNoToSruNo("112001"));
        }

        [Fact]
        public void SruIdentityNameAndFormsAreCounted()
        {
            // #IDENTITET 165560001234, #NAMN Bolaget AB, #BLANKETT INK2S-2013 twice, #UPPGIFT 7201 500
            var import = new SieImport();
            import.SetPersonNo(556000, 1234);
            import.SetName("Bolaget AB");
            import.SetPersonNo(556000, 42);
            import.SetName("Bolaget AB");
            // Each identity becomes six digits, a hyphen and four digits padded with zeros, 42
            // giving 0042; oldPersonNo keeps the first one.
            Assert.Equal(new[] { "556000-1234", "556000-0042" }, import.personNoList);
            Assert.Equal("556000-1234", import.oldPersonNo);

            string formNo = import.GetFormNofromSRU("INK2S");
            // A form that is not multiple keeps one slot: both calls return index 0 and its count
            // stays 1.
            Assert.Equal(0, import.SetSRUMultNoFormNo(formNo, import.IsMultiple(formNo)));
            Assert.Equal(0, import.SetSRUMultNoFormNo(formNo, import.IsMultiple(formNo)));
            Assert.Equal(1, import.SRUmultNo[0]);
            int k4 = import.SetSRUMultNoFormNo("K4", import.IsMultiple("K4"));
            import.SetSRUMultNoFormNo("K4", true);
            // A form marked multiple counts its copies in its slot, here up to 2.
            Assert.Equal(2, import.SRUmultNo[k4]);
            // An SRU form name with no matching form gives an empty string.
            Assert.Equal("", import.GetFormNofromSRU("INK9"));

            import.CreateEmptyDataList();
            import.multNo = 1;
            import.CreateControlNoSRU("12001", 500, "500");
            import.CreateControlNoSRU("12001", 25, "25");
            import.multNo = 2;
            import.CreateControlNoSRU("12001", 7, "7");
            // Amounts for the same field and copy add up, 500 + 25 = 525, while copy 2 keeps its
            // own 7.
            Assert.Equal(525, import.FindControlNo("12001", 1).value);
            Assert.Equal(7, import.FindControlNo("12001", 2).value);
        }

        /// <summary>
        /// Stands in for the conversion manager: it registers itself as the instance and maps only
        /// P_K10 to form 12, every other name to 0.
        /// </summary>
        class Conversions : ConversionManager
        {
            public Conversions() { instance = this; }
            public override long GetFormNo(string form) { return form == "P_K10" ? 12 : 0; }
        }

        [Fact]
        public void ConversionIfOnFormExistsAloneIsACondition()
        {
            // if(FormExists(P_K10)) with form 12 (K10) in the old model; the file itself is not read.
            var manager = new Conversions();
            // Created without running any constructor, so no conversion file is read and only
            // formModel is set.
            manager.conversion = (ConversionManager.Conversion)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(ConversionManager.Conversion));
            manager.conversion.formModel = new FormModel();
            manager.conversion.formModel.Formlist.Add(new Form { FormNo = 12, MultNo = 1 });
            // The condition alone is evaluated to the boolean true, because the model holds form
            // 12, the number P_K10 maps to.
            Assert.Equal(true, manager.conversion.GetCalculatedValue("FormExists(P_K10)", 1));
        }
    }
}
