/* Stand-in for the native QP5 SQL parser and formatter (qp5.dll), behind its one entry point
 * QP5Proc16. It splits SQL text into statements (chunks) at ';' outside quotes and comments, a
 * comment before a statement being a chunk of its own (a script's "-- TOAD:" commands), and each
 * statement into tokens (pieces); a statement that begins with SELECT is a query. Formatting
 * puts each clause of a statement on a line of its own (SELECT, FROM, WHERE, GROUP BY, HAVING,
 * ORDER BY, LIMIT, UNION, VALUES, SET, the joins; outside parentheses), one space between tokens,
 * and keywords in the case the options say: an options file or XML text with
 * <KeywordCase>Upper|Lower|Preserve</KeywordCase> (upper when none is given). Offsets map between
 * the last formatted statement's input and output token by token. Parse information asked with
 * the lookup-tokens flag is the token list (PARSEINFO/CHUNK/TOKEN with value, cat and offset); parse
 * trees, messages, XPath and the options dialog are not there (no messages, no items, no text):
 * other parse information is an empty PARSEINFO document, which its readers search and find
 * nothing in.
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
enum { T_UNKNOWN, T_BLANK, T_COMMENT, T_STATEMENT, T_IDENTIFIER, T_STRING, T_INTEGER, T_OPERATOR, T_DELIMITER, T_SELECT = 144 };
enum { K_SHELL = 1, K_LIST, K_CHUNK, K_PIECE, K_FORMATTER };
/* ParseInfoFlag.LookupTokens of 038_QuestQP5/src/ManagedQP5.3.cs */
enum { PI_LOOKUP_TOKENS = 1 << 8 };

typedef struct { int kind, type, owner, next, first, count, line, col, off, size, lang; wch *text; int len; } obj;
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

static intptr_t tochunks(int lang, const wch *text, int n) {
    int list = newobj(K_LIST), prev = -1, i = 0, t, q;
    wch *copy = malloc((n + 1) * sizeof(wch)); memcpy(copy, text, n * sizeof(wch)); copy[n] = 0;
    objs[list].text = copy; objs[list].len = n; objs[list].lang = lang;
    while (i < n) {
        while (i < n && isspc(text[i])) i++;
        if (i >= n) break;
        int start = i, code = 0, end, alone = 0;
        /* a comment before a statement is a chunk of its own (a script's "-- TOAD:" commands) */
        if ((q = skipquoted(text, i, n, &t)) && t == T_COMMENT) { i += q; alone = 1; }
        else while (i < n && text[i] != ';') {
            if ((q = skipquoted(text, i, n, &t))) { if (t != T_COMMENT) code = 1; i += q; }
            else { if (!isspc(text[i])) code = 1; i++; }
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
        if (prev < 0) objs[list].first = c; else objs[prev].next = c;
        objs[list].count++; prev = c;
        if (i < n && !alone) i++;
    }
    if (!objs[list].count) { free(copy); objs[list].kind = 0; return 0; }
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

static intptr_t format(const obj *c) {
    wch *out = malloc((2 * c->len + 2) * sizeof(wch)); int n = 0, depth = 0, first = 1, nospace = 0;
    const obj *prev = NULL;
    nmap = 0;
    for (int i = c->first; i >= 0; i = objs[i].next) {
        const obj *p = &objs[i], *next = p->next >= 0 ? &objs[p->next] : NULL;
        int word = p->type == T_IDENTIFIER && p->text[0] != '`' && p->text[0] != '"';
        int keyword = word && inlist(p->text, p->len, keywords);
        const char *sep = " ";
        if (first) sep = "";
        else if (prev->type == T_COMMENT && (prev->text[0] == '#' || prev->text[0] == '-')) sep = "\n";
        else if (depth == 0 && word && inlist(p->text, p->len, clauses)
                 && !(inlist(p->text, p->len, joins) && prev->type == T_IDENTIFIER && inlist(prev->text, prev->len, joins))
                 && !((wordis(p->text, p->len, "LEFT") || wordis(p->text, p->len, "RIGHT")) && ispiece(next, '(')))
            sep = "\n";
        else if (ispiece(p, ',') || ispiece(p, ')') || ispiece(p, '.') || p->type == T_DELIMITER) sep = "";
        else if (ispiece(prev, '(') || ispiece(prev, '.') || nospace) sep = "";
        /* an opening parenthesis keeps the input's spacing: a call, or a list after a name */
        else if (ispiece(p, '(')) sep = p->off > prev->off + prev->size ? " " : "";
        nospace = 0;
        /* a sign after an operator, a parenthesis, a comma or a keyword is unary */
        if ((ispiece(p, '-') || ispiece(p, '+')) && (first || (prev->type == T_OPERATOR && !ispiece(prev, ')'))
                || (prev->type == T_IDENTIFIER && inlist(prev->text, prev->len, keywords))))
            nospace = 1;
        for (; *sep; sep++) out[n++] = *sep;
        if (nmap == mapcap) {
            mapcap = mapcap ? mapcap * 2 : 64;
            mapin = realloc(mapin, mapcap * sizeof(int)); mapout = realloc(mapout, mapcap * sizeof(int)); maplen = realloc(maplen, mapcap * sizeof(int));
        }
        mapin[nmap] = p->off - c->off; mapout[nmap] = n; maplen[nmap++] = p->len;
        for (int k = 0; k < p->len; k++) {
            wch ch = p->text[k];
            if (keyword && keywordcase == KC_UPPER && ch >= 'a' && ch <= 'z') ch -= 32;
            if (keyword && keywordcase == KC_LOWER && ch >= 'A' && ch <= 'Z') ch += 32;
            out[n++] = ch;
        }
        if (ispiece(p, '(')) depth++;
        if (ispiece(p, ')') && depth > 0) depth--;
        prev = p; first = 0;
    }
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
    case 5332: return o && o->kind == K_CHUNK && o->off + o->len < objs[o->owner].len ? retext(semicolon, 1) : -1;
    case 5313: return o && o->kind == K_CHUNK ? ((intptr_t)b & PI_LOOKUP_TOKENS ? parseinfo(o) : retext(emptyinfo, 12)) : -1;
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
