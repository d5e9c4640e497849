/*
 * Declares two enums nested in the window class, next to an empty static constructor.
 */
namespace SkatteberakningMain
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for Skatteberakning.xaml
    /// </summary>
    public partial class Skatteberakning : Window
    {
        static Skatteberakning()
        {
        }

        public enum DebiteringsForteckning { None, Debitering2012, Debitering2013};

        /// <summary>
        /// Numbering starts at 1, so None is 9, and the default value 0 matches no member.
        /// </summary>
        public enum TypeOfBerakning { Fysiker = 1, FysikerNY, Aktiebolag, AktiebolagNY, Stiftelse, StiftelseNY, Handelsbolag, HandelsbolagNY, None };
    }
}
