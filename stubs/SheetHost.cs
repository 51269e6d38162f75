// 替身(stand-in)：代替 mySHOP 打开单据的部分：建窗体和脚本，按名字或类型设脚本的字段，按名字绑定脚本的处理函数。
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SeltaVo.mySHOP.Data;

namespace SeltaVo.mySHOP.Forms
{
    public static class SheetHost
    {
        public static BaseSheetForm Open(Type scriptType, string shopID)
        {
            DataAccess db = new DataAccess();
            BaseSheetForm form = new BaseSheetForm(db);
            object[] parts = { form, new PublicDefine { CurrentShopID = shopID }, db };
            object script = Activator.CreateInstance(scriptType);
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly;
            // 字段：同名的控件，或同类型的大元件
            foreach (FieldInfo field in scriptType.GetFields(flags))
            {
                object part = form.Controls.Find(field.Name, true).FirstOrDefault(field.FieldType.IsInstanceOfType)
                    ?? parts.FirstOrDefault(field.FieldType.IsInstanceOfType);
                if (part != null) field.SetValue(script, part);
            }
            // 处理函数：OnX、Master_OnX 接窗体的事件，<控件>_OnX 接控件的事件，Detail1_<字段>_OnSetText 接明细字段
            foreach (MethodInfo method in scriptType.GetMethods(flags))
            {
                int eventStart = method.Name.LastIndexOf("_On") + 1;
                string owner = method.Name.Substring(0, Math.Max(eventStart - 1, 0));
                if (owner.StartsWith("Detail1_"))
                {
                    form.Detail1SetText[owner.Substring(8)] = (EventHandler<SetTextEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<SetTextEventArgs>), script, method);
                    continue;
                }
                object source = owner == "" || owner == "Master" ? form : form.Controls.Find(owner, true).FirstOrDefault();
                EventInfo ev = source == null ? null : source.GetType().GetEvent(method.Name.Substring(eventStart));
                if (ev != null) ev.AddEventHandler(source, Delegate.CreateDelegate(ev.EventHandlerType, script, method));
            }
            return form;
        }
    }
}
