"""EvviRio ERP stand-in: the stand-in for the ERP server and its batch-query web API.

Serves POST /macrowebapi/procexec/batch-query and /macroservice/api/procexec/batch-query
(body {"exec":[{"@id":"q1","sql":"<text>"}]}, reply {"q1":{"satus":0,"size":N,"data":[...],
"message":null}}) and GET /install/ver.txt, /install/InstalacjaMOM.CAB, all behind HTTP Basic auth.
`{call name@mobil_run('v1',...)}` runs the procedure of that name below against a SQLite database
built from schema.sql and seed.sql at start; any other SQL text is executed as given.

    python3 server.py --port N --db PATH --user U --password P [--terminal DEVICEID] [--host 127.0.0.1]
"""
import argparse
import base64
import datetime
import json
import os
import re
import sqlite3
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))
API_PATHS = ('/macrowebapi/procexec/batch-query', '/macroservice/api/procexec/batch-query')
INSTALL_FILES = ('ver.txt', 'InstalacjaMOM.CAB')
TYPES = 'PWRIZLO'
PREFIX = {'P': 'PZ', 'W': 'WZ', 'R': 'REO', 'I': 'INW', 'Z': 'KOM', 'L': 'SL', 'O': 'ROZ'}
# model properties that are int/decimal in C#: always numbers, never null
NUMERIC = {'ILP', 'IL_OP', 'ILODCZYT', 'NRC', 'LP', 'ZPALET', 'IL', 'ILS', 'IL2', 'ILS2', 'WS2',
           'PREC', 'CZY_ETW', 'ILD', 'ILOPER', 'ILEND'}

BODY_RE = re.compile(r'"@id"\s*:\s*"(.*?)"\s*,\s*"sql"\s*:\s*"(.*)"\s*\}\s*\]\s*\}\s*$', re.S)
CALL_RE = re.compile(r'^\s*\{\s*call\s+(\w+)@mobil_run\s*\((.*)\)\s*\}\s*$', re.S | re.I)

DB = None
LOCK = threading.Lock()


# ---------------------------------------------------------------- helpers

def q(sql, *args):
    return [dict(r) for r in DB.execute(sql, args).fetchall()]


def q1(sql, *args):
    rows = q(sql, *args)
    return rows[0] if rows else None


def ex(sql, *args):
    return DB.execute(sql, args)


def num(v):
    if v is None or v == '':
        return 0
    v = float(v)
    return int(v) if v.is_integer() else v


def out(rows):
    """Rows keyed by model property: numbers for numeric properties, "" instead of null."""
    res = []
    for r in rows:
        d = {}
        for k, v in r.items():
            if k in NUMERIC:
                d[k] = num(v)
            elif v is None:
                d[k] = ''
            elif isinstance(v, float):
                d[k] = str(int(v)) if v.is_integer() else str(v)
            else:
                d[k] = str(v)
        res.append(d)
    return res


def ret(kod, unik, opis):
    return out([{'KOD': kod, 'UNIK': unik, 'OPIS': opis}])


class Refused(Exception):
    """A refused write: answered as a Ret row with KOD "ERR" (satus 0)."""


def dec(s, name):
    s = (s or '').strip().replace(',', '.')
    if s == '':
        return 0.0
    try:
        return float(s)
    except ValueError:
        raise Refused('Nieprawidłowa wartość %s: %s' % (name, s))


def nid(s):
    """Empty id -> NULL."""
    s = (s or '').strip()
    return s or None


def must(table, id_, what):
    if id_ is not None and not q1('SELECT ID FROM %s WHERE ID = ?' % table, id_):
        raise Refused('Nie znaleziono: %s %s.' % (what, id_))


def ean_ok(code):
    digits = [int(c) for c in code]
    s = sum(d * (3 if i % 2 == 0 else 1) for i, d in enumerate(reversed(digits[:-1])))
    return (10 - s % 10) % 10 == digits[-1]


def today():
    return datetime.date.today().isoformat()


def now():
    return datetime.datetime.now().strftime('%Y-%m-%d %H:%M:%S')


# ---------------------------------------------------------------- users, terminal

def get_user():
    return out(q('SELECT KOD, IDUSER, ID AS IDADD, PASS, DANE FROM UZYTKOWNIK ORDER BY ID'))


def get_privilage(user):
    return out(q('SELECT KOD, OPIS FROM UPRAWNIENIE WHERE ID_UZYT = ? ORDER BY ID', user))


