/*
 * Stand-in for DocuWorks' xdwapi.dll, which these machines cannot have: the ten entry points that
 * src/XDWAPI/XDWAPI.cs binds, on a plain file format of this stand-in's own, not DocuWorks'.
 * Build: gcc -shared -fPIC -o libxdwapi.so xdwapi.c (Mono finds "xdwapi.dll" as libxdwapi.so).
 *
 * A document (.xdw) is UTF-8 text whose pages are separated by form feeds (0x0C).
 * A binder (.xbd) is a first line "XDWBINDER <colour> <size>", then each of its documents as a
 * group separator (0x1D), the document's name, a newline, and its pages as in a document file.
 * A binder's pages are those of its documents in order, numbered from 1 across the binder.
 * Every entry point returns a positive value on success, zero or less on error.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define XDW_GI_USERFOLDERPATH 6
#define XDW_OPEN_UPDATE 1
#define XDW_DT_DOCUMENT 0
#define XDW_DT_BINDER 1
#define MAX_HANDLES 64

typedef struct { int nSize; int nOption; } XDW_OPEN_MODE;
typedef struct { int nSize; int nBinderColor; int nBinderSize; } XDW_BINDER_INITIAL_DATA;
typedef struct {
    int nSize, nPages, nVersion, nOriginalData, nDocType, nPermission, nShowAnnotations,
        nDocuments, nBinderColor, nBinderSize;
} XDW_DOCUMENT_INFO;

typedef struct { char *name; int npages; char **pages; } Doc;
typedef struct { char *path; int option, binder, color, size, ndocs; Doc *docs; } File;

static File *handles[MAX_HANDLES];

static char *read_all(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *s = malloc(n + 1);
    s[fread(s, 1, n, f)] = 0;
    fclose(f);
    return s;
}

static char *copy(const char *s, size_t n)
{
    char *r = malloc(n + 1);
    memcpy(r, s, n);
    r[n] = 0;
    return r;
}

/* Splits the text from s up to end into pages at form feeds. */
static void parse_pages(Doc *d, const char *s, const char *end)
{
    d->npages = 0;
    d->pages = NULL;
    for (;;) {
        const char *ff = memchr(s, '\f', end - s);
        const char *stop = ff ? ff : end;
        d->pages = realloc(d->pages, (d->npages + 1) * sizeof(char *));
        d->pages[d->npages++] = copy(s, stop - s);
        if (!ff) break;
        s = ff + 1;
    }
}

static File *load(const char *path)
{
    char *text = read_all(path);
    if (!text) return NULL;
    File *f = calloc(1, sizeof(File));
    f->path = strdup(path);
    char *end = text + strlen(text);
    if (strncmp(text, "XDWBINDER", 9) == 0) {
        f->binder = 1;
        sscanf(text + 9, "%d %d", &f->color, &f->size);
        char *s = strchr(text, 0x1D);
        while (s) {
            char *next = strchr(s + 1, 0x1D);
            char *stop = next ? next : end;
            char *nl = memchr(s + 1, '\n', stop - s - 1);
            char *body = nl ? nl + 1 : stop;
            f->docs = realloc(f->docs, (f->ndocs + 1) * sizeof(Doc));
            Doc *d = &f->docs[f->ndocs++];
            d->name = copy(s + 1, (nl ? nl : stop) - s - 1);
            parse_pages(d, body, stop);
            s = next;
        }
    } else {
        f->ndocs = 1;
        f->docs = calloc(1, sizeof(Doc));
        f->docs[0].name = strdup("");
        parse_pages(&f->docs[0], text, end);
    }
    free(text);
    return f;
}

static void write_pages(FILE *out, const Doc *d)
{
    for (int i = 0; i < d->npages; i++)
        fprintf(out, i ? "\f%s" : "%s", d->pages[i]);
}

static int save(const File *f, const char *path)
{
    FILE *out = fopen(path, "wb");
    if (!out) return -1;
    if (f->binder) {
        fprintf(out, "XDWBINDER %d %d\n", f->color, f->size);
        for (int i = 0; i < f->ndocs; i++) {
            fprintf(out, "\x1D%s\n", f->docs[i].name);
            write_pages(out, &f->docs[i]);
        }
    } else {
        write_pages(out, &f->docs[0]);
    }
    return fclose(out) == 0 ? 1 : -1;
}

static void free_doc(Doc *d)
{
    for (int i = 0; i < d->npages; i++) free(d->pages[i]);
    free(d->pages);
    free(d->name);
}

static File *get(int handle)
{
    return handle > 0 && handle <= MAX_HANDLES ? handles[handle - 1] : NULL;
}

/* The text of page nPage (1-based, across a binder's documents), or NULL when out of range. */
static const char *page_text(const File *f, int nPage)
{
    for (int i = 0; i < f->ndocs && nPage > 0; i++) {
        if (nPage <= f->docs[i].npages) return f->docs[i].pages[nPage - 1];
        nPage -= f->docs[i].npages;
    }
    return NULL;
}

