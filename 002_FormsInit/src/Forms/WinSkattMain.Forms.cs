using System.Data;
using System.Windows.Controls;
using CoreDataBase;

namespace WinSkattMainClass
{
    /// <summary>
    /// Members of the main class that only form classes call (P_1_1, P_FTGSBASUPPG_1), written from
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

        /// <summary>
        /// Fills the handler combo box with the initials of the client register's handlers and
        /// selects the given initials, or else keeps the box's current choice when it is still in
        /// the list; selectedInitials gets the choice ("" when none).
        /// </summary>
        public void SetHandlaggare(ref ComboBox comboBox, ref string selectedInitials, string initials)
        {
            string choice = initials != "" ? initials : (comboBox.SelectedItem as string ?? "");
            comboBox.Items.Clear();
            DataTable handlaggare = DataBase.GetHandlaggareList();
            if (handlaggare != null)
            {
                foreach (DataRow row in handlaggare.Rows)
                {
                    comboBox.Items.Add(row[0].ToString());
                }
            }
            comboBox.SelectedItem = comboBox.Items.Contains(choice) ? choice : null;
            selectedInitials = comboBox.SelectedItem as string ?? "";
        }

        /// <summary>
        /// Writes whether the client is noted in the client register (NoterasIWinKlient, "1" or
        /// "0") on the client's row for this program, as saving the basic data does.
        /// </summary>
        public void SetCommunicationWithKlient(string personalNo, string noted)
        {
            DataRow appDataRow = DataBase.GetAppData(personalNo, "winskatt");
            if (appDataRow != null)
            {
                appDataRow["NoterasIWinKlient"] = noted;
                DataBase.SetAppData(appDataRow);
            }
        }

        /// <summary>
        /// Whether the number is a physical person's (a personal number, declaration type P1).
        /// </summary>
        public bool GetIsFysiker(string number)
        {
            return GetTypeOfDeclaration(number) == DeclarationType.P1;
        }
    }
}
