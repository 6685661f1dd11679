/* Stand-in for the native QP5 SQL parser and formatter (qp5.dll), behind its one entry point
 * QP5Proc16. It splits SQL text into statements (chunks) at ';' outside quotes and comments, a
 * comment before a statement being a chunk of its own (a script's "-- TOAD:" commands), the body
 * of a CREATE PROCEDURE, FUNCTION, TRIGGER or EVENT (BEGIN ... END, its own ';' included) staying
 * in its statement, and each statement into tokens (pieces); a statement that begins with SELECT
 * is a query, a CREATE PROCEDURE, FUNCTION or TRIGGER a routine of that type with its name (the
 * navigator's and the debugger's code objects). Formatting
 * puts each clause of a statement on a line of its own (SELECT, FROM, WHERE, GROUP BY, HAVING,
 * ORDER BY, LIMIT, UNION, VALUES, SET, the joins; outside parentheses; a routine's BEGIN and
 * END and each statement of its blocks, indented), one space between tokens,
 * and keywords in the case the options say: an options file or XML text with
 * <KeywordCase>Upper|Lower|Preserve</KeywordCase> (upper when none is given). Offsets map between
 * the last formatted statement's input and output token by token. Parse information asked with
 * the lookup-tokens flag is the token list (PARSEINFO/CHUNK/TOKEN with value, cat and offset); parse
 * trees, messages, XPath and the options dialog are not there (no messages, no items, no text):
 * other parse information of a statement holds only what the MySQL object editors read of a
 * CREATE TABLE / PROCEDURE / FUNCTION (see parseinfo_of), and is otherwise an empty PARSEINFO
 * document, which its readers search and find nothing in.
 * Handles and returned text stay below 2 GB, since the managed wrapper keeps them in 32-bit ints. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <pthread.h>
#include "qp5ops.h"

typedef uint16_t wch;
/* ChunkTypes values shared with 038_QuestQP5/src/ChunkTypes.cs */
enum { T_UNKNOWN, T_BLANK, T_COMMENT, T_STATEMENT, T_IDENTIFIER, T_STRING, T_INTEGER, T_OPERATOR, T_DELIMITER,
       T_FUNCTION = 69, T_PROCEDURE = 135, T_SELECT = 144, T_TRIGGER = 194 };
enum { K_SHELL = 1, K_LIST, K_CHUNK, K_PIECE, K_FORMATTER };
/* ParseInfoFlag.LookupTokens of 038_QuestQP5/src/QP5InterfacesAndEnums.cs */
enum { PI_LOOKUP_TOKENS = 1 << 8 };

/* nameoff, namelen: a routine chunk's name in its text */
typedef struct { int kind, type, owner, next, first, count, line, col, off, size, lang, nameoff, namelen; wch *text; int len; } obj;
static obj *objs; static int nobjs, cap;

/* Handles are small numbers (index + 1, times 8): nothing outside here reads through them. */
static intptr_t handle(int i) { return i < 0 ? 0 : (intptr_t)(i + 1) * 8; }
static obj *get(void *h) { intptr_t i = (intptr_t)h / 8 - 1; return (i >= 0 && i < nobjs) ? &objs[i] : NULL; }
static int newobj(int kind) {
    int i;
    for (i = 0; i < nobjs; i++) if (!objs[i].kind) break;
    if (i == nobjs) { if (nobjs == cap) { cap = cap ? cap * 2 : 256; objs = realloc(objs, cap * sizeof(obj)); } nobjs++; }
    memset(&objs[i], 0, sizeof(obj)); objs[i].kind = kind; objs[i].first = objs[i].next = -1;
    return i;
}

/* Text handed back lives in low memory, in a few slots reused in turn. */
static wch *slot[16]; static size_t slotsize[16]; static int nextslot;
static void *lowalloc(size_t n) {
    for (uintptr_t hint = 0x10000000; hint < 0x70000000; hint += 0x4000000) {
        int fl = MAP_PRIVATE | MAP_ANONYMOUS;
#ifdef MAP_32BIT
        fl |= MAP_32BIT;
#endif
        void *p = mmap((void *)hint, n, PROT_READ | PROT_WRITE, fl, -1, 0);
        if (p == MAP_FAILED) continue;
        if ((uintptr_t)p + n < 0x7fffffff) return p;
        munmap(p, n);
    }
    return NULL;
}
static intptr_t retext(const wch *s, int len) {
    int k = nextslot++ % 16; size_t need = (len + 1) * sizeof(wch);
    if (slotsize[k] < need) {
        if (slot[k]) munmap(slot[k], slotsize[k]);
        slotsize[k] = (need + 0xffff) & ~(size_t)0xffff; slot[k] = lowalloc(slotsize[k]);
        if (!slot[k]) { slotsize[k] = 0; return -1; }
    }
    memcpy(slot[k], s, len * sizeof(wch)); slot[k][len] = 0;
    return (intptr_t)slot[k];
}

