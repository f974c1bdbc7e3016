// Stand-in for the MaterialSkin control library, which no package registry here serves: plain
// Windows Forms controls with only the members MeltaNor's forms set.
using System.Drawing;
using System.Windows.Forms;

namespace MaterialSkin
{
    public enum MouseState
    {
        HOVER,
        DOWN,
        OUT
    }
}

namespace MaterialSkin.Controls
{
    public class MaterialSingleLineTextField : TextBox
    {
        public int Depth { get; set; }
        public string Hint { get; set; } = "";
        public MouseState MouseState { get; set; }
    }

    public class MaterialRaisedButton : Button
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
        public bool Primary { get; set; }
    }

    public class MaterialCheckBox : CheckBox
    {
        public int Depth { get; set; }
        public Point MouseLocation { get; set; }
        public MouseState MouseState { get; set; }
        public bool Ripple { get; set; }
    }

    public class MaterialContextMenuStrip : ContextMenuStrip
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }
}
