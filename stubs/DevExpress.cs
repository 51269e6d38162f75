// 替身(stand-in)：代替 DevExpress 的 WinForms 套件，只有脚本声明的类。
namespace DevExpress.XtraEditors
{
    public class SplitterControl : System.Windows.Forms.Splitter { }
    public class PanelControl : System.Windows.Forms.Panel { }
}

namespace DevExpress.XtraBars
{
    public class BarDockControl : System.Windows.Forms.Control { }
    /// <summary>
    /// Empty here, while DevExpress's BarButtonItem has its own members such as ItemClick.
    /// </summary>
    public class BarButtonItem : System.Windows.Forms.ToolStripButton { }
    public class BarSubItem : System.Windows.Forms.ToolStripDropDownButton { }
}