def get_device_config(device):
    t = q1('SELECT * FROM TERMINAL WHERE DEVICEID = ?', device)
    if not t:
        return out([{'KOD': 'ERR', 'NAZ': 'Błąd', 'OPIS': 'Terminal %s nie jest zarejestrowany' % device}])
    rows = [{'KOD': 'IDADD', 'NAZ': 'Identyfikator terminala', 'OPIS': t['ID']},
            {'KOD': 'NR', 'NAZ': 'Numer terminala', 'OPIS': t['NR']},
            {'KOD': 'OPIS', 'NAZ': 'Opis terminala', 'OPIS': t['OPIS']},
            {'KOD': 'IDTERM', 'NAZ': 'Kod terminala', 'OPIS': t['IDTERM']},
            {'KOD': 'ODDZ', 'NAZ': 'Oddział', 'OPIS': t['ODDZ']}]
    return out(rows + q('SELECT KOD, NAZ, OPIS FROM TERMINAL_PAR WHERE ID_TERM = ? ORDER BY ID', t['ID']))


def get_device_gs1(device):
    return out(q('SELECT g.KOD, g.ID AS IDADD, g.FORMAT, g.RODZ, g.FNC1, g.AKT, g.TYP, g.OENG, g.OPIS '
                 'FROM GS1_PAR g JOIN TERMINAL t ON t.ID = g.ID_TERM WHERE t.DEVICEID = ? ORDER BY g.KOD', device))


def def_info(terminal, user):
    return out(q('SELECT TYP, POLE, LABEL, TABELA FROM DEF_POLA WHERE ID_UZYT = ? ORDER BY ID', user))


def log(typ, terminal, user, comment):
    ex('INSERT INTO LOG (CZAS, TYP, ID_TERM, ID_UZYT, OPIS) VALUES (?, ?, ?, ?, ?)', now(), typ, terminal, user, comment)
    return []


# ---------------------------------------------------------------- documents

def get_oper(terminal, user):
    return out(q("WITH T(TYP, ORD) AS (VALUES ('P',1),('W',2),('R',3),('I',4),('Z',5),('L',6),('O',7)) "
                 "SELECT T.TYP AS IDADD, T.TYP, COUNT(d.ID) AS ILOPER, COUNT(CASE WHEN d.STAN = 'Z' THEN 1 END) AS ILEND "
                 "FROM T LEFT JOIN DOKUMENT d ON d.TYP = T.TYP AND d.AKT <> 'N' GROUP BY T.TYP, T.ORD ORDER BY T.ORD"))


EANN_SELECT = """
SELECT d.ID AS IDADD, d.ID AS UNIK, d.SYM, d.DATA_SRV, d.DATA_SRV AS DATA, d.CZAS, d.TIME_END, d.STAN,
    CASE d.STAN WHEN 'O' THEN 'Otwarty' WHEN 'R' THEN 'W realizacji' WHEN 'Z' THEN 'Zakończony' ELSE '' END AS STATUS,
    d.RODZ, d.AKT, d.TYP, d.ID_KH AS IDKH, k.NAZ AS KH, k.KOD AS KODKH, d.ID_ZAM AS IDZAM, z.SYM AS SYMZAM, d.REF_ZAM,
    d.ZLEAN, zl.SYM AS SYMZL, d.PALEAN, d.LOK_INW, d.TXT1, d.ID_MAG AS IDMG, g.KOD AS MAG, d.ID_TERM AS IDEANC,
    d.ID_UZYT AS IDUSR, d.NRC,
    (SELECT COUNT(*) FROM DOKUMENT_POZ p WHERE p.ID_DOK = d.ID) AS ILP,
    (SELECT COUNT(*) FROM DOKUMENT_POZ p WHERE p.ID_DOK = d.ID AND p.ILS > 0) AS IL_OP,
    (SELECT COALESCE(SUM(p.ILS), 0) FROM DOKUMENT_POZ p WHERE p.ID_DOK = d.ID) AS ILODCZYT,
    '' AS IDEANL, '' AS EANL, '' AS ADR_DST, '' AS REF_REAL, '' AS IDODB, '' AS ZN_REO
FROM DOKUMENT d
LEFT JOIN KONTRAHENT k ON k.ID = d.ID_KH
LEFT JOIN ZAMOWIENIE z ON z.ID = d.ID_ZAM
LEFT JOIN ZAMOWIENIE zl ON zl.TYP = 'Z' AND zl.EAN <> '' AND zl.EAN = d.ZLEAN
LEFT JOIN MAGAZYN g ON g.ID = d.ID_MAG
"""


def get_eann(typ, terminal, user):
    return out(q(EANN_SELECT + "WHERE d.TYP = ? AND d.AKT <> 'N' ORDER BY d.ID", typ))


