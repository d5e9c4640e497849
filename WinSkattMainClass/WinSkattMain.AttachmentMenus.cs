/*
 * Builds nested menu lists of attachment entries, with contents chosen by the declaration type
 * that GetTypeOfDeclaration returns. InitMenuBerakningsbilagor creates a top-level ArrayList and
 * nine section lists. It fills sections one to eight in a switch on that type, fills section nine
 * unconditionally, and then appends all nine sections in order. InitMenuForberedandeDeklaration
 * follows the same pattern for a structure with a single section. Both methods assign fresh lists
 * to their fields on each call, so a rerun reflects the current declaration type instead of adding
 * to earlier contents.
 */
using System.Collections;
using CoreMain;
namespace WinSkattMainClass
{
    public partial class WinSkattMain : MainCore
    {

        /// <summary>
        /// Produces _arrayBerakningsbilagor as a list of nine ArrayLists, with element 0 holding
        /// section 1 and element 8 holding section 9. The item count depends on the type.
        /// Individual gets 27 items in sections 1–8 plus 4 in section 9, for 31. Partnership gets
        /// 10 + 4 = 14. Estate gets 18 + 4 = 22. Trust gets 9 + 4 = 13. The default branch gets 32
        /// + 4 = 36.
        /// </summary>
        public void InitMenuBerakningsbilagor()
        {
            // New instances replace any lists from an earlier call, so repeated calls never
            // accumulate duplicate items. Any code still holding a reference to an old list keeps
            // the old contents.
            _arrayBerakningsbilagor = new ArrayList();
        	// All nine section lists are created before the switch because every section is
        	// appended to the top-level list afterwards. A section that a branch never touches
        	// still appears, as an empty list.
        	_arrayBerakningsbilagor1 = new ArrayList();
        	_arrayBerakningsbilagor2 = new ArrayList();
        	_arrayBerakningsbilagor3 = new ArrayList();
        	_arrayBerakningsbilagor4 = new ArrayList();
        	_arrayBerakningsbilagor5 = new ArrayList();
        	_arrayBerakningsbilagor6 = new ArrayList();
        	_arrayBerakningsbilagor7 = new ArrayList();
        	_arrayBerakningsbilagor8 = new ArrayList();
        	_arrayBerakningsbilagor9 = new ArrayList();
        	
        	// Each branch fills only the sections that apply to that type. Partnership fills
        	// sections 1, 3 and 8. Estate fills 1, 3 and 5 to 8. Trust fills 1 and 3 to 8.
        	// Individual and the default fill 1 to 8. IXTEREN in section 3 and SB1, SB2 and EGEN in
        	// section 8 are added in every branch.
        	switch (GetTypeOfDeclaration())
            {
                // The Individual branch matches the default branch except that it leaves out BAA,
                // BAAb and BAAHB in section 1 and BPFAB and BPBF in section 3. Its BSA label is
                // also worded differently from the one in the other branches.
                case DeclarationType.DeclarationIndividual:
        		// The label holds the item code, a tab, the title and a trailing tab. The second
        		// argument is the identifier, built as "P_" followed by the code. Every item in
        		// this file uses the same icon path and passes true as the last argument.
        		_arrayBerakningsbilagor1.Add(new MenuItemDescription("BAT\tAktietransaktioner\t", "P_BAT", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BSA\tSammanställning försäljning av marknadsnoterade aktier\t", "P_BSA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAR\tAvyttring av räntebärande värdepapper\t", "P_BAR", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BSU\tSammanställning över uppskovsbelopp på aktier\t", "P_BSU", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BK10\tUnderbilaga till blankett K10\t", "P_BK10", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BFU\tFörmögenhet och utdelning\t", "P_BFU", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // This BNE label ends without the trailing tab that most other labels in sections
                // 1–8 carry.
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("BNE\tBeräkningsbilaga till NE/NEA (Resultaträkning - Förenklat årsb.)", "P_BNE", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // BRE here and BN6 below share the same title text, so the two entries are told
                // apart only by their code and identifier.
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("BRE\tRäntefördelning och expansionsfond\t", "P_BRE", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("FN6\tFastighetsbilaga N6 - Anläggningsfastigheter\t", "P_FN6", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("BN6\tRäntefördelning och expansionsfond\t", "P_BN6", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("BR\tRäntefördelning från tax 1995\t", "P_BR", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("BJA\tJusterad anskaffningsutgift för handelsbolag\t", "P_BJA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("BRN\tRäntor i näringsverksamhet och privat\t", "P_BRN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // Within a section, entries keep the order in which they are added. Moving a line
                // therefore changes the position of that entry inside its section list.
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BPF\tPeriodiseringsfond\t", "P_BPF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("IXTEREN\tLöne- och avkastningsskatt\t", "P_IXTEREN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BPN\tAvdrag för pensionspremier i näring\t", "P_BPN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BBLS\tLatent skatteskuld\t", "P_BBLS", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BPR\tPrivata kostnader och uttag i rörelsen\t", "P_BPR", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // Sections 4 to 7 each receive only one or two entries in this branch.
                _arrayBerakningsbilagor4.Add(new MenuItemDescription("BJB\tLager i jordbruk\t", "P_BJB", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor4.Add(new MenuItemDescription("BPJ\tPrivata kostnader och uttag i jordbruk\t", "P_BPJ", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor5.Add(new MenuItemDescription("BSK\tSkogskonto/skogsskadekonto\t", "P_BSK", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor5.Add(new MenuItemDescription("BSKA\tSkogsavdrag\t", "P_BSKA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor6.Add(new MenuItemDescription("BBF\tBilförmånsvärde\t", "P_BBF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor7.Add(new MenuItemDescription("BDF\tDelavyttring vid fastighetsförsäljning\t", "P_BDF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // SB1, SB2 and EGEN always go into section 8 in the same order, which gives
                // section 8 identical contents for every declaration type.
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("SB1\tSummeringsbilaga med en beloppskolumn\t", "P_SB1", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("SB2\tSummeringsbilaga med två beloppskolumner\t", "P_SB2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // The EGEN label ends with two tabs instead of one, here and in every other
                // branch.
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("EGEN\tEgen bilaga\t\t", "P_EGEN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                break;

                // Partnership fills only sections 1, 3 and 8 and gets 4, 3 and 3 items. The other
                // six sections of sections 1–8 stay empty but are still appended to the top-level
                // list.
                case DeclarationType.DeclarationPartnership:
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAA\tAvyttring av kapitalplaceringar m.m.\t", "P_BAA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // The label code is "BAAb", but the identifier is uppercased to "P_BAAB". The
                // identifier therefore cannot always be derived from the label text character by
                // character.
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAAb\tUnderbilaga till BAA och BAAHB\t", "P_BAAB", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAAHB\tAvyttring av kapitalplaceringar i HB\t", "P_BAAHB", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAR\tAvyttring av räntebärande värdepapper\t", "P_BAR", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // BPFAB and BPBF are added only in this branch and in the default branch.
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BPFAB\tPeriodiseringsfond - Aktiebolag\t", "P_BPFAB", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BPBF\tPrivatbostadsrättsförening överskott/underskott\t", "P_BPBF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("IXTEREN\tLöne- och avkastningsskatt\t", "P_IXTEREN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("SB1\tSummeringsbilaga med en beloppskolumn\t", "P_SB1", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("SB2\tSummeringsbilaga med två beloppskolumner\t", "P_SB2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("EGEN\tEgen bilaga\t\t", "P_EGEN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                break;

                // Estate adds 7 items to section 1, 4 to section 3, 2 to section 5 and 1 each to
                // sections 6 and 7. Section 2 and section 4 stay empty.
                case DeclarationType.DeclarationEstate:
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAA\tAvyttring av kapitalplaceringar m.m.\t", "P_BAA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAAb\tUnderbilaga till BAA och BAAHB\t", "P_BAAB", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAAHB\tAvyttring av kapitalplaceringar i HB\t", "P_BAAHB", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAT\tAktietransaktioner\t", "P_BAT", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // In this BSA label a tab, not a space, separates "Sammanställning" from the rest
                // of the title. Splitting the label on tabs therefore gives one more field here
                // than for most entries.
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BSA\tSammanställning\taktieförsäljning, marknadsnoterade aktier\t", "P_BSA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAR\tAvyttring av räntebärande värdepapper\t", "P_BAR", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BFU\tFörmögenhet och utdelning\t", "P_BFU", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // Estate's section 3 is Individual's section 3 without BPR.
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BPF\tPeriodiseringsfond\t", "P_BPF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("IXTEREN\tLöne- och avkastningsskatt\t", "P_IXTEREN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BPN\tAvdrag för pensionspremier i näring\t", "P_BPN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BBLS\tLatent skatteskuld\t", "P_BBLS", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // Estate gets both forest items in section 5, while Trust below gets only BSKA.
                _arrayBerakningsbilagor5.Add(new MenuItemDescription("BSK\tSkogskonto/skogsskadekonto\t", "P_BSK", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor5.Add(new MenuItemDescription("BSKA\tSkogsavdrag\t", "P_BSKA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor6.Add(new MenuItemDescription("BBF\tBilförmånsvärde\t", "P_BBF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor7.Add(new MenuItemDescription("BDF\tDelavyttring vid fastighetsförsäljning\t", "P_BDF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("SB1\tSummeringsbilaga med en beloppskolumn\t", "P_SB1", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("SB2\tSummeringsbilaga med två beloppskolumner\t", "P_SB2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("EGEN\tEgen bilaga\t\t", "P_EGEN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                break;

                // Trust adds exactly one item to each of sections 1 and 3 to 7, plus the three
                // shared section 8 items. Section 2 is left empty.
                case DeclarationType.DeclarationTrust:
                // This uses the same tab-separated BSA label text as the Estate and default
                // branches.
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BSA\tSammanställning\taktieförsäljning, marknadsnoterade aktier\t", "P_BSA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("IXTEREN\tLöne- och avkastningsskatt\t", "P_IXTEREN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor4.Add(new MenuItemDescription("BJB\tLager i jordbruk\t", "P_BJB", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor5.Add(new MenuItemDescription("BSKA\tSkogsavdrag\t", "P_BSKA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor6.Add(new MenuItemDescription("BBF\tBilförmånsvärde\t", "P_BBF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor7.Add(new MenuItemDescription("BDF\tDelavyttring vid fastighetsförsäljning\t", "P_BDF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("SB1\tSummeringsbilaga med en beloppskolumn\t", "P_SB1", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("SB2\tSummeringsbilaga med två beloppskolumner\t", "P_SB2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("EGEN\tEgen bilaga\t\t", "P_EGEN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                break;

                // The default branch covers any DeclarationType value not matched above. It adds
                // every item code that any named case adds, within the same sections. For example,
                // section 1 holds BAA, BAAb, BAAHB, BAT, BSA, BAR, BSU, BK10 and BFU, which is 9
                // entries.
                default:
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAA\tAvyttring av kapitalplaceringar m.m.\t", "P_BAA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAAb\tUnderbilaga till BAA och BAAHB\t", "P_BAAB", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAAHB\tAvyttring av kapitalplaceringar i HB\t", "P_BAAHB", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAT\tAktietransaktioner\t", "P_BAT", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BSA\tSammanställning\taktieförsäljning, marknadsnoterade aktier\t", "P_BSA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BAR\tAvyttring av räntebärande värdepapper\t", "P_BAR", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BSU\tSammanställning över uppskovsbelopp på aktier\t", "P_BSU", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BK10\tUnderbilaga till blankett K10\t", "P_BK10", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor1.Add(new MenuItemDescription("BFU\tFörmögenhet och utdelning\t", "P_BFU", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // Section 2 in the default branch has the same seven entries, in the same order,
                // as in the Individual branch.
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("BNE\tBeräkningsbilaga till NE/NEA (Resultaträkning - Förenklat årsb.)", "P_BNE", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("BRE\tRäntefördelning och expansionsfond\t", "P_BRE", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("FN6\tFastighetsbilaga N6 - Anläggningsfastigheter\t", "P_FN6", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("BN6\tRäntefördelning och expansionsfond\t", "P_BN6", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("BR\tRäntefördelning från tax 1995\t", "P_BR", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("BJA\tJusterad anskaffningsutgift för handelsbolag\t", "P_BJA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor2.Add(new MenuItemDescription("BRN\tRäntor i näringsverksamhet och privat\t", "P_BRN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // Section 3 in the default branch holds 7 items. BPFAB and BPBF sit between BPF
                // and IXTEREN, so IXTEREN is at index 3 here. In the Individual branch it is at
                // index 1.
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BPF\tPeriodiseringsfond\t", "P_BPF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BPFAB\tPeriodiseringsfond - Aktiebolag\t", "P_BPFAB", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BPBF\tPrivatbostadsrättsförening överskott/underskott\t", "P_BPBF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("IXTEREN\tLöne- och avkastningsskatt\t", "P_IXTEREN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BPN\tAvdrag för pensionspremier i näring\t", "P_BPN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BBLS\tLatent skatteskuld\t", "P_BBLS", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor3.Add(new MenuItemDescription("BPR\tPrivata kostnader och uttag i rörelsen\t", "P_BPR", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor4.Add(new MenuItemDescription("BJB\tLager i jordbruk\t", "P_BJB", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor4.Add(new MenuItemDescription("BPJ\tPrivata kostnader och uttag i jordbruk\t", "P_BPJ", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor5.Add(new MenuItemDescription("BSK\tSkogskonto/skogsskadekonto\t", "P_BSK", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor5.Add(new MenuItemDescription("BSKA\tSkogsavdrag\t", "P_BSKA", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor6.Add(new MenuItemDescription("BBF\tBilförmånsvärde\t", "P_BBF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor7.Add(new MenuItemDescription("BDF\tDelavyttring vid fastighetsförsäljning\t", "P_BDF", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                // Default sections 4 to 8 repeat the Individual entries exactly, which brings the
                // default total for sections 1–8 to 32.
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("SB1\tSummeringsbilaga med en beloppskolumn\t", "P_SB1", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("SB2\tSummeringsbilaga med två beloppskolumner\t", "P_SB2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayBerakningsbilagor8.Add(new MenuItemDescription("EGEN\tEgen bilaga\t\t", "P_EGEN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
        		break;
        	}
        	
        	// Section 9 is filled after the switch, so these four entries are present for every
        	// declaration type. Here a space, not a tab, separates the code from the title, and
        	// padding follows the title.
        	_arrayBerakningsbilagor9.Add(new MenuItemDescription("BUFH Hyreshusenhet, bostad\t\t", "P_BUFH", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
        	// This label is padded with spaces, while its neighbours are padded with tabs.
        	_arrayBerakningsbilagor9.Add(new MenuItemDescription("BUFI Industrienhet           ", "P_BUFI", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
        	_arrayBerakningsbilagor9.Add(new MenuItemDescription("BUFL Hyreshusenhet, lokal\t\t ", "P_BUFL", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
        	_arrayBerakningsbilagor9.Add(new MenuItemDescription("BUFS Småhusenhet\t\t\t", "P_BUFS", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
        	
        	// Sections are appended in numeric order. Any code that reads _arrayBerakningsbilagor
        	// by index relies on element n holding section n+1.
        	_arrayBerakningsbilagor.Add(_arrayBerakningsbilagor1);
        	_arrayBerakningsbilagor.Add(_arrayBerakningsbilagor2);
        	_arrayBerakningsbilagor.Add(_arrayBerakningsbilagor3);
        	_arrayBerakningsbilagor.Add(_arrayBerakningsbilagor4);
        	_arrayBerakningsbilagor.Add(_arrayBerakningsbilagor5);
        	_arrayBerakningsbilagor.Add(_arrayBerakningsbilagor6);
        	_arrayBerakningsbilagor.Add(_arrayBerakningsbilagor7);
        	_arrayBerakningsbilagor.Add(_arrayBerakningsbilagor8);
        	// This is the ninth and last append, so _arrayBerakningsbilagor always ends with Count
        	// equal to 9 after this method runs, whatever the type.
        	_arrayBerakningsbilagor.Add(_arrayBerakningsbilagor9);
        }
        
	
        /// <summary>
        /// Produces _arrayForberedandeDeklaration as a list holding one section list. Individual
        /// and the default branch get 3 items, Estate gets 1, and Partnership and Trust get none.
        /// </summary>
        public void InitMenuForberedandeDeklaration()
        {
            _arrayForberedandeDeklaration = new ArrayList();
        	// The single section is created before the switch, so the branches that add nothing
        	// still leave an empty list to append.
        	_arrayForberedandeDeklaration1 = new ArrayList();
        	
        	switch (GetTypeOfDeclaration())
            {
                // These labels separate the code from the title with three spaces, not a tab.
                case DeclarationType.DeclarationIndividual:
        		_arrayForberedandeDeklaration1.Add(new MenuItemDescription("KL   Kontrolluppgifter, inkomst av tjänst", "P_KL", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayForberedandeDeklaration1.Add(new MenuItemDescription("FR   Förmögenhet, räntor och utdelningar", "P_FR", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayForberedandeDeklaration1.Add(new MenuItemDescription("RU   Räntor och utdelningar", "P_RU", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                break;
                    
                // The Partnership case adds nothing, so the section stays empty, but it is still
                // appended after the switch.
                case DeclarationType.DeclarationPartnership:
                break;

                // Estate gets only FR. KL and RU are added only for Individual and the default
                // branch.
                case DeclarationType.DeclarationEstate:
                _arrayForberedandeDeklaration1.Add(new MenuItemDescription("FR   Förmögenhet, räntor och utdelningar", "P_FR", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                break;

                // The Trust case also leaves the section empty.
                case DeclarationType.DeclarationTrust:
                break;

                // Any value not matched above gets the same three items as Individual, in the same
                // order.
                default:
                _arrayForberedandeDeklaration1.Add(new MenuItemDescription("KL   Kontrolluppgifter, inkomst av tjänst", "P_KL", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayForberedandeDeklaration1.Add(new MenuItemDescription("FR   Förmögenhet, räntor och utdelningar", "P_FR", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                _arrayForberedandeDeklaration1.Add(new MenuItemDescription("RU   Räntor och utdelningar", "P_RU", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
        		break;
        	}
        	// The section list is appended even when it is empty, so _arrayForberedandeDeklaration
        	// always has Count equal to 1 afterwards. Index 0 is always valid, although that inner
        	// list may have no items.
        	_arrayForberedandeDeklaration.Add(_arrayForberedandeDeklaration1);
        }
    }
}
