/*
 * Copies data from form 265 into form 266, pairing the multiples of the two forms in order.
 * GetValueFromForm hands off to GetValuesFromFR. For each 265 multiple, that method fills three
 * tables and six single amounts in the matching 266 multiple. It creates a new 266 multiple when
 * form 265 has more multiples than form 266.
 */
using CommonWinSkattFunctions;
using CoreBotManager;
using CoreCommonTypes;
using CoreDataBase;
using CoreFormModel;
using CorePrintEngine;
using CoreUtilities;

using WinSkattInfo;
using WinSkattMainClass;
using WinSkattWarningManager;
using WinSkattConstants;

public class P_RU : WinSkattFormWorksheet
{
    public P_RU(long pageNo, long multNo) : base(pageNo, multNo) { }

    public override void GetValueFromForm(long index)
    {
        GetValuesFromFR();
    }

    public void GetValuesFromFR()
    {
        long frMult = GetFirstMultNoInForm(265),
                arMult = GetFirstMultNoInForm(266),
                oldArMult = arMult;

        while (frMult != 0)
        {
            // Source rows are 5 fields apart and target rows 10 apart; for example, row i = 2
            // reads 265000080 to 082 into 266000030 to 032.
            for (int i = 0; i < 8; i++)
            {
                SetField(266000010 + (i * 10), GetXField(265000070 + (i * 5), frMult), arMult);     //Ägarbeteckning
                SetField(266000011 + (i * 10), GetField(265000071 + (i * 5), frMult), arMult);      //Skattemässigt värde
                SetField(266000012 + (i * 10), GetField(265000072 + (i * 5), frMult), arMult);      //Andel i värdet av byggnad
            }

            // Here source rows are 4 fields apart; for example, row i = 1 reads 265010005 to 007
            // into 266000210 to 212.
            for (int i = 0; i < 17; i++)
            {
                SetField(266000200 + (i * 10), GetXField(265010001 + (i * 4), frMult), arMult);     //Fastighetsdel
                SetField(266000201 + (i * 10), GetField(265010002 + (i * 4), frMult), arMult);      //Skattemässigt värde
                SetField(266000202 + (i * 10), GetField(265010003 + (i * 4), frMult), arMult);
            }

            SetField(266000401, GetField(265010089, frMult), arMult);   //Kod 4.1 Skattepliktig utdelning
            SetField(266000412, GetField(265010079, frMult), arMult);   //Kod 4.10 från verksamheten 
            SetField(266000422, GetField(265010083, frMult), arMult);   //Kod 4.20 från verksamheten - Underskott tidigare beskattningsår

            //Avsnitt 5
            for (int i = 0; i < 20; i++)
            {
                // Both sides step by 10 in this table, but the source columns are shifted: row 0
                // maps 265005001, 002, 004, 005 and 006 to 266005200 to 204.
                SetField(266005200 + i * 10, GetField(265005001 + i * 10, frMult), arMult);    //Löpande nr.
                SetField(266005201 + i * 10, GetXField(265005002 + i * 10, frMult), arMult);   //Ägarbeteckning
                SetField(266005202 + i * 10, GetField(265005004 + i * 10, frMult), arMult);    //Andel %.Andel av näringsverksamhet
                SetField(266005203 + i * 10, GetField(265005005 + i * 10, frMult), arMult);    //90% av
                SetField(266005204 + i * 10, GetField(265005006 + i * 10, frMult), arMult);    //Deklarerat överskott ska motsvara
            }

            SetField(266005452, GetField(265005233, frMult), arMult); // Kod 4.1
            SetField(266005453, GetField(265005234, frMult), arMult); // Kod 4.10
            SetField(266005454, GetField(265005235, frMult), arMult); // Kod 4.20

            // Both forms advance together. When form 265 still has a multiple but form 266 has run
            // out, a new 266 multiple is created right after the last one and is used for the next
            // pass.
            frMult = GetNextMultNoInForm(265, frMult);
            oldArMult = arMult;
            arMult = GetNextMultNoInForm(266, arMult);
            if (frMult != 0 && arMult == 0)
            {
                WinSkattMain.Instance.CreateForm(266, oldArMult + 1, false);
                arMult = oldArMult + 1;
            }
        }
    }
}
