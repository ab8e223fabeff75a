-- db.sql: schema and first-start rows of db.mdb, the program's database.
-- The program was written for an Access (Jet) file; here db.mdb is an SQLite file built from this text
-- (see stubs/OleDb). Every column the code casts with (string) is TEXT and never NULL.

-- Goods (PLU list). Column order = dataGridPlu column order. ID runs 1..N in grid order.
CREATE TABLE PluTab (
  ID        INTEGER PRIMARY KEY,
  PluName   TEXT NOT NULL DEFAULT '',
  PluCode   TEXT NOT NULL DEFAULT '',
  PluPrice  TEXT NOT NULL DEFAULT '0.00',
  PriceMode TEXT NOT NULL DEFAULT '称重',
  PluTerm   TEXT NOT NULL DEFAULT '10',
  OffsetW   TEXT NOT NULL DEFAULT '0',
  Code13    TEXT NOT NULL DEFAULT '',
  ShopN     TEXT NOT NULL DEFAULT '1'
);

-- Label program of the designer, rewritten on exit (one byte a row).
CREATE TABLE LabTab (Id INTEGER PRIMARY KEY, Val INTEGER NOT NULL DEFAULT 0);

-- Factory default label (one byte a row, Id 1..366); rows at the end of this file.
CREATE TABLE DefLabTab (Id INTEGER PRIMARY KEY, Val INTEGER NOT NULL DEFAULT 0);

-- Shortcut key -> PLU number (text).
CREATE TABLE FastTab (KeyNo INTEGER PRIMARY KEY, PluNo TEXT NOT NULL DEFAULT '1');

-- Receipt lines (PNo 1..9: Size, Memo) and label texts (PNo 1..32: T_info; 17..32 ASCII only).
CREATE TABLE PaperTab (
  PNo    INTEGER PRIMARY KEY,
  Size   TEXT NOT NULL DEFAULT '不打印',
  Memo   TEXT NOT NULL DEFAULT '',
  T_info TEXT NOT NULL DEFAULT ''
);

-- Code set of the scale (index of cboCodeSet, as text).
CREATE TABLE SysParaTab (PNo INTEGER PRIMARY KEY, CodeSet TEXT NOT NULL DEFAULT '0');

-- Communication mode: '0' USB, '1' Ethernet.
CREATE TABLE CommModeTab (No INTEGER PRIMARY KEY, CommMode TEXT NOT NULL DEFAULT '0');

-- UI language: '0' Chinese, '1' English.
CREATE TABLE LanguageTab (Id INTEGER PRIMARY KEY, Flag TEXT NOT NULL DEFAULT '0');

-- Sale records read from the scale. SaleTime is text "20yy-MM-dd  HH:mm:ss" (two spaces).
CREATE TABLE SaleRecordTab (
  ID         INTEGER PRIMARY KEY AUTOINCREMENT,
  SaleTime   TEXT, PluNo TEXT, PluName TEXT, PluWeight TEXT, PluMode TEXT, SaleType TEXT,
  UnitPrice  TEXT, TotalPrice TEXT, WipeZero TEXT, Discount TEXT, DevNo TEXT
);

-- Users of menu 用户管理 (FormUser).
CREATE TABLE UserTab (Id INTEGER PRIMARY KEY AUTOINCREMENT, UserName TEXT NOT NULL DEFAULT '', PassWord TEXT NOT NULL DEFAULT '');

-- First-start rows.
INSERT INTO SysParaTab VALUES (1, '0');
INSERT INTO CommModeTab VALUES (0, '0');
INSERT INTO LanguageTab VALUES (1, '0');

-- 10 goods, as the program's own 生成 (make PLU) writes them.
INSERT INTO PluTab VALUES
  (1, '商品1', '0000001', '1.00', '称重', '10', '0', '1234567890005', '1'),
  (2, '商品2', '0000002', '2.00', '称重', '10', '0', '1234567890005', '1'),
  (3, '商品3', '0000003', '3.00', '称重', '10', '0', '1234567890005', '1'),
  (4, '商品4', '0000004', '4.00', '称重', '10', '0', '1234567890005', '1'),
  (5, '商品5', '0000005', '5.00', '称重', '10', '0', '1234567890005', '1'),
  (6, '商品6', '0000006', '6.00', '称重', '10', '0', '1234567890005', '1'),
  (7, '商品7', '0000007', '7.00', '称重', '10', '0', '1234567890005', '1'),
  (8, '商品8', '0000008', '8.00', '称重', '10', '0', '1234567890005', '1'),
  (9, '商品9', '0000009', '9.00', '称重', '10', '0', '1234567890005', '1'),
  (10, '商品10', '0000010', '10.00', '称重', '10', '0', '1234567890005', '1');

-- Shortcut keys 1..189 -> PLU 1..189.
WITH RECURSIVE k(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM k WHERE n < 189)
INSERT INTO FastTab SELECT n, CAST(n AS TEXT) FROM k;

-- Receipt / label text lines 1..32; line 1 (title) printed in the standard font.
WITH RECURSIVE k(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM k WHERE n < 32)
INSERT INTO PaperTab (PNo) SELECT n FROM k;
UPDATE PaperTab SET Size = '标准字体' WHERE PNo = 1;
UPDATE PaperTab SET T_info = CASE PNo WHEN 2 THEN '净重' WHEN 4 THEN '元' WHEN 5 THEN '毛重' WHEN 6 THEN '金额'
  WHEN 11 THEN '天' WHEN 12 THEN '日期' WHEN 14 THEN '保质期' ELSE '' END;

-- ==== DefLabTab: factory default label (366 rows: Id 1..366, Val = byte) ====
-- Filled by the label work (layout: notes on ClassGloalVar.MakeSaveLabInfoData). Keep this section last.
-- Label 40x30 mm; shown: 0 name (12*24) at 2,1 mm; 25 text 净重 at 2,5 and 4 net weight at 9,5; 11 unit price at 2,9
-- and 27 text 元 at 10,9; 29 text 金额 at 2,13 and 12 total (16*32) at 9,13; 23 barcode (type 1, 5 x 6 dots tall) at 2,19.
-- Each item: font number (font index + 1; barcode: type + 1), X mm, Y mm, two digits each; 000000 = hidden.
WITH lab(s) AS (SELECT
  '!0T00A4030'
  || '030201000000000000000000030905000000000000000000000000000000000000030209'
  || '060913000000000000000000000000000000000000000000000000000000000000'
  || '02021905'
  || '00000007' || char(13, 10)
  || '!0R00A'
  || '000000030205000000031009000000030213000000000000000000000000000000000000000000000000000000000000'
  || '000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000' || char(13, 10)),
k(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM k WHERE n < 366)
INSERT INTO DefLabTab (Id, Val) SELECT n, unicode(substr(s, n, 1)) FROM k, lab;
