/*
 * STAND-IN for RvConverterDLL.dll, the outside CAD converter and renderer that the program calls
 * through DllImport. That library cannot be had here and is not rebuilt: this file exports the
 * entry points the program's imports name and does the plainest real work for each, computed
 * from its arguments, on ODB++ job folders (or a .tgz of one), Gerber 274X files and image
 * buffers. The build compiles it into libRvConverterDLL.so beside each assembly; the README
 * names it.
 */
#include <ctype.h>
#include <dirent.h>
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

enum { rcFail = 0, rcSuccess = 1, rcUnAuthorized = -1 };
enum { cMaxList = 8192, cPath = 4096 };

/* ---- text arguments -------------------------------------------------------------------- */

/* A buffer starting with '~' as UTF-16 is wide text; anything else is an 8-bit C string. */
static int g_wide;

static char *arg(const void *p)
{
    const uint16_t *w = p;
    if (!p)
        return strdup("");
    if (w[0] != '~')
    {
        g_wide = 0;
        return strdup(p);
    }
    g_wide = 1;
    size_t n = 0;
    while (w[n + 1])
        n++;
    char *s = malloc(n * 3 + 1), *o = s;
    for (size_t i = 1; i <= n; i++)
    {
        uint32_t c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
        if (c < 0x80) *o++ = c;
        else if (c < 0x800) { *o++ = 0xC0 | c >> 6; *o++ = 0x80 | (c & 63); }
        else if (c < 0x10000) { *o++ = 0xE0 | c >> 12; *o++ = 0x80 | (c >> 6 & 63); *o++ = 0x80 | (c & 63); }
        else { *o++ = 0xF0 | c >> 18; *o++ = 0x80 | (c >> 12 & 63); *o++ = 0x80 | (c >> 6 & 63); *o++ = 0x80 | (c & 63); }
    }
    *o = 0;
    return s;
}

/* UTF-8 to a zero-terminated UTF-16 buffer (for the progress texts). */
static uint16_t *wide(const char *s)
{
    uint16_t *w = malloc((strlen(s) + 1) * 4), *o = w;
    const unsigned char *u = (const unsigned char *)s;
    while (*u)
    {
        uint32_t c = *u++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more == 3 ? 7 : more == 2 ? 15 : more == 1 ? 31 : 127;
        while (more-- && (*u & 0xC0) == 0x80)
            c = c << 6 | (*u++ & 63);
        if (c >= 0x10000) { c -= 0x10000; *o++ = 0xD800 + (c >> 10); *o++ = 0xDC00 + (c & 1023); }
        else *o++ = c;
    }
    *o = 0;
    return w;
}

static void put_text(void *dst, const char *s, size_t max)
{
    if (!dst)
        return;
    size_t n = strlen(s);
    if (n > max - 1)
        n = max - 1;
    memcpy(dst, s, n);
    ((char *)dst)[n] = 0;
}

/* ---- progress callback ----------------------------------------------------------------- */

typedef void (*TOnRunningProgress)(unsigned char *mainPercent, unsigned char *childPercent, const void *mainTask, const void *childTask);
static TOnRunningProgress g_progress;

void DLL_AssignCallBackFunc(TOnRunningProgress f)
{
    g_progress = f;
}

static void progress(int mainPct, int childPct, const char *mainTask, const char *childTask)
{
    if (!g_progress)
        return;
    unsigned char m = mainPct, c = childPct;
    if (g_wide)
    {
        uint16_t *wm = wide(mainTask), *wc = wide(childTask);
        g_progress(&m, &c, wm, wc);
        free(wm);
        free(wc);
    }
    else
        g_progress(&m, &c, mainTask, childTask);
}

/* ---- files and folders ----------------------------------------------------------------- */

static int is_dir(const char *p)
{
    struct stat st;
    return stat(p, &st) == 0 && S_ISDIR(st.st_mode);
}

static int is_file(const char *p)
{
    struct stat st;
    return stat(p, &st) == 0 && S_ISREG(st.st_mode);
}

/* The folder part of a path must exist for a file to be written there. */
static int parent_exists(const char *path)
{
    char d[cPath];
    snprintf(d, sizeof d, "%s", path);
    char *sl = strrchr(d, '/');
    if (!sl)
        return 1;
    if (sl == d)
        return 1;
    *sl = 0;
    return is_dir(d);
}

static void shell_quote(char *out, size_t max, const char *s)
{
    size_t o = 0;
    out[o++] = '\'';
    for (; *s && o + 5 < max; s++)
    {
        if (*s == '\'') { memcpy(out + o, "'\\''", 4); o += 4; }
        else out[o++] = *s;
    }
    out[o++] = '\'';
    out[o] = 0;
}

static int run(const char *fmt, const char *a, const char *b)
{
    char qa[cPath * 2], qb[cPath * 2], cmd[cPath * 5];
    shell_quote(qa, sizeof qa, a);
    shell_quote(qb, sizeof qb, b ? b : "");
    snprintf(cmd, sizeof cmd, fmt, qa, qb);
    return system(cmd) == 0;
}

static void default_unzip_folder(char *out, size_t max)
{
    const char *t = getenv("TMPDIR");
    snprintf(out, max, "%s/RvConverterUnzip", t && *t ? t : "/tmp");
}

/* Depth-first search for the folder holding matrix/matrix. */
static int find_job(const char *dir, char *out, int depth)
{
    char p[cPath];
    snprintf(p, sizeof p, "%s/matrix/matrix", dir);
    if (is_file(p))
    {
        snprintf(out, cPath, "%s", dir);
        return 1;
    }
    if (depth == 0)
        return 0;
    DIR *d = opendir(dir);
    if (!d)
        return 0;
    struct dirent *e;
    int found = 0;
    while (!found && (e = readdir(d)))
    {
        if (e->d_name[0] == '.')
            continue;
        snprintf(p, sizeof p, "%s/%s", dir, e->d_name);
        if (is_dir(p))
            found = find_job(p, out, depth - 1);
    }
    closedir(d);
    return found;
}

/* Unpacks a .tgz into <folder>/<file name> and finds the job folder in it. */
static int unzip_tgz(const char *tgz, const char *folder, char *job)
{
    char buf[cPath], dst[cPath];
    if (!*folder)
    {
        default_unzip_folder(buf, sizeof buf);
        folder = buf;
    }
    const char *base = strrchr(tgz, '/');
    snprintf(dst, sizeof dst, "%s/%s", folder, base ? base + 1 : tgz);
    progress(0, 0, "UnZip", tgz);
    int ok = is_file(tgz) && run("rm -rf %s && mkdir -p %s", dst, dst)
             && run("tar -xzf %s -C %s 2>/dev/null", tgz, dst) && find_job(dst, job, 3);
    progress(100, 100, "UnZip", tgz);
    return ok;
}

/* A job folder as it is, or the folder unpacked from a .tgz. */
static int job_folder(const char *path, char *job)
{
    if (is_dir(path))
        return find_job(path, job, 2);
    return unzip_tgz(path, "", job);
}

/* ---- ODB++ structure ------------------------------------------------------------------- */

typedef struct { int n; char key[16][32]; char val[16][256]; } Block;

/* Reads the "NAME {" ... "}" blocks of a file; returns the count, blocks in *out. */
static int read_blocks(const char *path, const char *name, Block **out)
{
    FILE *f = fopen(path, "r");
    *out = NULL;
    if (!f)
        return -1;
    char line[1024];
    int n = 0, in = 0;
    size_t nl = strlen(name);
    while (fgets(line, sizeof line, f))
    {
        char *s = line;
        while (isspace((unsigned char)*s)) s++;
        char *e = s + strlen(s);
        while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
        if (!in && strncasecmp(s, name, nl) == 0 && strchr(s, '{'))
        {
            *out = realloc(*out, sizeof(Block) * (n + 1));
            (*out)[n++].n = 0;
            in = 1;
        }
        else if (in && *s == '}')
            in = 0;
        else if (in && strchr(s, '='))
        {
            Block *b = &(*out)[n - 1];
            if (b->n == 16)
                continue;
            char *eq = strchr(s, '=');
            *eq = 0;
            snprintf(b->key[b->n], 32, "%s", s);
            snprintf(b->val[b->n], 256, "%s", eq + 1);
            b->n++;
        }
    }
    fclose(f);
    return n;
}

