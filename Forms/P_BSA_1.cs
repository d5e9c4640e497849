/*
 * Builds the summary of form 270 from the transaction appendix, form 272. SumAll, run on every
 * PreProcessForm, walks the 272 instances linked to this form and copies one identifying field
 * across. For rows whose year matches the tax year it totals counts and sums of negative and
 * positive result shares, applying a 20% floor to small amounts. The hyperlink handler opens or
 * creates the appendix and relinks it to this form, which is what lets SumAll find it. Form 225 is
 * re-summed when the negative or positive totals change.
 */
using System;
using System.Data.OleDb;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;       
using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using CoreCommonTypes;
using CoreConversionManager;
using CoreInfo;
using CoreMain;
using CoreMainForm;
using CommonWinSkattFunctions;
using CorePrintEngine;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CoreTableModel;
using CoreUtilities;
using WinSkattMainClass;


namespace Forms
{
    public class P_BSA_1 : WinSkattFormWorksheet
    {
        public P_BSA_1(long pageNo, long multNo) : base(pageNo, multNo)
        {

        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            //Uppdatera summor vid variabel omstart
            SumAll();
            //Dokumentation
            SetHyperlinkText(270000900L, "Bilaga för löpande transaktioner");
            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();            
            return 0;
        }
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);
            return 0;
        }
        /// <summary>
        /// By default the appendix opened is the first free instance number. If form 272 exists and
        /// is not a main form, an instance already linked to this form is reused. Failing that,
        /// when the form allows several instances and the first free number is above 1, the first
        /// existing instance is reused.
        /// </summary>
        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);
            switch (controlNo)
            {
                case 270000900L: //Länk till bilaga
                    // varje bilaga har ett fält för sig
                    long controlNoBilaga = 272000001; //(fältet som en användare kan ändra som ligger på sidan där denna länk ska visas)
                    long idBilaga = 272;
                    long multNoBilaga = GetFirstFreeMultNoInForm(idBilaga);
                     // Captured before ShowForm so the link added below points back to this
                     // instance.
                     CoreFormModel.Form thisForm = FormModel.GetForm(FormNo, MultNo);
                    if (FormExist(idBilaga))
                    {
                        if (!CoreInfo.ApplicationInfo.FormInfo.IsMainForm(idBilaga))
                        {
                            if (FormModel.GetFirstFormLinkedToForm(idBilaga, thisForm) != null)
                            {
                                multNoBilaga = FormModel.GetFirstFormLinkedToForm(idBilaga, thisForm).MultNo;
                            }
                            else
                            {
                                if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(idBilaga) && multNoBilaga > 1)
                                {
                                    multNoBilaga = GetFirstMultNoInForm(idBilaga);
                                }
                            }
                        }
                    }
                    // Opens the appendix with focus on the field behind control 272000001.
                    WinSkattMain.Instance.ShowForm(idBilaga, 0L, MainForm.ControlNoToFieldNo(controlNoBilaga), multNoBilaga);
                    CoreFormModel.Form secondForm = FormModel.GetForm(idBilaga, multNoBilaga);
                    // Clearing old links first moves an appendix reused from another instance of
                    // 270 to this one, so it no longer feeds both.
                    secondForm.RemoveAllLinks();
                    secondForm.AddLink(thisForm);
                    break;
            }
            return 0;
        }
        public override void SumAll()
        {
            long idLink = 272L; //Bilaga 272 för löpande transaktioner

            //Koppling till NR
            long multNoLink = GetFirstMultNoInForm(idLink);
            // Unlocked first, then locked and filled from 272000004 for each linked appendix. With
            // several linked, the last one scanned wins; with none, the field stays editable.
            SetReadOnlyOnControl(270000004L, false);
            while (multNoLink != 0L)
            {
                if (FormModel.IsLinkedTo(idLink, multNoLink, 270L, GetMultNo()))
                {
                    SetReadOnlyOnControl(270000004L, true, true);
                    SetField(270000004L, GetXField(272000004L, multNoLink));
                }
                multNoLink = GetNextMultNoInForm(idLink, multNoLink);
            }

            SetBeskattningsAr(270000006,false);

            //Resultatandelar
            long antalckan = 0;
            long antalv = 0;
            long antalmin = 0; //Antal där 20%-regeln används
            long antalibetal = 0;
            long antaln = 0;
            long antalp = 0;
            double summan = 0d;
            double summap = 0d;
            double summaminbio = 0d;
            double summabio = 0d;
            double summaminansk = 0d;
            double summaansk = 0d;
            double summaux = 0d;
            double summaux2 = 0d;
            double summanedtag = 0d;
            double summasista = 0d;
            double summaux3 = 0d;
            // year is only replaced when a row's text is non-empty, so an empty row is matched
            // against the last year seen, possibly from an earlier appendix.
            string year = "";
            string fullyear = "";
            //Koppling till löpande transaktioner
            long idLinkTrans = 272L; //Bilaga 272 för löpande transaktioner
            long multNoLinkTrans = GetFirstMultNoInForm(idLinkTrans);
            // Only the first linked appendix supplies 272000027, but rows of every linked appendix
            // are added.
            bool firstLinkedCopy = true;
            while (multNoLinkTrans != 0L)
            {
                if (FormModel.IsLinkedTo(idLinkTrans, multNoLinkTrans, 270L, GetMultNo()))
                {
                    if (firstLinkedCopy)
                    { 
                       summanedtag = GetField(272000027L,multNoLinkTrans);//Nedtag från nä
                       firstLinkedCopy = false;
                    }
                    // i runs from 272000017 to 272000227 in steps of 10, giving 22 rows. Per row:
                    // i−7 date text, i−6 text compared with "IB", i−5 result share, i−3 bio
                    // amount, i−2 acquisition cost, and i is kept in summasista when the row has
                    // an amount.
                    for(long i = 272000017L;i<= 272000227L;i=i+10)
                            {
                                //ta bara med rader som har belopp eller biobelopp
                                if ((GetField(i, multNoLinkTrans) != 0.0 || GetField(i - 5, multNoLinkTrans) != 0.0) )
                                {
                                    //Spara sista specade raden
                                    summasista = GetField(i, multNoLinkTrans);
                                    
                                }
                                fullyear = GetXField(i - 7, multNoLinkTrans);
                                if(fullyear.Length != 0)
                                {
                                    year = fullyear.Substring(0, 4);
                                }
    				 		   
    					    //ta bara med negativa resultatandelar
                            //som kommit att förvärvas detta beskattningsår
                            if (GetField(i - 5, multNoLinkTrans) < 0.0)
                            {   
                                if(GetXField(270000006) == year)
                                {
					                // The long cast drops any fractional part before the absolute
					                // value is counted.
					                antalckan = antalckan + CTMath.AbsValue((long)GetField(i - 5, multNoLinkTrans));
					                antalv = antalv +1;
                                    summaux2 = GetField(i - 2, multNoLinkTrans);//Anskaffningsutgift
                                    summaux = CTMath.AbsValue(GetField(i - 3, multNoLinkTrans));//Biobelopp
                                    // Example: cost 1000 and bio 150 is below 200, so bio becomes
                                    // 200, the row counts in antalmin and 800 goes to summan. Cost
                                    // 1000 with bio 1300 stays in the normal sums, and −300 goes
                                    // to summap.
                                    if(summaux < summaux2*0.2)
                                    {
                                        antalmin = antalmin + 1;
                                        summaux = summaux2 * 0.2;
                                        summaminbio = summaminbio + summaux;
                                        summaminansk = summaminansk + summaux2;
                                    }
                                    else
                                    {   
                                        summabio = summabio + summaux;
                                        summaansk = summaansk + summaux2;
                                    }
                                    summaux3 = summaux2 - summaux;
                                    if(summaux3 < 0.0)
                                    {
                                        antalp = antalp + 1;
					                    summap = summap + summaux3;
                                    }
                                    else
                                    {
                                        antaln = antaln + 1;
					                    summan = summan + summaux3;
                                    }
                                }
                            }
                            else //Positiva resultatandelar
                            {
                                if(GetXField(270000006) == year)
                                {
                                    // The first row reads no i−6 text, so any positive amount on
                                    // it counts as a payment. Other rows count unless their text
                                    // is "IB", compared case-insensitively through the invariant
                                    // upper case.
                                    if(i != 272000017)
                                    {
                                        fullyear = GetXField(i - 6, multNoLinkTrans);
                                    }
                                    else
                                    {
                                        fullyear = "";
                                    }
                                    fullyear = fullyear.ToUpper(CultureInfo.InvariantCulture);
                                    if(fullyear != "IB" && GetField(i - 5, multNoLinkTrans) > 0.0)
                                    {
                                        //Vid positiva resultatandelar, högst 1 ibetalning är det
                                        antalibetal = antalibetal + 1;
                                    }
                                }
                            }
                }//End for 
                    
                }
                multNoLinkTrans = GetNextMultNoInForm(idLinkTrans, multNoLinkTrans);
            }
            //Summering av biobelopp för både pos och neg resultatandelar 
            double casumabelopp = GetField(270000013);//Sparat för uppdatering
            // Old totals saved so form 225 is re-summed only when they change.
            double pasumabelopp = GetField(270000014);//Sparat för uppdatering
            // The negative sum is made positive, so 270000015 is summan minus it. Example: 800 and
            // −300 give 300 and a net of 500.
            summap = CTMath.AbsValue(summap);
            SetField(270000010, antalckan);
            SetField(270000011, summaansk + summaminansk);
            SetField(270000012, summabio + summaminbio);
            SetField(270000013, summan);
            SetField(270000014, summap);
            SetField(270000015, summan - summap);
            SetField(270000020, antalibetal);
            SetField(270000021, antalv);
            SetField(270000030, antaln);
            SetField(270000031, summan);
            SetField(270000040, antalp);
            SetField(270000041, summap);
            SetField(270000051, summanedtag);
            SetField(270000061, summasista);
            // Counts negative-share rows that did not use the 20% floor.
            SetField(270000071, antalv - antalmin);
            SetField(270000081, summaansk);
            SetField(270000091, summabio);
            SetField(270000095, antalmin);
            SetField(270000096, summaminansk);
            SetField(270000097, summaminbio);
            // Form 225 is re-summed only when field 270000013 or 270000014 changed.
            if(casumabelopp != GetField(270000013) || pasumabelopp != GetField(270000014))
            {
                SumLinkedForms(225L, 270L);
            }  
        }
    }
}