def copy_order(doc_id, typ, zam_id, mag_id, user):
    """Order lines become document lines (IL ordered, ILS 0); issues get a source location (FEFO)."""
    lines = q('SELECT p.ID_MAT, p.IL, p.SCEAN, m.KTM, m.KODK, m.WS2 FROM ZAMOWIENIE_POZ p '
              'JOIN MATERIAL m ON m.ID = p.ID_MAT WHERE p.ID_ZAM = ? ORDER BY p.LP, p.ID', zam_id)
    for lp, l in enumerate(lines, 1):
        src = None
        if typ in ('W', 'Z'):
            src = q1("SELECT s.ID_LOK, s.TW FROM STAN_MAG s JOIN LOKALIZACJA l ON l.ID = s.ID_LOK "
                     "WHERE s.ID_MAT = ? AND s.ID_PAL IS NULL AND s.ILD > 0 AND l.BLOK <> 'T' "
                     "AND (? = '' OR s.SCEAN = ?) AND (? IS NULL OR l.ID_MAG = ?) "
                     "ORDER BY s.TW = '0000/00/00', s.TW, s.ILD DESC LIMIT 1", l['ID_MAT'], l['SCEAN'], l['SCEAN'], mag_id, mag_id)
        il2 = l['IL'] / l['WS2'] if l['WS2'] else 0
        ex('INSERT INTO DOKUMENT_POZ (ID_DOK, LP, ID_MAT, T, EAN, SCEAN, TW, IL, IL2, WS2, ID_LOKZ, ID_UZYT) '
           'VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)', doc_id, lp, l['ID_MAT'], l['KTM'], l['KODK'], l['SCEAN'],
           src['TW'] if src else '0000/00/00', l['IL'], il2, l['WS2'], src['ID_LOK'] if src else None, nid(user))


def cud_eann(op, idadd, typ, rodz, stan, akt, ideanc, idkh, idzam, ref_zam, zlean, palean, lok_inw, txt1, idmg, user):
    idadd, idkh, idzam, idmg = nid(idadd), nid(idkh), nid(idzam), nid(idmg)
    if op == 'Kasowanie':
        d = q1('SELECT * FROM DOKUMENT WHERE ID = ?', idadd)
        if not d:
            raise Refused('Nie znaleziono dokumentu %s.' % idadd)
        if d['STAN'] == 'Z':
            raise Refused('Dokument %s jest zakończony i nie może zostać usunięty.' % d['SYM'])
        n = q1('SELECT COUNT(*) AS N FROM DOKUMENT_POZ WHERE ID_DOK = ?', idadd)['N']
        if n:
            raise Refused('Dokument %s ma pozycje (%d) i nie może zostać usunięty.' % (d['SYM'], n))
        ex('DELETE FROM DOKUMENT WHERE ID = ?', idadd)
        return ret('OK', d['ID'], 'Dokument %s został usunięty.' % d['SYM'])
    if op != 'Zapis':
        raise Refused('Nieznana operacja %s.' % op)
    must('KONTRAHENT', idkh, 'kontrahent')
    must('ZAMOWIENIE', idzam, 'zamówienie')
    must('MAGAZYN', idmg, 'magazyn')
    if lok_inw:  # the header's warehouse is the one of its location
        lok = q1('SELECT ID_MAG FROM LOKALIZACJA WHERE KOD = ? OR KODK = ?', lok_inw, lok_inw)
        if not lok:
            raise Refused('Nie znaleziono lokalizacji %s.' % lok_inw)
        idmg = lok['ID_MAG']
    if palean and not q1('SELECT ID FROM PALETA WHERE KODK = ?', palean):
        raise Refused('Nie znaleziono palety %s.' % palean)
    if idadd is None:
        if typ not in PREFIX:
            raise Refused('Nieznany typ dokumentu %s.' % typ)
        zam = q1('SELECT * FROM ZAMOWIENIE WHERE ID = ?', idzam) if idzam else None
        if zam and idkh is None:
            idkh = zam['ID_KH']
        if idmg is None:  # default warehouse; the pallet warehouse for pallet documents
            idmg = q1("SELECT ID FROM MAGAZYN ORDER BY CASE WHEN ? THEN PAL = 'T' ELSE DOMYSLNY = 'T' END DESC, ID LIMIT 1",
                      rodz[1:2] == 'P')['ID']
        nr = q1('SELECT COALESCE(MAX(NR), 0) + 1 AS NR FROM DOKUMENT WHERE TYP = ?', typ)['NR']
        sym = '%s/%04d' % (PREFIX[typ], nr)
        cur = ex('INSERT INTO DOKUMENT (TYP, NR, SYM, DATA_SRV, CZAS, STAN, RODZ, AKT, ID_TERM, ID_UZYT, ID_KH, ID_ZAM, '
                 'REF_ZAM, ZLEAN, PALEAN, LOK_INW, TXT1, ID_MAG) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)',
                 typ, nr, sym, today(), datetime.datetime.now().strftime('%H:%M:%S'), stan or 'O', rodz or 'W', akt or 'T',
                 nid(ideanc), nid(user), idkh, idzam, ref_zam, zlean, palean, lok_inw, txt1, idmg)
        if idzam:
            copy_order(cur.lastrowid, typ, idzam, idmg, user)
        return ret('OK', cur.lastrowid, 'Dokument %s został zapisany.' % sym)
    d = q1('SELECT * FROM DOKUMENT WHERE ID = ?', idadd)
    if not d:
        raise Refused('Nie znaleziono dokumentu %s.' % idadd)
    if d['STAN'] == 'Z':
        raise Refused('Dokument %s jest zakończony i nie może być zmieniony.' % d['SYM'])
    stan = stan or d['STAN']
    ex('UPDATE DOKUMENT SET STAN = ?, RODZ = ?, AKT = ?, ID_KH = ?, ID_ZAM = ?, REF_ZAM = ?, ZLEAN = ?, PALEAN = ?, '
       'LOK_INW = ?, TXT1 = ?, ID_MAG = COALESCE(?, ID_MAG), TIME_END = CASE WHEN ? = \'Z\' THEN ? ELSE TIME_END END '
       'WHERE ID = ?', stan, rodz or d['RODZ'], akt or d['AKT'], idkh, idzam, ref_zam, zlean, palean, lok_inw, txt1,
       idmg, stan, now(), idadd)
    if idzam and str(idzam) != str(d['ID_ZAM']) and not q1('SELECT ID FROM DOKUMENT_POZ WHERE ID_DOK = ?', idadd):
        copy_order(d['ID'], d['TYP'], idzam, q1('SELECT ID_MAG FROM DOKUMENT WHERE ID = ?', idadd)['ID_MAG'], user)
    return ret('OK', d['ID'], 'Dokument %s został %s.' % (d['SYM'], 'zakończony' if stan == 'Z' else 'zapisany'))