static const char *block_get(const Block *b, const char *key)
{
    for (int i = 0; i < b->n; i++)
        if (strcasecmp(b->key[i], key) == 0)
            return b->val[i];
    return "";
}

typedef struct { char name[256], type[64], start[256], end[256]; int row; } Layer;
typedef struct { char name[256]; int nchild; int child[64]; int parent; } Step;
typedef struct { char dir[cPath]; int nsteps, nlayers; Step *steps; Layer *layers; } Job;

static int cmp_str(const void *a, const void *b)
{
    return strcmp(((const Step *)a)->name, ((const Step *)b)->name);
}

static int step_index(const Job *j, const char *name)
{
    for (int i = 0; i < j->nsteps; i++)
        if (strcasecmp(j->steps[i].name, name) == 0)
            return i;
    return -1;
}

static int layer_index(const Job *j, const char *name)
{
    for (int i = 0; i < j->nlayers; i++)
        if (strcasecmp(j->layers[i].name, name) == 0)
            return i;
    return -1;
}

static void job_free(Job *j)
{
    free(j->steps);
    free(j->layers);
}

static int job_open(const char *path, Job *j)
{
    memset(j, 0, sizeof *j);
    if (!job_folder(path, j->dir))
        return 0;
    char p[cPath];
    snprintf(p, sizeof p, "%s/steps", j->dir);
    DIR *d = opendir(p);
    if (d)
    {
        struct dirent *e;
        while ((e = readdir(d)))
        {
            char sp[cPath];
            snprintf(sp, sizeof sp, "%s/%s", p, e->d_name);
            if (e->d_name[0] == '.' || !is_dir(sp))
                continue;
            j->steps = realloc(j->steps, sizeof(Step) * (j->nsteps + 1));
            Step *s = &j->steps[j->nsteps++];
            memset(s, 0, sizeof *s);
            snprintf(s->name, sizeof s->name, "%s", e->d_name);
        }
        closedir(d);
    }
    qsort(j->steps, j->nsteps, sizeof(Step), cmp_str);
    for (int i = 0; i < j->nsteps; i++)
    {
        Block *b;
        snprintf(p, sizeof p, "%s/steps/%s/stephdr", j->dir, j->steps[i].name);
        int n = read_blocks(p, "STEP-REPEAT", &b);
        for (int k = 0; k < n; k++)
        {
            int c = step_index(j, block_get(&b[k], "NAME"));
            if (c >= 0 && j->steps[i].nchild < 64)
            {
                j->steps[i].child[j->steps[i].nchild++] = c;
                j->steps[c].parent = 1;
            }
        }
        free(b);
    }
    Block *b;
    snprintf(p, sizeof p, "%s/matrix/matrix", j->dir);
    int n = read_blocks(p, "LAYER", &b);
    j->layers = calloc(n > 0 ? n : 1, sizeof(Layer));
    for (int k = 0; k < n; k++)
    {
        Layer *l = &j->layers[j->nlayers++];
        snprintf(l->name, sizeof l->name, "%s", block_get(&b[k], "NAME"));
        snprintf(l->type, sizeof l->type, "%s", block_get(&b[k], "TYPE"));
        snprintf(l->start, sizeof l->start, "%s", block_get(&b[k], "START_NAME"));
        snprintf(l->end, sizeof l->end, "%s", block_get(&b[k], "END_NAME"));
        l->row = atoi(block_get(&b[k], "ROW"));
    }
    free(b);
    return 1;
}

/* Marks step i and every step it reaches through step-repeat. */
static void reach(const Job *j, int i, char *mark)
{
    if (mark[i])
        return;
    mark[i] = 1;
    for (int k = 0; k < j->steps[i].nchild; k++)
        reach(j, j->steps[i].child[k], mark);
}

static int excluded_step(const char *s)
{
    return strcasecmp(s, "nkpnl") == 0 || strcasecmp(s, "ckpnl_sep") == 0 || strncasecmp(s, "npnl_", 5) == 0;
}

/* Writes the marked steps and the layers (all, or without OrderEnum_ ones) as lists. */
static void put_lists(const Job *j, const char *mark, int filtered, void *steps, void *layers, size_t max)
{
    char *s = calloc(1, cMaxList * 4), *l = calloc(1, cMaxList * 4);
    for (int i = 0; i < j->nsteps; i++)
        if (mark[i] && !(filtered && excluded_step(j->steps[i].name)))
        {
            if (*s) strcat(s, ",");
            strncat(s, j->steps[i].name, cMaxList);
        }
    for (int i = 0; i < j->nlayers; i++)
        if (!(filtered && strstr(j->layers[i].name, "OrderEnum_")))
        {
            if (*l) strcat(l, ",");
            strncat(l, j->layers[i].name, cMaxList);
        }
    put_text(steps, s, max);
    put_text(layers, l, max);
    free(s);
    free(l);
}

enum { kAll, kTop, kBottom, kIndependent };

static int step_lists(const void *pPath, void *steps, void *layers, int kind, const char *top, size_t max)
{
    char *path = arg(pPath);
    Job j;
    int rc = rcFail;
    put_lists(&(Job){ 0 }, NULL, 0, steps, layers, max);
    if (job_open(path, &j))
    {
        char *mark = calloc(j.nsteps + 1, 1), *under = calloc(j.nsteps + 1, 1);
        int t = top && *top ? step_index(&j, top) : -1;
        if (!(top && *top) || t >= 0)
        {
            for (int i = 0; i < j.nsteps; i++)
            {
                Step *s = &j.steps[i];
                if (kind == kAll)
                    mark[i] = 1;
                else if (kind == kTop)
                    mark[i] = s->nchild && !s->parent;
                else if (kind == kIndependent)
                    mark[i] = !s->nchild && !s->parent;
                else if (s->nchild && !s->parent && (t < 0 || t == i))
                    reach(&j, i, under);
            }
            if (kind == kBottom)
                for (int i = 0; i < j.nsteps; i++)
                    mark[i] = under[i] && !j.steps[i].nchild;
            put_lists(&j, mark, kind != kAll, steps, layers, max);
            rc = rcSuccess;
        }
        free(mark);
        free(under);
        job_free(&j);
    }
    free(path);
    return rc;
}

int DLL_GetOdbStepLayers(const void *path, void *steps, void *layers)
{
    return step_lists(path, steps, layers, kAll, NULL, cMaxList);
}

int DLL_Test0(const void *path, void *steps, void *layers)
{
    return step_lists(path, steps, layers, kAll, NULL, 2048);
}

int DLL_GetOdbTopStepsLayers(const void *path, void *steps, void *layers)
{
    return step_lists(path, steps, layers, kTop, NULL, cMaxList);
}

int DLL_GetOdbIndependentStepsLayers(const void *path, void *steps, void *layers)
{
    return step_lists(path, steps, layers, kIndependent, NULL, cMaxList);
}

int DLL_GetOdbBottomStepsLayers(const void *path, void *steps, void *layers, const void *pTop)
{
    char *top = arg(pTop);
    int rc = step_lists(path, steps, layers, kBottom, top, cMaxList);
    free(top);
    return rc;
}

