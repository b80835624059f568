-- Part of the SQL Server stand-in: made-up rows for the plug-in's DBS objects (fenmeLia/sql/dbs.sql), run
-- after that script: customer 120.01.002 is a DBS customer with invoice FAT2024000001 in two instalments, whose
-- ERP customer movements are in erp-schema.sql.
UPDATE TBLCASABITEK SET EHODBSCARI = 'E' WHERE CARI_KOD = '120.01.002';
INSERT INTO TBLEHODBS (CARI_KODU, FATURA_NO, FATURA_TARIHI, VADE_TARIHI, PROJE_KODU, DBS_DURUM) VALUES
    ('120.01.002', 'FAT2024000001', '2024-03-01', '2024-04-01', NULL, 0),
    ('120.01.002', 'FAT2024000001', '2024-03-01', '2024-05-01', NULL, 0);
