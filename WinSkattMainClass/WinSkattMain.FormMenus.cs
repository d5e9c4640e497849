/*
 * Builds the form menus for each menu group (main forms, capital, business income, employment
 * income, other). Each group's lists depend on the value GetTypeOfDeclaration returns when the
 * method runs. Each InitMenu method replaces a top-level ArrayList field with a new list of
 * sub-lists in a fixed order. Each sub-list holds MenuItemDescription entries with a label, a
 * "P_"-prefixed form key, one shared image path and the flag true. Every sub-list slot is added to
 * the top-level list even when nothing was put in it, so a group's position stays the same for
 * every declaration type. Calling a method again builds fresh lists and drops the references to
 * the old ones.
 */
using System.Windows;
using System.Collections;
using System.Windows.Controls;
using CoreMain;
using CoreFormModel;
using CoreTableModel;
using CoreCommonTypes;
using CoreFileSerializer;
using CoreFormMode;
using CoreUtilities;
using CoreEventManager;
using CoreWarningManager;
using CoreSharedResources;
using CoreMainForm;
using CoreConversionManager;
using CoreImportExport;
using CorePrintEngine;
using CoreInfo;

namespace WinSkattMainClass
{
    public partial class WinSkattMain: MainCore
    {
        #region - public functions

        /// <summary>
        /// Fills four sub-lists, one per declaration type P1 to P4. A specific type fills only its
        /// own sub-list and leaves the other three empty. Any other value, None included, falls to
        /// default and fills all four. Example: for P2 the result is [empty, 4 items (2, R2, 2S,
        /// 2005), empty, empty].
        /// </summary>
        public void InitMenuHuvudblanketter()
        {
            // A new outer list is assigned on every call, so repeated calls do not add to the
            // previous menu.
            _arrayHuvudblanketter = new ArrayList();

            // 0
            _arrayHuvudblanketter1 = new ArrayList();   
            // All four sub-lists are created before the switch, so the slots that get no items
            // still exist as empty lists when they are added below.
            _arrayHuvudblanketter2 = new ArrayList();
            _arrayHuvudblanketter3 = new ArrayList();
            _arrayHuvudblanketter4 = new ArrayList();

            // The switch chooses which sub-lists receive items. No case adds to a sub-list that
            // belongs to a different type.
            switch (this.GetTypeOfDeclaration())
            { 
                // P1
                case DeclarationType.P1:
                    // P1 gets only the single main form "1", with key P_1.
                    _arrayHuvudblanketter1.Add(new MenuItemDescription("1\tInkomstdeklaration\t", "P_1", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                // P2
                case DeclarationType.P2:
                    // P2 gets four entries: the main form, its accounts schedule, its tax
                    // adjustments and form 2005. They appear in the menu in the order added here.
                    _arrayHuvudblanketter2.Add(new MenuItemDescription("2\tInkomstdeklaration aktiebolag m.fl.\t\t", "P_2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter2.Add(new MenuItemDescription("R2\tRäkenskapsschema aktiebolag m.fl.\t\t", "P_R2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter2.Add(new MenuItemDescription("2S\tSkattemässiga justeringar aktiebolag m.fl.\t", "P_2S", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter2.Add(new MenuItemDescription("2005\tÄndring av basuppgifter\t\t\t\t", "P_2005", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                // P3
                case DeclarationType.P3:
                    // P3 gets five entries, all in the third sub-list: 3, R3, 3S, 3K and 3SU.
                    _arrayHuvudblanketter3.Add(new MenuItemDescription("3\tInkomstdeklaration ideella föreningar, stiftelser m.fl.\t\t", "P_3", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter3.Add(new MenuItemDescription("R3\tRäkenskapsschema ideella föreningar, stiftelser m.fl.\t\t", "P_R3", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter3.Add(new MenuItemDescription("3S\tSkattemässiga justeringar ideella föreningar, stiftelser m.fl.\t\t", "P_3S", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter3.Add(new MenuItemDescription("3K\tKapitalinkomster m.m. ideella föreningar, stiftelser m.fl.\t\t", "P_3K", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter3.Add(new MenuItemDescription("3SU\tSärskild uppgift, ideella föreningar, stiftelser m.fl.\t\t", "P_3SU", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                // P4
                case DeclarationType.P4:
                    // P4 gets four entries in the fourth sub-list. The 4S label pads the code with
                    // spaces before the tab, unlike its neighbours.
                    _arrayHuvudblanketter4.Add(new MenuItemDescription("4\tInkomstdeklaration handelsbolag\t\t", "P_4", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter4.Add(new MenuItemDescription("R4\tRäkenskapsschema handelsbolag\t\t", "P_R4", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter4.Add(new MenuItemDescription("4S     \tSkattemässiga justeringar handelsbolag  ", "P_4S", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter4.Add(new MenuItemDescription("4DU\tDelägaruppgifter från handelsbolag\t", "P_4DU", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    break;
                // The default case repeats, item for item, the entries of all four specific cases.
                // A change to any case above has to be copied here to keep the combined menu in
                // step.
                default:
                    _arrayHuvudblanketter1.Add(new MenuItemDescription("1\tInkomstdeklaration\t", "P_1", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter2.Add(new MenuItemDescription("2\tInkomstdeklaration aktiebolag m.fl.\t\t", "P_2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter2.Add(new MenuItemDescription("R2\tRäkenskapsschema aktiebolag m.fl.\t\t", "P_R2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter2.Add(new MenuItemDescription("2S\tSkattemässiga justeringar aktiebolag m.fl.\t", "P_2S", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter2.Add(new MenuItemDescription("2005\tÄndring av basuppgifter\t\t\t\t", "P_2005", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    _arrayHuvudblanketter3.Add(new MenuItemDescription("3\tInkomstdeklaration ideella föreningar, stiftelser m.fl.\t\t", "P_3", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter3.Add(new MenuItemDescription("R3\tRäkenskapsschema ideella föreningar, stiftelser m.fl.\t\t", "P_R3", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter3.Add(new MenuItemDescription("3S\tSkattemässiga justeringar ideella föreningar, stiftelser m.fl.\t\t", "P_3S", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter3.Add(new MenuItemDescription("3K\tKapitalinkomster m.m. ideella föreningar, stiftelser m.fl.\t\t", "P_3K", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter3.Add(new MenuItemDescription("3SU\tSärskild uppgift, ideella föreningar, stiftelser m.fl.\t\t", "P_3SU", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    _arrayHuvudblanketter4.Add(new MenuItemDescription("4\tInkomstdeklaration handelsbolag\t\t", "P_4", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter4.Add(new MenuItemDescription("R4\tRäkenskapsschema handelsbolag\t\t", "P_R4", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter4.Add(new MenuItemDescription("4S     \tSkattemässiga justeringar handelsbolag  ", "P_4S", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayHuvudblanketter4.Add(new MenuItemDescription("4DU\tDelägaruppgifter från handelsbolag\t", "P_4DU", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    break;
            }

            // The add order fixes the index of each group: 0 holds the P1 forms, 1 P2, 2 P3, 3 P4.
            // Code that reads these lists by index depends on this order.
            _arrayHuvudblanketter.Add(_arrayHuvudblanketter1);
            _arrayHuvudblanketter.Add(_arrayHuvudblanketter2);
            _arrayHuvudblanketter.Add(_arrayHuvudblanketter3);
            _arrayHuvudblanketter.Add(_arrayHuvudblanketter4);

        }

        /// <summary>
        /// Builds seven sub-lists of capital forms. The switch fills the type-specific entries, and
        /// the block after it adds the 2xxx entries to the seventh sub-list. The fourth sub-list
        /// receives no items in this method, so index 3 is always an empty list.
        /// </summary>
        public void InitMenuKapital()
        {
            // Replaces the previous capital menu on each call.
            _arrayKapital = new ArrayList();

            // 0
            _arrayKapital1 = new ArrayList();
            // Every sub-list is created up front, so each of the seven slots is present whatever
            // the declaration type is.
            _arrayKapital2 = new ArrayList();
            _arrayKapital3 = new ArrayList();
            _arrayKapital4 = new ArrayList();
            _arrayKapital5 = new ArrayList();
            _arrayKapital6 = new ArrayList();
            _arrayKapital7 = new ArrayList();

            // This switch touches sub-lists 1 to 6. Only the P4 case also writes to sub-list 7,
            // because the block after the switch skips P4.
            switch (this.GetTypeOfDeclaration())
            {
                // P1
                case DeclarationType.P1:
                    // P1 gets K2 in group 1, K4 in group 2, K5 to K8 in group 3, K10, K10A, K12
                    // and K13 in group 5, and K15A and K15B in group 6.
                    _arrayKapital1.Add(new MenuItemDescription("K2\tSlutligt uppskov\t", "P_K2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital2.Add(new MenuItemDescription("K4\tFörsäljning av värdepapper\t", "P_K4", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K5\tFörsäljning av småhus\t\t\t", "P_K5", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K6\tFörsäljning av bostadsrätt\t\t", "P_K6", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K7\tFörsäljning av näringsfastighet\t\t", "P_K7", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K8\tFörsäljning av näringsbostadsrätt\t", "P_K8", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital5.Add(new MenuItemDescription("K10\tDelägare i fåmansföretag, kvalificerade andelar\t\t\t\t", "P_K10", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital5.Add(new MenuItemDescription("K10A\tKvalificerade konvertibler, optioner, vinstandelsbevis m.m.\t\t", "P_K10A", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital5.Add(new MenuItemDescription("K12\tUtdelning/Kapitalvinst - ej kvalificerade andelar i onoterade företag\t", "P_K12", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital5.Add(new MenuItemDescription("K13\tAndelsbyte, kvalificerade andelar\t\t\t\t\t", "P_K13", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital6.Add(new MenuItemDescription("K15A\tAvyttring av andel i handelsbolag\t\t\t\t\t", "P_K15A", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital6.Add(new MenuItemDescription("K15B\tAvyttring av andel i handelsbolag som redovisas i näringsverksamhet\t", "P_K15B", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                // P2
                case DeclarationType.P2:
                    // P2 gets only K7 and K8. Groups 1, 2, 5 and 6 stay empty, and the later block
                    // also skips P2, so group 7 stays empty too.
                    _arrayKapital3.Add(new MenuItemDescription("K7\tFörsäljning av näringsfastighet\t\t", "P_K7", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K8\tFörsäljning av näringsbostadsrätt\t", "P_K8", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                // P3
                case DeclarationType.P3:
                    // P3 gets the P1 set without K2, K10 and K13. Group 1 therefore stays empty
                    // and group 5 holds just K10A and K12.
                    _arrayKapital2.Add(new MenuItemDescription("K4\tFörsäljning av värdepapper\t", "P_K4", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K5\tFörsäljning av småhus\t\t\t", "P_K5", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K6\tFörsäljning av bostadsrätt\t\t", "P_K6", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K7\tFörsäljning av näringsfastighet\t\t", "P_K7", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K8\tFörsäljning av näringsbostadsrätt\t", "P_K8", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital5.Add(new MenuItemDescription("K10A\tKvalificerade konvertibler, optioner, vinstandelsbevis m.m.\t\t", "P_K10A", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital5.Add(new MenuItemDescription("K12\tUtdelning/Kapitalvinst - ej kvalificerade andelar i onoterade företag\t", "P_K12", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital6.Add(new MenuItemDescription("K15A\tAvyttring av andel i handelsbolag\t\t\t\t\t", "P_K15A", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital6.Add(new MenuItemDescription("K15B\tAvyttring av andel i handelsbolag som redovisas i näringsverksamhet\t", "P_K15B", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                // P4
                case DeclarationType.P4:
                    // P4 gets K7 and K8, and 2197 is added directly to group 7. The block after
                    // the switch excludes P4, so this is the only 2xxx entry a P4 menu gets.
                    _arrayKapital3.Add(new MenuItemDescription("K7\tFörsäljning av näringsfastighet\t\t", "P_K7", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K8\tFörsäljning av näringsbostadsrätt\t", "P_K8", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital7.Add(new MenuItemDescription("2197\tFörbättringsutgifter\t\t\t", "P_2197", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                // Default repeats the P1 entries exactly, so an undefined or None type shows the
                // same capital forms as P1.
                default:
                    _arrayKapital1.Add(new MenuItemDescription("K2\tSlutligt uppskov\t", "P_K2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital2.Add(new MenuItemDescription("K4\tFörsäljning av värdepapper\t", "P_K4", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K5\tFörsäljning av småhus\t\t\t", "P_K5", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K6\tFörsäljning av bostadsrätt\t\t", "P_K6", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K7\tFörsäljning av näringsfastighet\t\t", "P_K7", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital3.Add(new MenuItemDescription("K8\tFörsäljning av näringsbostadsrätt\t", "P_K8", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital5.Add(new MenuItemDescription("K10\tDelägare i fåmansföretag, kvalificerade andelar\t\t\t\t", "P_K10", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital5.Add(new MenuItemDescription("K10A\tKvalificerade konvertibler, optioner, vinstandelsbevis m.m.\t\t", "P_K10A", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital5.Add(new MenuItemDescription("K12\tUtdelning/Kapitalvinst - ej kvalificerade andelar i onoterade företag\t", "P_K12", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital5.Add(new MenuItemDescription("K13\tAndelsbyte, kvalificerade andelar\t\t\t\t\t", "P_K13", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital6.Add(new MenuItemDescription("K15A\tAvyttring av andel i handelsbolag\t\t\t\t\t", "P_K15A", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayKapital6.Add(new MenuItemDescription("K15B\tAvyttring av andel i handelsbolag som redovisas i näringsverksamhet\t", "P_K15B", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
            }

            // 2110B
            // 2191
            // 2192
            // 2197
            // 2198
            // 2199
            if ((this.GetTypeOfDeclaration() != DeclarationType.P2) && (this.GetTypeOfDeclaration() != DeclarationType.P4))
            {
                // Runs for every type except P2 and P4. For P1 and default, group 7 ends as 2110B,
                // 2191, 2192, 2197, 2198, 2199 (six items). For P3 the two inner tests drop 2192
                // and 2199, leaving four.
                _arrayKapital7.Add(new MenuItemDescription("2110B\tOmräknat omkostnadsbelopp\t\t", "P_2110B", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // The trailing spaces in this label take the place of the tabs the other labels
                // use.
                _arrayKapital7.Add(new MenuItemDescription("2191\tSkuld i utländsk valuta\t        ", "P_2191", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                
                // P3 does not get 2192. P1 and every type that reached default do.
                if (this.GetTypeOfDeclaration() != DeclarationType.P3)
                {
                    _arrayKapital7.Add(new MenuItemDescription("2192\tÖvriga personliga tillgångar    ", "P_2192", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                }

                // 2197 is added here for P1, P3 and default. P4 got it in the switch, so no type
                // gets it twice.
                _arrayKapital7.Add(new MenuItemDescription("2197\tFörbättringsutgifter\t\t\t", "P_2197", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayKapital7.Add(new MenuItemDescription("2198\tGenomsnittligt omkostnadsbelopp\t", "P_2198", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                
                // Same P3 exclusion as above, this time for 2199, which would otherwise be the
                // last entry.
                if (this.GetTypeOfDeclaration() != DeclarationType.P3)
                {
                    _arrayKapital7.Add(new MenuItemDescription("2199\tUthyrning m.m.\t\t\t\t", "P_2199", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                }
            }

            // The seven sub-lists are always added in this order, empty ones included, so group
            // indexes 0 to 6 mean the same for every declaration type.
            _arrayKapital.Add(_arrayKapital1);
            _arrayKapital.Add(_arrayKapital2);
            _arrayKapital.Add(_arrayKapital3);
            _arrayKapital.Add(_arrayKapital4);
            _arrayKapital.Add(_arrayKapital5);
            _arrayKapital.Add(_arrayKapital6);
            _arrayKapital.Add(_arrayKapital7);
        }

        // P1, P2, P4, default
        public void InitMenuNaringsverksamhet()
        {
            // Replaces the business-income menu with six new sub-lists on each call.
            _arrayNaringsverksamhet = new ArrayList();

            // 0
            _arrayNaringsverksamhet1 = new ArrayList();
            // All six sub-lists exist before any items are added, so the empty groups still take
            // their slot in the outer list.
            _arrayNaringsverksamhet2 = new ArrayList();
            _arrayNaringsverksamhet3 = new ArrayList();
            _arrayNaringsverksamhet4 = new ArrayList();
            _arrayNaringsverksamhet5 = new ArrayList();
            _arrayNaringsverksamhet6 = new ArrayList();

            // The switch alone decides the contents. Unlike the capital menu, nothing is added
            // after it.
            switch (this.GetTypeOfDeclaration())
            {
                // P1
                case DeclarationType.P1:
                    // P1 fills all six groups: NE, NEA and 2150 in group 1, N3A in group 2, N4
                    // alone in group 3, N7 and N8 in group 4, MOMS in group 5 and 2196 in group 6.
                    // N3B is left out.
                    _arrayNaringsverksamhet1.Add(new MenuItemDescription("NE\tInkomst av näringsverksamhet, Enskild näringsidkare\t\t", "P_NE", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayNaringsverksamhet1.Add(new MenuItemDescription("NEA\tInkomst av näringsverksamhet, Enskild näringsidkare (underverksamhet)", "P_NEA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayNaringsverksamhet1.Add(new MenuItemDescription("2150\tFörenklat årsbokslut\t\t\t\t\t\t", "P_2150", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    
                    _arrayNaringsverksamhet2.Add(new MenuItemDescription("N3A\tAndel i handelsbolag - Fysisk person och dödsbo\t\t", "P_N3A", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    _arrayNaringsverksamhet3.Add(new MenuItemDescription("N4\tUppskov näringsverksamhet\t\t\t", "P_N4", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    
                    _arrayNaringsverksamhet4.Add(new MenuItemDescription("N7\tÖvertagande av fonder och fördelningsbelopp", "P_N7", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayNaringsverksamhet4.Add(new MenuItemDescription("N8\tSkogsavdrag\t\t\t\t", "P_N8", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    
                    _arrayNaringsverksamhet5.Add(new MenuItemDescription("MOMS\tMomsbilaga\t", "P_MOMS", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    // This label separates code and title with a space instead of a tab.
                    _arrayNaringsverksamhet6.Add(new MenuItemDescription("2196 Räntefördelning och expansionsfond", "P_2196", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                // P2
                case DeclarationType.P2:
                // The P2 label has no statements of its own, so P2 falls through into this case
                // and both types get the same menu. Groups 1, 2 and 6 stay empty, group 3 holds
                // N3B and N4, group 4 holds N7 and N8, and group 5 holds MOMS.
                case DeclarationType.P3:
                    _arrayNaringsverksamhet3.Add(new MenuItemDescription("N3B\tAndel i handelsbolag - Juridisk person, ej dödsbo", "P_N3B", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayNaringsverksamhet3.Add(new MenuItemDescription("N4\tUppskov näringsverksamhet\t\t\t", "P_N4", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    
                    _arrayNaringsverksamhet4.Add(new MenuItemDescription("N7\tÖvertagande av fonder och fördelningsbelopp", "P_N7", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayNaringsverksamhet4.Add(new MenuItemDescription("N8\tSkogsavdrag\t\t\t\t", "P_N8", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    
                    _arrayNaringsverksamhet5.Add(new MenuItemDescription("MOMS\tMomsbilaga\t", "P_MOMS", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                // P4
                case DeclarationType.P4:
                    // P4 gets only N3B in group 3 and N7 and N8 in group 4. N4 and MOMS are left
                    // out, so groups 1, 2, 5 and 6 are empty.
                    _arrayNaringsverksamhet3.Add(new MenuItemDescription("N3B\tAndel i handelsbolag - Juridisk person, ej dödsbo", "P_N3B", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    
                    _arrayNaringsverksamhet4.Add(new MenuItemDescription("N7\tÖvertagande av fonder och fördelningsbelopp", "P_N7", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayNaringsverksamhet4.Add(new MenuItemDescription("N8\tSkogsavdrag\t\t\t\t", "P_N8", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                default:
                    // Default combines the P1 entries with the N3B of the other cases. Group 3
                    // therefore holds both N3B and N4, which no single declaration type gets.
                    _arrayNaringsverksamhet1.Add(new MenuItemDescription("NE\tInkomst av näringsverksamhet, Enskild näringsidkare\t\t", "P_NE", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayNaringsverksamhet1.Add(new MenuItemDescription("NEA\tInkomst av näringsverksamhet, Enskild näringsidkare (underverksamhet)", "P_NEA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayNaringsverksamhet1.Add(new MenuItemDescription("2150\tFörenklat årsbokslut\t\t\t\t\t\t", "P_2150", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    _arrayNaringsverksamhet2.Add(new MenuItemDescription("N3A\tAndel i handelsbolag - Fysisk person och dödsbo\t\t", "P_N3A", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    _arrayNaringsverksamhet3.Add(new MenuItemDescription("N3B\tAndel i handelsbolag - Juridisk person, ej dödsbo", "P_N3B", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayNaringsverksamhet3.Add(new MenuItemDescription("N4\tUppskov näringsverksamhet\t\t\t", "P_N4", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    
                    _arrayNaringsverksamhet4.Add(new MenuItemDescription("N7\tÖvertagande av fonder och fördelningsbelopp", "P_N7", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayNaringsverksamhet4.Add(new MenuItemDescription("N8\tSkogsavdrag\t\t\t\t", "P_N8", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    
                    _arrayNaringsverksamhet5.Add(new MenuItemDescription("MOMS\tMomsbilaga\t", "P_MOMS", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    _arrayNaringsverksamhet6.Add(new MenuItemDescription("2196 Räntefördelning och expansionsfond", "P_2196", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
            }

            // The order of these adds gives each group a fixed index from 0 to 5, whatever each
            // sub-list contains.
            _arrayNaringsverksamhet.Add(_arrayNaringsverksamhet1);
            _arrayNaringsverksamhet.Add(_arrayNaringsverksamhet2);
            _arrayNaringsverksamhet.Add(_arrayNaringsverksamhet3);
            _arrayNaringsverksamhet.Add(_arrayNaringsverksamhet4);
            _arrayNaringsverksamhet.Add(_arrayNaringsverksamhet5);
            _arrayNaringsverksamhet.Add(_arrayNaringsverksamhet6);
        }

        // P1, P2, P3, P4, default
        public void InitMenuTjanst()
        {
            // The employment menu has a single sub-list. Only P1 and default put T1 and T2 in it.
            // P2, P3 and P4 leave it empty, so the outer list still holds one empty sub-list
            // rather than none.
            _arrayTjanst = new ArrayList();

            // Created before the switch so the single slot exists even for the types that add
            // nothing.
            _arrayTjanst1 = new ArrayList();            
            switch (this.GetTypeOfDeclaration())
            {
                // P1
                case DeclarationType.P1:
                    _arrayTjanst1.Add(new MenuItemDescription("T1 Inkomst av tjänst där egenavgifter m.m. ska betalas ", "P_T1", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayTjanst1.Add(new MenuItemDescription("T2 Inkomst av tjänst - inkomstgivande hobby ", "P_T2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                // P2
                case DeclarationType.P2:
                    // The P2, P3 and P4 cases are empty on purpose in effect: they add nothing,
                    // and without them those types would fall to default and get T1 and T2.
                    break;
                // P3
                case DeclarationType.P3:
                    break;
                // P4
                case DeclarationType.P4:
                    break;
                default:
                    _arrayTjanst1.Add(new MenuItemDescription("T1 Inkomst av tjänst där egenavgifter m.m. ska betalas ", "P_T1", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayTjanst1.Add(new MenuItemDescription("T2 Inkomst av tjänst - inkomstgivande hobby ", "P_T2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
            }

            // The outer list always ends up with exactly one element.
            _arrayTjanst.Add(_arrayTjanst1);
        }

        /// <summary>
        /// Builds seven sub-lists of other forms. Most entries are added for every declaration
        /// type, and only the group 2 and group 4 extras depend on the type. Sub-lists 1, 3 and 7
        /// receive nothing here, so their slots are always empty.
        /// </summary>
        public void InitMenuOvriga()
        {
            // Every call starts again with fresh lists, as in the other menu builders.
            _arrayOvriga = new ArrayList();
            _arrayOvriga1 = new ArrayList();
            _arrayOvriga2 = new ArrayList();
            _arrayOvriga3 = new ArrayList();
            _arrayOvriga4 = new ArrayList();
            _arrayOvriga5 = new ArrayList();
            _arrayOvriga6 = new ArrayList();
            _arrayOvriga7 = new ArrayList();

            // 4305 is added unconditionally, so group 2 is never empty.
            _arrayOvriga2.Add(new MenuItemDescription("4305\tAnsökan - Anstånd med betalning av skatt\t\t", "P_4305", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

            // This test names None explicitly instead of using a default branch. Any value other
            // than P1 to P4 and None therefore does not get these four entries, although the
            // switches in the other methods send such values to default.
            if (this.GetTypeOfDeclaration() == DeclarationType.P1 || this.GetTypeOfDeclaration() == DeclarationType.None) 
            {
                // For P1 or None, group 2 grows to three entries: 4305, 4318 and 4350.
                _arrayOvriga2.Add(new MenuItemDescription("4318\tAnsökan - Förtidsåterbetalning av skatt\t\t\t", "P_4318", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayOvriga2.Add(new MenuItemDescription("4350\tAnsökan - Särskild inkomstskatt för utomlands bosatta\t", "P_4350", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // Group 4 is filled only under this condition and gets both 4805 and 4805NY. For
                // P2, P3 and P4 it stays empty.
                _arrayOvriga4.Add(new MenuItemDescription("4805\tFörenklad arbetsgivardeklaration 2012\t", "P_4805", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayOvriga4.Add(new MenuItemDescription("4805NY\tFörenklad arbetsgivardeklaration 2013\t", "P_4805NY", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
            }

            // 4813 is added for every type and is the only entry in group 5.
            _arrayOvriga5.Add(new MenuItemDescription("4813\tBegäran - Utbetalningsspärr/tilläggsdebitering\t", "P_4813", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
            
            // Group 6 holds five entries for every type, in this order: KUSAM, KU10, KU20, KU25,
            // KU31. These labels use a space rather than a tab after the code.
            _arrayOvriga6.Add(new MenuItemDescription("KUSAM Sammandrag kontrolluppgifter", "P_KUSAM", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
            _arrayOvriga6.Add(new MenuItemDescription("KU10 Från arbetsgivare m.fl.", "P_KU10", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
            _arrayOvriga6.Add(new MenuItemDescription("KU20 Ränteinkomst", "P_KU20", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
            _arrayOvriga6.Add(new MenuItemDescription("KU25 Ränteutgift och skuld", "P_KU25", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
            _arrayOvriga6.Add(new MenuItemDescription("KU31 Utdelning och innehav av delägarrätter", "P_KU31", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

            // The seven slots are added in fixed order, so group indexes 0 to 6 stay stable even
            // though three of them are always empty.
            _arrayOvriga.Add(_arrayOvriga1);
            _arrayOvriga.Add(_arrayOvriga2);
            _arrayOvriga.Add(_arrayOvriga3);
            _arrayOvriga.Add(_arrayOvriga4);
            _arrayOvriga.Add(_arrayOvriga5);
            _arrayOvriga.Add(_arrayOvriga6);
            _arrayOvriga.Add(_arrayOvriga7);
        }
        #endregion
    }
}