int DLL_GetOdbStepLayersA(const void *pPath, void *steps, void *layers, int topOnly, const void *pTop)
{
    char *top = arg(pTop), *path = arg(pPath);
    Job j;
    int rc = rcFail;
    put_lists(&(Job){ 0 }, NULL, 0, steps, layers, cMaxList);
    if (job_open(path, &j))
    {
        char *mark = calloc(j.nsteps + 1, 1);
        int t = step_index(&j, top);
        if (!*top && !topOnly)
        {
            memset(mark, 1, j.nsteps);
            rc = rcSuccess;
        }
        else if (t >= 0 && (!topOnly || (j.steps[t].nchild && !j.steps[t].parent)))
        {
            reach(&j, t, mark);
            rc = rcSuccess;
        }
        if (rc == rcSuccess)
            put_lists(&j, mark, 0, steps, layers, cMaxList);
        free(mark);
        job_free(&j);
    }
    free(path);
    free(top);
    return rc;
}

/* Splits a comma-separated list in place; empty entries (a trailing comma) are dropped. */
static int split(char *s, char **items, int max)
{
    int n = 0;
    for (char *t = strtok(s, ","); t && n < max; t = strtok(NULL, ","))
        if (*t)
            items[n++] = t;
    return n;
}

int DLL_GetOdb_RelatedDrillLayers(const void *pPath, const void *pAt, void *related)
{
    char *path = arg(pPath), *at = arg(pAt), *items[256];
    Job j;
    int rc = rcFail;
    int n = split(at, items, 256);
    put_text(related, "", cMaxList);
    if (n > 0 && job_open(path, &j))
    {
        char *out = calloc(1, cMaxList);
        rc = rcSuccess;
        for (int k = 0; k < n; k++)
            if (layer_index(&j, items[k]) < 0)
                rc = rcFail;
        for (int i = 0; rc == rcSuccess && i < j.nlayers; i++)
        {
            Layer *d = &j.layers[i];
            int a = layer_index(&j, d->start), b = layer_index(&j, d->end);
            if (strcasecmp(d->type, "DRILL") != 0 || a < 0 || b < 0)
                continue;
            int lo = j.layers[a].row, hi = j.layers[b].row;
            if (lo > hi) { int t = lo; lo = hi; hi = t; }
            for (int k = 0; k < n; k++)
            {
                int row = j.layers[layer_index(&j, items[k])].row;
                if (row >= lo && row <= hi)
                {
                    if (*out) strcat(out, ",");
                    strncat(out, d->name, cMaxList - strlen(out) - 2);
                    break;
                }
            }
        }
        put_text(related, rc == rcSuccess ? out : "", cMaxList);
        free(out);
        job_free(&j);
    }
    free(path);
    free(at);
    return rc;
}

int DLL_CleanUnZipBuffer(const void *pFolder)
{
    char *folder = arg(pFolder), buf[cPath];
    if (!*folder)
        default_unzip_folder(buf, sizeof buf);
    else
        snprintf(buf, sizeof buf, "%s", folder);
    int ok = run("rm -rf %s", buf, NULL);
    free(folder);
    return ok ? rcSuccess : rcFail;
}

int DLL_UnZipTgzFile(const void *pTgz, const void *pFolder, void *pReturn)
{
    char *tgz = arg(pTgz), *folder = arg(pFolder), job[cPath] = "";
    int ok = (!*folder || is_dir(folder)) && unzip_tgz(tgz, folder, job);
    put_text(pReturn, job, cMaxList);
    free(tgz);
    free(folder);
    return ok ? rcSuccess : rcFail;
}

/* ---- features and extents, in mm ------------------------------------------------------- */

/* 'L' line, 'P' pad, 'B' / 'S' start and next point of a profile contour. */
typedef struct { char t; double x1, y1, x2, y2; } Feat;
typedef struct { int n; Feat *f; } Feats;

static void feat_add(Feats *fs, char t, double x1, double y1, double x2, double y2)
{
    fs->f = realloc(fs->f, sizeof(Feat) * (fs->n + 1));
    fs->f[fs->n++] = (Feat){ t, x1, y1, x2, y2 };
}

/* L and P records of a layer's features file, or OB and OS records of a step profile. */
static int read_features(const char *path, Feats *fs, int profile)
{
    FILE *f = fopen(path, "r");
    if (!f)
        return 0;
    char line[1024], tok[16];
    double k = 25.4, a, b, c, d;
    while (fgets(line, sizeof line, f))
    {
        int n = sscanf(line, "%15s %lf %lf %lf %lf", tok, &a, &b, &c, &d);
        if (strncasecmp(line, "UNITS=", 6) == 0)
            k = strncasecmp(line + 6, "MM", 2) == 0 ? 1 : 25.4;
        else if (profile && n >= 3 && (!strcmp(tok, "OB") || !strcmp(tok, "OS")))
            feat_add(fs, tok[1] == 'B' ? 'B' : 'S', a * k, b * k, a * k, b * k);
        else if (!profile && n == 5 && !strcmp(tok, "L"))
            feat_add(fs, 'L', a * k, b * k, c * k, d * k);
        else if (!profile && n >= 3 && !strcmp(tok, "P"))
            feat_add(fs, 'P', a * k, b * k, a * k, b * k);
    }
    fclose(f);
    return 1;
}

static int extents(const Feats *fs, double *minX, double *minY, double *maxX, double *maxY)
{
    if (fs->n == 0)
        return 0;
    *minX = *minY = INFINITY;
    *maxX = *maxY = -INFINITY;
    for (int i = 0; i < fs->n; i++)
    {
        Feat *f = &fs->f[i];
        *minX = fmin(*minX, fmin(f->x1, f->x2));
        *maxX = fmax(*maxX, fmax(f->x1, f->x2));
        *minY = fmin(*minY, fmin(f->y1, f->y2));
        *maxY = fmax(*maxY, fmax(f->y1, f->y2));
    }
    return 1;
}

static int read_step_file(const Job *j, const char *step, const char *layer, Feats *fs)
{
    char p[cPath];
    if (layer)
        snprintf(p, sizeof p, "%s/steps/%s/layers/%s/features", j->dir, step, layer);
    else
        snprintf(p, sizeof p, "%s/steps/%s/profile", j->dir, step);
    return read_features(p, fs, layer == NULL);
}

/* Extents of a step's profile, or of one of its layers. */
static int step_extents(const void *pPath, const void *pStep, const void *pLayer, double *minX, double *minY, double *maxX, double *maxY)
{
    char *path = arg(pPath), *step = arg(pStep), *layer = pLayer ? arg(pLayer) : NULL;
    Job j;
    Feats fs = { 0 };
    int rc = rcFail;
    if (job_open(path, &j))
    {
        int s = step_index(&j, step), l = layer ? layer_index(&j, layer) : 0;
        if (s >= 0 && l >= 0 && read_step_file(&j, j.steps[s].name, layer ? j.layers[l].name : NULL, &fs)
            && extents(&fs, minX, minY, maxX, maxY))
            rc = rcSuccess;
        job_free(&j);
    }
    free(fs.f);
    free(path);
    free(step);
    free(layer);
    return rc;
}

int DLL_GetOdbStepMinMax(const void *path, const void *step, double *minX, double *minY, double *maxX, double *maxY, int unit, int inProfile)
{
    return step_extents(path, step, NULL, minX, minY, maxX, maxY);
}

int DLL_GetOdbStepLayerMinMax(const void *path, const void *step, const void *layer, double *minX, double *minY, double *maxX, double *maxY, int unit)
{
    return step_extents(path, step, layer, minX, minY, maxX, maxY);
}

