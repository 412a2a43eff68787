-- EvviRio ERP stand-in: seed data (loaded into a fresh database at every start).
--
-- Users (IDADD / KOD login / password / privileges; others "none"):
--   1 ADMIN        admin  Anna Nowak        ADM INW KOM LOK LOI LOR PRZ STN WYD, DUL A-01-01
--   2 JKOWALSKI    1234   Jan Kowalski      PRZ WYD KOM STN, DUL PRZ-01 (ADM INW LOK LOI LOR "none")
--   3 MWISNIEWSKA  haslo  Maria Wiśniewska  INW LOK STN (ADM KOM LOI LOR PRZ WYD "none", no DUL)
-- Terminal: IDADD 1, NR T01, device id NIEZAREJESTROWANY-0000 (server --terminal replaces it);
--   600902 default contractor K001, GS1 on (600912 T), GS1 AIs 00 01 10 15 17 37.
-- Field labels (def_info, TABELA STANY): user 1 only.
-- Warehouses: 10 MG01 Magazyn główny (default), 11 MG02 Magazyn paletowy.
-- Locations (IDADD KOD barcode): 101 A-01-01 LA0101, 102 A-01-02 LA0102 (plain, MG01);
--   103 B-01-01 LB0101, 104 B-01-02 LB0102 (with identifiers, IDMOB T); 105 C-01-01 LC0101 (blocked);
--   106 WYD-01 LWYD01 (DOK N, no receipts); 107 INW-01 LINW01 (inventory); 110 PRZ-01 LPRZ01 (receipts);
--   MG02 pallet locations: 108 P-01-01 LP0101, 109 P-01-02 LP0102 (also IDMOB T), 111 P-01-03 LP0103.
-- Materials (IDADD KTM EAN-13): 201 M001 5901234123457 plain; 202 M002 5901234123464 delivery id (IDMOB D,
--   GOMOB T, CZY_TW T); 203 M003 5901234123471 expiry (CZY_TW T); 204 M004 5901234123488 second unit
--   zgrz = 6 szt; 205 M005 5901234123495 IDMOB A; 206 M006 5901234123501 IDMOB P; 207 M007 5901234123518 IDMOB Z.
--   Wrong check digit for tests: 5901234123458 (get_kodk answers EAN "ERR").
-- Identifiers: D0001 (M002, 2027/06/30), D0002 (M002, 2027/08/31), A0001 (M005), P0001 (M006, 2028/01/31),
--   Z0001 (M007, 2027/12/31). Conversion codes (R): 15901234123454 = 10 x M001, 15901234123485 = 6 x M004.
--   Extra code (O): DOST-77812 = M003.
-- Pallets: 401 PAL00001 on P-01-01 (120 M001), 402 PAL00002 on P-01-02 (48 M002 D0002),
--   404 PAL00004 on P-01-01 (72 M004), 403 PAL00003 and 405 PAL00005 empty, no location.
-- Contractors: 501 K001 HURTPOL, 502 K002 KŁOS, 503 K003 SPOŁEM, 504 K004 ŁĄKA.
-- Orders: 601 ZD/0001 (D, K004), 602 ZD/0002 (D, K002), 603 ZS/0001 (S, K001), 604 ZS/0002 (S, K003),
--   605 ZW/0001 (W), 606 ZP/0001 (Z, EAN ZL000001), 607 ZP/0002 (Z, EAN ZL000002).
-- Documents: 1001 PZ/0001 (P, open, order ZD/0001, lines 2001 2002), 1002 PZ/0002 (P pallet RODZ WP, line 2003),
--   1003 PZ/0003 (P, finished STAN Z, line 2004), 1004 WZ/0001 (W, order ZS/0002, line 2005),
--   1005 WZ/0002 (W, open, no lines), 1006 REO/0001 (R, STAN R, lines 2006-2008 picked, partly put away),
--   1007 INW/0001 (I, lines 2009 2010), 1008 KOM/0001 (Z, order ZS/0001, lines 2011-2013 to pick),
--   1009 SL/0001 (L, LOK_INW INW-01, line 2014), 1010 ROZ/0001 (O, PALEAN PAL00003, line 2015).

