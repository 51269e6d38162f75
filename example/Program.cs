// 示例：代替 mySHOP 主程序，为门店 SHOPID 打开零售退货单。用法：Example.exe SHOPID
using System;
using System.Windows.Forms;
using SeltaVo.mySHOP.Forms;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        // args[0] is the shop ID; running with no argument throws.
        Application.Run(SheetHost.Open(typeof(SeltaVo.myShop.Script.M244920), args[0]));
    }
}
