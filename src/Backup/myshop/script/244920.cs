/*
 * Drives the retail return sheet: it works out the current shop's type, locks or unlocks controls
 * from it, and fills a new return from an earlier pick sheet. OnAfterFormLoad reads the shop type
 * once into CurShopType, which the row-change handler reads again each time the master row
 * changes. Button2_1_OnButtonClick validates the pick sheet number typed into rsTextEdit2_6,
 * follows it to its shipment, and copies that shipment's header into the master row and its items
 * into DetailDataTable1. Before a check, every live detail row must have a positive quantity, and
 * quantity entry is limited to whole numbers except for goods type 2.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SeltaVo.mySHOP.Data;
using SeltaVo.mySHOP.Forms;

namespace SeltaVo.myShop.Script
{
    /// <summary>
    /// 零售退货单
    /// </summary>
    public class M244920
    {        
        #region 脚本创建的内容(不允许改动)
        // ====================大元件集================
        // 窗体
        private BaseSheetForm myForm;
        // Shop共用数据
        private PublicDefine myValue;
        // 数据连接
        private DataAccess myDB;
        // =========主窗口3=========
        // 底层面板
        private System.Windows.Forms.Panel panelWholeSheet;
        // 详细页面1
        private System.Windows.Forms.Panel panelDetail1;
        // 单据页面(usercontrol1.ascx自动生成)
        private SeltaVo.XmlForm.XmlPanel xmlPanelMain;
        // Grid控件
        private SeltaVo.mySHOP.Forms.RsGrid RsGrid;
        // 分割条(xmlGrid用)
        private DevExpress.XtraEditors.SplitterControl splitter;
        // 详细XML页面
        private SeltaVo.XmlForm.XmlPanel xmlPanelDetail1;
        // 上下分割符4
        private DevExpress.XtraEditors.SplitterControl splitter3;
        // 详细页面2
        private System.Windows.Forms.Panel panelDetail3;
        // 上下分割符3
        private DevExpress.XtraEditors.SplitterControl splitter2;
        // 详细页面3
        private System.Windows.Forms.Panel panelDetail2;
        // 上下分割符2
        private DevExpress.XtraEditors.SplitterControl splitterMain;
        // 单据页面(设计产生)
        private SeltaVo.XmlForm.XmlPanel xmlSheetPanel;
        // 聚焦框(无显示)
        private System.Windows.Forms.TextBox FocuseBox;
        // ==========主窗口2========
        // 按钮2_1-提货单号
        private SeltaVo.mySHOP.Forms.RsButton Button2_1;
        // 表3_1-收货员号
        private SeltaVo.mySHOP.Forms.RsLookUpEdit2 rsLookUp2Edit2_2;
        // 表2_1-出货经办人工号
        private SeltaVo.mySHOP.Forms.RsLookUpEdit2 rsLookUp2Edit2_1;
        // 表3_11-送货地点
        private SeltaVo.mySHOP.Forms.RsTextEdit rsTextEdit2_11;
        // 表3_10-到货地点
        private SeltaVo.mySHOP.Forms.RsTextEdit rsTextEdit2_10;
        // 表3_9-出货店号
        private SeltaVo.mySHOP.Forms.RsTextEdit rsTextEdit2_9;
        // 表3_8-订货会号
        private SeltaVo.mySHOP.Forms.RsTextEdit rsTextEdit2_8;
        // 表2_7-审核人员号
        private SeltaVo.mySHOP.Forms.RsTextEdit rsTextEdit2_7;
        // 表2_3-审核日期
        private SeltaVo.mySHOP.Forms.RsDateEdit rsDateEdit2_3;
        // 表1_6-提货工号
        private SeltaVo.mySHOP.Forms.RsTextEdit rsTextEdit2_6;
        // 表1_5-提货联系人
        private SeltaVo.mySHOP.Forms.RsTextEdit rsTextEdit2_5;
        // 横行-总条码-Decoration1
        private DevExpress.XtraEditors.PanelControl panel2_1;
        // 表1_4-提货单号
        private SeltaVo.mySHOP.Forms.RsTextEdit rsTextEdit2_4;
        // 表1_3-退货日期
        private SeltaVo.mySHOP.Forms.RsDateEdit rsDateEdit2_2;
        // 表1_2-调出单号
        private SeltaVo.mySHOP.Forms.RsTextEdit rsTextEdit2_3;
        // 表1_1-退货日期
        private SeltaVo.mySHOP.Forms.RsDateEdit rsDateEdit2_1;
        // 表1_5-合同号
        private SeltaVo.mySHOP.Forms.RsTextEdit rsTextEdit2_2;
        // 表2_5-入货单号
        private SeltaVo.mySHOP.Forms.RsTextEdit rsTextEdit2_1;
        // 下拉svip
        private SeltaVo.mySHOP.Forms.RsComboBoxEdit rsComboBoxEdit2_2;
        // 下拉flag
        private SeltaVo.mySHOP.Forms.RsComboBoxEdit rsComboBoxEdit2_1;
        // ==========主窗口1========
        // Dock Bar
        private DevExpress.XtraBars.BarDockControl BarDockControl;
        // 功能(子菜单)
        private DevExpress.XtraBars.BarButtonItem btnFunc;
        // 新增
        private DevExpress.XtraBars.BarButtonItem btnNew;
        // 删除
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        // 取消
        private DevExpress.XtraBars.BarButtonItem btnUndo;
        // 全部还原
        private DevExpress.XtraBars.BarButtonItem btnUndoAll;
        // 保存
        private DevExpress.XtraBars.BarButtonItem btnSave;
        // 过滤
        private DevExpress.XtraBars.BarButtonItem btnFilter;
        // 导出数据
        private DevExpress.XtraBars.BarButtonItem btnExport;
        // 打印(对话框)
        private DevExpress.XtraBars.BarButtonItem btnPrint;
        // 快速打印
        private DevExpress.XtraBars.BarButtonItem btnQuickPrint;
        // 保存并新增
        private DevExpress.XtraBars.BarButtonItem btnSaveAndNew;
        // 打印设置
        private DevExpress.XtraBars.BarButtonItem btnPrintSet;
        // 离开
        private DevExpress.XtraBars.BarButtonItem btnClose;
        // 批量修改
        private DevExpress.XtraBars.BarButtonItem btnBatchModify;
        // 数据导入
        private DevExpress.XtraBars.BarButtonItem btnDataImport;
        // 快速录入
        private DevExpress.XtraBars.BarButtonItem btnQuickInput;
        // 快速修改
        private DevExpress.XtraBars.BarButtonItem btnQuickModify;
        // 复制(子菜单)
        private DevExpress.XtraBars.BarSubItem btnCopy;
        // 粘帖
        private DevExpress.XtraBars.BarButtonItem btnPaste;
        // 上一个
        private DevExpress.XtraBars.BarButtonItem btnPrev;
        // 下一个
        private DevExpress.XtraBars.BarButtonItem btnNext;
        // 新增(单据)
        private DevExpress.XtraBars.BarButtonItem btnNewSheet;
        // 删除(单据)
        private DevExpress.XtraBars.BarButtonItem btnDelSheet;
        // 查找(单据)
        private DevExpress.XtraBars.BarButtonItem btnFindSheet;
        // 审核
        private DevExpress.XtraBars.BarButtonItem btnCheck;
        // 取消审核
        private DevExpress.XtraBars.BarButtonItem btnCheck2;
        #endregion

        //-----------------------private define variable---------------------------
        int CurShopType=0;
        //---------------------------main entry-----------------------------------           

        private void OnAfterFormLoad(object sender, EventArgs e)
        {            
            // Single quotes in the shop ID are doubled so the value stays inside the SQL string
            // literal.
            object shoptype=myForm.GetSQLValue("select shoptype from shop where shopid='"+myValue.CurrentShopID.Replace("'", "''")+"'");
            // A null result leaves CurShopType at 0, so none of the shop-type rules below apply.
            if (shoptype != null) CurShopType = Convert.ToInt32(shoptype);
            // Types 12 and 22 lose both inserting and checking for the whole session, because this
            // runs once per form load.
            if (CurShopType==12 || CurShopType==22)//联营店不能新增单据
            {
                myForm.CanInsert = false;
                myForm.CanCheck = false;
            }
            // The pick-sheet button starts locked; only Master_OnNewRecord and
            // Master_OnAfterRowChanged change it afterwards.
            this.Button2_1.ReadOnly = true;//不能编辑
           
        }

        /// <summary>
        /// Stops the check at the first live detail row whose qty is zero or negative, so a return
        /// with an emptied line cannot be checked.
        /// </summary>
        private void OnBeforeCheck1(object sender, ConfirmEventArgs e)
        {                
            // Deleted rows are skipped because reading a field of a deleted DataRow throws.
            foreach(DataRow r in myForm.DetailDataTable1.Rows)
                if (r.RowState != DataRowState.Deleted && Convert.ToDouble(r["qty"]) <= 0)
                {
                    // Cancel plus ErrorMessage reports the first offending goods ID only; later
                    // bad rows are not listed.
                    e.Cancel = true;
                    e.ErrorMessage = "商品[" + r["goodsid"].ToString() + "]的退货数量为0，不能审核！";                    
                    return;
                }
        }

        //--------------------------------master--------------------------------------------
        // 按钮
        private void Master_OnNewRecord(object sender, SeltaVo.mySHOP.Data.NewRecordEventArgs e)
        {
            // A new master record unlocks the button so a pick sheet can be loaded; the row-change
            // handler may lock it again.
            this.Button2_1.ReadOnly = false;
        }

        /// <summary>
        /// Runs on each master row change and resets control locks from the row's flag and
        /// CurShopType.
        /// </summary>
        private void Master_OnAfterRowChanged(object sender, SeltaVo.mySHOP.Data.RowChangedEventArgs e)
        {

            // The button is usable only when flag is "0" and the shop type is 11, and even then
            // only if the form allows editing; for example, flag "1" in a type 11 shop locks it.
            if (e.Row["flag"].ToString() == "0" && CurShopType == 11)
                this.Button2_1.ReadOnly = !myForm.CanEdit;
            else
                this.Button2_1.ReadOnly = true;

            // Types 12 and 22 also lose the pick sheet number, refsheetid and detail qty,
            // reapplied on every row change.
            if (CurShopType == 12 || CurShopType == 22)
            {
                rsTextEdit2_6.ReadOnly = true;//提货单号不可输入
                myForm.SetMasterFieldReadOnly("refsheetid", true);//合同号
                myForm.SetDetail1FieldReadOnly("qty", true);//退货数量//数量不可修改
            }
        }

        private void Button2_1_OnButtonClick(object sender, EventArgs e)
        {                        
            // An empty pick sheet number makes the click do nothing, with no message.
            if (rsTextEdit2_6.EditValue.Length == 0) 
                return;
            string strPickSheetID = rsTextEdit2_6.EditValue;
            // The escaped copy goes into SQL; the raw value is kept for the error messages.
            string strSafePickSheetID = strPickSheetID.Replace("'", "''");

            string strSQL = "select sheetid from salepick where sheetid='" + strSafePickSheetID + "'";
            // The pick sheet must exist in salepick before its shipment is looked up.
            if (myForm.GetSQLValue(strSQL) == null )
                throw new Exception("不存在此提货单["+strPickSheetID+"]！");

            // 查找
            strSQL = "select * from saleship where refsheetid='" + strSafePickSheetID + "'";
            // A shipment whose refsheetid is the pick sheet must exist, otherwise the pick sheet
            // counts as not yet shipped.
            DataSet ds = myForm.ExecDataSet(strSQL);                    
            if (ds.Tables[0].Rows.Count == 0)
                throw new Exception("该提货单还未出货，请重新输入！");
            // When several shipments match, only the first returned row is used for all later
            // steps.
            string shipsheetid = Convert.ToString(ds.Tables[0].Rows[0]["sheetid"]);
            string strShipSheetIDLiteral = shipsheetid.Replace("'", "''");
            string strShopIDLiteral = myValue.CurrentShopID.Replace("'", "''");

            // Rejects a shipment that already has a return, first among unchecked returns
            // (saleshipret0), then among checked ones (saleshipret), so one shipment gets at most
            // one return through this button.
            strSQL = "select sheetid from saleshipret0 where shipsheetid='" + strShipSheetIDLiteral + "'";
            if (myForm.GetSQLValue(strSQL) != null)
                throw new Exception("该提货单已做过退货单(未审核)，请重新输入！");
            strSQL = "select sheetid from saleshipret where shipsheetid='" + strShipSheetIDLiteral + "'";
            if (myForm.GetSQLValue(strSQL) != null)
                throw new Exception("该提货单已做过退货单(已审核)，请重新输入！");

            // The shipment's outgoing shop must be the current shop, compared against the
            // unescaped shop ID.
            string outshopid = Convert.ToString(ds.Tables[0].Rows[0]["outshopid"]);
            if (outshopid != myValue.CurrentShopID)
                throw new Exception("该单据的出货店号不等于本店号！");

            // 获取
            myForm.MasterTableRow["shipsheetid"] = shipsheetid;
            // Header fields are copied straight from the shipment row into the master row, nulls
            // included.
            myForm.MasterTableRow["refsheetid"] = ds.Tables[0].Rows[0]["refsheetid"];
            myForm.MasterTableRow["outshopid"] = ds.Tables[0].Rows[0]["outshopid"];
            myForm.MasterTableRow["saleshopid"] = ds.Tables[0].Rows[0]["saleshopid"];
            myForm.MasterTableRow["saledate"] = ds.Tables[0].Rows[0]["saledate"];
            myForm.MasterTableRow["posid"] = ds.Tables[0].Rows[0]["posid"];
            myForm.MasterTableRow["cashierid"] = ds.Tables[0].Rows[0]["cashierid"];
            myForm.MasterTableRow["listno"] = ds.Tables[0].Rows[0]["listno"];
            myForm.MasterTableRow["PickDate"] = ds.Tables[0].Rows[0]["PickDate"];
            myForm.MasterTableRow["consignee"] = ds.Tables[0].Rows[0]["consignee"];
            myForm.MasterTableRow["Dman"] = ds.Tables[0].Rows[0]["Dman"];

            // Items join goods for barcode and name, and left join place restricted to the current
            // shop, so an item without a place there keeps a null placename; money is qty times
            // price, e.g. qty 3 at price 10 gives 30.
            strSQL = "SELECT t1.sheetid,t1.goodsid,t2.barcode,t2.goodslname,t1.CategoryID,t1.placeid,t3.placename as placename,t1.saleprice,t1.price,t1.qty*t1.price as money,t1.qty,t1.SaleTaxrate "
                 +" FROM saleshipitem t1 join goods t2 on t1.goodsid=t2.goodsid "
                 +" left join place t3 on t1.placeid=t3.placeid and t3.shopid='"+strShopIDLiteral+"'"
                 +" WHERE t1.sheetid='" + strShipSheetIDLiteral + "'";

            DataSet ds1 = myForm.ExecDataSet(strSQL);

            // 获取明细数据
            myForm.DisableControls();
            // The try/finally makes EnableControls run even if filling the detail rows throws, so
            // the form is not left disabled.
            try
            {
                // Deletes from the last index down because deleting a newly added row removes it
                // from the collection, which would shift the indexes of a forward loop.
                for (int i = myForm.DetailDataTable1.Rows.Count - 1; i >= 0; i--) // 清空
                    myForm.DetailDataTable1.Rows[i].Delete();

                // With no shipment items the detail table is left empty after the clear.
                if (ds1.Tables[0].Rows.Count != 0)
                {
                    foreach (DataRow r in ds1.Tables[0].Rows)
                    {
                        DataRow newRow = myForm.DetailDataTable1.NewRow();
                        // The row is attached to the table before its fields are set, so each
                        // assignment is a change to a row already in DetailDataTable1.
                        myForm.DetailDataTable1.Rows.Add(newRow);                        
                        newRow["goodsid"] = r["goodsid"];
                        newRow["barcode"] = r["barcode"];
                        newRow["goodslname"] = r["goodslname"];
                        newRow["CategoryID"] = r["CategoryID"];
                        newRow["placeid"] = r["placeid"];
                        newRow["placename"] = r["placename"];
                        newRow["saleprice"] = r["saleprice"];
                        newRow["price"] = r["price"];
                        // The return qty starts as the full shipped quantity; the user may lower
                        // it before checking.
                        newRow["qty"] = r["qty"];
                        newRow["SaleTaxrate"] = r["SaleTaxrate"];
                        // outqty keeps the shipped quantity and pvalue the shipped value, separate
                        // from the editable qty.
                        newRow["outqty"] = r["qty"];
                        newRow["pvalue"] = r["money"];
                    }
                }
            }
            finally
            {
                // Paired with the DisableControls call made before the try.
                myForm.EnableControls();
            }
        }


        // 确保非称重商品输入的必须是整数
        private void Detail1_qty_OnSetText(object sender, SetTextEventArgs e)
        {
            // Looks up the goods type for the row's goodsid each time a quantity is set, escaping
            // quotes in the ID.
            object goodstypeid = myForm.GetSQLValue("select goodstypeid from goods where goodsid='" + Convert.ToString(e.Row["goodsid"]).Replace("'", "''") + "'");
            // Goods not found in the goods table skip the whole-number rule.
            if (goodstypeid == null) return;
            // For goods types other than 2, a value with a fractional part such as 2.5 is
            // rejected, while 3 passes because its int and decimal forms are equal.
            if ((Convert.ToInt32(goodstypeid)!=2)
                && (Convert.ToInt32(e.ProposedValue) != Convert.ToDecimal(e.ProposedValue)))
                throw new Exception("非称重商品不能输入小数!");            
        }
    }
}