INSERT INTO FIRMA VALUES (1, 'EVVI', 'EvviRio Dystrybucja Sp. z o.o.', '783-000-00-01', 'ul. Magazynowa 5, 61-001 Poznań');

INSERT INTO UZYTKOWNIK VALUES
 (1, 'ADMIN', 'ADM01', 'admin', 'Anna Nowak'),
 (2, 'JKOWALSKI', 'MAG01', '1234', 'Jan Kowalski'),
 (3, 'MWISNIEWSKA', 'MAG02', 'haslo', 'Maria Wiśniewska');

INSERT INTO UPRAWNIENIE (ID_UZYT, KOD, OPIS) VALUES
 (1, 'ADM', 'T'), (1, 'INW', 'T'), (1, 'KOM', 'T'), (1, 'LOK', 'T'), (1, 'LOI', 'T'),
 (1, 'LOR', 'T'), (1, 'PRZ', 'T'), (1, 'STN', 'T'), (1, 'WYD', 'T'), (1, 'DUL', 'A-01-01'),
 (2, 'ADM', 'none'), (2, 'INW', 'none'), (2, 'KOM', 'T'), (2, 'LOK', 'none'), (2, 'LOI', 'none'),
 (2, 'LOR', 'none'), (2, 'PRZ', 'T'), (2, 'STN', 'T'), (2, 'WYD', 'T'), (2, 'DUL', 'PRZ-01'),
 (3, 'ADM', 'none'), (3, 'INW', 'T'), (3, 'KOM', 'none'), (3, 'LOK', 'T'), (3, 'LOI', 'none'),
 (3, 'LOR', 'none'), (3, 'PRZ', 'none'), (3, 'STN', 'T'), (3, 'WYD', 'none');

INSERT INTO TERMINAL VALUES (1, 'NIEZAREJESTROWANY-0000', 'T01', 'Terminal magazynowy nr 1', 'MC3300-01', '01');

INSERT INTO TERMINAL_PAR (ID_TERM, KOD, NAZ, OPIS) VALUES
 (1, '600901', 'Pełny ekran', 'N'),
 (1, '600902', 'Domyślny kod kontrahenta', 'K001'),
 (1, '600903', 'Wybór zamówień', 'T'),
 (1, '600904', 'Wyświetlanie uwag', 'N'),
 (1, '600905', 'Przycisk Zamknij', 'T'),
 (1, '600907', 'Wydanie ponad stan', 'N'),
 (1, '600908', 'Wydanie ponad zamówioną ilość', 'N'),
 (1, '600909', 'Generowanie pozycji operacji wydania zamówienia', 'N'),
 (1, '600910', 'Podpowiadanie lokalizacji (T w ramach operacji, A zawsze)', 'T'),
 (1, '600911', 'Wybór zleceń', 'T'),
 (1, '600912', 'Obsługa GS1', 'T'),
 (1, '600913', 'Podpowiadanie lokalizacji dla wydań paletowych', 'T'),
 (1, '600914', 'Obsługa drugiej jednostki', 'T'),
 (1, '600950', 'Długość liczby', '6'),
 (1, 'INTERVAL', 'Odświeżanie listy dokumentów [s]', '0'),
 (1, 'SYSTEM', 'System terminala', 'Windows CE'),
 (1, 'VERSYS', 'Wersja systemu', '0'),
 (1, 'ERP', 'System ERP', 'Merit');