static int wlen(const wch *s) { int n = 0; while (s && s[n]) n++; return n; }
static int isspc(wch c) { return c == ' ' || c == '\t' || c == '\r' || c == '\n'; }
static int isword(wch c) { return c == '_' || c == '$' || c == '@' || (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || c > 127; }
static int wordis(const wch *s, int n, const char *w);
static int inlist(const wch *s, int n, const char *const *list);

/* Words whose END closes no block of its own (END IF, END LOOP...). */
static const char *const loopends[] = { "IF", "LOOP", "WHILE", "REPEAT", NULL };
/* The statements with a body: CREATE ... of one of them. */
static const char *const routinewords[] = { "PROCEDURE", "FUNCTION", "TRIGGER", "EVENT", NULL };
static int wordlen(const wch *s, int i, int n) { int j = i; while (j < n && isword(s[j])) j++; return j - i; }
static int skipquoted(const wch *s, int i, int n, int *type);
/* Where the next word after s[i] starts, past blanks and comments; its length (0: no word there). */
static int nextword(const wch *s, int i, int n, int *len) {
    int t, q;
    while (i < n) {
        if (isspc(s[i])) i++;
        else if ((q = skipquoted(s, i, n, &t)) && t == T_COMMENT) i += q;
        else break;
    }
    *len = i < n && isword(s[i]) ? wordlen(s, i, n) : 0;
    return i;
}

/* Length of the comment or quoted text at s[i], or 0. */
static int skipquoted(const wch *s, int i, int n, int *type) {
    int j = i;
    if (s[i] == '#' || (s[i] == '-' && i + 1 < n && s[i + 1] == '-')) { while (j < n && s[j] != '\n') j++; *type = T_COMMENT; return j - i; }
    if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') { j += 2; while (j + 1 < n && !(s[j] == '*' && s[j + 1] == '/')) j++; j = j + 2 > n ? n : j + 2; *type = T_COMMENT; return j - i; }
    if (s[i] == '\'' || s[i] == '"' || s[i] == '`') {
        wch q = s[i]; j++;
        while (j < n) { if (s[j] == '\\' && q != '`') j += 2; else if (s[j] == q) { if (j + 1 < n && s[j + 1] == q) j += 2; else { j++; break; } } else j++; }
        if (j > n) j = n;
        *type = q == '`' ? T_IDENTIFIER : T_STRING; return j - i;
    }
    return 0;
}

static void position(const wch *s, int off, int *line, int *col) {
    *line = 1; *col = 1;
    for (int i = 0; i < off; i++) { if (s[i] == '\n') { (*line)++; *col = 1; } else (*col)++; }
}

static int addpiece(int chunk, int prev, int type, int off, int size) {
    int p = newobj(K_PIECE); obj *c = &objs[chunk], *o = &objs[p];
    o->type = type; o->owner = chunk; o->text = c->text + off; o->len = size; o->off = c->off + off; o->size = size;
    position(objs[c->owner].text, o->off, &o->line, &o->col);
    if (prev < 0) objs[chunk].first = p; else objs[prev].next = p;
    objs[chunk].count++;
    return p;
}

static void tokenize(int chunk) {
    const wch *s = objs[chunk].text; int n = objs[chunk].len, prev = -1, i = 0, t, q;
    while (i < n) {
        if (isspc(s[i])) { i++; continue; }
        if ((q = skipquoted(s, i, n, &t))) { prev = addpiece(chunk, prev, t, i, q); i += q; continue; }
        int j = i;
        if (s[i] >= '0' && s[i] <= '9') { while (j < n && (isword(s[j]) || s[j] == '.')) j++; t = T_INTEGER; }
        else if (isword(s[i])) { while (j < n && isword(s[j])) j++; t = T_IDENTIFIER; }
        else { j++; if (j < n && strchr("<>!:=|&", s[i]) && strchr("=>|&", s[j])) j++; t = s[i] == ';' ? T_DELIMITER : T_OPERATOR; }
        prev = addpiece(chunk, prev, t, i, j - i); i = j;
    }
}

/* A CREATE PROCEDURE, FUNCTION or TRIGGER statement is a routine of that type, named by the
 * (qualified) name after the word: the editor's navigator and debugger find routines by them. */
static const char *const notroutines[] = { "TABLE", "VIEW", "INDEX", "DATABASE", "SCHEMA", "EVENT", "USER", "ROLE",
    "SERVER", "TABLESPACE", "SEQUENCE", "UNIQUE", "TEMPORARY", "FULLTEXT", "SPATIAL", "PACKAGE", NULL };
static int isname(int p) { return p >= 0 && objs[p].type == T_IDENTIFIER; }
static int isdot(int p) { return p >= 0 && objs[p].type == T_OPERATOR && objs[p].len == 1 && objs[p].text[0] == '.'; }
static void routine(int c) {
    int p = objs[c].first, k = 0;
    while (p >= 0 && objs[p].type == T_COMMENT) p = objs[p].next;
    if (p < 0 || !wordis(objs[p].text, objs[p].len, "CREATE")) return;
    for (p = objs[p].next; p >= 0 && k < 16; p = objs[p].next, k++) {
        const obj *w = &objs[p];
        if (w->type != T_IDENTIFIER) continue;
        int type = wordis(w->text, w->len, "PROCEDURE") ? T_PROCEDURE : wordis(w->text, w->len, "FUNCTION") ? T_FUNCTION
                 : wordis(w->text, w->len, "TRIGGER") ? T_TRIGGER : 0;
        if (!type) { if (inlist(w->text, w->len, notroutines)) return; continue; }
        int q = w->next;
        if (isname(q) && wordis(objs[q].text, objs[q].len, "IF")) /* IF NOT EXISTS */
            for (int j = 0; j < 3 && q >= 0; j++) q = objs[q].next;
        if (!isname(q)) return;
        int first = q, last = q;
        while (isdot(objs[last].next) && isname(objs[objs[last].next].next)) last = objs[objs[last].next].next;
        objs[c].type = type;
        objs[c].nameoff = objs[first].off - objs[c].off;
        objs[c].namelen = objs[last].off + objs[last].len - objs[first].off;
        return;
    }
}

static intptr_t tochunks(int lang, const wch *text, int n) {
    int list = newobj(K_LIST), prev = -1, i = 0, t, q;
    wch *copy = malloc((n + 1) * sizeof(wch)); memcpy(copy, text, n * sizeof(wch)); copy[n] = 0;
    objs[list].text = copy; objs[list].len = n; objs[list].lang = lang;
    while (i < n) {
        while (i < n && isspc(text[i])) i++;
        if (i >= n) break;
        int start = i, code = 0, end, alone = 0, words = 0, create = 0, compound = 0, depth = 0;
        /* a comment before a statement is a chunk of its own (a script's "-- TOAD:" commands) */
        if ((q = skipquoted(text, i, n, &t)) && t == T_COMMENT) { i += q; alone = 1; }
        else while (i < n && (text[i] != ';' || depth > 0)) {
            if ((q = skipquoted(text, i, n, &t))) { if (t != T_COMMENT) code = 1; i += q; continue; }
            if (isspc(text[i])) { i++; continue; }
            code = 1;
            if (!isword(text[i])) { i++; continue; }
            /* the body of a routine (CREATE ... BEGIN ... END) or of MariaDB's BEGIN NOT ATOMIC
             * block is part of its statement, its own ';' included */
            int m = wordlen(text, i, n), nm, nw = nextword(text, i + m, n, &nm);
            const wch *w = text + i;
            if (words++ == 0) { create = wordis(w, m, "CREATE"); compound = wordis(w, m, "BEGIN") && wordis(text + nw, nm, "NOT"); }
            else if (create && depth == 0 && inlist(w, m, routinewords)) compound = 1;
            if (compound && wordis(w, m, "BEGIN")) depth++;
            else if (depth > 0 && wordis(w, m, "CASE")) depth++;
            else if (depth > 0 && wordis(w, m, "END") && !inlist(text + nw, nm, loopends)) depth--;
            i += m;
        }
        end = i;
        while (end > start && isspc(text[end - 1])) end--;
        int c = newobj(K_CHUNK); obj *o = &objs[c];
        o->owner = list; o->type = code ? T_STATEMENT : T_COMMENT; o->lang = lang;
        o->text = copy + start; o->len = o->size = end - start; o->off = start;
        position(copy, start, &o->line, &o->col);
        tokenize(c);
        o = &objs[c]; /* the pieces' objects may have moved the table */
        /* a statement whose first word is SELECT is a query */
        for (int p = o->first; p >= 0 && o->type == T_STATEMENT; p = objs[p].next) {
            if (objs[p].type == T_COMMENT) continue;
            static const char sel[] = "select"; int k = 0;
            while (k < 6 && k < objs[p].len && (objs[p].text[k] | 0x20) == sel[k]) k++;
            if (k == 6 && objs[p].len == 6) o->type = T_SELECT;
            break;
        }
        routine(c);
        if (prev < 0) objs[list].first = c; else objs[prev].next = c;
        objs[list].count++; prev = c;
        if (i < n && !alone) i++;
    }
    /* a text with no statement is an empty list: the engine's callers enumerate it as it comes */
    return handle(list);
}

static void freelist(int list) {
    for (int c = objs[list].first; c >= 0; ) {
        int nc = objs[c].next;
        for (int p = objs[c].first; p >= 0; ) { int np = objs[p].next; objs[p].kind = 0; p = np; }
        objs[c].kind = 0; c = nc;
    }
    free(objs[list].text); objs[list].kind = 0;
}

static wch *readfile(const wch *name, int *n) {
    char path[4096]; int i;
    for (i = 0; name[i] && i < 4095; i++) path[i] = (char)(name[i] == '\\' ? '/' : name[i]);
    path[i] = 0;
    FILE *f = fopen(path, "rb"); if (!f) return NULL;
    fseek(f, 0, SEEK_END); long sz = ftell(f); fseek(f, 0, SEEK_SET);
    unsigned char *b = malloc(sz + 1); sz = fread(b, 1, sz, f); fclose(f);
    wch *w = malloc((sz + 1) * sizeof(wch)); int k = 0;
    for (long j = 0; j < sz; ) { /* UTF-8 to UTF-16, BMP only */
        unsigned c = b[j];
        if (c < 0x80) { w[k++] = c; j++; }
        else if ((c & 0xe0) == 0xc0 && j + 1 < sz) { w[k++] = ((c & 0x1f) << 6) | (b[j + 1] & 0x3f); j += 2; }
        else if ((c & 0xf0) == 0xe0 && j + 2 < sz) { w[k++] = ((c & 0x0f) << 12) | ((b[j + 1] & 0x3f) << 6) | (b[j + 2] & 0x3f); j += 3; }
        else { w[k++] = '?'; j++; while (j < sz && (b[j] & 0xc0) == 0x80) j++; }
    }
    free(b); *n = k; return w;
}


/* ---- formatter ---- */
enum { KC_UPPER, KC_LOWER, KC_PRESERVE };
static int keywordcase = KC_UPPER;

static const char *const keywords[] = {
    "ADD", "AFTER", "ALL", "ALTER", "AND", "AS", "ASC", "BEFORE", "BEGIN", "BETWEEN", "BY", "CALL", "CASE",
    "CREATE", "CROSS", "DATABASE", "DECLARE", "DEFAULT", "DELETE", "DESC", "DESCRIBE", "DISTINCT", "DO",
    "DROP", "EACH", "ELSE", "ELSEIF", "END", "EXISTS", "EXPLAIN", "FOR", "FROM", "FULL", "FUNCTION", "GROUP",
    "HAVING", "IF", "IN", "INDEX", "INNER", "INSERT", "INTO", "IS", "JOIN", "KEY", "LEFT", "LIKE", "LIMIT",
    "LOOP", "NATURAL", "NOT", "NULL", "OFFSET", "ON", "OR", "ORDER", "OUTER", "PRIMARY", "PROCEDURE",
    "REPEAT", "REPLACE", "RETURN", "RETURNS", "RIGHT", "ROW", "SCHEMA", "SELECT", "SET", "SHOW", "TABLE",
    "THEN", "TRIGGER", "UNION", "UNTIL", "UPDATE", "USE", "USING", "VALUES", "VIEW", "WHEN", "WHERE",
    "WHILE", "WITH", NULL };
/* Keywords that begin a clause: a new line when outside parentheses. */
static const char *const clauses[] = {
    "SELECT", "FROM", "WHERE", "GROUP", "HAVING", "ORDER", "LIMIT", "UNION", "VALUES", "SET", "JOIN",
    "LEFT", "RIGHT", "INNER", "CROSS", "NATURAL", "FULL", NULL };
/* The words of a join: a join's later words stay on its line. */
static const char *const joins[] = { "LEFT", "RIGHT", "INNER", "CROSS", "NATURAL", "FULL", "OUTER", "JOIN", NULL };

static int wordis(const wch *s, int n, const char *w) {
    int k = 0;
    for (; k < n && w[k]; k++) { wch c = s[k]; if (c >= 'a' && c <= 'z') c -= 32; if (c != (wch)w[k]) return 0; }
    return k == n && !w[k];
}
static int inlist(const wch *s, int n, const char *const *list) {
    for (; *list; list++) if (wordis(s, n, *list)) return 1;
    return 0;
}

/* Options: the value of <KeywordCase> in XML text. Returns 1 when the text names one. */
static int setoptions(const wch *x, int n) {
    static const char tag[] = "<keywordcase>";
    for (int i = 0; i + 13 <= n; i++) {
        int k = 0;
        while (k < 13 && (x[i + k] | 0x20) == tag[k]) k++;
        if (k < 13) continue;
        const wch *v = x + i + 13; int m = 0;
        while (i + 13 + m < n && v[m] != '<') m++;
        while (m > 0 && isspc(v[m - 1])) m--;
        while (m > 0 && isspc(*v)) { v++; m--; }
        if (wordis(v, m, "UPPER")) keywordcase = KC_UPPER;
        else if (wordis(v, m, "LOWER")) keywordcase = KC_LOWER;
        else if (wordis(v, m, "PRESERVE")) keywordcase = KC_PRESERVE;
        else return 0;
        return 1;
    }
    return 0;
}

/* The last formatted statement's tokens: where each starts in the input and in the output. */
static int *mapin, *mapout, *maplen, nmap, mapcap;

static int ispiece(const obj *p, char c) { return p && p->type == T_OPERATOR && p->len == 1 && p->text[0] == c; }

static int isat(const obj *p) { return p->len == 1 && p->text[0] == '@'; }
static int isroutine(const obj *c) { return c->type == T_PROCEDURE || c->type == T_FUNCTION || c->type == T_TRIGGER; }

/* A routine's body puts BEGIN on a line, each statement of a block on a line indented by its
 * depth, and the block's END under its BEGIN. */
static intptr_t format(const obj *c) {
    int cap = 2 * c->len + 64, n = 0, depth = 0, first = 1, nospace = 0, block = 0, routine = isroutine(c), newline = 0;
    char opens[64]; int nopen = 0; /* BEGIN ('B') and CASE ('C') still open in a routine */
    wch *out = malloc(cap * sizeof(wch));
#define OUT(ch) do { if (n + 2 > cap) { cap *= 2; out = realloc(out, cap * sizeof(wch)); } out[n++] = (ch); } while (0)
    const obj *prev = NULL;
    nmap = 0;
    for (int i = c->first; i >= 0; i = objs[i].next) {
        const obj *p = &objs[i], *next = p->next >= 0 ? &objs[p->next] : NULL;
        int word = p->type == T_IDENTIFIER && p->text[0] != '`' && p->text[0] != '"';
        int keyword = word && inlist(p->text, p->len, keywords);
        int closes = 0; /* an END that closes a BEGIN */
        if (routine && word && wordis(p->text, p->len, "BEGIN") && nopen < 64) opens[nopen++] = 'B';
        else if (routine && word && nopen > 0 && wordis(p->text, p->len, "CASE") && !(prev && prev->type == T_IDENTIFIER && wordis(prev->text, prev->len, "END")) && nopen < 64) opens[nopen++] = 'C';
        else if (routine && word && nopen > 0 && wordis(p->text, p->len, "END") && !(next && next->type == T_IDENTIFIER && inlist(next->text, next->len, loopends)))
            closes = opens[--nopen] == 'B';
        const char *sep = " ";
        if (first) sep = "";
        else if (prev->type == T_COMMENT && (prev->text[0] == '#' || prev->text[0] == '-')) sep = "\n";
        else if (newline || closes || (routine && block == 0 && word && wordis(p->text, p->len, "BEGIN"))) sep = "\n";
        else if (depth == 0 && word && inlist(p->text, p->len, clauses)
                 && !(inlist(p->text, p->len, joins) && prev->type == T_IDENTIFIER && inlist(prev->text, prev->len, joins))
                 && !((wordis(p->text, p->len, "LEFT") || wordis(p->text, p->len, "RIGHT")) && ispiece(next, '(')))
            sep = "\n";
        else if (ispiece(p, ',') || ispiece(p, ')') || ispiece(p, '.') || p->type == T_DELIMITER) sep = "";
        else if (ispiece(prev, '(') || ispiece(prev, '.') || nospace) sep = "";
        /* an opening parenthesis keeps the input's spacing: a call, or a list after a name; so do
         * a user's @ and its host */
        else if (ispiece(p, '(') || isat(p) || isat(prev)) sep = p->off > prev->off + prev->size ? " " : "";
        if (closes) block--;
        nospace = 0; newline = 0;
        /* a sign after an operator, a parenthesis, a comma or a keyword is unary */
        if ((ispiece(p, '-') || ispiece(p, '+')) && (first || (prev->type == T_OPERATOR && !ispiece(prev, ')'))
                || (prev->type == T_IDENTIFIER && inlist(prev->text, prev->len, keywords))))
            nospace = 1;
        for (; *sep; sep++) {
            OUT(*sep);
            if (*sep == '\n') for (int k = 0; k < 2 * block; k++) OUT(' ');
        }
        if (nmap == mapcap) {
            mapcap = mapcap ? mapcap * 2 : 64;
            mapin = realloc(mapin, mapcap * sizeof(int)); mapout = realloc(mapout, mapcap * sizeof(int)); maplen = realloc(maplen, mapcap * sizeof(int));
        }
        mapin[nmap] = p->off - c->off; mapout[nmap] = n; maplen[nmap++] = p->len;
        for (int k = 0; k < p->len; k++) {
            wch ch = p->text[k];
            if (keyword && keywordcase == KC_UPPER && ch >= 'a' && ch <= 'z') ch -= 32;
            if (keyword && keywordcase == KC_LOWER && ch >= 'A' && ch <= 'Z') ch += 32;
            OUT(ch);
        }
        if (ispiece(p, '(')) depth++;
        if (ispiece(p, ')') && depth > 0) depth--;
        /* inside a routine's blocks a statement begins on a line of its own */
        if (routine && word && wordis(p->text, p->len, "BEGIN") && nopen > 0 && opens[nopen - 1] == 'B') { block++; newline = 1; }
        if (block > 0 && p->type == T_DELIMITER) newline = 1;
        prev = p; first = 0;
    }
#undef OUT
    intptr_t r = retext(out, n);
    free(out);
    return r;
}

/* An offset in the last formatted statement's input (dir 0) or output (dir 1), mapped to the other. */
static int mapoffset(int off, int dir) {
    const int *from = dir ? mapout : mapin, *to = dir ? mapin : mapout;
    int best = -1;
    for (int i = 0; i < nmap; i++) if (from[i] <= off) best = i;
    if (best < 0) return 0;
    int d = off - from[best];
    return to[best] + (d < maplen[best] ? d : maplen[best]);
}

/* ---- parse information: CREATE TABLE (columns, keys, foreign keys, table options) and the
 * parameters of CREATE PROCEDURE / FUNCTION, in the shape their readers (the MySQL table, index
 * and constraint views and editors, the routines' parameter lists) select; any other statement
 * gives an empty PARSEINFO. Names are given as written: a QNAME's value, with one IDENTIFIER a part. */
typedef struct { wch *b; int n, cap; } xbuf;
static void xgrow(xbuf *x, int k) { if (x->n + k + 1 > x->cap) { x->cap = (x->n + k + 1) * 2; x->b = realloc(x->b, x->cap * sizeof(wch)); } }
static void xs(xbuf *x, const char *s) { int k = (int)strlen(s); xgrow(x, k); for (int i = 0; i < k; i++) x->b[x->n++] = (wch)s[i]; }
static void xw(xbuf *x, const wch *s, int k) {
    for (int i = 0; i < k; i++) {
        const char *e = s[i] == '&' ? "&amp;" : s[i] == '<' ? "&lt;" : s[i] == '>' ? "&gt;" : s[i] == '"' ? "&quot;" : NULL;
        if (e) xs(x, e); else { xgrow(x, 1); x->b[x->n++] = s[i]; }
    }
}

static const obj **tk; static int ntk;   /* the statement's tokens, comments left out */
static int is(int i, const char *w) { return i < ntk && tk[i]->type == T_IDENTIFIER && wordis(tk[i]->text, tk[i]->len, w); }
static int op(int i, char ch) { return i < ntk && tk[i]->type == T_OPERATOR && tk[i]->len == 1 && tk[i]->text[0] == ch; }
/* The token after a closing parenthesis matching the one at i. */
static int skipparens(int i) { int d = 0; for (; i < ntk; i++) { if (op(i, '(')) d++; else if (op(i, ')') && --d <= 0) return i + 1; } return i; }
/* <TAG value="token"/> */
static void xval(xbuf *x, const char *tag, int i) { xs(x, "<"); xs(x, tag); xs(x, " value=\""); xw(x, tk[i]->text, tk[i]->len); xs(x, "\"/>"); }
/* A name (parts joined by dots) as a QNAME; returns the token after it. */
static int qname(xbuf *x, int i) {
    int j = i;
    while (j < ntk && tk[j]->type == T_IDENTIFIER && (j == i || op(j - 1, '.'))) { j++; if (op(j, '.')) j++; else break; }
    if (j == i) return i;
    const wch *s = tk[i]->text; int len = (int)(tk[j - 1]->text + tk[j - 1]->len - s);
    xs(x, "<QNAME value=\""); xw(x, s, len); xs(x, "\">");
    for (int k = i; k < j; k++) if (tk[k]->type == T_IDENTIFIER) xval(x, "IDENTIFIER", k);
    xs(x, "</QNAME>");
    return j;
}
/* (a, b(10) DESC, ...) as <LIST><ITEM order="desc"><QNAME/></ITEM>...</LIST>; returns the token after it. */
static int columns(xbuf *x, int i, const char *list, const char *item) {
    if (!op(i, '(')) return i;
    xs(x, "<"); xs(x, list); xs(x, ">");
    for (i++; i < ntk && !op(i, ')'); ) {
        xs(x, "<"); xs(x, item);
        int j = i + 1; if (op(j, '(')) j = skipparens(j);
        if (is(j, "DESC")) xs(x, " order=\"desc\"");
        xs(x, ">"); qname(x, i); xs(x, "</"); xs(x, item); xs(x, ">");
        while (j < ntk && !op(j, ',') && !op(j, ')')) j++;
        i = op(j, ',') ? j + 1 : j;
    }
    xs(x, "</"); xs(x, list); xs(x, ">");
    return i + 1;
}
/* A data type: <TYPE><QNAME value="varchar"/><SIZE value="40"/>...</TYPE>, or cat="enum" with its literals. */
static int datatype(xbuf *x, int i, int end) {
    int list = is(i, "ENUM") || is(i, "SET");
    xs(x, "<TYPE");
    if (list) { xs(x, " cat=\""); xw(x, tk[i]->text, tk[i]->len); xs(x, "\">"); } else { xs(x, ">"); xval(x, "QNAME", i); }
    i++;
    if (op(i, '(')) {
        int n = 0;
        for (i++; i < end && !op(i, ')'); i++)
            if (list && tk[i]->type == T_STRING) xval(x, "LITERAL", i);
            else if (!list && tk[i]->type == T_INTEGER) xval(x, n++ ? "SCALE" : "SIZE", i);
        i++;
    }
    for (; i < end && (is(i, "UNSIGNED") || is(i, "ZEROFILL") || is(i, "BINARY") || is(i, "SIGNED")); i++) {
        xs(x, "<TOKEN value=\"");
        for (int k = 0; k < tk[i]->len; k++) { wch ch = tk[i]->text[k]; xgrow(x, 1); x->b[x->n++] = ch >= 'A' && ch <= 'Z' ? ch + 32 : ch; }
        xs(x, "\"/>");
    }
    xs(x, "</TYPE>");
    return i;
}
/* A default value: a string or number (a sign kept), NULL as the literal null, else a name (a call with its parentheses). */
static void defvalue(xbuf *x, int i, int end) {
    if (i >= end) return;
    xs(x, "<DEFAULT>");
    if (is(i, "NULL")) xs(x, "<LITERAL value=\"null\"/>");
    else if (tk[i]->type == T_STRING || tk[i]->type == T_INTEGER || ((op(i, '-') || op(i, '+')) && i + 1 < end)) {
        int j = tk[i]->type == T_OPERATOR ? i + 1 : i;
        const wch *s = tk[i]->text; int len = (int)(tk[j]->text + tk[j]->len - s);
        xs(x, "<LITERAL value=\""); xw(x, s, len); xs(x, "\"/>");
    } else {
        int j = op(i + 1, '(') ? skipparens(i + 1) : i + 1; if (j > end) j = end;
        const wch *s = tk[i]->text; int len = (int)(tk[j - 1]->text + tk[j - 1]->len - s);
        xs(x, "<QNAME value=\""); xw(x, s, len); xs(x, "\"/>");
    }
    xs(x, "</DEFAULT>");
}
/* The column definition or key between i and end. */
static void tableitem(xbuf *x, int i, int end) {
    int named = 0;
    if (is(i, "CONSTRAINT")) { i++; if (!is(i, "PRIMARY") && !is(i, "UNIQUE") && !is(i, "FOREIGN") && !is(i, "CHECK")) named = i++; }
    if (is(i, "PRIMARY") || is(i, "FOREIGN") || (is(i, "UNIQUE") && named)) {
        int fk = is(i, "FOREIGN"), uq = is(i, "UNIQUE");
        xs(x, fk ? "<CONSTRAINT type=\"foreign_key\">" : uq ? "<CONSTRAINT type=\"unique\">" : "<CONSTRAINT type=\"primary_key\">");
        if (named) qname(x, named);
        i++; if (is(i, "KEY") || is(i, "INDEX")) i++;
        while (i < end && !op(i, '(')) i++;
        i = columns(x, i, "COLUMN_LIST", "COLUMN");
        if (fk && is(i, "REFERENCES")) {
            xs(x, "<REFERENCES>"); i = qname(x, i + 1); i = columns(x, i, "COLUMN_LIST", "COLUMN");
            while (is(i, "ON") && i + 2 < end) {
                const char *tag = is(i + 1, "DELETE") ? "ON_DELETE" : "ON_UPDATE"; int j = i + 2, k = j;
                while (k < end && !is(k, "ON")) k++;
                xs(x, "<"); xs(x, tag); xs(x, " mode=\"");
                for (int m = j; m < k; m++) { if (m > j) xs(x, "_"); for (int c = 0; c < tk[m]->len; c++) { wch ch = tk[m]->text[c]; xgrow(x, 1); x->b[x->n++] = ch >= 'A' && ch <= 'Z' ? ch + 32 : ch; } }
                xs(x, "\"/>"); i = k;
            }
            xs(x, "</REFERENCES>");
        }
        xs(x, "</CONSTRAINT>");
        return;
    }
    if (is(i, "KEY") || is(i, "INDEX") || is(i, "UNIQUE") || is(i, "FULLTEXT") || is(i, "SPATIAL")) {
        xs(x, is(i, "UNIQUE") ? "<INDEX type=\"unique\">" : is(i, "FULLTEXT") ? "<INDEX type=\"fulltext\">" : is(i, "SPATIAL") ? "<INDEX type=\"spatial\">" : "<INDEX type=\"index\">");
        if (!is(i, "KEY") && !is(i, "INDEX")) i++;
        if (is(i, "KEY") || is(i, "INDEX")) i++;
        if (!op(i, '(') && !is(i, "USING")) i = qname(x, i);
        for (; i < end; i++) {
            if (is(i, "USING") && i + 1 < end) { xs(x, "<USING_INDEX_TYPE>"); qname(x, i + 1); xs(x, "</USING_INDEX_TYPE>"); i++; }
            else if (op(i, '(')) { i = columns(x, i, "INDEX_ON", "INDEX_ITEM") - 1; }
        }
        xs(x, "</INDEX>");
        return;
    }
    if (named || is(i, "CHECK") || i >= end) return;
    xs(x, "<COLUMN_SPEC>");
    i = qname(x, i);
    if (i < end) i = datatype(x, i, end);
    for (; i < end; i++) {
        if (is(i, "NOT") && is(i + 1, "NULL")) { xs(x, "<CONSTRAINT type=\"not_null\"/>"); i++; }
        else if (is(i, "AUTO_INCREMENT")) xs(x, "<IDENTITY auto_increment=\"true\"/>");
        else if (is(i, "DEFAULT")) { defvalue(x, i + 1, end); i++; if (op(i + 1, '(')) i = skipparens(i + 1) - 1; }
        else if (is(i, "ON") && is(i + 1, "UPDATE")) { xs(x, "<ON_COLUMN_UPDATE/>"); i += 2; if (op(i + 1, '(')) i = skipparens(i + 1) - 1; }
        else if (is(i, "COMMENT") && i + 1 < end && tk[i + 1]->type == T_STRING) { xs(x, "<COMMENT_CLAUSE>"); xval(x, "LITERAL", i + 1); xs(x, "</COMMENT_CLAUSE>"); i++; }
        else if (op(i, '(')) i = skipparens(i) - 1;
    }
    xs(x, "</COLUMN_SPEC>");
}
/* Table options after the definitions: ENGINE=InnoDB DEFAULT CHARSET=utf8 COMMENT='...' ... */
static void tableoptions(xbuf *x, int i) {
    static const char *const plain[][2] = { { "AVG_ROW_LENGTH", "AVERAGE_LENGTH" }, { "MAX_ROWS", "MAX_ROWS" }, { "MIN_ROWS", "MIN_ROWS" },
        { "CHECKSUM", "CHECKSUM" }, { "DELAY_KEY_WRITE", "DELAY_KEY_WRITE" }, { "PACK_KEYS", "PACK_KEYS" }, { "ROW_FORMAT", "ROW_FORMAT" },
        { "PASSWORD", "PASSWORD" }, { "INSERT_METHOD", "INSERT_METHOD" } };
    for (; i < ntk; i++) {
        int v = i + 1; if (op(v, '=')) v++;
        if (v >= ntk) break;
        if (is(i, "ENGINE") || is(i, "TYPE")) { xs(x, "<TABLE_ENGINE type=\""); xw(x, tk[v]->text, tk[v]->len); xs(x, "\"/>"); i = v; continue; }
        if (is(i, "CHARSET") || is(i, "COLLATE") || (is(i, "CHARACTER") && is(i + 1, "SET"))) {
            if (is(i, "CHARACTER")) { v = i + 2; if (op(v, '=')) v++; if (v >= ntk) break; }
            const char *tag = is(i, "COLLATE") ? "COLLATION" : "CHARACTER_SET";
            xs(x, "<"); xs(x, tag); xs(x, ">"); xval(x, "QNAME", v); xs(x, "</"); xs(x, tag); xs(x, ">"); i = v; continue;
        }
        if (is(i, "COMMENT") && tk[v]->type == T_STRING) { xs(x, "<COMMENT_CLAUSE>"); xval(x, "LITERAL", v); xs(x, "</COMMENT_CLAUSE>"); i = v; continue; }
        if ((is(i, "DATA") || is(i, "INDEX")) && is(i + 1, "DIRECTORY")) {
            v = i + 2; if (op(v, '=')) v++; if (v >= ntk) break;
            xval(x, is(i, "DATA") ? "DATA_DIRECTORY" : "INDEX_DIRECTORY", v); i = v; continue;
        }
        if (is(i, "UNION") && op(v, '(')) {
            xs(x, "<TABLE_UNION>");
            for (v++; v < ntk && !op(v, ')'); v++) if (tk[v]->type == T_IDENTIFIER) v = qname(x, v) - 1;
            xs(x, "</TABLE_UNION>"); i = v; continue;
        }
        for (int k = 0; k < (int)(sizeof(plain) / sizeof(plain[0])); k++)
            if (is(i, plain[k][0])) { xval(x, plain[k][1], v); i = v; break; }
    }
}
/* A routine's parameters: (IN a INT, OUT b VARCHAR(20)) */
static void parameters(xbuf *x, int i) {
    if (!op(i, '(')) return;
    int end = skipparens(i) - 1;
    xs(x, "<PARAM_SPEC_LIST>");
    for (i++; i < end; ) {
        int j = i, d = 0;
        while (j < end && !(d == 0 && op(j, ','))) { if (op(j, '(')) d++; if (op(j, ')')) d--; j++; }
        int in = !is(i, "OUT"), out = is(i, "OUT") || is(i, "INOUT");
        if (is(i, "IN") || is(i, "OUT") || is(i, "INOUT")) i++;
        xs(x, "<PARAM_SPEC"); xs(x, in ? " in=\"true\"" : ""); xs(x, out ? " out=\"true\"" : ""); xs(x, ">");
        i = qname(x, i); if (i < j) datatype(x, i, j);
        xs(x, "</PARAM_SPEC>");
        i = j + 1;
    }
    xs(x, "</PARAM_SPEC_LIST>");
}
static intptr_t parseinfo_of(const obj *c) {
    xbuf x = { 0 }; int i = 0;
    tk = malloc((c->count + 1) * sizeof(*tk)); ntk = 0;
    for (int p = c->first; p >= 0; p = objs[p].next) if (objs[p].type != T_COMMENT) tk[ntk++] = &objs[p];
    xs(&x, "<PARSEINFO><CHUNK>");
    if (is(0, "CREATE")) {
        for (i = 1; i < ntk && !is(i, "TABLE") && !is(i, "PROCEDURE") && !is(i, "FUNCTION") && !op(i, '('); i++)
            ;
        if (is(i, "TABLE")) {
            xs(&x, "<CREATE><TABLE>");
            i++; if (is(i, "IF")) i += 3;
            i = qname(&x, i);
            if (op(i, '(')) {
                int end = skipparens(i) - 1;
                for (i++; i < end; ) {
                    int j = i, d = 0;
                    while (j < end && !(d == 0 && op(j, ','))) { if (op(j, '(')) d++; if (op(j, ')')) d--; j++; }
                    tableitem(&x, i, j);
                    i = j + 1;
                }
                tableoptions(&x, end + 1);
            }
            xs(&x, "</TABLE></CREATE>");
        } else if (is(i, "PROCEDURE") || is(i, "FUNCTION")) {
            const char *tag = is(i, "PROCEDURE") ? "PROCEDURE" : "FUNCTION";
            xs(&x, "<CREATE><"); xs(&x, tag); xs(&x, ">");
            i = qname(&x, i + 1);
            parameters(&x, i);
            xs(&x, "</"); xs(&x, tag); xs(&x, "></CREATE>");
        }
    }
    xs(&x, "</CHUNK></PARSEINFO>");
    intptr_t r = retext(x.b, x.n);
    free(x.b); free(tk); tk = NULL; ntk = 0;
    return r;
}


/* Parse information of a chunk or a piece: its tokens, each with its text, category and offset. */
static intptr_t parseinfo(const obj *o) {
    static const char head[] = "<PARSEINFO><CHUNK>", tail[] = "</CHUNK></PARSEINFO>";
    int first = o->kind == K_CHUNK ? o->first : (int)(o - objs), cap = 64, n = 0;
    wch *x = malloc(cap * sizeof(wch));
#define PUT(c) do { if (n + 8 > cap) { cap *= 2; x = realloc(x, cap * sizeof(wch)); } x[n++] = (c); } while (0)
#define PUTS(str) do { for (const char *q_ = (str); *q_; q_++) PUT(*q_); } while (0)
    PUTS(head);
    for (int i = first; i >= 0; i = o->kind == K_CHUNK ? objs[i].next : -1) {
        const obj *p = &objs[i]; char num[16];
        int word = p->type == T_IDENTIFIER && p->text[0] != '`' && p->text[0] != '"';
        const char *cat = word && inlist(p->text, p->len, keywords) ? "keyword" : p->type == T_IDENTIFIER ? "identifier"
            : p->type == T_STRING ? "string" : p->type == T_INTEGER ? "number" : p->type == T_COMMENT ? "comment" : "punctuation";
        PUTS("<TOKEN value=\"");
        for (int k = 0; k < p->len; k++) {
            wch ch = p->text[k];
            if (ch == '&') PUTS("&amp;"); else if (ch == '<') PUTS("&lt;"); else if (ch == '>') PUTS("&gt;");
            else if (ch == '"') PUTS("&quot;"); else if (ch == '\n') PUTS("&#10;"); else if (ch == '\r') PUTS("&#13;"); else PUT(ch);
        }
        snprintf(num, sizeof num, "%d", p->off);
        PUTS("\" cat=\""); PUTS(cat); PUTS("\" offset=\""); PUTS(num); PUTS("\"/>");
    }
    PUTS(tail);
#undef PUT
#undef PUTS
    intptr_t r = retext(x, n);
    free(x);
    return r;
}

static const wch semicolon[] = { ';', 0 };
static const wch emptyinfo[] = { '<', 'P', 'A', 'R', 'S', 'E', 'I', 'N', 'F', 'O', '/', '>', 0 };

/* The objects' table is shared by every caller: the editor's thread and the background threads
 * that run statements (an export's query) call at once, so one call runs at a time. */
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static intptr_t proc(int op, void *a, void *b, void *c);
intptr_t QP5Proc16(int op, void *a, void *b, void *c)
{
    pthread_mutex_lock(&lock);
    intptr_t r = proc(op, a, b, c);
    pthread_mutex_unlock(&lock);
    return r;
}

static intptr_t proc(int op, void *a, void *b, void *c)
{
    obj *o = get(a); int n;
    (void)c;
    switch (op) {
    case QP5_SHELLP_CREATE: { int s = newobj(K_SHELL); objs[s].lang = (int)(intptr_t)b; return handle(s); }
    case QP5_SHELLP_DELETE: if (o && o->kind == K_SHELL) o->kind = 0; return 0;
    case QP5_SHELLP_GET_LANGUAGE: return o ? o->lang : 0;
    case QP5_SHELLP_GET_TERMINATOR: return retext(semicolon, 1);
    case QP5_SHELLP_STRING_TO_CHUNKS: return o && b ? tochunks(o->lang, b, wlen(b)) : 0;
    case QP5_SHELLP_FILE_TO_CHUNKS: {
        wch *w = o && b ? readfile(b, &n) : NULL; if (!w) return 0;
        intptr_t r = tochunks(o->lang, w, n); free(w); return r;
    }
    case QP5_GET_BUILTIN_FORMATTER: { static int f = -1; if (f < 0) f = newobj(K_FORMATTER); return handle(f); }
    /* options: from a file (the engine's or a shell's), or XML text given to a formatter */
    case QP5_LOAD_FORMAT_OPTIONS_FILE: case QP5_SHELLP_SET_OPTIONS_FROM_FILE: {
        wch *w = b ? readfile(b, &n) : NULL; if (!w) return 0;
        int r = setoptions(w, n); free(w); return r;
    }
    case 5055: return b ? setoptions(b, wlen(b)) : 0;
    /* chunk lists */
    case 5201: return o && o->kind == K_LIST ? handle(o->first) : 0;
    case 5202: if (o && o->kind == K_LIST) freelist((int)(o - objs)); return 0;
    case 5233: return o ? o->lang : 0;
    case 5234: return o && o->kind == K_LIST ? o->count : 0;
    /* chunks */
    case 5301: return o && o->kind == K_CHUNK ? handle(o->next) : 0;
    case 5314: return o && o->kind == K_CHUNK ? (o->type == T_COMMENT ? retext(o->text, o->len) : format(o)) : -1;
    case 5321: return o && o->kind == K_CHUNK ? retext(o->text, o->len) : -1;
    case 5333: return o && o->kind == K_CHUNK && o->namelen ? retext(o->text + o->nameoff, o->namelen) : -1;
    case 5332: return o && o->kind == K_CHUNK && o->off + o->len < objs[o->owner].len ? retext(semicolon, 1) : -1;
    case 5313: return o && o->kind == K_CHUNK ? ((intptr_t)b & PI_LOOKUP_TOKENS ? parseinfo(o) : parseinfo_of(o)) : -1;
    case 5315: case 5326: return o ? o->type : 0;
    case 5324: return o ? o->lang : 0;
    case 5336: case 5397: return o && o->kind == K_CHUNK;
    case 5331: return o && o->kind == K_CHUNK ? o->count : 0;
    case 5330: return o && o->kind == K_CHUNK ? handle(o->first) : 0;
    case 5341: case 5741: return o ? o->line : 0;
    case 5342: case 5742: return o ? o->col : 0;
    case 5343: case 5743: return o ? o->off : 0;
    case 5344: case 5744: return o ? o->size : 0;
    /* pieces */
    case 5701: return o && o->kind == K_PIECE ? handle(o->next) : 0;
    case 5721: return o && o->kind == K_PIECE ? retext(o->text, o->len) : -1;
    case 5713: return o && o->kind == K_PIECE ? ((intptr_t)b & PI_LOOKUP_TOKENS ? parseinfo(o) : retext(emptyinfo, 12)) : -1;
    case 5703: case 5707: return o ? o->type : 0;
    /* formatter: offsets of the last formatted statement, input to output and back */
    case 5238: return mapoffset((int)(intptr_t)b, 0);
    case 5239: return mapoffset((int)(intptr_t)b, 1);
    }
    for (n = 0; n < (int)(sizeof(text_ops) / sizeof(text_ops[0])); n++) if (text_ops[n] == op) return -1;
    return 0;
}