int DLL_GetOdbStepRepeatInfo(const void *pPath, const void *pStep, const void *pOut, double *minX, double *minY, double *maxX, double *maxY, int unit, int allProfiles)
{
    char *out = arg(pOut), *step = arg(pStep), *path = arg(pPath), p[cPath];
    Job j;
    int rc = rcFail;
    FILE *f;
    Feats fs = { 0 };
    if (parent_exists(out) && job_open(path, &j))
    {
        int s = step_index(&j, step);
        if (s >= 0 && read_step_file(&j, j.steps[s].name, NULL, &fs) && extents(&fs, minX, minY, maxX, maxY) && (f = fopen(out, "w")))
        {
            Block *b;
            snprintf(p, sizeof p, "%s/steps/%s/stephdr", j.dir, j.steps[s].name);
            int n = read_blocks(p, "STEP-REPEAT", &b);
            const char *keys[] = { "NAME", "X", "Y", "DX", "DY", "NX", "NY", "ANGLE", "MIRROR" };
            for (int k = 0; k < n; k++)
                for (int i = 0; i < 9; i++)
                    fprintf(f, "%s%s", block_get(&b[k], keys[i]), i < 8 ? "," : "\n");
            free(b);
            fclose(f);
            rc = rcSuccess;
        }
        job_free(&j);
    }
    free(fs.f);
    free(out);
    free(step);
    free(path);
    return rc;
}

/* ---- images ---------------------------------------------------------------------------- */

/* Rows run top-down; 24 bpp is B,G,R; 1 bpp is most significant bit first. */
typedef struct { unsigned char *p; int w, h, stride, bpp; } Img;

static int g_reverse;

static int stride_of(int w, int bpp)
{
    return ((w * bpp + 7) / 8 + 3) & ~3;
}

static int img_new(Img *im, int w, int h, int bpp)
{
    im->p = NULL;
    if (w <= 0 || h <= 0 || (bpp != 1 && bpp != 8 && bpp != 24 && bpp != 32))
        return 0;
    *im = (Img){ calloc((size_t)stride_of(w, bpp) * h, 1), w, h, stride_of(w, bpp), bpp };
    return im->p != NULL;
}

/* A pixel as 0xRRGGBB: 1 bpp gives black or white, 8 bpp a grey. */
static unsigned px_get(const Img *im, int x, int y)
{
    const unsigned char *r = im->p + (size_t)y * im->stride;
    switch (im->bpp)
    {
    case 1: return (r[x >> 3] >> (7 - (x & 7)) & 1) ? 0xFFFFFF : 0;
    case 8: return r[x] * 0x010101u;
    default: r += x * (im->bpp / 8); return r[2] << 16 | r[1] << 8 | r[0];
    }
}

static void px_set(Img *im, int x, int y, unsigned rgb)
{
    if (x < 0 || y < 0 || x >= im->w || y >= im->h)
        return;
    unsigned char *r = im->p + (size_t)y * im->stride;
    unsigned R = rgb >> 16 & 255, G = rgb >> 8 & 255, B = rgb & 255;
    switch (im->bpp)
    {
    case 1:
        if (rgb) r[x >> 3] |= 0x80 >> (x & 7);
        else r[x >> 3] &= ~(0x80 >> (x & 7));
        break;
    case 8: r[x] = (R * 299 + G * 587 + B * 114) / 1000; break;
    default:
        r += x * (im->bpp / 8);
        r[0] = B; r[1] = G; r[2] = R;
        if (im->bpp == 32) r[3] = 255;
    }
}

static void img_fill(Img *im, unsigned rgb)
{
    for (int y = 0; y < im->h; y++)
        for (int x = 0; x < im->w; x++)
            px_set(im, x, y, rgb);
}

static void hand_out(Img *im, unsigned char **p, int *stride, int *w, int *h)
{
    *p = im->p;
    *stride = im->stride;
    *w = im->w;
    *h = im->h;
}

/* The image size in whole MiB, rounded up. */
static int whole_mb(const Img *im)
{
    return (int)(((size_t)im->stride * im->h + (1 << 20) - 1) >> 20);
}

/* An image over an area in mm at a resolution in DPI, optionally mirrored left-right. */
typedef struct { Img im; double minX, maxY, ppmm; int mirror; } Raster;

static int raster_new(Raster *r, double minX, double minY, double maxX, double maxY, double dpi, int bpp)
{
    r->minX = minX;
    r->maxY = maxY;
    r->ppmm = dpi / 25.4;
    r->mirror = 0;
    if (!(dpi > 0) || !(maxX > minX) || !(maxY > minY) || (maxX - minX) * r->ppmm > 100000 || (maxY - minY) * r->ppmm > 100000)
        return img_new(&r->im, 0, 0, bpp);
    return img_new(&r->im, (int)ceil((maxX - minX) * r->ppmm - 1e-9), (int)ceil((maxY - minY) * r->ppmm - 1e-9), bpp);
}

static double to_px(const Raster *r, double x)
{
    double v = (x - r->minX) * r->ppmm;
    return r->mirror ? r->im.w - v : v;
}

static double to_py(const Raster *r, double y)
{
    return (r->maxY - y) * r->ppmm;
}

/* The pixel holding a point in mm. */
static void to_pixel(const Raster *r, double x, double y, int *px, int *py)
{
    *px = (int)floor((x - r->minX) * r->ppmm + 1e-9);
    *py = (int)floor(to_py(r, y) + 1e-9);
    if (r->mirror)
        *px = r->im.w - 1 - *px;
}

/* Each line one pixel wide, each pad a 3x3 square. */
static void draw_feats(Raster *r, const Feats *fs, unsigned rgb)
{
    for (int i = 0; i < fs->n; i++)
    {
        const Feat *f = &fs->f[i];
        int x0, y0, x1, y1;
        to_pixel(r, f->x1, f->y1, &x0, &y0);
        to_pixel(r, f->x2, f->y2, &x1, &y1);
        if (f->t == 'P')
        {
            for (int dy = -1; dy <= 1; dy++)
                for (int dx = -1; dx <= 1; dx++)
                    px_set(&r->im, x0 + dx, y0 + dy, rgb);
            continue;
        }
        if (f->t != 'L')
            continue;
        int dx = abs(x1 - x0), sx = x0 < x1 ? 1 : -1, dy = -abs(y1 - y0), sy = y0 < y1 ? 1 : -1, e = dx + dy;
        for (;;)
        {
            px_set(&r->im, x0, y0, rgb);
            if (x0 == x1 && y0 == y1)
                break;
            int e2 = 2 * e;
            if (e2 >= dy) { e += dy; x0 += sx; }
            if (e2 <= dx) { e += dx; y0 += sy; }
        }
    }
}

static int cmp_double(const void *a, const void *b)
{
    double d = *(const double *)a - *(const double *)b;
    return d < 0 ? -1 : d > 0;
}

/* Fills the inside of the profile contours (even-odd), row by row through pixel centres. */
static void fill_profile(Raster *r, const Feats *fs, unsigned rgb)
{
    double *xs = malloc(sizeof(double) * (fs->n + 1));
    for (int y = 0; y < r->im.h; y++)
    {
        double yc = y + 0.5;
        int n = 0, start = 0;
        for (int i = 0; i < fs->n; i++)
        {
            if (fs->f[i].t == 'B')
                start = i;
            int next = i + 1 < fs->n && fs->f[i + 1].t == 'S' ? i + 1 : start;
            double ax = to_px(r, fs->f[i].x1), ay = to_py(r, fs->f[i].y1);
            double bx = to_px(r, fs->f[next].x1), by = to_py(r, fs->f[next].y1);
            if ((ay <= yc) != (by <= yc))
                xs[n++] = ax + (yc - ay) * (bx - ax) / (by - ay);
        }
        qsort(xs, n, sizeof(double), cmp_double);
        for (int k = 0; k + 1 < n; k += 2)
            for (int x = (int)ceil(xs[k] - 0.5); x <= (int)floor(xs[k + 1] - 0.5); x++)
                px_set(&r->im, x, y, rgb);
    }
    free(xs);
}

static void put32(unsigned char *p, uint32_t v)
{
    p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24;
}