INSERT INTO GS1_PAR VALUES
 (51, 1, '00', 'N2+N18', 'SSCC', 'N', 'T', 'N', 'SSCC', 'Seryjny numer jednostki wysyłkowej'),
 (52, 1, '01', 'N2+N14', 'GTIN', 'N', 'T', 'N', 'GTIN', 'Globalny numer jednostki handlowej'),
 (53, 1, '10', 'N2+X..20', 'PARTIA', 'T', 'T', 'X', 'Batch/Lot number', 'Numer partii'),
 (54, 1, '15', 'N2+N6', 'TERMIN', 'N', 'T', 'N', 'Best before date', 'Najlepiej spożyć przed'),
 (55, 1, '17', 'N2+N6', 'TERMIN', 'N', 'T', 'N', 'Expiration date', 'Data ważności'),
 (56, 1, '37', 'N2+N..8', 'ILOSC', 'T', 'T', 'N', 'Count of trade items', 'Liczba jednostek handlowych');

INSERT INTO DEF_POLA (ID_UZYT, TYP, POLE, LABEL, TABELA) VALUES
 (1, '', 'KTM', 'Kod:', 'STANY'),
 (1, '', 'NAZ', 'Nazwa:', 'STANY'),
 (1, '', 'SCEAN', 'Identyfikator:', 'STANY'),
 (1, '', 'TW', 'Termin:', 'STANY'),
 (1, '', 'LOK', 'Lokalizacja:', 'STANY'),
 (1, '', 'MAG', 'Magazyn:', 'STANY'),
 (1, '', 'PAL', 'Paleta:', 'STANY'),
 (1, '', 'ILD', 'Ilość:', 'STANY'),
 (1, '', 'JM', 'JM:', 'STANY');

INSERT INTO MAGAZYN VALUES
 (10, 'MG01', 'Magazyn główny', 'N', 'T'),
 (11, 'MG02', 'Magazyn paletowy', 'T', 'N');

-- ID, KOD, KODK, ID_MAG, OP, DOK, BLOK, AKT, IDMOB, CZY_PAL
INSERT INTO LOKALIZACJA VALUES
 (101, 'A-01-01', 'LA0101', 10, 'Regał A, poziom 1, miejsce 1', 'T', 'N', 'T', 'N', 'N'),
 (102, 'A-01-02', 'LA0102', 10, 'Regał A, poziom 1, miejsce 2', 'T', 'N', 'T', 'N', 'N'),
 (103, 'B-01-01', 'LB0101', 10, 'Regał B, towary z identyfikatorami', 'T', 'N', 'T', 'T', 'N'),
 (104, 'B-01-02', 'LB0102', 10, 'Regał B, towary z identyfikatorami', 'T', 'N', 'T', 'T', 'N'),
 (105, 'C-01-01', 'LC0101', 10, 'Regał C, zablokowana (uszkodzony regał)', 'T', 'T', 'T', 'N', 'N'),
 (106, 'WYD-01', 'LWYD01', 10, 'Strefa wydań', 'N', 'N', 'T', 'N', 'N'),
 (107, 'INW-01', 'LINW01', 10, 'Lokalizacja inwentaryzacyjna', 'T', 'N', 'T', 'N', 'N'),
 (108, 'P-01-01', 'LP0101', 11, 'Miejsce paletowe 1', 'T', 'N', 'T', 'N', 'T'),
 (109, 'P-01-02', 'LP0102', 11, 'Miejsce paletowe 2, z identyfikatorami', 'T', 'N', 'T', 'T', 'T'),
 (110, 'PRZ-01', 'LPRZ01', 10, 'Strefa przyjęć', 'T', 'N', 'T', 'N', 'N'),
 (111, 'P-01-03', 'LP0103', 11, 'Miejsce paletowe 3', 'T', 'N', 'T', 'N', 'T');

