// 替身(stand-in)：代替 mySHOP 的窗体部分(SeltaVo.mySHOP.Forms、SeltaVo.XmlForm)。
// 单据窗体的主表是 saleshipret0 的单据，明细1 是当前单据在 saleshipretitem0 里的行；都不保存。
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SeltaVo.mySHOP.Data;

namespace SeltaVo.XmlForm
{
    public class XmlPanel : Panel { }
}

namespace SeltaVo.mySHOP.Forms
{
    public class RsGrid : DataGridView { }
    public class RsLookUpEdit2 : ComboBox { }
    public class RsDateEdit : DateTimePicker { }
    public class RsComboBoxEdit : ComboBox { }

    public class RsTextEdit : TextBox
    {
        public string EditValue { get { return Text; } set { Text = value; } }
    }

    public class RsButton : Button
    {
        public event EventHandler OnButtonClick;

        // 只读的按钮不能点击
        public bool ReadOnly { get { return !Enabled; } set { Enabled = !value; } }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (OnButtonClick != null) OnButtonClick(this, e);
        }
    }

    public class BaseSheetForm : Form
    {
        public event EventHandler OnAfterFormLoad;
        public event EventHandler<NewRecordEventArgs> OnNewRecord;
        public event EventHandler<RowChangedEventArgs> OnAfterRowChanged;
        public event EventHandler<ConfirmEventArgs> OnBeforeCheck1;
        // 明细1 各字段的 OnSetText
        public Dictionary<string, EventHandler<SetTextEventArgs>> Detail1SetText = new Dictionary<string, EventHandler<SetTextEventArgs>>();
        public DataTable DetailDataTable1;
        private DataAccess myDB;
        private BindingSource master = new BindingSource();
        private DataGridView sheets = new DataGridView { Name = "Sheets", Dock = DockStyle.Top, Height = 160, AllowUserToAddRows = false };
        private RsGrid lines = new RsGrid { Name = "RsGrid", Dock = DockStyle.Fill, AllowUserToAddRows = false };
        private Button btnNew = new Button { Name = "btnNew", Text = "新增", Height = 30 }, btnCheck = new Button { Name = "btnCheck", Text = "审核", Height = 30 };
        private Label status = new Label { Name = "Status", Dock = DockStyle.Bottom };
        private bool filling;

        public BaseSheetForm(DataAccess db)
        {
            myDB = db;
            Text = "零售退货单";
            Width = 960;
            Height = 600;
            master.DataSource = ExecDataSet("select * from saleshipret0 order by sheetid").Tables[0];
            DetailDataTable1 = ExecDataSet("select * from saleshipretitem0 where false").Tables[0];
            sheets.DataSource = master;
            lines.DataSource = DetailDataTable1;
            master.CurrentChanged += RowChanged;
            DetailDataTable1.ColumnChanging += (sender, e) =>
            {
                EventHandler<SetTextEventArgs> handler;
                if (!filling && Detail1SetText.TryGetValue(e.Column.ColumnName, out handler))
                    handler(this, new SetTextEventArgs { Row = e.Row, ProposedValue = e.ProposedValue });
            };
            lines.DataError += (sender, e) => status.Text = e.Exception.Message;
            Application.ThreadException += (sender, e) => status.Text = e.Exception.Message;
            btnNew.Click += NewSheet;
            btnCheck.Click += Check;
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            bar.Controls.AddRange(new Control[] { btnNew, btnCheck, new Label { Text = "提货单号", AutoSize = true, Padding = new Padding(0, 6, 0, 0) },
                new RsTextEdit { Name = "rsTextEdit2_6" }, new RsButton { Name = "Button2_1", Text = "提货", Height = 30 } });
            Controls.AddRange(new Control[] { lines, sheets, bar, status });
        }

        public bool CanInsert { get { return btnNew.Enabled; } set { btnNew.Enabled = value; } }
        public bool CanCheck { get { return btnCheck.Enabled; } set { btnCheck.Enabled = value; } }
        // 编辑权限
        public bool CanEdit { get { return true; } }
        public DataRow MasterTableRow { get { return ((DataRowView)master.Current).Row; } }

        public object GetSQLValue(string sql) { return myDB.GetSQLValue(sql); }
        public DataSet ExecDataSet(string sql) { return myDB.ExecDataSet(sql); }
        public void SetMasterFieldReadOnly(string field, bool readOnly) { sheets.Columns[field].ReadOnly = readOnly; }
        public void SetDetail1FieldReadOnly(string field, bool readOnly) { lines.Columns[field].ReadOnly = readOnly; }

        // 脚本填表时停用控件和字段事件
        public void DisableControls()
        {
            filling = true;
            Enabled = false;
        }

        public void EnableControls()
        {
            filling = false;
            Enabled = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (OnAfterFormLoad != null) OnAfterFormLoad(this, e);
            RowChanged(this, e);
        }

        private void RowChanged(object sender, EventArgs e)
        {
            if (master.Current == null)
                return;
            // 读入当前单据已存的明细
            filling = true;
            DetailDataTable1.Clear();
            DetailDataTable1.Merge(ExecDataSet("select * from saleshipretitem0 where sheetid='" + Convert.ToString(MasterTableRow["sheetid"]).Replace("'", "''") + "'").Tables[0]);
            filling = false;
            if (OnAfterRowChanged != null)
                OnAfterRowChanged(this, new RowChangedEventArgs { Row = MasterTableRow });
        }

        private void NewSheet(object sender, EventArgs e)
        {
            DataTable sheetTable = (DataTable)master.DataSource;
            sheetTable.Rows.Add(sheetTable.NewRow());
            master.MoveLast();
            if (OnNewRecord != null) OnNewRecord(this, new NewRecordEventArgs());
        }

        private void Check(object sender, EventArgs e)
        {
            ConfirmEventArgs confirm = new ConfirmEventArgs();
            if (OnBeforeCheck1 != null) OnBeforeCheck1(this, confirm);
            status.Text = confirm.Cancel ? confirm.ErrorMessage : "单据已审核";
        }
    }
}