static uint32_t get32(const unsigned char *p)
{
    return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24;
}

/* Uncompressed BMP; 1 and 8 bpp get a black-to-white palette. */
static int write_bmp(const char *path, const Img *im)
{
    FILE *f = parent_exists(path) ? fopen(path, "wb") : NULL;
    if (!f)
        return 0;
    int pal = im->bpp == 1 ? 2 : im->bpp == 8 ? 256 : 0;
    unsigned char h[54] = { 'B', 'M' };
    put32(h + 10, 54 + pal * 4);
    put32(h + 2, 54 + pal * 4 + im->stride * im->h);
    put32(h + 14, 40);
    put32(h + 18, im->w);
    put32(h + 22, im->h);
    h[26] = 1;
    h[28] = im->bpp;
    put32(h + 34, im->stride * im->h);
    put32(h + 38, 3780);
    put32(h + 42, 3780);
    put32(h + 46, pal);
    fwrite(h, 1, 54, f);
    for (int i = 0; i < pal; i++)
    {
        unsigned char v = pal == 2 ? i * 255 : i, q[4] = { v, v, v, 0 };
        fwrite(q, 1, 4, f);
    }
    for (int y = im->h - 1; y >= 0; y--)
        fwrite(im->p + (size_t)y * im->stride, 1, im->stride, f);
    return fclose(f) == 0;
}

static int read_bmp(const char *path, Img *im)
{
    unsigned char h[54];
    FILE *f = fopen(path, "rb");
    im->p = NULL;
    if (!f)
        return 0;
    int ok = fread(h, 1, 54, f) == 54 && h[0] == 'B' && h[1] == 'M' && get32(h + 14) >= 40 && get32(h + 30) == 0
             && img_new(im, (int32_t)get32(h + 18), abs((int32_t)get32(h + 22)), h[28] | h[29] << 8)
             && fseek(f, get32(h + 10), SEEK_SET) == 0;
    for (int r = 0; ok && r < im->h; r++)
        ok = fread(im->p + (size_t)((int32_t)get32(h + 22) < 0 ? r : im->h - 1 - r) * im->stride, 1, im->stride, f) == (size_t)im->stride;
    fclose(f);
    if (!ok)
    {
        free(im->p);
        im->p = NULL;
    }
    return ok;
}

/* ---- ODB++ images ---------------------------------------------------------------------- */

enum { cGreen = 0x008000, cCopper = 0xB87333, cSideNone = -1, cSideComp = 0, cSideSold = 1 };

/* Renders the named layers of a step. Simulate reality (24 bpp): the board green inside the
   profile, the layers in copper; a side takes the layers up to the first SIGNAL row (comp) or
   from the last one on (sold, mirrored left-right) in place of the names. */
static int render_step(const Job *j, const char *step, char **names, int n, int reality, int side,
                       double minX, double minY, double maxX, double maxY, double dpi, int bpp, Img *out)
{
    int s = step_index(j, step), ok = s >= 0 && (!reality || bpp == 24) && (n > 0 || side != cSideNone);
    Raster r;
    out->p = NULL;
    if (!ok || !raster_new(&r, minX, minY, maxX, maxY, dpi, bpp))
        return 0;
    unsigned fg = reality ? cCopper : g_reverse ? 0 : 0xFFFFFF;
    if (!reality && g_reverse)
        img_fill(&r.im, 0xFFFFFF);
    Feats fs = { 0 };
    if (reality && read_step_file(j, j->steps[s].name, NULL, &fs))
        fill_profile(&r, &fs, cGreen);
    free(fs.f);
    int first = 0, last = j->nlayers - 1;
    if (side != cSideNone)
    {
        int f = -1, l = -1;
        for (int i = 0; i < j->nlayers; i++)
            if (strcasecmp(j->layers[i].type, "SIGNAL") == 0)
            {
                if (f < 0) f = i;
                l = i;
            }
        if (side == cSideComp && f >= 0) last = f;
        if (side == cSideSold && l >= 0) first = l;
        r.mirror = side == cSideSold;
        n = last - first + 1;
    }
    for (int k = 0; ok && k < n; k++)
    {
        int li = side != cSideNone ? first + k : layer_index(j, names[k]);
        Feats lf = { 0 };
        ok = li >= 0;
        if (ok)
        {
            progress(0, 100 * k / n, "Render", j->layers[li].name);
            read_step_file(j, j->steps[s].name, j->layers[li].name, &lf);
            draw_feats(&r, &lf, fg);
        }
        free(lf.f);
    }
    if (!ok)
        free(r.im.p);
    else
        *out = r.im;
    return ok;
}

/* Writes image files; with '*' in the name, one a layer with '*' replaced by its name. */
static int output_files(const char *path, const char *step, char *lyr, int reality, int side,
                        double minX, double minY, double maxX, double maxY, double dpi, const char *out, int *w, int *h, int bpp)
{
    char *items[256], fn[cPath];
    int n = split(lyr, items, 256), rc = rcFail;
    const char *star = side == cSideNone ? strchr(out, '*') : NULL;
    Job j;
    if (!parent_exists(out) || !job_open(path, &j))
        return rcFail;
    int s = step_index(&j, step);
    Feats fs = { 0 };
    if (side != cSideNone && !(s >= 0 && read_step_file(&j, j.steps[s].name, NULL, &fs) && extents(&fs, &minX, &minY, &maxX, &maxY)))
        n = -1;
    free(fs.f);
    progress(0, 0, "Output image", step);
    int groups = star ? n : 1;
    for (int g = 0; g < groups && n >= 0; g++)
    {
        Img im;
        if (star)
            snprintf(fn, sizeof fn, "%.*s%s%s", (int)(star - out), out, items[g], star + 1);
        else
            snprintf(fn, sizeof fn, "%s", out);
        rc = render_step(&j, step, star ? &items[g] : items, star ? 1 : n, reality, side, minX, minY, maxX, maxY, dpi, bpp, &im)
             && write_bmp(fn, &im) ? rcSuccess : rcFail;
        if (rc == rcSuccess)
        {
            *w = im.w;
            *h = im.h;
        }
        free(im.p);
        progress(100 * (g + 1) / groups, 100, "Output image", fn);
        if (rc != rcSuccess)
            break;
    }
    job_free(&j);
    return rc;
}

static int output_entry(const void *pPath, const void *pStep, const void *pLyr, int reality, int side,
                        double minX, double minY, double maxX, double maxY, double dpi, const void *pOut, int *w, int *h, int bpp)
{
    char *path = arg(pPath), *step = arg(pStep), *lyr = arg(pLyr), *out = arg(pOut);
    int rc = output_files(path, step, lyr, reality, side, minX, minY, maxX, maxY, dpi, out, w, h, bpp);
    free(path);
    free(step);
    free(lyr);
    free(out);
    return rc;
}

int DLL_OutputImageFile(const void *path, const void *step, const void *lyr, double minX, double minY, double maxX, double maxY,
                        double dpi, const void *out, int *w, int *h, unsigned char bpp, int threads)
{
    return output_entry(path, step, lyr, 0, cSideNone, minX, minY, maxX, maxY, dpi, out, w, h, bpp);
}

int DLL_OutputImageFileA(const void *path, const void *step, const void *lyr, double cx, double cy, double width, double height,
                         double mmPerPxl, const void *out, int *w, int *h, unsigned char bpp, int threads)
{
    if (!(mmPerPxl > 0))
        return rcFail;
    return output_entry(path, step, lyr, 0, cSideNone, cx - width / 2, cy - height / 2, cx + width / 2, cy + height / 2,
                        25.4 / mmPerPxl, out, w, h, bpp);
}