def get_eanp(eann):
    return out(q("""
SELECT p.ID AS IDADD, p.ID AS UNIK, p.ID_DOK AS IDEANN, p.ID_DOK AS EANN, p.LP, p.ID_MAT AS IDMAT, p.T, m.N AS TNAZ,
    p.EAN, p.SCEAN, p.TW, p.IL, p.ILS, p.ILP, p.IL2, p.ILS2, p.WS2, m.J2, m.JM,
    p.ID_LOKZ AS IDLOKZ, lz.KOD AS LOKZ, lz.KODK AS LOKEANZ, p.ID_LOKDO AS IDLOKDO, ld.KOD AS LOKDO, ld.KODK AS LOKEANDO,
    p.ID_PAL AS IDPAL, COALESCE(pl.KODK, p.PALEAN) AS PAL, p.PALEAN, p.PALDOEAN, p.ID_PALDO AS IDPALDO, p.ZLEAN,
    p.ZPALET, p.TYMCZAS, p.AKT, p.BEZOZN, p.CZY_D, p.NRC, p.GS1
FROM DOKUMENT_POZ p
LEFT JOIN MATERIAL m ON m.ID = p.ID_MAT
LEFT JOIN LOKALIZACJA lz ON lz.ID = p.ID_LOKZ
LEFT JOIN LOKALIZACJA ld ON ld.ID = p.ID_LOKDO
LEFT JOIN PALETA pl ON pl.ID = p.ID_PAL
WHERE p.ID_DOK = ? ORDER BY p.LP, p.ID""", eann))


def register_identifier(doc, idmat, scean, tw):
    """A receipt with a new identifier code registers it for its material, as the ERP does."""
    m = q1('SELECT IDMOB, CZY_TW FROM MATERIAL WHERE ID = ?', idmat) if idmat else None
    if doc['TYP'] != 'P' or not scean or not m or m['IDMOB'] not in ('D', 'A', 'P', 'Z'):
        return
    if q1('SELECT EAN FROM KODY WHERE EAN = ?', scean):
        return
    tw = '' if tw in (None, '0000/00/00') else tw
    ex('INSERT INTO KOD_KRESKOWY (EAN, TYP_EAN, ID_MAT, IL, JM, AKT, TW, CZY_ETW) VALUES (?, ?, ?, 1, \'\', \'T\', ?, ?)',
       scean, m['IDMOB'], idmat, tw, 1 if tw else (0 if m['CZY_TW'] == 'T' else 2))


