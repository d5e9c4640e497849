using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Forms;
using CoreMain;

namespace BlankettLibrary
{
}
