namespace WinSkattMainClass
{
    /// <summary>
    /// Members of the main class that only form classes call (P_1_1), written from
    /// those calls.
    /// </summary>
    public partial class WinSkattMain
    {
        /// <summary>
        /// The text shown for a name of the program's texts; a name without a text is returned as
        /// it is. The link menus of the other forms write the same texts out ("Skapa ny bilaga
        /// K10", "Gå till bilaga K10").
        /// </summary>
        public string GetN(string name)
        {
            switch (name)
            {
                case "WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew":
                    return "Skapa ny bilaga";
                case "WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm":
                    return "Gå till bilaga";
                case "WinSkattMain.Skattskyldighet.Dodsbo":
                    return "Dödsbo";
            }
            return name;
        }

        /// <summary>
        /// The taxpayer's status as text: an estate (dödsbo) when a year of death is given in the
        /// basic data (BasInfo.DodsAr, which the import sets from the client's civil status),
        /// otherwise empty.
        /// </summary>
        public string GetCivilStand(bool thisYear)
        {
            return BasInfo.DodsAr != 0 ? GetN("WinSkattMain.Skattskyldighet.Dodsbo") : "";
        }
    }
}