def cud_eanp(op, idadd, ideann, idmat, t, ean, scean, tw, il, ils, ilp, il2, ils2, ws2, idlokz, idlokdo, idpal, palean,
             paldoean, idpaldo, zlean, zpalet, tymczas, akt, bezozn, czy_d, nrc, gs1, user):
    idadd = nid(idadd)
    line = q1('SELECT * FROM DOKUMENT_POZ WHERE ID = ?', idadd) if idadd else None
    if idadd and not line:
        raise Refused('Nie znaleziono pozycji %s.' % idadd)
    doc = q1('SELECT * FROM DOKUMENT WHERE ID = ?', line['ID_DOK'] if line else nid(ideann))
    if not doc:
        raise Refused('Nie znaleziono dokumentu %s.' % ideann)
    if doc['STAN'] == 'Z':
        raise Refused('Dokument %s jest zakończony i nie można zmieniać jego pozycji.' % doc['SYM'])
    if op == 'Kasowanie':
        if not line:
            raise Refused('Nie wskazano pozycji do usunięcia.')
        ex('DELETE FROM GS1_DANE WHERE ID_POZ = ?', idadd)
        ex('DELETE FROM DOKUMENT_POZ WHERE ID = ?', idadd)
        return ret('OK', line['ID'], 'Pozycja %d dokumentu %s została usunięta.' % (line['LP'], doc['SYM']))
    if op != 'Zapis':
        raise Refused('Nieznana operacja %s.' % op)
    idmat, idlokz, idlokdo, idpal, idpaldo = nid(idmat), nid(idlokz), nid(idlokdo), nid(idpal), nid(idpaldo)
    if doc['TYP'] == 'O':  # an unpacking line goes onto the header's pallet
        pal = q1('SELECT ID FROM PALETA WHERE KODK = ?', doc['PALEAN'])
        paldoean, idpaldo = doc['PALEAN'], pal['ID'] if pal else None
    must('MATERIAL', idmat, 'materiał')
    must('LOKALIZACJA', idlokz, 'lokalizacja')
    must('LOKALIZACJA', idlokdo, 'lokalizacja')
    must('PALETA', idpal, 'paleta')
    must('PALETA', idpaldo, 'paleta')
    vals = [idmat, t, ean, scean, tw, dec(il, 'IL'), dec(ils, 'ILS'), dec(ilp, 'ILP'), dec(il2, 'IL2'), dec(ils2, 'ILS2'),
            dec(ws2, 'WS2'), idlokz, idlokdo, idpal, palean, paldoean, idpaldo, zlean, int(dec(zpalet, 'ZPALET')),
            tymczas, akt or 'T', bezozn, czy_d, int(dec(nrc, 'NRC')), gs1, nid(user)]
    cols = ('ID_MAT, T, EAN, SCEAN, TW, IL, ILS, ILP, IL2, ILS2, WS2, ID_LOKZ, ID_LOKDO, ID_PAL, PALEAN, PALDOEAN, '
            'ID_PALDO, ZLEAN, ZPALET, TYMCZAS, AKT, BEZOZN, CZY_D, NRC, GS1, ID_UZYT')
    register_identifier(doc, idmat, scean, tw)
    if line:
        ex('UPDATE DOKUMENT_POZ SET %s WHERE ID = ?' % ', '.join(c + ' = ?' for c in cols.split(', ')), *vals, idadd)
        return ret('OK', line['ID'], 'Pozycja %d dokumentu %s została zapisana.' % (line['LP'], doc['SYM']))
    lp = q1('SELECT COALESCE(MAX(LP), 0) + 1 AS LP FROM DOKUMENT_POZ WHERE ID_DOK = ?', doc['ID'])['LP']
    cur = ex('INSERT INTO DOKUMENT_POZ (ID_DOK, LP, %s) VALUES (?, ?, %s)' % (cols, ', '.join('?' * len(vals))),
             doc['ID'], lp, *vals)
    return ret('OK', cur.lastrowid, 'Dodano pozycję %d dokumentu %s.' % (lp, doc['SYM']))


# ---------------------------------------------------------------- codes, materials, locations, pallets

