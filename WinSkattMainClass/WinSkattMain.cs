/*
 * Maps a numeric page number to a newly constructed form object, with one concrete form class for
 * each recognised page value, and then stamps the result with its page, multiple and form numbers.
 * CreateTemplateForm does all the work. A single switch picks the class, and each class
 * constructor receives the same pageNo and multNo. Afterwards three properties are assigned
 * through the shared WinSkattForm base type. Page numbers outside the switch yield null and skip
 * the property step, so callers must check the result; the method writes no fields of this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using CoreMainForm;
using CoreEventManager;
using CoreFormModel; 
using CoreTableModel;
using CoreMain;
using CoreDataBase;
using Forms;

namespace WinSkattMainClass
{
  public partial class WinSkattMain : MainCore
  {
    /// <summary>
    /// Returns a new form object on each call, typed as CommonWinSkattFunctions.WinSkattForm so
    /// every concrete page class can be handled through one base type. pageNo alone selects the
    /// class. multNo is passed through untouched to both the constructor and the MultNo property,
    /// so the same page can be created several times with different multNo values. Two calls with
    /// equal arguments give two distinct objects.
    /// </summary>
    public CommonWinSkattFunctions.WinSkattForm CreateTemplateForm(long pageNo, long multNo)
    {
      // Starts as null so that a pageNo matching no case falls through the switch with nothing
      // assigned. That null is what the method returns for an unknown page, for example 510005 or
      // 630090.
      CommonWinSkattFunctions.WinSkattForm form = null;

      // Switching on a long against integer constants works because each constant is implicitly
      // widened to long. The compiler rejects duplicate case values, so each page number maps to
      // at most one class, and adding a page means choosing an unused number. Case order here is
      // not numeric and has no effect, because a switch matches by value only.
      switch (pageNo)
      {
      // The numbering follows a visible pattern: a value ending in 000 constructs a class with the
      // suffix _1, and each step of 5 above it constructs the next suffix. 510000 has no companion
      // at 510005, so that value returns null.
      case 510000:
        form = new P_1110J_1(pageNo, multNo);
        break;
      case 515000:
        form = new P_1110R_1(pageNo, multNo);
        break;
      case 525000:
        form = new P_1150_1(pageNo, multNo);
        break;
      // 525005 is the base 525000 plus 5, so it gives the second class of that pair, P_1150_2.
      case 525005:
        form = new P_1150_2(pageNo, multNo);
        break;
      case 500000:
        form = new P_1200_1(pageNo, multNo);
        break;
      case 526000:
        form = new P_1200F_1(pageNo, multNo);
        break;
      case 505000:
        form = new P_1212_1(pageNo, multNo);
        break;
      case 330000:
        form = new P_1233_1(pageNo, multNo);
        break;
      case 565000:
        form = new P_BUFH_1(pageNo, multNo);
        break;
      case 575000:
        form = new P_BUFI_1(pageNo, multNo);
        break;
      case 570000:
        form = new P_BUFL_1(pageNo, multNo);
        break;
      case 560000:
        form = new P_BUFS_1(pageNo, multNo);
        break;
      // The pairs 545000/545005, 547000/547005 and 548000/548005 sit next to 546000, which has
      // only a _1 class. Neighbouring bases are therefore independent, and a base may have one or
      // several entries.
      case 545000:
        form = new P_BAA_1(pageNo, multNo);
        break;
      case 545005:
        form = new P_BAA_2(pageNo, multNo);
        break;
      case 547000:
        form = new P_BAAB_1(pageNo, multNo);
        break;
      case 547005:
        form = new P_BAAB_2(pageNo, multNo);
        break;
      case 548000:
        form = new P_BAAHB_1(pageNo, multNo);
        break;
      case 548005:
        form = new P_BAAHB_2(pageNo, multNo);
        break;
      case 546000:
        form = new P_BAR_1(pageNo, multNo);
        break;
      // 272000 lies far below its neighbours in this list, which shows the cases are not sorted;
      // look up a number by value, not by position.
      case 272000:
        form = new P_BAT_1(pageNo, multNo);
        break;
      case 700000:
        form = new P_BBF_1(pageNo, multNo);
        break;
      case 660000:
        form = new P_BBLS_1(pageNo, multNo);
        break;
      case 660005:
        form = new P_BBLS_2(pageNo, multNo);
        break;
      case 710000:
        form = new P_BDF_1(pageNo, multNo);
        break;
      case 618000:
        form = new P_BPR_1(pageNo, multNo);
        break;
      case 613000:
        form = new P_BFU_1(pageNo, multNo);
        break;
      case 530000:
        form = new P_BJB_1(pageNo, multNo);
        break;
      case 530005:
        form = new P_BJB_2(pageNo, multNo);
        break;
      case 620000:
        form = new P_BK10_1(pageNo, multNo);
        break;
      case 620005:
        form = new P_BK10_2(pageNo, multNo);
        break;
      // Three-entry run: 595000, 595005 and 595010 give _1, _2 and _3. For 595010, (595010 -
      // 595000) / 5 = 2, and 2 + 1 = 3 matches the suffix.
      case 595000:
        form = new P_IXTEREN_1(pageNo, multNo);
        break;
      case 595005:
        form = new P_IXTEREN_2(pageNo, multNo);
        break;
      case 595010:
        form = new P_IXTEREN_3(pageNo, multNo);
        break;
      case 585000:
        form = new P_BN6_1(pageNo, multNo);
        break;
      case 585005:
        form = new P_BN6_2(pageNo, multNo);
        break;
      case 647000:
        form = new P_BNE_1(pageNo, multNo);
        break;
      case 604000:
        form = new P_BPBF_1(pageNo, multNo);
        break;
      case 730000:
        form = new P_BPF_1(pageNo, multNo);
        break;
      case 830000:
        form = new P_BPFAB_1(pageNo, multNo);
        break;
      case 616000:
        form = new P_BPJ_1(pageNo, multNo);
        break;
      case 616005:
        form = new P_BPJ_2(pageNo, multNo);
        break;
      case 650000:
        form = new P_BPN_1(pageNo, multNo);
        break;
      case 185000:
        form = new P_BRE_1(pageNo, multNo);
        break;
      case 185005:
        form = new P_BRE_2(pageNo, multNo);
        break;
      case 589000:
        form = new P_BRN_1(pageNo, multNo);
        break;
      case 270000:
        form = new P_BSA_1(pageNo, multNo);
        break;
      case 970000:
        form = new P_BSKA_1(pageNo, multNo);
        break;
      case 970005:
        form = new P_BSKA_2(pageNo, multNo);
        break;
      case 555000:
        form = new P_BSK_1(pageNo, multNo);
        break;
      case 820000:
        form = new P_BSU_1(pageNo, multNo);
        break;
      case 590000:
        form = new P_FN6_1(pageNo, multNo);
        break;
      case 540000:
        form = new P_SB1_1(pageNo, multNo);
        break;
      case 542000:
        form = new P_SB2_1(pageNo, multNo);
        break;
      // Start of an eighteen-entry run from 630000 to 630085. Worked example: 630045 is 45 above
      // the base, 45 / 5 = 9, and 9 + 1 = 10, matching P_BJA_10. A value past the end of the run,
      // such as 630090, has no case and returns null.
      case 630000:
        form = new P_BJA_1(pageNo, multNo);
        break;
      case 630005:
        form = new P_BJA_2(pageNo, multNo);
        break;
      case 630010:
        form = new P_BJA_3(pageNo, multNo);
        break;
      case 630015:
        form = new P_BJA_4(pageNo, multNo);
        break;
      case 630020:
        form = new P_BJA_5(pageNo, multNo);
        break;
      case 630025:
        form = new P_BJA_6(pageNo, multNo);
        break;
      case 630030:
        form = new P_BJA_7(pageNo, multNo);
        break;
      case 630035:
        form = new P_BJA_8(pageNo, multNo);
        break;
      case 630040:
        form = new P_BJA_9(pageNo, multNo);
        break;
      case 630045:
        form = new P_BJA_10(pageNo, multNo);
        break;
      case 630050:
        form = new P_BJA_11(pageNo, multNo);
        break;
      case 630055:
        form = new P_BJA_12(pageNo, multNo);
        break;
      case 630060:
        form = new P_BJA_13(pageNo, multNo);
        break;
      case 630065:
        form = new P_BJA_14(pageNo, multNo);
        break;
      case 630070:
        form = new P_BJA_15(pageNo, multNo);
        break;
      case 630075:
        form = new P_BJA_16(pageNo, multNo);
        break;
      case 630080:
        form = new P_BJA_17(pageNo, multNo);
        break;
      case 630085:
        form = new P_BJA_18(pageNo, multNo);
        break;
      // Another eighteen-entry run, 586000 through 586085; 586085 gives (85 / 5) + 1 = 18,
      // matching P_BR_18. Extending a run needs both a new class and a new case, because nothing
      // computes the class from the number.
      case 586000:
        form = new P_BR_1(pageNo, multNo);
        break;
      case 586005:
        form = new P_BR_2(pageNo, multNo);
        break;
      case 586010:
        form = new P_BR_3(pageNo, multNo);
        break;
      case 586015:
        form = new P_BR_4(pageNo, multNo);
        break;
      case 586020:
        form = new P_BR_5(pageNo, multNo);
        break;
      case 586025:
        form = new P_BR_6(pageNo, multNo);
        break;
      case 586030:
        form = new P_BR_7(pageNo, multNo);
        break;
      case 586035:
        form = new P_BR_8(pageNo, multNo);
        break;
      case 586040:
        form = new P_BR_9(pageNo, multNo);
        break;
      case 586045:
        form = new P_BR_10(pageNo, multNo);
        break;
      case 586050:
        form = new P_BR_11(pageNo, multNo);
        break;
      case 586055:
        form = new P_BR_12(pageNo, multNo);
        break;
      case 586060:
        form = new P_BR_13(pageNo, multNo);
        break;
      case 586065:
        form = new P_BR_14(pageNo, multNo);
        break;
      case 586070:
        form = new P_BR_15(pageNo, multNo);
        break;
      case 586075:
        form = new P_BR_16(pageNo, multNo);
        break;
      case 586080:
        form = new P_BR_17(pageNo, multNo);
        break;
      case 586085:
        form = new P_BR_18(pageNo, multNo);
        break;
      // Four-entry run: 265000, 265005, 265010 and 265015 map to _1 through _4; for 265015, 15 / 5
      // + 1 = 4.
      case 265000:
        form = new P_FR_1(pageNo, multNo);
        break;
      case 265005:
        form = new P_FR_2(pageNo, multNo);
        break;
      case 265010:
        form = new P_FR_3(pageNo, multNo);
        break;
      case 265015:
        form = new P_FR_4(pageNo, multNo);
        break;
      case 535000:
        form = new P_KL_1(pageNo, multNo);
        break;
      case 266000:
        form = new P_RU_1(pageNo, multNo);
        break;
      case 266005:
        form = new P_RU_2(pageNo, multNo);
        break;
      // From here the 1xxxxx and 2xxxxx values are interleaved rather than in ascending order. For
      // example, 135000 is handled before 126000, and 140000 appears after 204005.
      case 102000:
        form = new P_1_1(pageNo, multNo);
        break;
      case 102005:
        form = new P_1_2(pageNo, multNo);
        break;
      case 103000:
        form = new P_1M_1(pageNo, multNo);
        break;
      case 103005:
        form = new P_1M_2(pageNo, multNo);
        break;
      case 135000:
        form = new P_2_1(pageNo, multNo);
        break;
      case 145000:
        form = new P_4DU_1(pageNo, multNo);
        break;
      case 126000:
        form = new P_2005_1(pageNo, multNo);
        break;
      case 137000:
        form = new P_2S_1(pageNo, multNo);
        break;
      case 190000:
        form = new P_3_1(pageNo, multNo);
        break;
      case 202000:
        form = new P_3S_1(pageNo, multNo);
        break;
      case 203000:
        form = new P_3K_1(pageNo, multNo);
        break;
      case 204000:
        form = new P_3SU_1(pageNo, multNo);
        break;
      case 204005:
        form = new P_3SU_2(pageNo, multNo);
        break;
      case 140000:
        form = new P_4_1(pageNo, multNo);
        break;
      case 209000:
        form = new P_4S_1(pageNo, multNo);
        break;
      case 136000:
        form = new P_R2_1(pageNo, multNo);
        break;
      case 136005:
        form = new P_R2_2(pageNo, multNo);
        break;
      case 191000:
        form = new P_R3_1(pageNo, multNo);
        break;
      case 191005:
        form = new P_R3_2(pageNo, multNo);
        break;
      case 141000:
        form = new P_R4_1(pageNo, multNo);
        break;
      case 141005:
        form = new P_R4_2(pageNo, multNo);
        break;
      case 208000:
        form = new P_2110B_1(pageNo, multNo);
        break;
      case 208005:
        form = new P_2110B_2(pageNo, multNo);
        break;
      case 198000:
        form = new P_2191_1(pageNo, multNo);
        break;
      case 199000:
        form = new P_2192_1(pageNo, multNo);
        break;
      case 181000:
        form = new P_2197_1(pageNo, multNo);
        break;
      case 181005:
        form = new P_2197_2(pageNo, multNo);
        break;
      case 228000:
        form = new P_2198_1(pageNo, multNo);
        break;
      case 228005:
        form = new P_2198_2(pageNo, multNo);
        break;
      case 110000:
        form = new P_2199_1(pageNo, multNo);
        break;
      // Four-entry run 205000 to 205015 for P_K10, followed later by 211000 to 211015 for P_K10M.
      // The two bases are distinct numbers, so their cases never collide even though the class
      // names share a prefix.
      case 205000:
        form = new P_K10_1(pageNo, multNo);
        break;
      case 205005:
        form = new P_K10_2(pageNo, multNo);
        break;
      case 205010:
        form = new P_K10_3(pageNo, multNo);
        break;
      case 205015:
        form = new P_K10_4(pageNo, multNo);
        break;
      case 211000:
        form = new P_K10M_1(pageNo, multNo);
        break;
      case 211005:
        form = new P_K10M_2(pageNo, multNo);
        break;
      case 211010:
        form = new P_K10M_3(pageNo, multNo);
        break;
      case 211015:
        form = new P_K10M_4(pageNo, multNo);
        break;
      case 207000:
        form = new P_K10A_1(pageNo, multNo);
        break;
      case 207005:
        form = new P_K10A_2(pageNo, multNo);
        break;
      case 206000:
        form = new P_K12_1(pageNo, multNo);
        break;
      case 206005:
        form = new P_K12_2(pageNo, multNo);
        break;
      case 227000:
        form = new P_K13_1(pageNo, multNo);
        break;
      case 227005:
        form = new P_K13_2(pageNo, multNo);
        break;
      // 120000 and 210000 each construct a single class with no +5 follow-up, even though they sit
      // among paired entries such as 240000/240005 and 225000/225005.
      case 120000:
        form = new P_K15A_1(pageNo, multNo);
        break;
      case 210000:
        form = new P_K15B_1(pageNo, multNo);
        break;
      case 240000:
        form = new P_K2_1(pageNo, multNo);
        break;
      case 240005:
        form = new P_K2_2(pageNo, multNo);
        break;
      case 225000:
        form = new P_K4_1(pageNo, multNo);
        break;
      case 225005:
        form = new P_K4_2(pageNo, multNo);
        break;
      case 226000:
        form = new P_K4DIALOG_1(pageNo, multNo);
        break;
      case 226005:
        form = new P_K4DIALOG_2(pageNo, multNo);
        break;
      case 180000:
        form = new P_K5_1(pageNo, multNo);
        break;
      case 180005:
        form = new P_K5_2(pageNo, multNo);
        break;
      case 195000:
        form = new P_K6_1(pageNo, multNo);
        break;
      case 195005:
        form = new P_K6_2(pageNo, multNo);
        break;
      case 115000:
        form = new P_K7_1(pageNo, multNo);
        break;
      case 245000:
        form = new P_K8_1(pageNo, multNo);
        break;
      case 184000:
        form = new P_2196_1(pageNo, multNo);
        break;
      case 184005:
        form = new P_2196_2(pageNo, multNo);
        break;
      case 184010:
        form = new P_2196_3(pageNo, multNo);
        break;
      case 184015:
        form = new P_2196_4(pageNo, multNo);
        break;
      // 354000 appears alone among 18xxxx and 19xxxx values and has only a _1 class, so 354005
      // returns null.
      case 354000:
        form = new P_2150_1(pageNo, multNo);
        break;
      case 194000:
        form = new P_MOMS_1(pageNo, multNo);
        break;
      case 194005:
        form = new P_MOMS_2(pageNo, multNo);
        break;
      // Four-entry run 196000 to 196015 (P_N3A_1 to P_N3A_4), while the next base, 197000, has
      // just one class.
      case 196000:
        form = new P_N3A_1(pageNo, multNo);
        break;
      case 196005:
        form = new P_N3A_2(pageNo, multNo);
        break;
      case 196010:
        form = new P_N3A_3(pageNo, multNo);
        break;
      case 196015:
        form = new P_N3A_4(pageNo, multNo);
        break;
      case 197000:
        form = new P_N3B_1(pageNo, multNo);
        break;
      case 250000:
        form = new P_N4_1(pageNo, multNo);
        break;
      case 186000:
        form = new P_N7_1(pageNo, multNo);
        break;
      case 189000:
        form = new P_N8_1(pageNo, multNo);
        break;
      case 187000:
        form = new P_NE_1(pageNo, multNo);
        break;
      case 187005:
        form = new P_NE_2(pageNo, multNo);
        break;
      case 188000:
        form = new P_NEA_1(pageNo, multNo);
        break;
      case 188005:
        form = new P_NEA_2(pageNo, multNo);
        break;
      // The 4xxxxx values here are again unordered: 415000, 411000, 411005, 417000, 409000 and so
      // on. Each has its own _1 class, and some have a _2 at +5.
      case 415000:
        form = new P_4301_1(pageNo, multNo);
        break;
      case 411000:
        form = new P_4302_1(pageNo, multNo);
        break;
      case 411005:
        form = new P_4302_2(pageNo, multNo);
        break;
      case 417000:
        form = new P_4303_1(pageNo, multNo);
        break;
      case 409000:
        form = new P_4313_1(pageNo, multNo);
        break;
      case 413000:
        form = new P_4313NY_1(pageNo, multNo);
        break;
      case 410000:
        form = new P_4314_1(pageNo, multNo);
        break;
      case 410005:
        form = new P_4314_2(pageNo, multNo);
        break;
      case 418000:
        form = new P_4314NY_1(pageNo, multNo);
        break;
      case 418005:
        form = new P_4314NY_2(pageNo, multNo);
        break;
      case 414000:
        form = new P_4315_1(pageNo, multNo);
        break;
      case 412000:
        form = new P_4620_1(pageNo, multNo);
        break;
      case 412005:
        form = new P_4620_2(pageNo, multNo);
        break;
      case 416000:
        form = new P_4893_1(pageNo, multNo);
        break;
      case 661000:
        form = new P_BN_1(pageNo, multNo);
        break;
      case 662000:
        form = new P_BNM_1(pageNo, multNo);
        break;
      case 235000:
        form = new P_T1_1(pageNo, multNo);
        break;
      case 220000:
        form = new P_T2_1(pageNo, multNo);
        break;
      case 220005:
        form = new P_T2_2(pageNo, multNo);
        break;
      // This 42xxxx block holds only _1 classes (424000, 422000, 421000, 423000, 420000 and
      // 426000), so values such as 424005 return null.
      case 424000:
        form = new P_KU10_1(pageNo, multNo);
        break;
      case 422000:
        form = new P_KUSAM_1(pageNo, multNo);
        break;
      case 421000:
        form = new P_2320_1(pageNo, multNo);
        break;
      case 423000:
        form = new P_KU31_1(pageNo, multNo);
        break;
      case 420000:
        form = new P_KU20_1(pageNo, multNo);
        break;
      case 426000:
        form = new P_KU25_1(pageNo, multNo);
        break;
      // 350000 to 350015 and 360000 to 360015 are two separate four-entry runs; for 360010, 10 / 5
      // + 1 = 3, matching P_2011_3.
      case 351000:
        form = new P_18A_1(pageNo, multNo);
        break;
      case 352000:
        form = new P_18B_1(pageNo, multNo);
        break;
      case 353000:
        form = new P_18BE_1(pageNo, multNo);
        break;
      case 350000:
        form = new P_2010_1(pageNo, multNo);
        break;
      case 350005:
        form = new P_2010_2(pageNo, multNo);
        break;
      case 350010:
        form = new P_2010_3(pageNo, multNo);
        break;
      case 350015:
        form = new P_2010_4(pageNo, multNo);
        break;
      case 360000:
        form = new P_2011_1(pageNo, multNo);
        break;
      case 360005:
        form = new P_2011_2(pageNo, multNo);
        break;
      case 360010:
        form = new P_2011_3(pageNo, multNo);
        break;
      case 360015:
        form = new P_2011_4(pageNo, multNo);
        break;
      case 355000:
        form = new P_3700_1(pageNo, multNo);
        break;
      case 400000:
        form = new P_4305_1(pageNo, multNo);
        break;
      case 335000:
        form = new P_4318_1(pageNo, multNo);
        break;
      case 337000:
        form = new P_4350_1(pageNo, multNo);
        break;
      case 337005:
        form = new P_4350_2(pageNo, multNo);
        break;
      case 430000:
        form = new P_4805_1(pageNo, multNo);
        break;
      case 440000:
        form = new P_4805NY_1(pageNo, multNo);
        break;
      case 380000:
        form = new P_4813_1(pageNo, multNo);
        break;
      case 200000:
        form = new P_EGEN_1(pageNo, multNo);
        break;
      case 201000:
        form = new P_EGEN2_1(pageNo, multNo);
        break;
      case 292000:
        form = new P_KOMP_1(pageNo, multNo);
        break;
      case 802000:
        form = new P_CHKSIE_1(pageNo, multNo);
        break;
      // These are the smallest page numbers handled. The +5 rule still holds at this scale, so
      // 1005 gives the _2 class of the 1000 base, while 3000 has no +5 companion.
      case 1000:
        form = new P_BILAGEHANTERARE_1(pageNo, multNo);
        break;
      case 1005:
        form = new P_BILAGEHANTERARE_2(pageNo, multNo);
        break;
      case 800000:
        form = new P_SRUKONTROLL_1(pageNo, multNo);
        break;
      case 801000:
        form = new P_ANTECKNINGAR_1(pageNo, multNo);
        break;
      case 3000:
        form = new P_FTGSBASUPPG_1(pageNo, multNo);
        break;
      case 773000:
        form = new P_FAABFORANDRING_1(pageNo, multNo);
        break;
      case 771000:
        form = new P_FORETAGSLISTA_1(pageNo, multNo);
        break;
      case 125000:
        form = new P_ANVANDARINFO_1(pageNo, multNo);
        break;
      case 142000:
        form = new P_FOLJEBREVREKO_1(pageNo, multNo);
        break;
      case 143000:
        form = new P_CHECKLISTAINK1_1(pageNo, multNo);
        break;
      case 144000:
        form = new P_CHECKLISTAINK2_1(pageNo, multNo);
        break;
      case 146000:
        form = new P_CHECKLISTAINK3_1(pageNo, multNo);
        break;
      case 147000:
        form = new P_CHECKLISTAINK4_1(pageNo, multNo);
        break;
      // Run lengths differ within the 9xxxxx values. 905000, 915000, 920000, 925000, 900000 and
      // 910000 have three entries each; 935000, 937000, 939000 and 941000 have five; 931000 and
      // 933000 have eight.
      case 905000:
        form = new P_BSCU_1(pageNo, multNo);
        break;
      case 905005:
        form = new P_BSCU_2(pageNo, multNo);
        break;
      case 905010:
        form = new P_BSCU_3(pageNo, multNo);
        break;
      case 935000:
        form = new P_BSD_1(pageNo, multNo);
        break;
      case 935005:
        form = new P_BSD_2(pageNo, multNo);
        break;
      case 935010:
        form = new P_BSD_3(pageNo, multNo);
        break;
      case 935015:
        form = new P_BSD_4(pageNo, multNo);
        break;
      case 935020:
        form = new P_BSD_5(pageNo, multNo);
        break;
      case 915000:
        form = new P_BSNE_1(pageNo, multNo);
        break;
      case 915005:
        form = new P_BSNE_2(pageNo, multNo);
        break;
      case 915010:
        form = new P_BSNE_3(pageNo, multNo);
        break;
      case 937000:
        form = new P_BSNYD_1(pageNo, multNo);
        break;
      case 937005:
        form = new P_BSNYD_2(pageNo, multNo);
        break;
      case 937010:
        form = new P_BSNYD_3(pageNo, multNo);
        break;
      case 937015:
        form = new P_BSNYD_4(pageNo, multNo);
        break;
      case 937020:
        form = new P_BSNYD_5(pageNo, multNo);
        break;
      case 920000:
        form = new P_SSCU_1(pageNo, multNo);
        break;
      case 920005:
        form = new P_SSCU_2(pageNo, multNo);
        break;
      case 920010:
        form = new P_SSCU_3(pageNo, multNo);
        break;
      case 939000:
        form = new P_SSD_1(pageNo, multNo);
        break;
      case 939005:
        form = new P_SSD_2(pageNo, multNo);
        break;
      case 939010:
        form = new P_SSD_3(pageNo, multNo);
        break;
      case 939015:
        form = new P_SSD_4(pageNo, multNo);
        break;
      case 939020:
        form = new P_SSD_5(pageNo, multNo);
        break;
      case 925000:
        form = new P_SSNE_1(pageNo, multNo);
        break;
      case 925005:
        form = new P_SSNE_2(pageNo, multNo);
        break;
      case 925010:
        form = new P_SSNE_3(pageNo, multNo);
        break;
      case 941000:
        form = new P_SSNYD_1(pageNo, multNo);
        break;
      case 941005:
        form = new P_SSNYD_2(pageNo, multNo);
        break;
      case 941010:
        form = new P_SSNYD_3(pageNo, multNo);
        break;
      case 941015:
        form = new P_SSNYD_4(pageNo, multNo);
        break;
      case 941020:
        form = new P_SSNYD_5(pageNo, multNo);
        break;
      case 900000:
        form = new P_SBCU_1(pageNo, multNo);
        break;
      case 900005:
        form = new P_SBCU_2(pageNo, multNo);
        break;
      case 900010:
        form = new P_SBCU_3(pageNo, multNo);
        break;
      // Eight-entry run: 931035 is 35 above the base, 35 / 5 = 7, and 7 + 1 = 8, matching P_SBD_8.
      case 931000:
        form = new P_SBD_1(pageNo, multNo);
        break;
      case 931005:
        form = new P_SBD_2(pageNo, multNo);
        break;
      case 931010:
        form = new P_SBD_3(pageNo, multNo);
        break;
      case 931015:
        form = new P_SBD_4(pageNo, multNo);
        break;
      case 931020:
        form = new P_SBD_5(pageNo, multNo);
        break;
      case 931025:
        form = new P_SBD_6(pageNo, multNo);
        break;
      case 931030:
        form = new P_SBD_7(pageNo, multNo);
        break;
      case 931035:
        form = new P_SBD_8(pageNo, multNo);
        break;
      case 910000:
        form = new P_SBNE_1(pageNo, multNo);
        break;
      case 910005:
        form = new P_SBNE_2(pageNo, multNo);
        break;
      case 910010:
        form = new P_SBNE_3(pageNo, multNo);
        break;
      case 933000:
        form = new P_SBNYD_1(pageNo, multNo);
        break;
      case 933005:
        form = new P_SBNYD_2(pageNo, multNo);
        break;
      case 933010:
        form = new P_SBNYD_3(pageNo, multNo);
        break;
      case 933015:
        form = new P_SBNYD_4(pageNo, multNo);
        break;
      case 933020:
        form = new P_SBNYD_5(pageNo, multNo);
        break;
      case 933025:
        form = new P_SBNYD_6(pageNo, multNo);
        break;
      case 933030:
        form = new P_SBNYD_7(pageNo, multNo);
        break;
      case 933035:
        form = new P_SBNYD_8(pageNo, multNo);
        break;
      // 956000, 957000, 987000 and 988000 are single-class pages; the nearby 9xxxxx runs do not
      // extend to them.
      case 956000:
        form = new P_ACK_1(pageNo, multNo);
        break;
      case 957000:
        form = new P_ACKNY_1(pageNo, multNo);
        break;
      case 987000:
        form = new P_SBKAPITAL_1(pageNo, multNo);
        break;
      case 988000:
        form = new P_BRFAVG_1(pageNo, multNo);
        break;
      case 370000:
        form = new P_SHCU_1(pageNo, multNo);
        break;
      case 375000:
        form = new P_SHNE_1(pageNo, multNo);
        break;
      case 750000:
        form = new P_AKTUELLPORTFOLJ_1(pageNo, multNo);
        break;
      case 752000:
        form = new P_K4VARDEPAPPER_1(pageNo, multNo);
        break;
      case 752005:
        form = new P_K4VARDEPAPPER_2(pageNo, multNo);
        break;
      case 772000:
        form = new P_UTD_1(pageNo, multNo);
        break;
      case 775000:
        form = new P_UTD2_1(pageNo, multNo);
        break;
      case 785000:
        form = new P_UTD2005_1(pageNo, multNo);
        break;
      case 770000:
        form = new P_LONEKRAV_1(pageNo, multNo);
        break;
      case 780000:
        form = new P_UTDELUTRYMME_1(pageNo, multNo);
        break;
      case 780005:
        form = new P_UTDELUTRYMME_2(pageNo, multNo);
        break;
      case 784000:
        form = new P_UTDELUTRYMME2_1(pageNo, multNo);
        break;
      case 784005:
        form = new P_UTDELUTRYMME2_2(pageNo, multNo);
        break;
      // Longest run here: twenty entries from 774000 to 774095. For 774095, 95 / 5 = 19 and 19 + 1
      // = 20, matching P_LON_20. 774100 has no case and returns null.
      case 774000:
        form = new P_LON_1(pageNo, multNo);
        break;
      case 774005:
        form = new P_LON_2(pageNo, multNo);
        break;
      case 774010:
        form = new P_LON_3(pageNo, multNo);
        break;
      case 774015:
        form = new P_LON_4(pageNo, multNo);
        break;
      case 774020:
        form = new P_LON_5(pageNo, multNo);
        break;
      case 774025:
        form = new P_LON_6(pageNo, multNo);
        break;
      case 774030:
        form = new P_LON_7(pageNo, multNo);
        break;
      case 774035:
        form = new P_LON_8(pageNo, multNo);
        break;
      case 774040:
        form = new P_LON_9(pageNo, multNo);
        break;
      case 774045:
        form = new P_LON_10(pageNo, multNo);
        break;
      case 774050:
        form = new P_LON_11(pageNo, multNo);
        break;
      case 774055:
        form = new P_LON_12(pageNo, multNo);
        break;
      case 774060:
        form = new P_LON_13(pageNo, multNo);
        break;
      case 774065:
        form = new P_LON_14(pageNo, multNo);
        break;
      case 774070:
        form = new P_LON_15(pageNo, multNo);
        break;
      case 774075:
        form = new P_LON_16(pageNo, multNo);
        break;
      case 774080:
        form = new P_LON_17(pageNo, multNo);
        break;
      case 774085:
        form = new P_LON_18(pageNo, multNo);
        break;
      case 774090:
        form = new P_LON_19(pageNo, multNo);
        break;
      case 774095:
        form = new P_LON_20(pageNo, multNo);
        break;
      // Nineteen-entry run from 782000 to 782090; 782090 gives 90 / 5 + 1 = 19, matching
      // P_LONFAAB_19.
      case 782000:
        form = new P_LONFAAB_1(pageNo, multNo);
        break;
      case 782005:
        form = new P_LONFAAB_2(pageNo, multNo);
        break;
      case 782010:
        form = new P_LONFAAB_3(pageNo, multNo);
        break;
      case 782015:
        form = new P_LONFAAB_4(pageNo, multNo);
        break;
      case 782020:
        form = new P_LONFAAB_5(pageNo, multNo);
        break;
      case 782025:
        form = new P_LONFAAB_6(pageNo, multNo);
        break;
      case 782030:
        form = new P_LONFAAB_7(pageNo, multNo);
        break;
      case 782035:
        form = new P_LONFAAB_8(pageNo, multNo);
        break;
      case 782040:
        form = new P_LONFAAB_9(pageNo, multNo);
        break;
      case 782045:
        form = new P_LONFAAB_10(pageNo, multNo);
        break;
      case 782050:
        form = new P_LONFAAB_11(pageNo, multNo);
        break;
      case 782055:
        form = new P_LONFAAB_12(pageNo, multNo);
        break;
      case 782060:
        form = new P_LONFAAB_13(pageNo, multNo);
        break;
      case 782065:
        form = new P_LONFAAB_14(pageNo, multNo);
        break;
      case 782070:
        form = new P_LONFAAB_15(pageNo, multNo);
        break;
      case 782075:
        form = new P_LONFAAB_16(pageNo, multNo);
        break;
      case 782080:
        form = new P_LONFAAB_17(pageNo, multNo);
        break;
      case 782085:
        form = new P_LONFAAB_18(pageNo, multNo);
        break;
      case 782090:
        form = new P_LONFAAB_19(pageNo, multNo);
        break;
      case 779000:
        form = new P_INGAENDEVARDENFAAB_1(pageNo, multNo);
        break;
      case 778000:
        form = new P_CHKWINFAAB_1(pageNo, multNo);
        break;
      // Three-entry run 781000 to 781010, followed by a ten-entry run 783000 to 783045; for
      // 783045, 45 / 5 + 1 = 10.
      case 781000:
        form = new P_KAPVINSTFAAB_1(pageNo, multNo);
        break;
      case 781005:
        form = new P_KAPVINSTFAAB_2(pageNo, multNo);
        break;
      case 781010:
        form = new P_KAPVINSTFAAB_3(pageNo, multNo);
        break;
      case 783000:
        form = new P_NORMALUTDFAAB_1(pageNo, multNo);
        break;
      case 783005:
        form = new P_NORMALUTDFAAB_2(pageNo, multNo);
        break;
      case 783010:
        form = new P_NORMALUTDFAAB_3(pageNo, multNo);
        break;
      case 783015:
        form = new P_NORMALUTDFAAB_4(pageNo, multNo);
        break;
      case 783020:
        form = new P_NORMALUTDFAAB_5(pageNo, multNo);
        break;
      case 783025:
        form = new P_NORMALUTDFAAB_6(pageNo, multNo);
        break;
      case 783030:
        form = new P_NORMALUTDFAAB_7(pageNo, multNo);
        break;
      case 783035:
        form = new P_NORMALUTDFAAB_8(pageNo, multNo);
        break;
      case 783040:
        form = new P_NORMALUTDFAAB_9(pageNo, multNo);
        break;
      case 783045:
        form = new P_NORMALUTDFAAB_10(pageNo, multNo);
        break;
      // 846000, 840000, 855000, 860000, 865000 and 850000 are single-class pages, so none of their
      // +5 neighbours produce a form.
      case 846000:
        form = new P_DEBABHB_1(pageNo, multNo);
        break;
      case 840000:
        form = new P_DEBFYS_1(pageNo, multNo);
        break;
      case 855000:
        form = new P_DRIVMEDELSFORMAN_1(pageNo, multNo);
        break;
      case 860000:
        form = new P_KORJOURNALSAM_1(pageNo, multNo);
        break;
      case 865000:
        form = new P_KORJOURNALSPECMIL_1(pageNo, multNo);
        break;
      case 850000:
        form = new P_KORJOURNALSPEC_1(pageNo, multNo);
        break;
      // These are the last cases. 192000 and 193000 fall numerically among earlier 19xxxx values
      // but are placed at the end, which has no effect on matching.
      case 192000:
        form = new P_R22_1(pageNo, multNo);
        break;
      case 193000:
        form = new P_BERAKNINGSHJALP_1(pageNo, multNo);
        break;
      }
      // The guard is needed because an unmatched pageNo leaves form null. Without it, the property
      // writes below would throw a NullReferenceException instead of the method returning null.
      if (form != null)
      {
        // FormNo is derived here rather than in any case. Every created form therefore gets its
        // form number from MainForm.PageNoToFormNo, using the same pageNo that chose its class.
        form.FormNo = MainForm.PageNoToFormNo(pageNo);
        // multNo and pageNo were already passed to the constructor. These assignments come after
        // construction, so they are the last values this method writes to those properties.
        form.MultNo = multNo;
        form.PageNo = pageNo;
      }

      // The result is either a new form with all three properties assigned, or null when no case
      // matched; callers must handle the null.
      return form;
    }
  }
}
