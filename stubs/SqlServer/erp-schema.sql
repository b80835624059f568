-- Part of the SQL Server stand-in: the ERP's own database objects that the project's statements touch, each
-- with only the columns used, and made-up seed rows. Run after setup.sql. The ERP system database DORLEVEL
-- (DORLEVEL.dbo.KUR, DORLEVEL..KUR) is the schema dorlevel here.
CREATE SCHEMA IF NOT EXISTS dorlevel;

-- Currencies of the ERP system database.
CREATE TABLE IF NOT EXISTS dorlevel.KUR (SIRA int PRIMARY KEY, BIRIM int, ISIM varchar(50), NETSISSIRA int);
INSERT INTO dorlevel.KUR VALUES (1, 1, 'USD', 1), (2, 1, 'EUR', 2), (3, 1, 'GBP', 3) ON CONFLICT DO NOTHING;

-- Cheque/note voucher lines.
CREATE TABLE IF NOT EXISTS dbo.TBLCEKSENDEK (FISNO varchar(15));
INSERT INTO dbo.TBLCEKSENDEK VALUES ('CS0000000000001'), ('CS0000000000002');
