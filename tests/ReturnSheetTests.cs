// 零售退货单的各项功能，经 mySHOP 替身打开，数据是 db/sample.sql
using System;
using System.Data;
using System.Windows.Forms;
using SeltaVo.myShop.Script;
using SeltaVo.mySHOP.Forms;
using Xunit;

/// <summary>
/// Each test opens the return sheet through SheetHost with script M244920, works it through named
/// controls and the form's public members, and checks fields, read-only flags and the Status label.
/// </summary>
public class ReturnSheetTests : IDisposable
{
    /// <summary>
    /// Holds the form from the latest Open; Open disposes the previous one first, so a test that
    /// reopens keeps one live form for Dispose.
    /// </summary>
    private BaseSheetForm form;

    public void Dispose() { form.Dispose(); }

    private BaseSheetForm Open(string shopID)
    {
        if (form != null) form.Dispose();
        form = SheetHost.Open(typeof(M244920), shopID);
        // Showing raises Load, so the script's OnAfterFormLoad and the first RowChanged have run
        // before any assert.
        form.Show();
        return form;
    }

    /// <summary>
    /// Searches nested controls by Name; with no match the [0] index throws
    /// IndexOutOfRangeException.
    /// </summary>
    private T Find<T>(string name) where T : Control { return (T)form.Controls.Find(name, true)[0]; }

    /// <summary>
    /// PerformClick raises Click only when the button can be selected, so a disabled or read-only
    /// button does nothing here.
    /// </summary>
    private void Click(string name) { Find<Button>(name).PerformClick(); }

    // 选中单据列表的第 row 行：0 是 R1(已审核)，1 是 R2(未审核)
    private void Select(int row)
    {
        DataGridView sheets = Find<DataGridView>("Sheets");
        // Moving the current cell moves the shared BindingSource, whose CurrentChanged reloads
        // that sheet's saved items and raises OnAfterRowChanged.
        sheets.CurrentCell = sheets.Rows[row].Cells[0];
    }

    // 按提货单号提货
    private void PickUp(string pickSheetID)
    {
        Find<RsTextEdit>("rsTextEdit2_6").EditValue = pickSheetID;
        // Button2_1 is an RsButton, so the click also raises OnButtonClick, where SheetHost binds
        // a script method named Button2_1_OnButtonClick if one exists.
        Click("Button2_1");
    }

    // 新增单据并按提货单号提货
    private void Fetch(string pickSheetID)
    {
        // Adds an empty sheet row and makes it current, so its items are reloaded before
        // OnNewRecord runs.
        Click("btnNew");
        PickUp(pickSheetID);
    }

    [Fact]
    public void JointShopMayNotStartOrCheckSheets()
    {
        Open("02");
        Assert.False(form.CanInsert);
        Assert.False(form.CanCheck);
        Assert.True(Find<RsButton>("Button2_1").ReadOnly);
        // Open disposes the shop 02 form, so the next assert reads the shop 01 form.
        Assert.True(Open("01").CanInsert);
        Assert.True(form.CanCheck);
    }

    [Fact]
    public void NewSheetCanFetchPickSheet()
    {
        Open("01");
        // The first current sheet is R1, which is checked, so pick-up starts locked.
        Assert.True(Find<RsButton>("Button2_1").ReadOnly);
        Click("btnNew");
        Assert.False(Find<RsButton>("Button2_1").ReadOnly);
    }

    [Fact]
    public void OnlyUncheckedSheetOfSelfRunShopCanFetch()
    {
        Open("01");
        Select(1);
        Assert.Equal("R2", form.MasterTableRow["sheetid"]);
        Assert.False(Find<RsButton>("Button2_1").ReadOnly);
        Select(0);
        Assert.True(Find<RsButton>("Button2_1").ReadOnly);
        // The checked sheet locks pick-up but leaves qty editable for shop 01.
        Assert.False(Find<RsGrid>("RsGrid").Columns["qty"].ReadOnly);
    }

