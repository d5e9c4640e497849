/*
 * Declares two DataGrid subclasses that add nothing to the base grid.
 */
using System.Windows;
using System.Windows.Controls;

namespace GeneralFormsInit
{
    public class P_SPECIFIKATION_1_DataGrid : DataGrid
    {
    }

    public class P_K4_1_DataGrid : DataGrid
    {
    }
}
