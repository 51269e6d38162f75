-- 零售退货单脚本读写的表
create table shop (shopid varchar(10) primary key, shoptype int not null);
create table goods (goodsid varchar(20) primary key, barcode varchar(20), goodslname varchar(60), goodstypeid int);
create table place (placeid varchar(10), shopid varchar(10), placename varchar(40), primary key (placeid, shopid));
create table salepick (sheetid varchar(20) primary key);
create table saleship (sheetid varchar(20) primary key, refsheetid varchar(20), outshopid varchar(10), saleshopid varchar(10),
    saledate date, posid varchar(10), cashierid varchar(10), listno int, pickdate date, consignee varchar(40), dman varchar(20));
create table saleshipitem (sheetid varchar(20), goodsid varchar(20), categoryid varchar(10), placeid varchar(10),
    saleprice numeric(12,2), price numeric(12,2), qty numeric(12,3), saletaxrate numeric(5,2));
create table saleshipret0 (sheetid varchar(20) primary key, flag int default 0, shipsheetid varchar(20), refsheetid varchar(20),
    outshopid varchar(10), saleshopid varchar(10), saledate date, posid varchar(10), cashierid varchar(10), listno int,
    pickdate date, consignee varchar(40), dman varchar(20));
create table saleshipret (sheetid varchar(20) primary key, shipsheetid varchar(20));
create table saleshipretitem0 (sheetid varchar(20), goodsid varchar(20), barcode varchar(20), goodslname varchar(60),
    categoryid varchar(10), placeid varchar(10), placename varchar(40), saleprice numeric(12,2), price numeric(12,2),
    qty numeric(12,3), saletaxrate numeric(5,2), outqty numeric(12,3), pvalue numeric(14,2));