int DLL_OutputImageFile_SimulateReality(const void *path, const void *step, const void *lyr, double minX, double minY, double maxX, double maxY,
                                        double dpi, const void *out, int *w, int *h, unsigned char bpp)
{
    return output_entry(path, step, lyr, 1, cSideNone, minX, minY, maxX, maxY, dpi, out, w, h, bpp);
}

int DLL_OutputImageFile_SimulateRealityA(const void *path, const void *step, int side, double dpi, const void *out, int *w, int *h, unsigned char bpp)
{
    if (side != cSideComp && side != cSideSold)
        return rcFail;
    return output_entry(path, step, NULL, 1, side, 0, 0, 0, 0, dpi, out, w, h, bpp);
}

static int memory_entry(const void *pPath, const void *pStep, const void *pLyr, int reality, int side,
                        double minX, double minY, double maxX, double maxY, double dpi,
                        unsigned char **p, int *mb, int *stride, int *w, int *h, int bpp, const void *pSave)
{
    char *path = arg(pPath), *step = arg(pStep), *lyr = arg(pLyr), *save = arg(pSave), *items[256];
    int n = split(lyr, items, 256), rc = rcFail;
    Job j;
    Img im = { 0 };
    if ((side == cSideNone || side == cSideComp || side == cSideSold) && job_open(path, &j))
    {
        progress(0, 0, "Render image", step);
        if (render_step(&j, step, items, n, reality, side, minX, minY, maxX, maxY, dpi, bpp, &im) && (!*save || write_bmp(save, &im)))
        {
            hand_out(&im, p, stride, w, h);
            *mb = whole_mb(&im);
            rc = rcSuccess;
        }
        else
            free(im.p);
        progress(100, 100, "Render image", step);
        job_free(&j);
    }
    free(path);
    free(step);
    free(lyr);
    free(save);
    return rc;
}

int DLL_RenderImageInMemory(const void *path, const void *step, const void *lyr, double minX, double minY, double maxX, double maxY, double dpi,
                            unsigned char **p, int *mb, int *stride, int *w, int *h, unsigned char bpp, const void *save)
{
    return memory_entry(path, step, lyr, 0, cSideNone, minX, minY, maxX, maxY, dpi, p, mb, stride, w, h, bpp, save);
}

int DLL_RenderImageInMemory_SimulateRealityA(const void *path, const void *step, int side, double minX, double minY, double maxX, double maxY, double dpi,
                                             unsigned char **p, int *mb, int *stride, int *w, int *h, unsigned char bpp, const void *save)
{
    return memory_entry(path, step, NULL, 1, side, minX, minY, maxX, maxY, dpi, p, mb, stride, w, h, bpp, save);
}

int DLL_Image_Reverse(int reverse)
{
    g_reverse = reverse != 0;
    return rcSuccess;
}

/* Input "path@step@layers", output "file@b<bits>@rdpi<dpi>@omm,minX,minY,maxX,maxY". */
int DLL_VectImportExport(const void *pIn, const void *pOut, int showForm)
{
    char *in = arg(pIn), *out = arg(pOut), *lyr = strrchr(in, '@'), *b = NULL, *step;
    int bits, used = 0, w, h, rc = rcFail;
    double dpi, minX, minY, maxX, maxY;
    for (char *q = strstr(out, "@b"); q; q = strstr(q + 1, "@b"))
        b = q;
    if (lyr && b)
    {
        *lyr++ = 0;
        step = strrchr(in, '@');
        if (step && sscanf(b, "@b%d@rdpi%lf@omm,%lf,%lf,%lf,%lf%n", &bits, &dpi, &minX, &minY, &maxX, &maxY, &used) == 6 && !b[used])
        {
            *step++ = 0;
            *b = 0;
            rc = output_files(in, step, lyr, 0, cSideNone, minX, minY, maxX, maxY, dpi, out, &w, &h, bits);
        }
    }
    free(in);
    free(out);
    return rc;
}

/* ---- image buffers --------------------------------------------------------------------- */

static Img wrap(void *p, int stride, int w, int h, int bpp)
{
    Img im = { p, w, h, stride, bpp };
    if (!p || w <= 0 || h <= 0 || (bpp != 1 && bpp != 8 && bpp != 24 && bpp != 32) || stride < (w * bpp + 7) / 8)
        im.p = NULL;
    return im;
}

/* Row order reversed. */
int DLL_Image_FlipX(unsigned char *p, int stride, int w, int h, unsigned char bpp)
{
    Img im = wrap(p, stride, w, h, bpp);
    if (!im.p)
        return rcFail;
    unsigned char *t = malloc(stride);
    for (int y = 0; y < h / 2; y++)
    {
        memcpy(t, p + (size_t)y * stride, stride);
        memcpy(p + (size_t)y * stride, p + (size_t)(h - 1 - y) * stride, stride);
        memcpy(p + (size_t)(h - 1 - y) * stride, t, stride);
    }
    free(t);
    return rcSuccess;
}

/* Each row reversed. */
int DLL_Image_FlipY(unsigned char *p, int stride, int w, int h, unsigned char bpp)
{
    Img im = wrap(p, stride, w, h, bpp);
    if (!im.p)
        return rcFail;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w / 2; x++)
        {
            unsigned a = px_get(&im, x, y);
            px_set(&im, x, y, px_get(&im, w - 1 - x, y));
            px_set(&im, w - 1 - x, y, a);
        }
    return rcSuccess;
}

/* Clockwise by any angle, nearest pixel, into a new buffer sized to fit. */
int DLL_Image_Rotate(unsigned char *p, int stride, int w, int h, unsigned char bpp, double deg,
                     unsigned char **rp, int *rstride, int *rw, int *rh)
{
    Img src = wrap(p, stride, w, h, bpp), dst;
    double a = deg * M_PI / 180, c = cos(a), s = sin(a);
    if (fabs(c) < 1e-12) c = 0;
    if (fabs(s) < 1e-12) s = 0;
    if (!src.p || !img_new(&dst, (int)ceil(fabs(w * c) + fabs(h * s) - 1e-9), (int)ceil(fabs(w * s) + fabs(h * c) - 1e-9), bpp))
        return rcFail;
    for (int y = 0; y < dst.h; y++)
        for (int x = 0; x < dst.w; x++)
        {
            double dx = x + 0.5 - dst.w / 2.0, dy = y + 0.5 - dst.h / 2.0;
            int sx = (int)floor(dx * c + dy * s + w / 2.0), sy = (int)floor(-dx * s + dy * c + h / 2.0);
            if (sx >= 0 && sy >= 0 && sx < w && sy < h)
                px_set(&dst, x, y, px_get(&src, sx, sy));
        }
    hand_out(&dst, rp, rstride, rw, rh);
    return rcSuccess;
}

/* Resized by the factor, nearest pixel, into a new buffer. */
int DLL_Image_Scale(unsigned char *p, int stride, int w, int h, unsigned char bpp, double scale,
                    unsigned char **sp, int *sstride, int *sw, int *sh)
{
    Img src = wrap(p, stride, w, h, bpp), dst;
    if (!src.p || !(scale > 0) || !img_new(&dst, (int)fmax(1, round(w * scale)), (int)fmax(1, round(h * scale)), bpp))
        return rcFail;
    for (int y = 0; y < dst.h; y++)
        for (int x = 0; x < dst.w; x++)
            px_set(&dst, x, y, px_get(&src, (int)fmin(w - 1, (x + 0.5) / scale), (int)fmin(h - 1, (y + 0.5) / scale)));
    hand_out(&dst, sp, sstride, sw, sh);
    return rcSuccess;
}

/* A copy whose width is rounded up to a multiple of 4 pixels. */
int DLL_Image_Align4Bytes(unsigned char *p, int stride, int w, int h, unsigned char bpp,
                          unsigned char **ap, int *aw, int *astride)
{
    Img src = wrap(p, stride, w, h, bpp), dst;
    int ah;
    if (!src.p || !img_new(&dst, (w + 3) & ~3, h, bpp))
        return rcFail;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            px_set(&dst, x, y, px_get(&src, x, y));
    hand_out(&dst, ap, astride, aw, &ah);
    return rcSuccess;
}

