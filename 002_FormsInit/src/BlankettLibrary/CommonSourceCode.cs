using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Forms;
using DBUtils;
using CoreMain;

namespace BlankettLibrary
{
}