    [Fact]
    public void JointShopCannotEditPickSheetContractOrQty()
    {
        Open("02");
        // For shop 02 these flags must already hold right after load.
        Assert.True(Find<RsTextEdit>("rsTextEdit2_6").ReadOnly);
        Assert.True(Find<DataGridView>("Sheets").Columns["refsheetid"].ReadOnly);
        Assert.True(Find<RsGrid>("RsGrid").Columns["qty"].ReadOnly);
    }

    [Fact]
    public void FetchTakesShipmentAndAllItsItems()
    {
        Open("01");
        Fetch("P1");
        Assert.Equal("S1", form.MasterTableRow["shipsheetid"]);
        Assert.Equal("P1", form.MasterTableRow["refsheetid"]);
        Assert.Equal("张三", form.MasterTableRow["consignee"]);
        DataRowCollection lines = form.DetailDataTable1.Rows;
        Assert.Equal(2, lines.Count);
        Assert.Equal("一号货架", lines[0]["placename"]);
        Assert.Equal(DBNull.Value, lines[1]["placename"]);
        Assert.Equal(3m, lines[1]["outqty"]);
        Assert.Equal(33m, lines[1]["pvalue"]);
        // The grid row count matches the two fetched items.
        Assert.Equal(2, Find<RsGrid>("RsGrid").RowCount);
        // 已存的未审核单据：读入的明细标为删除，换成提货单的行
        Select(1);
        Assert.Equal(1, Find<RsGrid>("RsGrid").RowCount);
        PickUp("P1");
        // lines was taken before Select, yet is the same collection, because RowChanged clears and
        // merges into DetailDataTable1 instead of replacing it; deleted rows stay in it while the
        // grid's view hides them.
        Assert.Equal(DataRowState.Deleted, lines[0].RowState);
        Assert.Equal(2, Find<RsGrid>("RsGrid").RowCount);
    }

    [Theory]
    [InlineData("P9", "不存在此提货单[P9]！")]
    [InlineData("P2", "该提货单还未出货，请重新输入！")]
    [InlineData("P3", "该提货单已做过退货单(未审核)，请重新输入！")]
    [InlineData("P4", "该提货单已做过退货单(已审核)，请重新输入！")]
    [InlineData("P5", "该单据的出货店号不等于本店号！")]
    [InlineData("", null)]
    public void FetchRefusesPickSheet(string pickSheetID, string message)
    {
        Open("01");
        Exception refused = Record.Exception(() => Fetch(pickSheetID));
        // Record.Exception gives null when nothing is thrown, which is the expected outcome for an
        // empty number.
        Assert.Equal(message, refused == null ? null : refused.Message);
        // The current row is the one btnNew created, so shipsheetid keeps its DBNull default when
        // a fetch is refused.
        Assert.Equal(DBNull.Value, form.MasterTableRow["shipsheetid"]);
        Assert.Empty(form.DetailDataTable1.Rows);
    }

    [Fact]
    public void CheckRefusesLineWithoutQty()
    {
        Open("01");
        Fetch("P1");
        Click("btnCheck");
        Assert.Equal("单据已审核", Find<Label>("Status").Text);
        // The assignment passes through ColumnChanging, so a Detail1_qty_OnSetText handler, if
        // present, sees 0 first.
        form.DetailDataTable1.Rows[1]["qty"] = 0m;
        Click("btnCheck");
        Assert.Equal("商品[G2]的退货数量为0，不能审核！", Find<Label>("Status").Text);
        // 已存单据提货后，标为删除的明细不再审核
        Select(1);
        PickUp("P1");
        Click("btnCheck");
        Assert.Equal("单据已审核", Find<Label>("Status").Text);
    }

    [Fact]
    public void OnlyWeighedGoodsTakeFractionalQty()
    {
        Open("01");
        Fetch("P1");
        form.DetailDataTable1.Rows[0]["qty"] = 1.5m;
        // Assert.Throws passes only for exactly Exception; DataRow abandons the edit when
        // ColumnChanging throws, so qty stays 3.
        Exception refused = Assert.Throws<Exception>(() => form.DetailDataTable1.Rows[1]["qty"] = 1.5m);
        Assert.Equal("非称重商品不能输入小数!", refused.Message);
        Assert.Equal(3m, form.DetailDataTable1.Rows[1]["qty"]);
    }
}