-- ID, KTM, N, JM, PREC, KODK, AKT, CZY_TW, IDMOB, GOMOB, J2, WS2
INSERT INTO MATERIAL VALUES
 (201, 'M001', 'Mąka pszenna typ 450 1 kg', 'szt', 0, '5901234123457', 'T', 'N', 'N', 'N', '', 0),
 (202, 'M002', 'Jogurt naturalny 400 g', 'szt', 0, '5901234123464', 'T', 'T', 'D', 'T', '', 0),
 (203, 'M003', 'Masło ekstra 82% 200 g', 'szt', 0, '5901234123471', 'T', 'T', 'N', 'N', '', 0),
 (204, 'M004', 'Woda mineralna niegazowana 1,5 l', 'szt', 0, '5901234123488', 'T', 'N', 'N', 'N', 'zgrz', 6),
 (205, 'M005', 'Cukier biały 1 kg', 'szt', 0, '5901234123495', 'T', 'N', 'A', 'N', '', 0),
 (206, 'M006', 'Olej rzepakowy 1 l', 'szt', 0, '5901234123501', 'T', 'T', 'P', 'N', '', 0),
 (207, 'M007', 'Makaron świderki 500 g', 'szt', 0, '5901234123518', 'T', 'T', 'Z', 'N', '', 0);

-- ID, EAN, TYP_EAN, ID_MAT, IL, JM, AKT, TW, CZY_ETW (0 editable, 1 not editable, 2 not shown)
INSERT INTO KOD_KRESKOWY VALUES
 (301, 'D0001', 'D', 202, 1, '', 'T', '2027/06/30', 1),
 (302, 'D0002', 'D', 202, 1, '', 'T', '2027/08/31', 1),
 (303, 'A0001', 'A', 205, 1, '', 'T', '', 2),
 (304, 'P0001', 'P', 206, 1, '', 'T', '2028/01/31', 1),
 (305, 'Z0001', 'Z', 207, 1, '', 'T', '2027/12/31', 1),
 (306, '15901234123454', 'R', 201, 10, '', 'T', '', 2),
 (307, '15901234123485', 'R', 204, 6, '', 'T', '', 2),
 (308, 'DOST-77812', 'O', 203, 1, '', 'T', '', 0);

-- ID, KODK, TPAL, STAN (Z occupied / W empty), AKT, ID_LOK
INSERT INTO PALETA VALUES
 (401, 'PAL00001', 'EUR', 'Z', 'T', 108),
 (402, 'PAL00002', 'EUR', 'Z', 'T', 109),
 (403, 'PAL00003', 'EUR', 'W', 'T', NULL),
 (404, 'PAL00004', 'PRZ', 'Z', 'T', 108),
 (405, 'PAL00005', 'EUR', 'W', 'T', NULL);

-- ID, ID_MAT, SCEAN, TW, ID_LOK, ID_PAL, ILD
INSERT INTO STAN_MAG VALUES
 (801, 201, '', '0000/00/00', 101, NULL, 100),
 (802, 201, '', '0000/00/00', 102, NULL, 40),
 (803, 201, '', '0000/00/00', 108, 401, 120),
 (804, 202, 'D0001', '2027/06/30', 103, NULL, 24),
 (805, 202, 'D0002', '2027/08/31', 104, NULL, 36),
 (806, 202, 'D0002', '2027/08/31', 109, 402, 48),
 (807, 203, '', '2027/02/15', 102, NULL, 30),
 (808, 203, '', '2027/01/20', 101, NULL, 12),
 (809, 204, '', '0000/00/00', 101, NULL, 60),
 (810, 204, '', '0000/00/00', 108, 404, 72),
 (811, 205, 'A0001', '0000/00/00', 103, NULL, 50),
 (812, 206, 'P0001', '2028/01/31', 104, NULL, 40),
 (813, 207, 'Z0001', '2027/12/31', 103, NULL, 30),
 (814, 201, '', '0000/00/00', 107, NULL, 5),
 (815, 203, '', '2027/01/20', 105, NULL, 8);

INSERT INTO KONTRAHENT VALUES
 (501, 'K001', 'Hurtownia Spożywcza HURTPOL Sp. z o.o.', 'HURTPOL', '525-000-12-34', '5250001234'),
 (502, 'K002', 'Młyn Zbożowy Kłos Sp. j.', 'KŁOS', '781-100-22-33', '7811002233'),
 (503, 'K003', 'Sklep Społem nr 12', 'SPOŁEM', '779-200-33-44', '7792003344'),
 (504, 'K004', 'Spółdzielnia Mleczarska ŁĄKA', 'ŁĄKA', '851-300-44-55', '8513004455');

