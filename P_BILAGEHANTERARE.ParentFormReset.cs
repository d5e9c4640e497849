/*
 * Writes null into a chosen set of a parent form's fields, picking the set from the pair of parent
 * form number and child form number, and then recalculates the parent. A single static method does
 * all of it. An outer switch on the father's FormNo picks the parent, and an inner switch on
 * childFormNo picks the field list. Every write goes through the shared
 * WinSkattMain.Instance.AnyForm, with the field id and the father's MultNo. Two branches under
 * parent 225 do more than write null: one walks a stepped range of field ids, and the other
 * subtracts child values from parent values before clearing them. A local flag records whether any
 * branch matched, and only then is a worksheet built for the father, preprocessed and summed.
 */
using System.Windows.Controls;
using CoreMain;
using WinSkattMainClass;
using CoreFormModel;
using CoreMainForm;
using System.Windows;

public partial class P_BILAGEHANTERARE : CommonWinSkattFunctions.WinSkattGeneralFormWorksheet
{

    /// <summary>
    /// Takes the child's form number and the parent Form and returns nothing, so the caller cannot
    /// tell whether anything changed. A null father, a parent number with no outer case, or a child
    /// number with no inner case under that parent leaves every field and the worksheet untouched.
    /// In every branch the field ids begin with the digits of the parent's FormNo, such as
    /// 102000046 under parent 102 or 412005036 under parent 412. The method is static and private,
    /// so it uses no instance state and is called only from inside P_BILAGEHANTERARE.
    /// </summary>
    static private void ResetValuesOnParentForm(long childFormNo, Form father)
    {
        // Starts false and is set to true at the end of each matched inner case. It alone decides
        // whether the recalculation block at the end of the method runs. A new case that writes
        // fields but does not set this flag would leave the parent written but not summed, because
        // nothing else triggers SumAll.
        bool isValuesSet = false;
        // Must come before the switch, which reads father.FormNo and then father.MultNo in every
        // write. Either access on a null father would throw a NullReferenceException. Returning
        // here also skips the recalculation block, since isValuesSet is still false.
        if (father == null) return; // No parent, do nothing

        // Outer dispatch on the parent's form number. Each outer case holds its own inner switch
        // on childFormNo, so one child number can clear different fields under different parents.
        // For example, child 560 clears 102000080, 102000083 and 102000089 under parent 102, but
        // 135000064, 135000072 and 135000074 under parent 135. Parent numbers with no case here
        // reach the default and change nothing.
        switch (father.FormNo)
        {
            // Parent 102 has the largest table. Several child numbers are grouped by fall-through
            // labels (540/542, 120/210, 115/245, 180/195), and some separate cases have lists that
            // overlap. Editing one case's list therefore does not update another case that happens
            // to clear the same or similar fields.
            case 102:
                // This is the only inner switch with an explicit default. The other inner switches
                // have none, which behaves the same way: a child number with no case leaves
                // isValuesSet false and causes no writes.
                switch (childFormNo)
                {
                    // Child 110 is the only case in the method that writes field 102000046, and it
                    // writes nothing else.
                    case 110:
                        WinSkattMain.Instance.AnyForm.SetField(102000046, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // 540 and 542 share one list of five fields through fall-through. Adding or
                    // removing a field here changes the reset for both children at once.
                    case 540:
                    case 542:
                        WinSkattMain.Instance.AnyForm.SetField(102000014, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000016, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000018, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000709, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000017, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // These three fields, 102000080, 102000083 and 102000089, are also cleared by
                    // child 265 further down. A change to this list is not mirrored there.
                    case 560:
                        WinSkattMain.Instance.AnyForm.SetField(102000080, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000083, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000089, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Children 565, 570 and 575 clear only fields in the 102005xxx range, and no
                    // field is shared among the three. 565 writes two fields, 570 writes one and
                    // 575 writes two.
                    case 565:
                        WinSkattMain.Instance.AnyForm.SetField(102005120, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005123, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 570:
                        WinSkattMain.Instance.AnyForm.SetField(102005129, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 575:
                        WinSkattMain.Instance.AnyForm.SetField(102005132, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005134, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // The widest list under parent 102, with eight writes. It covers the three
                    // fields of child 560 and four of the five fields of child 266 (all but
                    // 102000908). It also adds 102000092, which no other case writes.
                    case 265:
                        WinSkattMain.Instance.AnyForm.SetField(102000092, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000080, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000083, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000089, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000907, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000917, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000041, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000051, null, father.MultNo);
                        isValuesSet = true;
                        break;
                        
                    // Children 235 and 220 both clear 102000028. Each also clears its own pair:
                    // 102000701 and 102000715 here, and 102000702 and 102000716 under 220.
                    case 235:
                        WinSkattMain.Instance.AnyForm.SetField(102000701, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000028, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000715, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 220:
                        WinSkattMain.Instance.AnyForm.SetField(102000702, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000028, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000716, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // This list is the list of child 205 plus 102000958 and 102000978, in the same
                    // relative order. All three of 227, 205 and 207 end by clearing 102000029.
                    case 227:
                        WinSkattMain.Instance.AnyForm.SetField(102000902, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000954, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000969, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000958, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000978, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000029, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // A subset of child 227's list: the same first three fields and the final
                    // 102000029, without 102000958 and 102000978.
                    case 205:
                        WinSkattMain.Instance.AnyForm.SetField(102000902, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000954, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000969, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000029, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Shares only 102000029 with children 205 and 227. Its other three fields,
                    // 102000909, 102000956 and 102000984, are written by no other case.
                    case 207:
                        WinSkattMain.Instance.AnyForm.SetField(102000909, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000956, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000984, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000029, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Six fields that no other case under parent 102 writes. Fields 102000699 and
                    // 102000025 stand apart from the 1020009xx ids around them.
                    case 535:
                        WinSkattMain.Instance.AnyForm.SetField(102000925, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000928, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000699, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000947, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000929, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000025, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Five fields that no other case in this table writes. Like 535, it has no
                    // fall-through partner.
                    case 206:
                        WinSkattMain.Instance.AnyForm.SetField(102000906, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000957, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000964, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000970, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000985, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // A separate case whose list matches the 120/210 case below, field for field
                    // and in the same order. The two cases are independent, so editing one does
                    // not change the other.
                    case 225:
                        WinSkattMain.Instance.AnyForm.SetField(102000953, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000968, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000904, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000912, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000962, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000982, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // 120 and 210 fall through to one list. It is the same as child 225's list
                    // above.
                    case 120:
                    case 210:
                        WinSkattMain.Instance.AnyForm.SetField(102000953, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000968, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000904, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000912, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000962, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000982, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // The union of two other lists: 102000052, which it shares with the 115/245
                    // case, and the three fields of the 180/195 case (102000049, 102000066,
                    // 102000939).
                    case 240:
                        WinSkattMain.Instance.AnyForm.SetField(102000052, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000049, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000066, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000939, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // 115 and 245 share this two-field list. 102000052 is also written by child
                    // 240, and 102000067 is written by no other case. Under their own numbers, 115
                    // and 245 also appear as parents further down.
                    case 115:
                    case 245:
                        WinSkattMain.Instance.AnyForm.SetField(102000052, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000067, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // 180 and 195 share these three fields, which child 240 also clears. Both
                    // numbers also appear as parents further down, each handling only child 181.
                    case 180:
                    case 195:
                        WinSkattMain.Instance.AnyForm.SetField(102000049, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000066, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000939, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Child 589 below clears this case's first three fields, 102000908, 102000907
                    // and 102000917. This case adds 102000041 and 102000051, which child 265 also
                    // clears.
                    case 266:
                        WinSkattMain.Instance.AnyForm.SetField(102000908, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000907, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000917, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000041, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000051, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // The first three fields of child 266's list, and nothing more.
                    case 589:
                        WinSkattMain.Instance.AnyForm.SetField(102000908, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000907, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000917, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Two fields in the 102005xxx range. Parents 135, 190 and 140 each also handle
                    // child 595 with their own fields.
                    case 595:
                        WinSkattMain.Instance.AnyForm.SetField(102005041, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005059, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Children 187 and 196 each write eight fields. Their last four writes are
                    // identical: 102005042, 102005080, 102005043 and 102005058. Each of their
                    // first four ids differs by one between the two children, for example
                    // 102005028 here against 102005029 under 196.
                    case 187:
                        WinSkattMain.Instance.AnyForm.SetField(102005028, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005032, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005034, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005037, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005042, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005080, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005043, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005058, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Pairs field by field with child 187's list above: 102005029/033/035/038 here
                    // against 102005028/032/034/037 there, with the same four closing fields.
                    case 196:
                        WinSkattMain.Instance.AnyForm.SetField(102005029, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005033, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005035, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005038, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005042, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005080, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005043, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005058, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Parents 135 and 190 also handle child 194, each with two of their own
                    // fields.
                    case 194:
                        WinSkattMain.Instance.AnyForm.SetField(102005110, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102005111, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Children 198 and 199 use adjacent ids. 198 clears 102000730 and 102000731,
                    // and 199 clears only 102000732.
                    case 198:
                        WinSkattMain.Instance.AnyForm.SetField(102000730, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(102000731, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 199:
                        WinSkattMain.Instance.AnyForm.SetField(102000732, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    default:
                        break;
                }

                // Ends outer case 102 after the inner switch finishes. C# does not allow a case
                // section to fall through into the next case, so each outer case needs its own
                // break.
                break;

            // Parent 185 has no default in its inner switch, so any other child number leaves the
            // flag false. Its child 187 case pairs with parent 187's child 185 case further down,
            // so each form number has fields cleared on the other when it is the parent.
            case 185:
                switch (childFormNo)
                {
                    // Eighteen writes, all in the 185005xxx range. The ids are not in sorted
                    // order, so check the whole list for an id before adding it again. Parent 585
                    // also handles child 590, with two fields of its own.
                    case 590:
                        WinSkattMain.Instance.AnyForm.SetField(185005010, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005011, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005012, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005013, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005014, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005016, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005015, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005020, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005022, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005023, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005024, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005025, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005026, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005027, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005028, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005032, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005029, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185005021, null, father.MultNo);
                        isValuesSet = true;
                        break;
                        
                    // Two fields, 185000010 and 185000067. Neither is written by any other case
                    // under parent 185.
                    case 730:
                        WinSkattMain.Instance.AnyForm.SetField(185000010, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000067, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Fourteen writes in the 185000xxx range: 006 to 009, 013, 902, 060 to 066 and
                    // 069. Form 585 is also a parent further down, where it handles child 590.
                    case 585:
                        WinSkattMain.Instance.AnyForm.SetField(185000006, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000007, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000008, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000009, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000013, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000902, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000060, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000061, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000062, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000063, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000064, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000065, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000066, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000069, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Three consecutive ids, 185000086 to 185000088. This is the reverse of the
                    // parent-187, child-185 case below.
                    case 187:
                        WinSkattMain.Instance.AnyForm.SetField(185000086, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000087, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(185000088, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 187's inner switch shares several child numbers and field suffixes with
            // parent 188 below. For example, child 647 clears 187000050 to 053 and 060 to 063
            // here, and 188000050 to 053 and 060 to 063 there.
            case 187:
                switch (childFormNo)
                {
                    // Five fields: 187005041 and the consecutive run 187005100 to 187005103.
                    case 185:
                        WinSkattMain.Instance.AnyForm.SetField(187005041, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187005100, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187005101, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187005102, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187005103, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Child 650 also appears under parent 196, where it clears 196000026.
                    case 650:
                        WinSkattMain.Instance.AnyForm.SetField(187005062, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Form 188 is also a parent directly below this outer case.
                    case 188:
                        WinSkattMain.Instance.AnyForm.SetField(187005021, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187005022, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Eight fields in two runs of four, 050 to 053 and 060 to 063. Parent 188's
                    // child 647 case uses the same suffixes.
                    case 647:
                        WinSkattMain.Instance.AnyForm.SetField(187000050, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187000051, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187000052, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187000053, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187000060, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187000061, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187000062, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187000063, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Differs from the 330/505/510/515 group below in one field only. This case
                    // clears 187005096, and the group clears 187005095. Both also clear 187000110
                    // and 187000031. Under parent 188, by contrast, 525 is folded into the group.
                    case 525:
                        WinSkattMain.Instance.AnyForm.SetField(187005096, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187000110, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187000031, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Four child numbers share three writes. Parent 137 groups 330, 510 and 515
                    // with 525 but not 505. Parent 202 groups 330, 510 and 515 and handles 525 on
                    // its own.
                    case 330:
                    case 505:
                    case 510:
                    case 515:
                        WinSkattMain.Instance.AnyForm.SetField(187000110, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187005095, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187000031, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Same suffixes as parent 188's child 526 case, 033 and 111, written in the
                    // opposite order.
                    case 526:
                        WinSkattMain.Instance.AnyForm.SetField(187000033, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187000111, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Child 189 is also handled by parents 137 and 209, each with its own fields.
                    case 189:
                        WinSkattMain.Instance.AnyForm.SetField(187005033, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(187005034, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Mirrors parent 187's handling of children 526, 647 and the 330/505/510/515/525
            // numbers. Here 525 joins the group, and nothing matches the 187005095 and 187005096
            // writes, so 525 and the group clear the same two fields.
            case 188:
                switch (childFormNo)
                {
                    // Writes 188000111 before 188000033. Parent 187's child 526 case writes the
                    // matching suffixes in the reverse order.
                    case 526:
                        WinSkattMain.Instance.AnyForm.SetField(188000111, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(188000033, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 330:
                    case 505:
                    case 510:
                    case 515:
                    case 525:
                        WinSkattMain.Instance.AnyForm.SetField(188000110, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(188000031, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 647:
                        WinSkattMain.Instance.AnyForm.SetField(188000050, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(188000051, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(188000052, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(188000053, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(188000060, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(188000061, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(188000062, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(188000063, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 196 handles three children: 210 with one field, 250 with three, and 650 with
            // one.
            case 196:
                switch (childFormNo)
                {
                    case 210:
                        WinSkattMain.Instance.AnyForm.SetField(196000017, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Three writes: the adjacent pair 196000060 and 196000061, plus 196000019.
                    case 250:
                        WinSkattMain.Instance.AnyForm.SetField(196000060, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(196000061, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(196000019, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 650:
                        WinSkattMain.Instance.AnyForm.SetField(196000026, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parents 245, 115, 195 and 180 each handle only child 181, with two fields of their
            // own. Under parent 102, these four numbers appear as children in the 115/245 and
            // 180/195 groups.
            case 245:
                switch (childFormNo)
                {
                    case 181:
                        WinSkattMain.Instance.AnyForm.SetField(245000038, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(245000034, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 270 handles only child 272 and clears twenty-one fields. These are 270000004,
            // then 010 to 015, 020, 021, 030, 031, 040, 041, then 051 to 091 in steps of ten, and
            // finally 095 to 097.
            case 270:
                switch (childFormNo)
                {
                    case 272:
                        WinSkattMain.Instance.AnyForm.SetField(270000004, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000010, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000011, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000012, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000013, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000014, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000015, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000020, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000021, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000030, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000031, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000040, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000041, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000051, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000061, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000071, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000081, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000091, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000095, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000096, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(270000097, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            case 115:
                switch (childFormNo)
                {
                    case 181:
                        WinSkattMain.Instance.AnyForm.SetField(115000011, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(115000012, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            case 195:
                switch (childFormNo)
                {
                    case 181:
                        WinSkattMain.Instance.AnyForm.SetField(195000060, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(195000061, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            case 180:
                switch (childFormNo)
                {
                    case 181:
                        WinSkattMain.Instance.AnyForm.SetField(180000016, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(180000017, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Braces around the inner switch give its local variables their own scope. The break
            // after the block ends this outer case.
            case 225:
                {
                    // Special case
                    switch (childFormNo)
                    {
                        // Does not list field ids. It walks i from 225000008 in steps of 7 while i
                        // is below 225000065 and writes null into i + 3. That gives nine passes,
                        // with i at 008, 015, 022, 029, 036, 043, 050, 057 and 064. The fields
                        // written are therefore 225000011, 018, 025, 032, 039, 046, 053, 060 and
                        // 067. The last id is above the loop bound, because the bound tests i and
                        // not i + 3.
                        case 228:
                            long i;
                            for (i = 225000008; i < 225000065; i = i + 7)
                            {
                                WinSkattMain.Instance.AnyForm.SetField(i + 3, null, father.MultNo);
                            }
                            isValuesSet = true;
                            break;

                        // The only case that reads values before writing. For four pairs it
                        // subtracts a field's value from a partner field and stores the result in
                        // the partner. It then writes null into the four source fields and into
                        // two more ids, 225005154 and 225005170.
                        case 546:
                            // Both locals take GetField's return value as a double, so the
                            // subtraction is done in double arithmetic before the result is passed
                            // to SetField.
                            double valueForField;
                            double valueForParent;

                            // The source ids 225005155 to 225005158 pair with the target ids
                            // 225005172 to 225005175; each target is 17 above its source. For
                            // example, if 225005155 holds 300 and 225005172 holds 1000, then
                            // 225005172 becomes 700. The source is set to null further down.
                            valueForField = WinSkattMain.Instance.AnyForm.GetField(225005155, father.MultNo);
                            valueForParent = WinSkattMain.Instance.AnyForm.GetField(225005172, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(225005172, valueForParent - valueForField, father.MultNo);

                            // Second pair: 225005156 is subtracted from 225005173, and the
                            // difference is written back into 225005173.
                            valueForField = WinSkattMain.Instance.AnyForm.GetField(225005156, father.MultNo);
                            valueForParent = WinSkattMain.Instance.AnyForm.GetField(225005173, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(225005173, valueForParent - valueForField, father.MultNo);

                            // Third pair: 225005157 is subtracted from 225005174, and the
                            // difference is written back into 225005174.
                            valueForField = WinSkattMain.Instance.AnyForm.GetField(225005157, father.MultNo);
                            valueForParent = WinSkattMain.Instance.AnyForm.GetField(225005174, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(225005174, valueForParent - valueForField, father.MultNo);

                            // Fourth pair: 225005158 is subtracted from 225005175, and the
                            // difference is written back into 225005175.
                            valueForField = WinSkattMain.Instance.AnyForm.GetField(225005158, father.MultNo);
                            valueForParent = WinSkattMain.Instance.AnyForm.GetField(225005175, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(225005175, valueForParent - valueForField, father.MultNo);

                            // The nulls must come after all four subtractions. If any source were
                            // cleared first, its subtraction would read whatever GetField returns
                            // for a field just set to null, not the value it held. 225005154 and
                            // 225005170 are cleared without being read.
                            WinSkattMain.Instance.AnyForm.SetField(225005155, null, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(225005156, null, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(225005157, null, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(225005158, null, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(225005154, null, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(225005170, null, father.MultNo);
                            isValuesSet = true;
                            break;
                    }
                }
                break;

            // Unlike case 225, the break for this outer case sits inside the braces. The effect is
            // the same: the case ends without reaching case 410.
            case 412:
                {
                    // Special case
                    switch (childFormNo)
                    {
                        // The three children of parent 412 form nested sets. 414 clears 412005036;
                        // 661 clears that field plus 412005040; 662 clears both plus 412005037 and
                        // 412005038.
                        case 414:
                            WinSkattMain.Instance.AnyForm.SetField(412005036, null, father.MultNo);
                            isValuesSet = true;
                            break;

                        // Adds 412005040 to child 414's single field.
                        case 661:
                            WinSkattMain.Instance.AnyForm.SetField(412005036, null, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(412005040, null, father.MultNo);
                            isValuesSet = true;
                            break;

                        // The widest reset under parent 412. It contains the lists of both 414 and
                        // 661.
                        case 662:
                            WinSkattMain.Instance.AnyForm.SetField(412005036, null, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(412005037, null, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(412005038, null, father.MultNo);
                            WinSkattMain.Instance.AnyForm.SetField(412005040, null, father.MultNo);
                            isValuesSet = true;
                            break;

                    }
                    // This break ends the outer case. Without it, control would reach case 410,
                    // which C# rejects as an implicit fall-through.
                    break;
                }
            // Parent 410 handles the same three child numbers as parent 412, and again as nested
            // sets. 414 clears 410000020 to 024; 661 adds 025, 027 and 028; 662 adds 070 and 071
            // as well.
            case 410:
                switch (childFormNo)
                {
                    case 414:
                        WinSkattMain.Instance.AnyForm.SetField(410000020, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000021, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000022, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000023, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000024, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Ten writes: 410000070 and 071, then the 661 list of eight fields in the same
                    // order.
                    case 662:
                        WinSkattMain.Instance.AnyForm.SetField(410000070, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000071, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000025, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000027, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000028, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000020, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000021, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000022, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000023, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000024, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Child 414's five fields plus 410000025, 027 and 028. This is child 662's
                    // list without 410000070 and 410000071.
                    case 661:
                        WinSkattMain.Instance.AnyForm.SetField(410000025, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000027, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000028, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000020, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000021, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000022, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000023, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(410000024, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parents 265 and 266 each handle only child 613. Both numbers also appear as children
            // of parent 102.
            case 265:
                switch (childFormNo)
                {
                    // Four fields written out of order: 265005234, 233, 235, then 231.
                    case 613:
                        WinSkattMain.Instance.AnyForm.SetField(265005234, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(265005233, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(265005235, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(265005231, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            case 266:
                switch (childFormNo)
                {
                    // Three consecutive ids, 266005452 to 266005454.
                    case 613:
                        WinSkattMain.Instance.AnyForm.SetField(266005452, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(266005453, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(266005454, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 548 handles only child 547, clearing suffixes 310 and 311. Parent 545 uses
            // the same suffixes for child 547, and parent 197 handles child 548.
            case 548:
                switch (childFormNo)
                {
                    case 547:
                        WinSkattMain.Instance.AnyForm.SetField(548000310, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(548000311, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Clears 585000021 and 585005021, the same last three digits in the 000 and 005
            // blocks. Parent 185 also handles child 590, with eighteen fields.
            case 585:
                switch (childFormNo)
                {
                    case 590:
                        WinSkattMain.Instance.AnyForm.SetField(585000021, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(585005021, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 135 handles child 194 and the 560/565/570/575/595 group that parents 102, 190
            // and 140 also handle. Under parent 135, child 595 clears three fields, against two
            // under parent 102.
            case 135:
                switch (childFormNo)
                {
                    // 137 and 604 share one list through fall-through. Form 137 is also the next
                    // outer case, where it is a parent.
                    case 137:
                    case 604:
                        WinSkattMain.Instance.AnyForm.SetField(135000012, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(135000013, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 194:
                        WinSkattMain.Instance.AnyForm.SetField(135000027, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(135000028, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 560:
                        WinSkattMain.Instance.AnyForm.SetField(135000064, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(135000072, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(135000074, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 565:
                        WinSkattMain.Instance.AnyForm.SetField(135000052, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(135000062, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 570:
                        WinSkattMain.Instance.AnyForm.SetField(135000077, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 575:
                        WinSkattMain.Instance.AnyForm.SetField(135000082, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(135000086, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 595:
                        WinSkattMain.Instance.AnyForm.SetField(135000021, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(135000023, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(135000024, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 137 mixes single-child cases with two fall-through groups. One of them, the
            // 330/510/515/525 group, branches on the child number again inside the case.
            case 137:
                switch (childFormNo)
                {
                    // 115 and 245 share the single field 137000952. Parent 102 groups the same
                    // pair.
                    case 115:
                    case 245:
                        WinSkattMain.Instance.AnyForm.SetField(137000952, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 136:
                        WinSkattMain.Instance.AnyForm.SetField(137000010, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(137000011, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 189:
                        WinSkattMain.Instance.AnyForm.SetField(137000060, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Child 830 appears nowhere else in the method.
                    case 830:
                        WinSkattMain.Instance.AnyForm.SetField(137000006, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 197:
                        WinSkattMain.Instance.AnyForm.SetField(137000041, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(137000043, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 250:
                        WinSkattMain.Instance.AnyForm.SetField(137000032, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(137000033, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Writes 137000035 before 137000034. Parent 203 handles child 545 together
                    // with 546.
                    case 545:
                        WinSkattMain.Instance.AnyForm.SetField(137000035, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(137000034, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // All four children clear 137000100. Child 505 is not included here, unlike
                    // under parents 187 and 188.
                    case 330:
                    case 510:
                    case 515:
                    case 525:
                        WinSkattMain.Instance.AnyForm.SetField(137000100, null, father.MultNo);
                        // This check is why 525 shares the group label instead of having its own
                        // case: only 525 also clears 137000101. Dropping the condition would
                        // extend that write to 330, 510 and 515.
                        if (childFormNo == 525)
                            WinSkattMain.Instance.AnyForm.SetField(137000101, null, father.MultNo);

                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 190 handles the 560 to 595 set, 194, and the 202/203 pair. Forms 202 and 203
            // are themselves parents further down.
            case 190:
                switch (childFormNo)
                {
                    case 560:
                        WinSkattMain.Instance.AnyForm.SetField(190000146, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(190000150, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(190000160, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 194:
                        WinSkattMain.Instance.AnyForm.SetField(190000041, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(190000042, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // 202 and 203 share 190000031 and 190000033 through fall-through.
                    case 202:
                    case 203:
                        WinSkattMain.Instance.AnyForm.SetField(190000031, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(190000033, null, father.MultNo);
                        isValuesSet = true;
                        break;
                        
                    case 565:
                        WinSkattMain.Instance.AnyForm.SetField(190000140, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(190000144, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 570:
                        WinSkattMain.Instance.AnyForm.SetField(190000094, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 575:
                        WinSkattMain.Instance.AnyForm.SetField(190000104, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(190000112, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Three fields: 190000036, 037 and 039.
                    case 595:
                        WinSkattMain.Instance.AnyForm.SetField(190000036, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(190000037, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(190000039, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 197 handles children 250 and 548 only. Form 548 is a parent above, and form
            // 197 is a child under parents 137, 203 and 209.
            case 197:
                switch (childFormNo)
                {
                    case 250:
                        WinSkattMain.Instance.AnyForm.SetField(197000014, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(197000019, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 548:
                        WinSkattMain.Instance.AnyForm.SetField(197000016, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(197000017, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 203 handles 197, the 545/546 pair, and 250. Child 250 also appears under
            // parents 196, 137 and 197.
            case 203:
                switch (childFormNo)
                {
                    case 197:
                        WinSkattMain.Instance.AnyForm.SetField(203000031, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(203000030, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // 545 and 546 fall through to one list. Under parent 545, child 546 has a case
                    // of its own.
                    case 545:
                    case 546:
                        WinSkattMain.Instance.AnyForm.SetField(203000033, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(203000036, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 250:
                        WinSkattMain.Instance.AnyForm.SetField(203000037, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(203000038, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 202 splits the 330-style children. 330, 510 and 515 clear 202000060; 525
            // clears 202000061 in its own case; and 505 has no case, so it changes nothing.
            case 202:
                switch (childFormNo)
                {
                    case 191:
                        WinSkattMain.Instance.AnyForm.SetField(202000020, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(202000021, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 330:
                    case 510:
                    case 515:
                        WinSkattMain.Instance.AnyForm.SetField(202000060, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 525:
                        WinSkattMain.Instance.AnyForm.SetField(202000061, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 209 handles three children, each clearing two fields.
            case 209:
                switch (childFormNo)
                {
                    case 141:
                        WinSkattMain.Instance.AnyForm.SetField(209000030, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(209000031, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Writes 209000038 before 209000034.
                    case 189:
                        WinSkattMain.Instance.AnyForm.SetField(209000038, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(209000034, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 197:
                        WinSkattMain.Instance.AnyForm.SetField(209000044, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(209000045, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 545 handles 546 (suffixes 312 and 313) and 547 (suffixes 310 and 311). The
            // 547 suffixes are the same as under parent 548.
            case 545:
                switch (childFormNo)
                {
                    case 546:
                        WinSkattMain.Instance.AnyForm.SetField(545000312, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(545000313, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 547:
                        WinSkattMain.Instance.AnyForm.SetField(545000310, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(545000311, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent 140 handles the same 560/565/570/575/595 set as parents 102, 135 and 190,
            // each with its own fields.
            case 140:
                switch (childFormNo)
                {
                    // Three writes, two of them adjacent: 140000130 and 140000132, then 140000075.
                    case 560:
                        WinSkattMain.Instance.AnyForm.SetField(140000130, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(140000132, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(140000075, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 565:
                        WinSkattMain.Instance.AnyForm.SetField(140000073, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(140000074, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 570:
                        WinSkattMain.Instance.AnyForm.SetField(140000081, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    case 575:
                        WinSkattMain.Instance.AnyForm.SetField(140000086, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(140000090, null, father.MultNo);
                        isValuesSet = true;
                        break;

                    // Three consecutive ids, 140000110 to 140000112.
                    case 595:
                        WinSkattMain.Instance.AnyForm.SetField(140000110, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(140000111, null, father.MultNo);
                        WinSkattMain.Instance.AnyForm.SetField(140000112, null, father.MultNo);
                        isValuesSet = true;
                        break;
                }
                break;

            // Parent numbers not listed above end here with isValuesSet still false, so no
            // worksheet is created.
            default:
                break;
        }

        // Reached only when some inner case matched, so unmatched pairs do not pay for creating a
        // worksheet and summing it.
        if (isValuesSet == true)
        {
            // Update all pages with the new child end result values
            CommonWinSkattFunctions.WinSkattFormWorksheet fatherWS;

            // Builds a worksheet from the father's first page number and MultNo, the same MultNo
            // used for every write above. The explicit casts throw InvalidCastException if the
            // returned object is not a WinSkattFormWorksheet, or is not usable as a
            // FormControlEvent. PreProcessForm runs on it before SumAll.
            fatherWS = (CommonWinSkattFunctions.WinSkattFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(father.GetFirstPageNo(), father.MultNo);
            ((FormControlEvent)fatherWS).PreProcessForm();

            // Runs after every SetField call in the chosen branch, so the sums see the new null
            // values and, for parent 225's child 546, the reduced partner fields.
            fatherWS.SumAll();
            // Do not want to save this parent from here, It will be saved when The child form closes and the father gets an onActive event if needed!
        }
    }
}