def get_kodk(code):
    rows = q("SELECT TYP_EAN, KOD, IDMAT, IDADD, EAN, IL, JM, OPI, AKT, OPIS, TW, CZY_ETW, J2, WS2 FROM KODY "
             "WHERE EAN = ? ORDER BY instr('NDAPZROLX', TYP_EAN)", code)
    if rows:
        return out(rows)
    new = {'TYP_EAN': 'B', 'KOD': '', 'IDMAT': '', 'IDADD': '', 'EAN': code, 'IL': 0, 'JM': '', 'OPI': '', 'AKT': '',
           'OPIS': '', 'TW': '', 'CZY_ETW': 0, 'J2': '', 'WS2': 0}
    gs1 = re.match(r'(?:\]C1)?(?:00([0-9]{18})|01([0-9]{14}))', code)  # a GS1 code's SSCC (00) or GTIN (01)
    digits = code if re.fullmatch(r'[0-9]{8}|[0-9]{13}', code) else gs1 and (gs1.group(1) or gs1.group(2))
    if digits and not ean_ok(digits):
        new.update(EAN='ERR', KOD=code, OPIS='Błędna cyfra kontrolna kodu %s' % code)
    return out([new])


def get_mat(key):
    if not key:
        return []
    return out(q("SELECT ID AS IDADD, JM, KTM, PREC, KODK, AKT, N, CZY_TW, COALESCE(NULLIF(IDMOB, ''), 'N') AS IDMOB, "
                 "GOMOB, J2, WS2 FROM MATERIAL WHERE ID = ? OR KODK = ? OR KTM = ? ORDER BY ID", key, key, key))


def get_lok(key, mag, operation):
    # the operation type is accepted; locations are filtered by the warehouse (id or code) only
    if not key:
        return []
    return out(q("SELECT l.ID AS IDADD, l.KOD, l.OP, l.DOK, l.KODK, l.BLOK, l.AKT, l.IDMOB, l.CZY_PAL, "
                 "l.ID_MAG AS IDMAG, g.KOD AS MG FROM LOKALIZACJA l JOIN MAGAZYN g ON g.ID = l.ID_MAG "
                 "WHERE (l.ID = ? OR l.KODK = ? OR l.KOD = ?) AND (? = '' OR l.ID_MAG = ? OR g.KOD = ?) ORDER BY l.ID",
                 key, key, key, mag, mag, mag))


def get_pal(key):
    if not key:
        return []
    return out(q('SELECT TPAL, ID AS IDADD, KODK, STAN, AKT, ID_LOK AS IDEANL FROM PALETA WHERE ID = ? OR KODK = ? '
                 'ORDER BY ID', key, key))


def get_palp(pallet):
    return out(q('SELECT s.ID_MAT AS IDMAT, SUM(s.ILD) AS IL, m.KODK, m.KTM, m.N AS NAZ, p.ID AS IDPAL '
                 'FROM STAN_MAG s JOIN MATERIAL m ON m.ID = s.ID_MAT JOIN PALETA p ON p.ID = s.ID_PAL '
                 'WHERE p.ID = ? OR p.KODK = ? GROUP BY p.ID, s.ID_MAT HAVING SUM(s.ILD) <> 0 ORDER BY m.KTM',
                 pallet, pallet))


def get_kh(search):
    return out(q("SELECT KOD, ID AS IDADD, NIP, SNIP, NAZ, SKR FROM KONTRAHENT WHERE ? = '' "
                 "OR instr(ulower(KOD), ulower(?)) OR instr(ulower(NAZ), ulower(?)) OR instr(ulower(SKR), ulower(?)) "
                 "OR instr(NIP, ?) OR instr(SNIP, ?) ORDER BY KOD", *([search] * 6)))


def get_zam(typ, kh):
    return out(q("SELECT k.KOD, z.ID AS IDADD, z.WYD, z.SYM, k.NAZ, z.ID_ZLEC AS IDZLEC, z.EAN, z.TYP AS RODZ, z.DATA, "
                 "z.ID_KH AS IDKH, z.PAL, k.SKR FROM ZAMOWIENIE z LEFT JOIN KONTRAHENT k ON k.ID = z.ID_KH "
                 "WHERE z.TYP = ? AND (? = '' OR z.ID_KH = ?) ORDER BY z.ID", typ, kh, kh))


STAN_SELECT = """
SELECT ? AS TYP, s.ID_MAT AS IDMAT, m.KTM, m.N AS NAZ, s.SCEAN, s.TW, s.ID_LOK, l.KOD AS LOK, g.KOD AS MAG,
    p.KODK AS PAL, s.ILD, m.JM
FROM STAN_MAG s JOIN MATERIAL m ON m.ID = s.ID_MAT JOIN LOKALIZACJA l ON l.ID = s.ID_LOK
JOIN MAGAZYN g ON g.ID = l.ID_MAG LEFT JOIN PALETA p ON p.ID = s.ID_PAL
"""
STAN_WHERE = {'D': 's.SCEAN = ?', 'M': 's.ID_MAT = ?', 'L': 's.ID_LOK = ?', 'P': 's.ID_PAL = ?'}


