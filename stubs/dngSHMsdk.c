/*
 * Stand-in for dngSHMsdk.dll, the shared-memory overlay read by a video process (overlay device
 * "SHM:<name>", used through src/PelnoVo/dngSHM_instance.cs). There is no video process here:
 * each frame keeps its lines and fragments in memory, and dngSHM_overlayFrameAdd publishes the
 * frame by rewriting a text file in the working directory named after the overlay
 * (shm-NMCTOVL.txt for "SHM:NMCTOVL"), one text row per overlay row. Only the functions the
 * program reaches are here. Built into libdngSHMsdk.so by TELNEREX.csproj.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SHM_MAX_ROWS 1024
#define SHM_MAX_COLS 4096

typedef struct shm_item
{
    int isLine; /* a whole line (x 0) or a fragment at x */
    int y;
    int x;
    int colour;
    char *text;
    struct shm_item *next;
} shm_item_t;

typedef struct
{
    shm_item_t *items; /* in order of writing: later items are drawn over earlier ones */
} shm_frame_t;

typedef struct
{
    char name[128];
    int ringSize;
    int width;
    int height;
} shm_overlay_t;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;

static void free_item(shm_item_t *it)
{
    free(it->text);
    free(it);
}

/* removes the items that match; x < 0 matches every item on the row */
static int remove_items(shm_frame_t *frame, int isLine, int y, int x)
{
    shm_item_t **pp = &frame->items;
    int n = 0;

    while (*pp != NULL)
    {
        shm_item_t *it = *pp;
        if (it->y == y && (x < 0 || (it->isLine == isLine && it->x == x)))
        {
            *pp = it->next;
            free_item(it);
            n++;
        }
        else
            pp = &it->next;
    }
    return n;
}

/* replaces the line or fragment at (y, x) and puts it last */
static int put_item(shm_frame_t *frame, int isLine, int y, int x, int colour, const char *text)
{
    shm_item_t *it, **pp;

    if (frame == NULL || text == NULL || y < 0 || y >= SHM_MAX_ROWS || x < 0 || x >= SHM_MAX_COLS)
        return 0;
    it = calloc(1, sizeof(*it));
    if (it == NULL || (it->text = strdup(text)) == NULL)
    {
        free(it);
        return 0;
    }
    it->isLine = isLine;
    it->y = y;
    it->x = x;
    it->colour = colour;
    pthread_mutex_lock(&g_lock);
    for (pp = &frame->items; *pp != NULL;)
    {
        if ((*pp)->isLine == isLine && (*pp)->y == y && (*pp)->x == x)
        {
            shm_item_t *old = *pp;
            *pp = old->next;
            free_item(old);
        }
        else
            pp = &(*pp)->next;
    }
    *pp = it;
    pthread_mutex_unlock(&g_lock);
    return 1;
}

void *dngSHM_overlayOpen(const char *pShmToken, int hint_ringSize, int hint_overlayWidth, int hint_overlayHeight)
{
    shm_overlay_t *ovl;

    if (pShmToken == NULL || pShmToken[0] == '\0' || strlen(pShmToken) >= sizeof(ovl->name)
        || strpbrk(pShmToken, "/\\") != NULL)
        return NULL;
    ovl = calloc(1, sizeof(*ovl));
    if (ovl == NULL)
        return NULL;
    strcpy(ovl->name, pShmToken);
    ovl->ringSize = hint_ringSize;
    ovl->width = hint_overlayWidth;
    ovl->height = hint_overlayHeight;
    return ovl;
}

int dngSHM_overlayGetWidth(void *pInstance)
{
    return pInstance != NULL ? ((shm_overlay_t *)pInstance)->width : 0;
}

int dngSHM_overlayGetHeight(void *pInstance)
{
    return pInstance != NULL ? ((shm_overlay_t *)pInstance)->height : 0;
}

/* the screen file stays as last published, as a video process would keep showing it */
int dngSHM_overlayClose(void *pInstance)
{
    if (pInstance == NULL)
        return 0;
    free(pInstance);
    return 1;
}

/* publishes the frame: rows 0 to the last used, each line then its fragments drawn over it */
int dngSHM_overlayFrameAdd(void *pInstance, void *pFrame)
{
    shm_overlay_t *ovl = pInstance;
    shm_frame_t *frame = pFrame;
    char path[160], tmp[168];
    char *row;
    shm_item_t *it;
    FILE *f;
    int y, maxY = -1;

    if (ovl == NULL || frame == NULL)
        return 0;
    row = malloc(SHM_MAX_COLS + 1);
    if (row == NULL)
        return 0;
    snprintf(path, sizeof(path), "shm-%s.txt", ovl->name);
    snprintf(tmp, sizeof(tmp), "%s.tmp", path);
    f = fopen(tmp, "w");
    if (f == NULL)
    {
        free(row);
        return 0;
    }
    pthread_mutex_lock(&g_lock);
    for (it = frame->items; it != NULL; it = it->next)
        if (it->y > maxY)
            maxY = it->y;
    for (y = 0; y <= maxY; y++)
    {
        int len = 0, pass;
        memset(row, ' ', SHM_MAX_COLS);
        for (pass = 1; pass >= 0; pass--) /* lines first, then fragments */
            for (it = frame->items; it != NULL; it = it->next)
            {
                const char *s;
                int x;
                if (it->y != y || it->isLine != pass)
                    continue;
                for (s = it->text, x = it->x; *s != '\0' && x < SHM_MAX_COLS; s++, x++)
                    row[x] = (*s == '\r' || *s == '\n') ? ' ' : *s;
                if (x > len)
                    len = x;
            }
        while (len > 0 && row[len - 1] == ' ')
            len--;
        fwrite(row, 1, (size_t)len, f);
        fputc('\n', f);
    }
    pthread_mutex_unlock(&g_lock);
    fclose(f);
    free(row);
    rename(tmp, path);
    return 1;
}

void *dngSHM_frameCreate(void)
{
    return calloc(1, sizeof(shm_frame_t));
}

int dngSHM_frameClear(void *pFrame)
{
    shm_frame_t *frame = pFrame;

    if (frame == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    while (frame->items != NULL)
    {
        shm_item_t *it = frame->items;
        frame->items = it->next;
        free_item(it);
    }
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngSHM_frameDestroy(void *pFrame)
{
    if (pFrame == NULL)
        return 0;
    dngSHM_frameClear(pFrame);
    free(pFrame);
    return 1;
}

int dngSHM_frameUpdateLine(void *pFrame, int offsetY, int lineColour, const char *sLine)
{
    return put_item(pFrame, 1, offsetY, 0, lineColour, sLine);
}

/* nChars is the caller's character count; the text is taken up to its end */
int dngSHM_frameUpdateFragment(void *pFrame, int offsetY, int offsetX, int lineColour, int nChars, const char *lineCharacters)
{
    (void)nChars;
    return put_item(pFrame, 0, offsetY, offsetX, lineColour, lineCharacters);
}

int dngSHM_frameRemoveFragment(void *pFrame, int offsetY, int offsetX)
{
    int n;

    if (pFrame == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    n = remove_items(pFrame, 0, offsetY, offsetX);
    pthread_mutex_unlock(&g_lock);
    return n;
}

/* removes the whole row: its line and every fragment on it */
int dngSHM_frameRemoveLine(void *pFrame, int offsetY)
{
    int n;

    if (pFrame == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    n = remove_items(pFrame, 1, offsetY, -1);
    pthread_mutex_unlock(&g_lock);
    return n;
}