int DLL_LoadImageInMemory(const void *pName, unsigned char **p, int *mb, int *stride, int *w, int *h, unsigned char *bpp)
{
    char *name = arg(pName);
    Img im;
    int ok = read_bmp(name, &im);
    free(name);
    if (!ok)
        return rcFail;
    hand_out(&im, p, stride, w, h);
    *bpp = im.bpp;
    *mb = whole_mb(&im);
    return rcSuccess;
}

int DLL_SaveImageFromMemory(const void *pName, unsigned char *p, int mb, int stride, int w, int h, unsigned char bpp)
{
    char *name = arg(pName);
    Img im = wrap(p, stride, w, h, bpp);
    int ok = im.p && write_bmp(name, &im);
    free(name);
    return ok ? rcSuccess : rcFail;
}

/* Fits the image rectangle into the canvas (24 or 32 bpp), keeping its aspect, on black. */
static int paint(int zx0, int zy0, int zx1, int zy1, void *cp, int cstride, int cw, int ch, int cbpp,
                 void *ip, int istride, int iw, int ih, int ibpp, int cnvUp, int imgUp)
{
    Img cnv = wrap(cp, cstride, cw, ch, cbpp), img = wrap(ip, istride, iw, ih, ibpp);
    if (!cnv.p || !img.p || (cbpp != 24 && cbpp != 32) || zx0 < 0 || zy0 < 0 || zx1 >= iw || zy1 >= ih || zx1 < zx0 || zy1 < zy0)
        return rcFail;
    int rw = zx1 - zx0 + 1, rh = zy1 - zy0 + 1;
    double k = fmin((double)cw / rw, (double)ch / rh), ox = (cw - rw * k) / 2, oy = (ch - rh * k) / 2;
    for (int y = 0; y < ch; y++)
        for (int x = 0; x < cw; x++)
        {
            double fx = (x + 0.5 - ox) / k, fy = (y + 0.5 - oy) / k;
            unsigned v = 0;
            if (fx >= 0 && fy >= 0 && fx < rw && fy < rh)
            {
                int sy = zy0 + (int)fy;
                v = px_get(&img, zx0 + (int)fx, imgUp ? ih - 1 - sy : sy);
            }
            px_set(&cnv, x, cnvUp ? ch - 1 - y : y, v);
        }
    return rcSuccess;
}

int DLL_Paint_Home(void *cp, int cstride, int cw, int ch, int cbpp, void *ip, int istride, int iw, int ih, int ibpp,
                   int cnvUp, int imgUp, void *view)
{
    return paint(0, 0, iw - 1, ih - 1, cp, cstride, cw, ch, cbpp, ip, istride, iw, ih, ibpp, cnvUp, imgUp);
}

int DLL_Paint_Zoom(int zx0, int zy0, int zx1, int zy1, void *cp, int cstride, int cw, int ch, int cbpp,
                   void *ip, int istride, int iw, int ih, int ibpp, int cnvUp, int imgUp, void *view)
{
    return paint(zx0, zy0, zx1, zy1, cp, cstride, cw, ch, cbpp, ip, istride, iw, ih, ibpp, cnvUp, imgUp);
}

/* ---- coordinates ----------------------------------------------------------------------- */

typedef struct { double mmX0, mmY0, mmX1, mmY1; int pX0, pY0, pX1, pY1; } View;
static View g_quick;
static int g_quickSet;

static int view_ok(const View *v)
{
    return v->mmX1 != v->mmX0 && v->mmY1 != v->mmY0 && v->pX1 != v->pX0 && v->pY1 != v->pY0;
}

/* Y flipped: the top of the mm rectangle is the first pixel row. */
static int mm2px(const View *v, double x, double y, int *px, int *py)
{
    if (!view_ok(v))
        return rcFail;
    *px = (int)lround(v->pX0 + (x - v->mmX0) * (v->pX1 - v->pX0) / (v->mmX1 - v->mmX0));
    *py = (int)lround(v->pY0 + (v->mmY1 - y) * (v->pY1 - v->pY0) / (v->mmY1 - v->mmY0));
    return rcSuccess;
}

static int px2mm(const View *v, int px, int py, double *x, double *y)
{
    if (!view_ok(v))
        return rcFail;
    *x = v->mmX0 + (px - v->pX0) * (v->mmX1 - v->mmX0) / (v->pX1 - v->pX0);
    *y = v->mmY1 - (py - v->pY0) * (v->mmY1 - v->mmY0) / (v->pY1 - v->pY0);
    return rcSuccess;
}

int DLL_View_Mm2PixelXY(double x0, double y0, double x1, double y1, int px0, int py0, int px1, int py1, double x, double y, int *px, int *py)
{
    View v = { x0, y0, x1, y1, px0, py0, px1, py1 };
    return mm2px(&v, x, y, px, py);
}

int DLL_View_Pixel2MmXY(double x0, double y0, double x1, double y1, int px0, int py0, int px1, int py1, int px, int py, double *x, double *y)
{
    View v = { x0, y0, x1, y1, px0, py0, px1, py1 };
    return px2mm(&v, px, py, x, y);
}

int DLL_QuickView_UpdateView(double x0, double y0, double x1, double y1, int px0, int py0, int px1, int py1, void *view)
{
    View v = { x0, y0, x1, y1, px0, py0, px1, py1 };
    if (!view_ok(&v))
        return rcFail;
    g_quick = v;
    g_quickSet = 1;
    return rcSuccess;
}

int DLL_QuickView_Mm2PixelXY(double x, double y, int *px, int *py, void *view)
{
    return g_quickSet ? mm2px(&g_quick, x, y, px, py) : rcFail;
}

int DLL_QuickView_Pixel2MmXY(int px, int py, double *x, double *y, void *view)
{
    return g_quickSet ? px2mm(&g_quick, px, py, x, y) : rcFail;
}

/* Less the datum, mirrored in X if asked, turned counter-clockwise, plus the shift. */
int DLL_GetStepRepeatXY0(double ox, double oy, double *sx, double *sy, double dx, double dy, double deg, int mirror, double shx, double shy)
{
    double a = deg * M_PI / 180, x = ox - dx, y = oy - dy;
    if (mirror)
        x = -x;
    *sx = x * cos(a) - y * sin(a) + shx;
    *sy = x * sin(a) + y * cos(a) + shy;
    return rcSuccess;
}

int DLL_GetReverseStepRepeatXY0(double sx, double sy, double *ox, double *oy, double dx, double dy, double deg, int mirror, double shx, double shy)
{
    double a = deg * M_PI / 180, x = sx - shx, y = sy - shy, rx = x * cos(a) + y * sin(a), ry = -x * sin(a) + y * cos(a);
    *ox = (mirror ? -rx : rx) + dx;
    *oy = ry + dy;
    return rcSuccess;
}

int DLL_Convert_Resolution_MmPerPixel_To_DPI(double mmPerPxl, double *dpi)
{
    if (!(mmPerPxl > 0))
        return rcFail;
    *dpi = 25.4 / mmPerPxl;
    return rcSuccess;
}

int DLL_Convert_Resolution_DPI_To_MmPerPixel(double dpi, double *mmPerPxl)
{
    if (!(dpi > 0))
        return rcFail;
    *mmPerPxl = 25.4 / dpi;
    return rcSuccess;
}

/* ---- CAD files (Gerber 274X) ----------------------------------------------------------- */

static struct { char name[cPath]; Feats fs; } g_cam;