def get_stan(code, eann):
    """Stock for a code: identifier (D), material (M), location (L) or pallet (P); with a document,
    only its warehouse."""
    k = q1("SELECT TYP_EAN, IDMAT, IDADD FROM KODY WHERE EAN = ? ORDER BY instr('DAPZNROLX', TYP_EAN)", code)
    m = q1('SELECT ID FROM MATERIAL WHERE KTM = ?', code)
    l = q1('SELECT ID FROM LOKALIZACJA WHERE KOD = ?', code)
    kind = k['TYP_EAN'] if k else ''
    if kind in ('D', 'A', 'P', 'Z'):
        typ, key = 'D', code
    elif kind in ('N', 'R', 'O'):
        typ, key = 'M', k['IDMAT']
    elif kind == 'L':
        typ, key = 'L', k['IDADD']
    elif kind == 'X':
        typ, key = 'P', k['IDADD']
    elif m:
        typ, key = 'M', m['ID']
    elif l:
        typ, key = 'L', l['ID']
    else:
        return []
    doc = q1('SELECT ID_MAG FROM DOKUMENT WHERE ID = ?', nid(eann)) if nid(eann) else None
    mag = doc['ID_MAG'] if doc else None
    return out(q(STAN_SELECT + 'WHERE ' + STAN_WHERE[typ] + ' AND (? IS NULL OR l.ID_MAG = ?) AND s.ILD <> 0 '
                 'ORDER BY l.KOD, m.KTM, s.TW, s.SCEAN', typ, key, mag, mag))


# ---------------------------------------------------------------- GS1 data of document lines

def save_gs1(eanp, ai, value, opis, par):
    if not q1('SELECT ID FROM DOKUMENT_POZ WHERE ID = ?', nid(eanp)):
        raise Refused('Nie znaleziono pozycji %s.' % eanp)
    cur = ex('INSERT INTO GS1_DANE (ID_POZ, KOD, WAR, OPIS, ID_PAR) VALUES (?, ?, ?, ?, ?)', eanp, ai, value, opis, nid(par))
    return ret('OK', cur.lastrowid, 'Zapisano dane GS1 (%s).' % ai)


def get_gs1(eanp):
    return out(q('SELECT KOD, WAR, OPIS, ID_PAR AS IDADD FROM GS1_DANE WHERE ID_POZ = ? ORDER BY ID', eanp))


def delete_gs1(eanp):
    ex('DELETE FROM GS1_DANE WHERE ID_POZ = ?', eanp)
    return []


PROCS = {f.__name__: f for f in (get_user, get_privilage, get_device_config, get_device_gs1, def_info, log, get_oper,
                                 get_eann, cud_eann, get_eanp, cud_eanp, get_kodk, get_mat, get_lok, get_pal, get_palp,
                                 get_kh, get_zam, get_stan, save_gs1, get_gs1, delete_gs1)}


# ---------------------------------------------------------------- request handling

def parse_args(s):
    """'a','b''c' -> ['a', "b'c"]; a quote inside a value is doubled."""
    args, i, n = [], 0, len(s)
    if not s.strip():
        return args
    while True:
        while i < n and s[i].isspace():
            i += 1
        if i < n and s[i] == "'":
            i += 1
            buf = []
            while True:
                if i >= n:
                    raise ValueError('Niezamknięty apostrof w argumentach procedury')
                if s[i] == "'":
                    if i + 1 < n and s[i + 1] == "'":
                        buf.append("'")
                        i += 2
                        continue
                    i += 1
                    break
                buf.append(s[i])
                i += 1
            args.append(''.join(buf))
        else:  # unquoted value (e.g. a number)
            j = s.find(',', i)
            j = n if j < 0 else j
            args.append(s[i:j].strip())
            i = j
        while i < n and s[i].isspace():
            i += 1
        if i >= n:
            return args
        if s[i] != ',':
            raise ValueError('Nieprawidłowe argumenty procedury: %s' % s)
        i += 1


def run_sql(sql):
    m = CALL_RE.match(sql)
    if m:
        proc = PROCS.get(m.group(1).lower())
        if not proc:
            raise ValueError('Nieznana procedura %s@mobil_run' % m.group(1))
        args = parse_args(m.group(2))
        if len(args) != proc.__code__.co_argcount:
            raise ValueError('Procedura %s oczekuje %d argumentów, podano %d'
                             % (m.group(1), proc.__code__.co_argcount, len(args)))
        try:
            return proc(*args)
        except Refused as e:
            DB.rollback()
            return ret('ERR', '', str(e))
    cur = DB.execute(sql)
    return [dict(r) for r in cur.fetchall()] if cur.description else []


