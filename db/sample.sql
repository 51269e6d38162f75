-- 示例数据：01 自营店，02 联营店
insert into shop values ('01', 11), ('02', 12);
insert into goods values ('G1', '6900001', '散装大米', 2), ('G2', '6900002', '酱油500ml', 1);
insert into place values ('A1', '01', '一号货架'), ('B1', '02', '二店货架');
-- P1 可退，P2 未出货，P3 已做退货单(未审核)，P4 已做退货单(已审核)，P5 由 02 店出货
insert into salepick values ('P1'), ('P2'), ('P3'), ('P4'), ('P5');
insert into saleship values
    ('S1', 'P1', '01', '01', '2026-12-01', 'POS1', 'C01', 1, '2026-12-02', '张三', 'D01'),
    ('S3', 'P3', '01', '01', '2026-12-01', 'POS1', 'C01', 3, '2026-12-02', '李四', 'D01'),
    ('S4', 'P4', '01', '01', '2026-12-01', 'POS1', 'C01', 4, '2026-12-02', '王五', 'D01'),
    ('S5', 'P5', '02', '02', '2026-12-01', 'POS2', 'C02', 5, '2026-12-02', '赵六', 'D02');
-- S1 的 G2 在 B1，本店(01)没有这个货位
insert into saleshipitem values ('S1', 'G1', '10', 'A1', 6.00, 5.50, 2.5, 13),
    ('S1', 'G2', '20', 'B1', 12.00, 11.00, 3, 13), ('S3', 'G2', '20', 'A1', 12.00, 11.00, 1, 13);
insert into saleshipret0 (sheetid, flag, shipsheetid) values ('R1', 1, null), ('R2', 0, 'S3');
insert into saleshipret values ('R0', 'S4');
insert into saleshipretitem0 values ('R2', 'G2', '6900002', '酱油500ml', '20', 'A1', '一号货架', 12.00, 11.00, 1, 13, 1, 11);