-- ID, TYP, SYM, ID_KH, DATA, WYD, EAN, PAL, ID_ZLEC
INSERT INTO ZAMOWIENIE VALUES
 (601, 'D', 'ZD/0001', 504, '2026-12-10', 'Zaopatrzenie', '', 'N', NULL),
 (602, 'D', 'ZD/0002', 502, '2026-12-08', 'Zaopatrzenie', '', 'N', NULL),
 (603, 'S', 'ZS/0001', 501, '2026-12-12', 'Sprzedaż', '', 'N', NULL),
 (604, 'S', 'ZS/0002', 503, '2026-12-13', 'Sprzedaż', '', 'N', NULL),
 (605, 'W', 'ZW/0001', NULL, '2026-12-13', 'Produkcja', '', 'N', NULL),
 (606, 'Z', 'ZP/0001', NULL, '2026-12-14', 'Produkcja', 'ZL000001', 'N', 606),
 (607, 'Z', 'ZP/0002', NULL, '2026-12-14', 'Produkcja', 'ZL000002', 'N', 607);

-- ID, ID_ZAM, LP, ID_MAT, IL, SCEAN
INSERT INTO ZAMOWIENIE_POZ VALUES
 (701, 601, 1, 202, 48, ''),
 (702, 601, 2, 203, 24, ''),
 (703, 602, 1, 201, 200, ''),
 (704, 603, 1, 201, 10, ''),
 (705, 603, 2, 202, 5, 'D0001'),
 (706, 603, 3, 204, 12, ''),
 (707, 604, 1, 203, 6, ''),
 (708, 605, 1, 201, 20, ''),
 (709, 606, 1, 201, 50, ''),
 (710, 606, 2, 205, 10, ''),
 (711, 607, 1, 204, 24, '');

INSERT INTO DOKUMENT (ID, TYP, NR, SYM, DATA_SRV, CZAS, TIME_END, STAN, RODZ, ID_TERM, ID_UZYT, ID_KH, ID_ZAM, REF_ZAM,
    ZLEAN, PALEAN, LOK_INW, TXT1, ID_MAG) VALUES
 (1001, 'P', 1, 'PZ/0001', '2026-12-14', '08:10:00', '', 'O', 'Z', 1, 2, 504, 601, '601', '', '', '', '', 10),
 (1002, 'P', 2, 'PZ/0002', '2026-12-14', '09:30:00', '', 'O', 'WP', 1, 1, NULL, NULL, '', '', '', '', '', 11),
 (1003, 'P', 3, 'PZ/0003', '2026-12-11', '07:45:00', '2026-12-11 10:05:00', 'Z', 'Z', 1, 2, 502, 602, '602', '', '', '', 'Dostawa kompletna', 10),
 (1004, 'W', 1, 'WZ/0001', '2026-12-14', '10:00:00', '', 'O', 'Z', 1, 2, 503, 604, '604', '', '', '', '', 10),
 (1005, 'W', 2, 'WZ/0002', '2026-12-15', '06:50:00', '', 'O', 'W', 1, 2, NULL, NULL, '', '', '', '', '', 10),
 (1006, 'R', 1, 'REO/0001', '2026-12-14', '11:20:00', '', 'R', 'W', 1, 1, NULL, NULL, '', '', '', '', '', 10),
 (1007, 'I', 1, 'INW/0001', '2026-12-14', '12:00:00', '', 'O', 'W', 1, 3, NULL, NULL, '', '', '', '', '', 10),
 (1008, 'Z', 1, 'KOM/0001', '2026-12-14', '13:15:00', '', 'O', 'Z', 1, 2, 501, 603, '603', '', '', '', '', 10),
 (1009, 'L', 1, 'SL/0001', '2026-12-14', '14:00:00', '', 'O', 'W', 1, 1, NULL, NULL, '', '', '', 'INW-01', '', 10),
 (1010, 'O', 1, 'ROZ/0001', '2026-12-14', '14:30:00', '', 'O', 'W', 1, 1, NULL, NULL, '', '', 'PAL00003', 'P-01-03', '', 11);