def batch_query(body):
    m = BODY_RE.search(body)
    if not m:
        return {'q1': {'satus': 1, 'size': 0, 'data': [], 'message': 'Nieprawidłowa treść zapytania'}}
    qid, sql = m.group(1), m.group(2).replace('\\"', '"')
    with LOCK:
        try:
            data = run_sql(sql)
            DB.commit()
            return {qid: {'satus': 0, 'size': len(data), 'data': data, 'message': None}}
        except Exception as e:  # unknown procedure, SQL error, bad arguments
            DB.rollback()
            return {qid: {'satus': 1, 'size': 0, 'data': [], 'message': str(e) or e.__class__.__name__}}


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'
    credentials = ''

    def send(self, code, body, ctype='text/plain; charset=utf-8', headers=()):
        self.send_response(code)
        self.send_header('Content-Type', ctype)
        self.send_header('Content-Length', str(len(body)))
        for k, v in headers:
            self.send_header(k, v)
        self.end_headers()
        if self.command != 'HEAD':
            self.wfile.write(body)

    def authorized(self):
        h = self.headers.get('Authorization', '')
        if h[:6].lower() != 'basic ':
            return False
        try:
            raw = base64.b64decode(h[6:].strip())
        except ValueError:
            return False
        for enc in ('utf-8', 'cp1250', 'latin-1'):  # the client encodes with the device's ANSI code page
            try:
                if raw.decode(enc) == self.credentials:
                    return True
            except UnicodeDecodeError:
                pass
        return False

    def respond(self, body):
        path = self.path.split('?', 1)[0]
        if not self.authorized():
            return self.send(401, b'Unauthorized', headers=[('WWW-Authenticate', 'Basic realm="EvviRio"')])
        if self.command == 'POST' and path in API_PATHS:
            text = body.decode('utf-8', errors='replace').lstrip('\ufeff')
            reply = json.dumps(batch_query(text), ensure_ascii=False).encode('utf-8')
            return self.send(200, reply, 'application/json; charset=utf-8')
        name = path[len('/install/'):] if path.startswith('/install/') else None
        if self.command in ('GET', 'HEAD') and name in INSTALL_FILES:
            with open(os.path.join(HERE, 'install', name), 'rb') as f:
                data = f.read()
            ctype = 'text/plain; charset=utf-8' if name.endswith('.txt') else 'application/octet-stream'
            return self.send(200, data, ctype)
        self.send(404, b'Not Found')

    def read_body(self):
        n = int(self.headers.get('Content-Length') or 0)
        return self.rfile.read(n) if n > 0 else b''

    def do_POST(self):
        self.respond(self.read_body())

    def do_GET(self):
        self.respond(self.read_body())

    do_HEAD = do_GET


def main():
    global DB
    ap = argparse.ArgumentParser(description='EvviRio ERP stand-in')
    ap.add_argument('--port', type=int, required=True)
    ap.add_argument('--db', required=True)
    ap.add_argument('--user', required=True)
    ap.add_argument('--password', required=True)
    ap.add_argument('--terminal', help='device id to register as the seeded terminal')
    ap.add_argument('--host', default='127.0.0.1')
    a = ap.parse_args()

    for suffix in ('', '-journal', '-wal', '-shm'):
        if os.path.exists(a.db + suffix):
            os.remove(a.db + suffix)
    DB = sqlite3.connect(a.db, check_same_thread=False)
    DB.row_factory = sqlite3.Row
    DB.create_function('ulower', 1, lambda s: s.lower() if isinstance(s, str) else s, deterministic=True)
    for name in ('schema.sql', 'seed.sql'):
        with open(os.path.join(HERE, name), encoding='utf-8') as f:
            DB.executescript(f.read())
    if a.terminal:
        DB.execute('UPDATE TERMINAL SET DEVICEID = ? WHERE ID = (SELECT MIN(ID) FROM TERMINAL)', (a.terminal,))
    DB.commit()

    Handler.credentials = '%s:%s' % (a.user, a.password)
    server = ThreadingHTTPServer((a.host, a.port), Handler)
    print('EvviRio ERP stand-in listening on http://%s:%d' % (a.host, server.server_address[1]), flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    finally:
        server.server_close()
        DB.close()


if __name__ == '__main__':
    sys.exit(main())
