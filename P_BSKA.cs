/*
 * Shared base for both worksheet pages, reading and writing form fields by number through
 * WinSkattFormWorksheet. SumAll computes page one from areas, a share percentage and listed
 * amounts, ending in field 970000064. UpdatePage2 computes page two's maximum deduction from
 * income fields and page-one checkboxes. When checkbox 970000005 is set, it also uses whatever
 * 970000064 held after the last SumAll. ProcessDynamicContextPopUpMenuItems supplies the
 * right-click labels the page classes act on.
 */
using System.Windows;
using System.Windows.Controls;
using CoreBotManager;
using CoreCommonTypes;
using CoreConversionManager;
using CoreFileSerializer;
using CoreFormModel;
using CoreFormMode;
using CoreMainForm;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CoreTableModel;
using CoreUtilities;
using CommonWinSkattFunctions;

public class P_BSKA : WinSkattFormWorksheet {

    public P_BSKA(long pageNo, long multNo) : base(pageNo, multNo) {
    }

    /// <summary>
    /// Returns a one-item menu whose label shows the current value of the field that the matching
    /// right-click handler copies. Other controls get null.
    /// </summary>
    public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo) {
        string[] items = null;
        if (controlNo == 970000014) {
            items = new string[] { "Hämta värde  (" + GetField(970000013).ToString() + ")" };
        }
        if (controlNo == 970005020) {
            items = new string[] { "Maximalt avdrag (" + GetField(970005019).ToString() + ")" };
        }
        return items;
    }

    public override void SumAll() {
        /* Change and raise ready only */
        if (GetXField(970000006) == "X") {
            SetReadOnlyOnControls(true, true, 970000010, 970000011, 970000012, 970000014, 970000015);
            SetReadOnlyOnControls(true, true, 970000030, 970000031, 970000032, 970000033, 970000034, 970000035, 970000036, 970000037);
            SetReadOnlyOnControls(true, true, 970000038, 970000039, 970000040, 970000041, 970000042, 970000043, 970000044, 970000045);
            SetReadOnlyOnControls(true, true, 970000046, 970000047, 970000048, 970000049);
        } else {
            SetReadOnlyOnControls(false, false, 970000010, 970000011, 970000012, 970000014, 970000015);
            SetReadOnlyOnControls(false, false, 970000030, 970000031, 970000032, 970000033, 970000034, 970000035, 970000036, 970000037);
            SetReadOnlyOnControls(false, false, 970000038, 970000039, 970000040, 970000041, 970000042, 970000043, 970000044, 970000045);
            SetReadOnlyOnControls(false, false, 970000046, 970000047, 970000048, 970000049);
        }

        /* Är det första generation så skall alla aktiveras */
        if (GetXField(970000022) == "X" || GetXField(970000023) == "X") {
            SetReadOnlyOnControls(false, false, 970000014, 970000015, 970000018);
        }

        // With neither 970000022 nor 970000023 checked, fields 14 and 15 are locked even if
        // checkbox 6 left them open.
        if (GetXField(970000022).Length == 0 && GetXField(970000023).Length == 0) {
            SetReadOnlyOnControls(true, true, 970000014, 970000015);
        }

        /* Faktisk Area */
        if (GetField(970000012) != 0) {
            SetField(970000013, GetField(970000010) * (GetField(970000011) / GetField(970000012)));
        } else {
            SetField(970000013, GetField(970000010));
        }

        /* Check that pct is correct */
        if (GetField(970000015) > 100) {
            QuickMessage.Show("Andel måste anges mellan intervallet 0 och 100", QuickMessage.Image.Exclamation);
            SetField(970000015, 0);
        }

        /* Beräkna fysisk andel = faktisk * andel */
        SetField(970000016, GetField(970000014) * (GetField(970000015) / 100));

        /* Avdragsgrundande arealen i hektar = fysisk area - reducerad area */
        SetField(970000017, CTMath.PosValue(GetField(970000014) - GetField(970000016)));

        /* Är det en ägarförändring efter 2012-07-01 så blir avdraget 0 för rutor < 21 */
        if (GetXField(970000023) == "X" && GetField(970000015) < 21) {
            // Each of the following blocks tests the same condition: 970000023 checked and a share
            // under 21. When it holds, 17 to 21 are zeroed and locked. Otherwise 19 copies the
            // share, 20 copies 18, and 21 = 20 * 19 / 100, e.g. 18 = 30 and 19 = 25 give 7.5.
            SetField(970000017, 0);
            SetReadOnlyOnControl(970000017, true, true);
        }

        /* Avdragsgrundandeareal för produktion */
        if (GetXField(970000023) == "X" && GetField(970000015) < 21) {
            SetField(970000018, 0);
            SetReadOnlyOnControl(970000018, true, true);
        }

        /* Produktiv mark */
        if (GetXField(970000023) == "X" && GetField(970000015) < 21) {
            SetField(970000019, 0);
            SetReadOnlyOnControl(970000019, true, true);
        } else {
            SetField(970000019, GetField(970000015));
        }

        /* Då beräknas den produktiva marken separat  */
        if (GetXField(970000023) == "X" && GetField(970000015) < 21) {
            SetField(970000020, 0);
            SetReadOnlyOnControl(970000020, true, true);
        } else {
            SetField(970000020, GetField(970000018));
        }

        if (GetXField(970000023) == "X" && GetField(970000015) < 21) {
            SetField(970000021, 0);
            SetReadOnlyOnControl(970000021, true, true);
        } else {
            SetField(970000021, GetField(970000020) * GetField(970000019) / 100);
        }

        // This block runs last, so its read-only settings win. With 970000023 checked and a share
        // of 19 or 20, fields zeroed above stay zero but are unlocked again by the else branch.
        // IsAnythingInField keeps an empty share from triggering the warning.
        if (GetXField(970000023) == "X" && IsAnythingInField(970000015) && GetField(970000015) < 19) {
            SetReadOnlyOnControls(true, true, 970000016, 970000017, 970000018, 970000019, 970000020, 970000021);
            SetZeroField(970000016, 970000017, 970000018, 970000019, 970000020, 970000021);
            QuickMessage.Show("Om den fysiska andelen är mindre än 20 % skall avdragsutrymmet ej reduceras", QuickMessage.Image.Exclamation);
        } else {
            SetReadOnlyOnControls(false, false, 970000016, 970000017, 970000018, 970000019, 970000020, 970000021);
        }

        // 970000050 totals the value fields filled by the first page's PreProcessForm. 970000200
        // is the 970000160 total minus that sum, passed through CTMath.PosValue.
        SetField(970000050, SumFields(970000031, 970000033, 970000035, 970000037, 970000039, 970000041, 970000043,
            970000045, 970000047, 970000049, 970000111, 970000113));
        SetField(970000160, SumFields(970000141, 970000143, 970000145, 970000147, 970000149, 970000151, 970000153,
            970000155, 970000157, 970000159, 970000161, 970000163));
        SetField(970000065, GetField(970000160));
        SetField(970000200, CTMath.PosValue(GetField(970000160) - GetField(970000050)));

        /* Fondavsättning */
        if (IsAnythingInField(970000017)) {
            SetField(970000060, GetField(970000017));
        } else {
            SetField(970000060, GetField(970000013));
        }

        // Rate in 970000061: the 970000058 check runs after the 970000057 check, so if both are X
        // the 25 wins. With neither checked, the previous value stays.
        if (GetXField(970000057) == "X") {
            SetField(970000061, 50);
        }

        if (GetXField(970000058) == "X") {
            SetField(970000061, 25);
        }

        // Example: 60 = 30 and 61 = 50 give 62 = 15. With 65 = 5 and 63 = 8, this gives 64 = 12.
        SetField(970000062, GetField(970000060) * GetField(970000061) / 100);
        SetField(970000063, GetField(970000050));
        SetField(970000064, CTMath.PosValue(GetField(970000062) + GetField(970000065) - GetField(970000063)));
    }


    public void UpdatePage2() {
        // Om deklarationen är samlad så kan ej huvudman skrivas av
        if (GetXField(970000005) == "X") {
            SetReadOnlyOnControls(true, true, 970005001, 970005004);
        } else {
            SetReadOnlyOnControls(false, false, 970005001, 970005004);
        }

        if (GetXField(970000006) == "X") {
            SetReadOnlyOnControl(970005002, false, false);
        } else {
            SetReadOnlyOnControl(970005002, true, true);
        }

        // As in SumAll, 25 from 970000058 overrides 50, and both are written even while 970005002
        // is locked.
        if (GetXField(970000057) == "X") {
            SetField(970005002, 50);
        }

        if (GetXField(970000058) == "X") {
            SetField(970005002, 25);
        }

        // Changes areal*hektar
        SetField(970005003, GetField(970005001) * GetField(970005002) / 100);

        // Skogsavdragsgrundande inkomst
        SetField(970005005, GetField(970005003) - GetField(970005004));

        // 970005005 is 5003 minus 5004 with no floor, so it can be negative. Example: 5007 = 1000
        // and 5008 = 500 give 5009 = 1500 and 5010 = 900. With 5006 = 100, 5011 = 1000.
        SetField(970005009, GetField(970005007) + GetField(970005008));

        // Beräkna utrymmet för helåret
        SetField(970005010, GetField(970005009) * 0.6);

        SetField(970005011, GetField(970005010) + GetField(970005006));

        /* Maxavdrag helåret */
        if (GetXField(970000005) == "X") {
            if (GetXField(970005021) == "X") {
                SetField(970005019, CTMath.PosValue(CTMath.RoundDown(100,
                    CTMath.MinValue(GetField(970005011), GetField(970000064)))));
            } else {
                SetField(970005019, CTMath.PosValue(CTMath.RoundDown(100,
                    CTMath.MinValue(GetField(970005011) * 0.5, GetField(970000064)))));
            }

            SetField(970005030, GetField(970000064));
        }

        // This block runs after the 970000005 block, so if both checkboxes are X its result
        // stands. With neither checked, 970005019 and 970005030 keep their earlier values.
        if (GetXField(970000006) == "X") {
            if (GetXField(970005021) == "X") {
                SetField(970005019, CTMath.PosValue(CTMath.RoundDown(100,
                    CTMath.MinValue(GetField(970005011), GetField(970005005)))));
            } else {
                SetField(970005019, CTMath.PosValue(CTMath.RoundDown(100,
                    CTMath.MinValue(GetField(970005011) * 0.5, GetField(970005005)))));
            }

            SetField(970005030, GetField(970005005));
        }

        // A deduction above the maximum triggers a warning and is cleared before 5031 copies it.
        // This keeps 5032 = 5030 minus a deduction no larger than 5019.
        if (GetField(970005020) > GetField(970005019)) {
            QuickMessage.Show("Avdraget överstiger avdragsutrymme och/eller hälften av den avdragsgrundande skogsintäkten", QuickMessage.Image.Exclamation);
            SetField(970005020, 0);
        }

        SetField(970005031, GetField(970005020));
        SetField(970005032, GetField(970005030) - GetField(970005031));
    }
}