static File *binder_for_update(int handle, int nPosition, int past_last)
{
    File *f = get(handle);
    if (!f || !f->binder || f->option != XDW_OPEN_UPDATE) return NULL;
    return nPosition >= 1 && nPosition <= f->ndocs + past_last ? f : NULL;
}

int XDW_GetInformation(int nIndex, char *lpszOutput, int nSize, void *reserved)
{
    const char *path = getenv("XDW_USERFOLDERPATH");
    if (nIndex != XDW_GI_USERFOLDERPATH || !path) return -1;
    int n = strlen(path) + 1;
    if (n > nSize) return -1;
    memcpy(lpszOutput, path, n);
    return n;
}

int XDW_OpenDocumentHandle(const char *lpszFilePath, int *pHandle, XDW_OPEN_MODE *pMode)
{
    for (int i = 0; i < MAX_HANDLES; i++) {
        if (handles[i]) continue;
        File *f = load(lpszFilePath);
        if (!f) return -1;
        f->option = pMode ? pMode->nOption : 0;
        handles[i] = f;
        *pHandle = i + 1;
        return 1;
    }
    return -1;
}

int XDW_GetDocumentInformation(int handle, XDW_DOCUMENT_INFO *pDocumentInfo)
{
    File *f = get(handle);
    if (!f) return -1;
    int pages = 0;
    for (int i = 0; i < f->ndocs; i++) pages += f->docs[i].npages;
    pDocumentInfo->nPages = pages;
    pDocumentInfo->nDocType = f->binder ? XDW_DT_BINDER : XDW_DT_DOCUMENT;
    pDocumentInfo->nDocuments = f->ndocs;
    pDocumentInfo->nBinderColor = f->color;
    pDocumentInfo->nBinderSize = f->size;
    return 1;
}

int XDW_GetPageTextToMemory(int handle, int nPage, char *lpszValue, int nDataSize, void *reserved)
{
    File *f = get(handle);
    const char *text = f ? page_text(f, nPage) : NULL;
    if (!text) return -1;
    int n = strlen(text) + 1;
    if (!lpszValue) return n;
    if (nDataSize < n) return -1;
    memcpy(lpszValue, text, n);
    return n;
}

int XDW_CloseDocumentHandle(int handle, void *reserved)
{
    File *f = get(handle);
    if (!f) return -1;
    for (int i = 0; i < f->ndocs; i++) free_doc(&f->docs[i]);
    free(f->docs);
    free(f->path);
    free(f);
    handles[handle - 1] = NULL;
    return 1;
}

int XDW_CreateBinder(const char *lpszOutputPath, XDW_BINDER_INITIAL_DATA *pInitialData, void *reserved)
{
    File f = { .binder = 1, .color = pInitialData->nBinderColor, .size = pInitialData->nBinderSize };
    return save(&f, lpszOutputPath);
}

int XDW_SaveDocument(int handle, void *reserved)
{
    File *f = get(handle);
    if (!f || f->option != XDW_OPEN_UPDATE) return -1;
    return save(f, f->path);
}

int XDW_GetPage(int handle, int nPage, const char *lpszOutputPath, void *reserved)
{
    File *f = get(handle);
    const char *text = f ? page_text(f, nPage) : NULL;
    if (!text) return -1;
    FILE *out = fopen(lpszOutputPath, "wb");
    if (!out) return -1;
    fputs(text, out);
    return fclose(out) == 0 ? 1 : -1;
}

int XDW_InsertDocumentToBinder(int handle, int nPosition, const char *lpszInputPath, void *reserved)
{
    File *f = binder_for_update(handle, nPosition, 1);
    char *text = f ? read_all(lpszInputPath) : NULL;
    if (!text) return -1;
    const char *base = strrchr(lpszInputPath, '/');
    base = base ? base + 1 : lpszInputPath;
    const char *dot = strrchr(base, '.');
    Doc d = { copy(base, dot ? (size_t)(dot - base) : strlen(base)) };
    parse_pages(&d, text, text + strlen(text));
    free(text);
    f->docs = realloc(f->docs, (f->ndocs + 1) * sizeof(Doc));
    memmove(&f->docs[nPosition], &f->docs[nPosition - 1], (f->ndocs - nPosition + 1) * sizeof(Doc));
    f->docs[nPosition - 1] = d;
    f->ndocs++;
    return 1;
}

int XDW_SetDocumentNameInBinder(int handle, int nPosition, const char *lpszDocName, void *reserved)
{
    File *f = binder_for_update(handle, nPosition, 0);
    if (!f) return -1;
    free(f->docs[nPosition - 1].name);
    f->docs[nPosition - 1].name = strdup(lpszDocName);
    return 1;
}
