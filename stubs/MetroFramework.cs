// Stand-in for the MetroFramework (MetroModernUI) control library, which no package registry here
// serves: plain Windows Forms controls with only the members MeltaNor's forms set.
using System.Drawing;
using System.Windows.Forms;

namespace MetroFramework
{
    public enum MetroColorStyle
    {
        Default,
        Black,
        White,
        Silver,
        Blue,
        Green,
        Lime,
        Teal,
        Orange,
        Brown,
        Pink,
        Magenta,
        Purple,
        Red,
        Yellow
    }

    public enum MetroThemeStyle
    {
        Default,
        Light,
        Dark
    }
}

namespace MetroFramework.Forms
{
    /// <summary>
    /// An empty body: a plain bordered Form, unlike MetroForm, which draws its own borderless
    /// frame.
    /// </summary>
    public class MetroForm : Form
    {
    }
}

namespace MetroFramework.Controls
{
    public enum MetroLabelWeight
    {
        Light,
        Regular,
        Bold
    }

    public enum MetroTextBoxSize
    {
        Small,
        Medium,
        Tall
    }

    public class MetroButton : Button
    {
        public MetroColorStyle Style { get; set; }
        public MetroThemeStyle Theme { get; set; }
        public bool UseSelectable { get; set; }
    }

    public class MetroComboBox : ComboBox
    {
        public bool UseSelectable { get; set; }
    }

    public class MetroTabControl : TabControl
    {
        public bool UseSelectable { get; set; }
    }

    public class MetroTabPage : TabPage
    {
        public bool HorizontalScrollbarBarColor { get; set; }
        public bool HorizontalScrollbarHighlightOnWheel { get; set; }
        public int HorizontalScrollbarSize { get; set; }
        public bool VerticalScrollbarBarColor { get; set; }
        public bool VerticalScrollbarHighlightOnWheel { get; set; }
        public int VerticalScrollbarSize { get; set; }
    }

    public class MetroLabel : Label
    {
        public MetroLabelWeight FontWeight { get; set; }
    }

    public class MetroTextBox : TextBox
    {
        public MetroButton CustomButton { get; } = new MetroButton();
        public MetroTextBoxSize FontSize { get; set; }
        public bool UseSelectable { get; set; }
        public Color WaterMarkColor { get; set; }
        public Font WaterMarkFont { get; set; }
    }
}
