/*
 * Connects page 1 of the worksheet to form events. Page 1 is recalculated when the form is
 * preprocessed and when the user leaves any field that page 1's calculation reads or writes.
 * Closing the form and pressing the right mouse button only pass through to the base class. The
 * subclass never recalculates page 2.
 */
namespace Forms
{ // Form namespace

public class P_BJB_1 : P_BJB
{ // class
    
    /// <summary>
    /// Default construktor
    /// </summary>

    public P_BJB_1(long pageNo, long multNo) : base(pageNo, multNo)
    { // Begin constructor

    } // End constructor

    public override int PreProcessForm()
    { // PreProcessForm
        // Base preprocessing runs first, and then page 1 is recomputed so its products, total and
        // percentage result are current when the form opens.
        base.PreProcessForm();

        Updatepage1();

        // Returns 0 whatever the base call reported.
        return 0;
    } // PreProcessForm


    // This method is called when a form closes
    public override int PostProcessForm()
    { // PostProcessForm
        // Nothing is recalculated on close; the method only forwards and returns 0.
        base.PostProcessForm();

        return 0;
    } // PostProcessForm


    // This method is called when a control was left
    public override int ProcessControl(long controlNo)
    { // ProcessControl

        // Base handling runs for every control before the recalculation check.
        base.ProcessControl(controlNo);

        // Lists every id of page 1: each row's two inputs and its result, plus the total,
        // percentage and final value. Any other id, including all 530005xxx page 2 fields, falls
        // through without recalculating. A row added to Updatepage1 needs its three ids added here
        // too.
        switch (controlNo)
        {
            case 530000503:
            case 530000501:
            case 530000502:
            case 530000513:
            case 530000511:
            case 530000512:
            case 530000523:
            case 530000521:
            case 530000522:
            case 530000533:
            case 530000531:
            case 530000532:
            case 530000543:
            case 530000541:
            case 530000542:
            case 530000553:
            case 530000551:
            case 530000552:
            case 530000557:
            case 530000555:
            case 530000556:
            case 530000563:
            case 530000561:
            case 530000562:
            case 530000573:
            case 530000571:
            case 530000572:
            case 530000583:
            case 530000581:
            case 530000582:
            case 530000593:
            case 530000591:
            case 530000592:
            case 530000598:
            case 530000596:
            case 530000597:
            case 530000603:
            case 530000601:
            case 530000602:
            case 530000613:
            case 530000611:
            case 530000612:
            case 530000623:
            case 530000621:
            case 530000622:
            case 530000628:
            case 530000626:
            case 530000627:
            case 530000633:
            case 530000631:
            case 530000632:
            case 530000663:
            case 530000661:
            case 530000662:
            case 530000673:
            case 530000671:
            case 530000672:
            case 530000683:
            case 530000681:
            case 530000682:
            case 530000693:
            case 530000691:
            case 530000692:
            case 530000703:
            case 530000701:
            case 530000702:
            case 530000708:
            case 530000706:
            case 530000707:
            case 530000713:
            case 530000711:
            case 530000712:
            case 530000723:
            case 530000721:
            case 530000722:
            case 530000733:
            case 530000731:
            case 530000732:
            case 530000743:
            case 530000741:
            case 530000742:
            case 530000748:
            case 530000746:
            case 530000747:
            case 530000753:
            case 530000751:
            case 530000752:
            case 530000758:
            case 530000756:
            case 530000757:
            case 530000773:
            case 530000760:
            case 530000761:
            case 530000777:
            case 530000775:
            case 530000776:
            case 530000781:
            case 530000779:
            case 530000780:
            case 530000785:
            case 530000783:
            case 530000784:
            case 530000793:
            case 530000791:
            case 530000792:
            case 530000798:
            case 530000796:
            case 530000797:
            case 530000800:
            case 530000801:
            case 530000802:
                // Recomputes the whole page, not just the row that was left, so the total and
                // final value stay in step. Leaving 530000801 with a value under 85 brings up the
                // warning at that moment.
                Updatepage1();
                break;

        }

        // Returns 0 whether or not a recalculation ran.
        return 0;
    } // ProcessControl



    // This method is called when right mouse button was pressed in a form
    public override int ProcessRightMouseButtonDown(long controlNo, long choice)
    { // ProcessRightMouseButtonDown
        
        base.ProcessButtonClicked(controlNo);

        return 0;
    } // ProcessRightMouseButtonDown


} // class
} // Form namespace