static int read_gerber(const char *path, Feats *fs)
{
    FILE *f = fopen(path, "rb");
    if (!f)
        return 0;
    char word[256];
    int n = 0, c, fsSeen = 0, xd = 4, yd = 4, d = 2;
    double k = 25.4, cx = 0, cy = 0;
    while ((c = fgetc(f)) != EOF)
    {
        if (c == '%' || isspace(c))
            continue;
        if (c != '*')
        {
            if (n < 255) word[n++] = c;
            continue;
        }
        word[n] = 0;
        n = 0;
        char *x = strchr(word, 'X'), *y = strchr(word, 'Y'), *dc = strrchr(word, 'D');
        if (strncmp(word, "FS", 2) == 0 && x && y && isdigit((unsigned char)x[1]) && isdigit((unsigned char)x[2]))
        {
            fsSeen = 1;
            xd = x[2] - '0';
            yd = isdigit((unsigned char)y[2]) ? y[2] - '0' : xd;
        }
        else if (strcmp(word, "MOMM") == 0 || strcmp(word, "MOIN") == 0)
            k = word[2] == 'M' ? 1 : 25.4;
        else if (word[0] == 'G' && word[1] == '0' && word[2] == '4')
            continue;
        else if (fsSeen && (word[0] == 'X' || word[0] == 'Y' || word[0] == 'D' || word[0] == 'G'))
        {
            double nx = x ? strtol(x + 1, NULL, 10) / pow(10, xd) * k : cx, ny = y ? strtol(y + 1, NULL, 10) / pow(10, yd) * k : cy;
            int code = dc ? atoi(dc + 1) : d;
            if (code >= 10 || !(x || y || dc))
                continue;
            d = code;
            if (d == 1)
                feat_add(fs, 'L', cx, cy, nx, ny);
            else if (d == 3)
                feat_add(fs, 'P', nx, ny, nx, ny);
            cx = nx;
            cy = ny;
        }
    }
    fclose(f);
    return fsSeen;
}

/* The last parsed file is kept for the next call on the same name. */
static Feats *cam_load(const void *pName)
{
    char *name = arg(pName);
    Feats fs = { 0 };
    if (!g_cam.fs.f || strcmp(name, g_cam.name) != 0)
    {
        int ok = read_gerber(name, &fs);
        free(g_cam.fs.f);
        g_cam.fs = fs;
        snprintf(g_cam.name, cPath, "%s", ok && fs.n ? name : "");
        if (!ok || !fs.n)
        {
            free(fs.f);
            g_cam.fs = (Feats){ 0 };
        }
    }
    free(name);
    return g_cam.fs.f ? &g_cam.fs : NULL;
}

int DLL_ClearCamData(void)
{
    free(g_cam.fs.f);
    g_cam.fs = (Feats){ 0 };
    g_cam.name[0] = 0;
    return rcSuccess;
}

int DLL_GetCamFileMinMax(const void *name, double *minX, double *minY, double *maxX, double *maxY, int unit)
{
    Feats *fs = cam_load(name);
    return fs && extents(fs, minX, minY, maxX, maxY) ? rcSuccess : rcFail;
}

static int render_cam(const void *name, double minX, double minY, double maxX, double maxY, double dpi, int bpp, Img *out)
{
    Feats *fs = cam_load(name);
    Raster r;
    out->p = NULL;
    if (!fs || !raster_new(&r, minX, minY, maxX, maxY, dpi, bpp))
        return 0;
    progress(0, 0, "Render CAD", g_cam.name);
    if (g_reverse)
        img_fill(&r.im, 0xFFFFFF);
    draw_feats(&r, fs, g_reverse ? 0 : 0xFFFFFF);
    progress(100, 100, "Render CAD", g_cam.name);
    *out = r.im;
    return 1;
}

int DLL_OutputImageFile_CAD(const void *name, double minX, double minY, double maxX, double maxY, double dpi,
                            const void *pOut, int *w, int *h, unsigned char bpp, int threads)
{
    char *out = arg(pOut);
    Img im;
    int ok = parent_exists(out) && render_cam(name, minX, minY, maxX, maxY, dpi, bpp, &im) && write_bmp(out, &im);
    if (ok)
    {
        *w = im.w;
        *h = im.h;
    }
    free(im.p);
    free(out);
    return ok ? rcSuccess : rcFail;
}

int DLL_RenderImageInMemory_CAD(const void *name, double minX, double minY, double maxX, double maxY, double dpi,
                                unsigned char **p, int *mb, int *stride, int *w, int *h, unsigned char bpp, const void *pSave)
{
    char *save = arg(pSave);
    Img im;
    int ok = render_cam(name, minX, minY, maxX, maxY, dpi, bpp, &im) && (!*save || write_bmp(save, &im));
    if (ok)
    {
        hand_out(&im, p, stride, w, h);
        *mb = whole_mb(&im);
    }
    else
        free(im.p);
    free(save);
    return ok ? rcSuccess : rcFail;
}

/* Gerber 274X in mm, six decimals. */
static int write_gerber(const char *path, const Feats *fs)
{
    FILE *f = parent_exists(path) ? fopen(path, "w") : NULL;
    if (!f)
        return 0;
    fprintf(f, "%%FSLAX46Y46*%%\n%%MOMM*%%\n%%ADD10C,0.100000*%%\nD10*\n");
    for (int i = 0; i < fs->n; i++)
    {
        const Feat *t = &fs->f[i];
        if (t->t == 'L')
            fprintf(f, "X%lldY%lldD02*\nX%lldY%lldD01*\n", llround(t->x1 * 1e6), llround(t->y1 * 1e6), llround(t->x2 * 1e6), llround(t->y2 * 1e6));
        else
            fprintf(f, "X%lldY%lldD03*\n", llround(t->x1 * 1e6), llround(t->y1 * 1e6));
    }
    fprintf(f, "M02*\n");
    return fclose(f) == 0;
}

/* The layers' L and P records; with '*' in the name, one file a layer. */
int DLL_FileConvert_Odb2CAD(const void *pPath, const void *pStep, const void *pLyr, const void *pOut)
{
    char *path = arg(pPath), *step = arg(pStep), *lyr = arg(pLyr), *out = arg(pOut), *items[256], fn[cPath];
    int n = split(lyr, items, 256), rc = rcFail;
    const char *star = strchr(out, '*');
    Job j;
    if (n > 0 && parent_exists(out) && job_open(path, &j))
    {
        int s = step_index(&j, step);
        Feats fs = { 0 };
        rc = s >= 0 ? rcSuccess : rcFail;
        progress(0, 0, "Convert", step);
        for (int k = 0; rc == rcSuccess && k < n; k++)
        {
            int li = layer_index(&j, items[k]);
            if (li < 0)
                rc = rcFail;
            else
                read_step_file(&j, j.steps[s].name, j.layers[li].name, &fs);
            if (rc == rcSuccess && (star || k == n - 1))
            {
                snprintf(fn, sizeof fn, "%.*s%s%s", star ? (int)(star - out) : (int)strlen(out), out, star ? items[k] : "", star ? star + 1 : "");
                rc = write_gerber(fn, &fs) ? rcSuccess : rcFail;
                fs.n = 0;
            }
        }
        progress(100, 100, "Convert", step);
        free(fs.f);
        job_free(&j);
    }
    free(path);
    free(step);
    free(lyr);
    free(out);
    return rc;
}

int DLL_FileConvert_CAD2CAD(const void *pIn, const void *pOut)
{
    Feats *fs = cam_load(pIn);
    char *out = arg(pOut);
    progress(0, 0, "Convert", out);
    int ok = fs && write_gerber(out, fs);
    progress(100, 100, "Convert", out);
    free(out);
    return ok ? rcSuccess : rcFail;
}

/* ---- licence --------------------------------------------------------------------------- */

/* Stands in for the licence check: it always refuses. */
int DLL_IsAuthoized(void)
{
    return rcUnAuthorized;
}
