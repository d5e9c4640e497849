/*
 * Holds eight string values that describe an imported file and its company data. Each value sits
 * in a public field with a property that reads and writes that same field. No checks or
 * conversions are done.
 */
namespace WinSkatt.Guides.Ny
{
    public class GuideSieImport
    {
        /// <summary>
        /// These fields are public, so code can bypass the properties and still change the same
        /// values.
        /// </summary>
        public string filnamn;
        public string orgnr;
        public string namn;
        public string fildatum;
        public string rakenAr;
        public string filePath;
        public string sieniva;
        public string kontoplanTyp;

        public string Filnamn
        {
            get { return filnamn; }
            set { filnamn = value; }
        }

        public string Orgnr
        {
            get { return orgnr; }
            set { orgnr = value; }
        }

        public string Namn
        {
            get { return namn; }
            set { namn = value; }
        }

        public string Fildatum
        {
            get { return fildatum; }
            set { fildatum = value; }
        }

        public string Räkenår
        {
            get { return rakenAr; }
            set { rakenAr = value; }
        }

        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        public string SIEnivå
        {
            get { return sieniva; }
            set { sieniva = value; }
        }

        public string KontoplanTyp
        {
            get { return kontoplanTyp; }
            set { kontoplanTyp = value; }
        }

        /// <summary>
        /// Leaves every field null until it is set through its field or property.
        /// </summary>
        public GuideSieImport()
        {
        }
    }
}
