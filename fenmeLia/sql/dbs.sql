-- The plug-in's own objects in the ERP database for DBS (direct debit system) invoices, which
-- Process/DbsProcessHelper.cs reads and writes: the customer's DBS flag (TBLCASABITEK.EHODBSCARI, 'E' for a
-- DBS customer), the DBS invoice instalments (TBLEHODBS, through the view EHODBS; DBS_DURUM 0 until the bank
-- is told of it). Run once on the ERP database, e.g. sqlcmd -d DATABASE -i dbs.sql.
ALTER TABLE TBLCASABITEK ADD EHODBSCARI CHAR(1) NULL
GO
ALTER VIEW CASABITEK AS SELECT * FROM TBLCASABITEK
GO
CREATE TABLE TBLEHODBS (
    INCKEYNO INT IDENTITY(1,1) PRIMARY KEY,
    CARI_KODU VARCHAR(35) NOT NULL,
    FATURA_NO VARCHAR(15) NOT NULL,
    FATURA_TARIHI DATETIME NOT NULL,
    VADE_TARIHI DATETIME NOT NULL,
    PROJE_KODU VARCHAR(15) NULL,
    DBS_DURUM INT NOT NULL DEFAULT 0
)
GO
CREATE VIEW EHODBS AS SELECT * FROM TBLEHODBS
GO