INSERT INTO DOKUMENT_POZ (ID, ID_DOK, LP, ID_MAT, T, EAN, SCEAN, TW, IL, ILS, ILP, IL2, ILS2, WS2, ID_LOKZ, ID_LOKDO,
    ID_PAL, PALEAN, PALDOEAN, ID_PALDO, ZPALET, TYMCZAS) VALUES
 (2001, 1001, 1, 202, 'M002', '5901234123464', '', '0000/00/00', 48, 0, 0, 0, 0, 0, NULL, NULL, NULL, '', '', NULL, 0, ''),
 (2002, 1001, 2, 203, 'M003', '5901234123471', '', '0000/00/00', 24, 0, 0, 0, 0, 0, NULL, NULL, NULL, '', '', NULL, 0, ''),
 (2003, 1002, 1, NULL, 'PAL00005', 'PAL00005', '', '0000/00/00', 0, 1, 0, 0, 0, 0, 111, NULL, 405, 'PAL00005', '', NULL, 1, ''),
 (2004, 1003, 1, 201, 'M001', '5901234123457', '', '0000/00/00', 200, 200, 0, 0, 0, 0, 110, NULL, NULL, '', '', NULL, 0, '5901234123457'),
 (2005, 1004, 1, 203, 'M003', '5901234123471', '', '2027/01/20', 6, 0, 0, 0, 0, 0, 101, NULL, NULL, '', '', NULL, 0, ''),
 (2006, 1006, 1, 201, 'M001', '5901234123457', '', '0000/00/00', 20, 20, 20, 0, 0, 0, 101, 102, NULL, '', '', NULL, 0, '5901234123457'),
 (2007, 1006, 2, 202, 'M002', '5901234123464', 'D0001', '2027/06/30', 10, 4, 10, 0, 0, 0, 103, 104, NULL, '', '', NULL, 0, '5901234123464'),
 (2008, 1006, 3, 204, 'M004', '5901234123488', '', '0000/00/00', 12, 0, 12, 2, 0, 6, 101, NULL, NULL, '', '', NULL, 0, '5901234123488'),
 (2009, 1007, 1, 201, 'M001', '5901234123457', '', '0000/00/00', 40, 0, 0, 0, 0, 0, 102, NULL, NULL, '', '', NULL, 0, ''),
 (2010, 1007, 2, 203, 'M003', '5901234123471', '', '2027/02/15', 30, 0, 0, 0, 0, 0, 102, NULL, NULL, '', '', NULL, 0, ''),
 (2011, 1008, 1, 201, 'M001', '5901234123457', '', '0000/00/00', 10, 0, 0, 0, 0, 0, 101, NULL, NULL, '', '', NULL, 0, ''),
 (2012, 1008, 2, 202, 'M002', '5901234123464', 'D0001', '2027/06/30', 5, 0, 0, 0, 0, 0, 103, NULL, NULL, '', '', NULL, 0, ''),
 (2013, 1008, 3, 204, 'M004', '5901234123488', '', '0000/00/00', 12, 0, 0, 2, 0, 6, 101, NULL, NULL, '', '', NULL, 0, ''),
 (2014, 1009, 1, 203, 'M003', '5901234123471', '', '2027/01/20', 2, 2, 2, 0, 0, 0, 101, 107, NULL, '', '', NULL, 0, '5901234123471'),
 (2015, 1010, 1, 201, 'M001', '5901234123457', '', '0000/00/00', 20, 0, 0, 0, 0, 0, 108, NULL, 401, 'PAL00001', 'PAL00003', 403, 0, '');
