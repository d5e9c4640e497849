/*
 * Holds one menu entry's label, name, small image string and enabled flag, all set by the
 * constructor and changeable afterward.
 */
namespace CoreMain
{
    /// <summary>
    /// Menu Item Description
    /// </summary>
    public class MenuItemDescription
    {
        /// <summary>
        /// ImageS goes into ImageSSmall; leaving out isEnabled makes the entry enabled.
        /// </summary>
        public MenuItemDescription(string Label, string Name, string ImageS, bool isEnabled = true)
        {
            
            this.Label = Label;
            this.Name = Name;
            this.ImageSSmall = ImageS;
            this.IsEnabled = isEnabled;
        }

        public string Label { get; set; }

        public string Name { get; set; }

        public string ImageSSmall { get; set; }

        public bool IsEnabled { get; set; }
    }
}
