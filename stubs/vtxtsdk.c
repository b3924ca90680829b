/*
 * Stand-in for vtxtsdk.dll, the SDK of the video text inserter on a serial port (overlay device
 * "COMn:", used through src/TELNEREX/PelnoVoVTXT.cs). The device itself is not here: this keeps
 * the character grid of the opened size and, after each change, rewrites a text file in the
 * working directory named after the device (vtxt-COM1.txt for port 1) with what the screen shows.
 * Only the functions the program reaches are here. Built into libvtxtsdk.so by TELNEREX.csproj.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define VTXT_MAX_DEVICES 8
#define VTXT_MAX_SIZE 256

/* layouts of vtxtsdk_status_t and vtxtsdk_overlayStatus_t in PelnoVoVTXT.cs */
typedef struct
{
    char fw_master[128];
    char fw_slave[128];
    int nChannel;
    int videoSystem;
} vtxtsdk_status_t;

typedef struct
{
    int channel;
    int width;
    int height;
    int cursorX;
    int cursorY;
} vtxtsdk_overlayStatus_t;

typedef struct
{
    int port;
    int width;
    int height;
    int cursorX;
    int cursorY;
    int overlaySelected;
    char *grid; /* height rows of width characters */
} vtxt_device_t;

static vtxt_device_t *g_devices[VTXT_MAX_DEVICES];
static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;

/* handles are small numbers: slot + 1 */
static vtxt_device_t *device_of(int sdkHandle)
{
    if (sdkHandle < 1 || sdkHandle > VTXT_MAX_DEVICES)
        return NULL;
    return g_devices[sdkHandle - 1];
}

/* rewrites the screen file, one line per row, trailing blanks dropped */
static void publish(const vtxt_device_t *dev)
{
    char path[64], tmp[72];
    FILE *f;
    int y;

    snprintf(path, sizeof(path), "vtxt-COM%d.txt", dev->port);
    snprintf(tmp, sizeof(tmp), "%s.tmp", path);
    f = fopen(tmp, "w");
    if (f == NULL)
        return;
    for (y = 0; y < dev->height; y++)
    {
        const char *row = dev->grid + (size_t)y * dev->width;
        int len = dev->width;
        while (len > 0 && row[len - 1] == ' ')
            len--;
        fwrite(row, 1, (size_t)len, f);
        fputc('\n', f);
    }
    fclose(f);
    rename(tmp, path);
}

int vtxt_openNoQuery(int port, int ovlWidth, int ovlHeight)
{
    int slot;
    vtxt_device_t *dev;

    if (ovlWidth <= 0 || ovlWidth > VTXT_MAX_SIZE || ovlHeight <= 0 || ovlHeight > VTXT_MAX_SIZE)
        return 0;
    pthread_mutex_lock(&g_lock);
    for (slot = 0; slot < VTXT_MAX_DEVICES && g_devices[slot] != NULL; slot++)
        ;
    if (slot == VTXT_MAX_DEVICES)
    {
        pthread_mutex_unlock(&g_lock);
        return 0;
    }
    dev = calloc(1, sizeof(*dev));
    if (dev == NULL || (dev->grid = malloc((size_t)ovlWidth * ovlHeight)) == NULL)
    {
        free(dev);
        pthread_mutex_unlock(&g_lock);
        return 0;
    }
    dev->port = port;
    dev->width = ovlWidth;
    dev->height = ovlHeight;
    dev->overlaySelected = 1;
    memset(dev->grid, ' ', (size_t)ovlWidth * ovlHeight);
    g_devices[slot] = dev;
    publish(dev);
    pthread_mutex_unlock(&g_lock);
    return slot + 1;
}

int vtxt_close(int sdkHandle)
{
    vtxt_device_t *dev;

    pthread_mutex_lock(&g_lock);
    dev = device_of(sdkHandle);
    if (dev != NULL)
    {
        g_devices[sdkHandle - 1] = NULL;
        free(dev->grid);
        free(dev);
    }
    pthread_mutex_unlock(&g_lock);
    return dev != NULL ? 1 : 0;
}

/* the program closes its handle first; nothing else is held */
int vtxt_shutdown(void)
{
    return 1;
}

/* callbacks are accepted but never sent: the stand-in has no device events */
int vtxt_set_callback(int winHandle, int winEvent)
{
    (void)winHandle;
    (void)winEvent;
    return 1;
}

int vtxt_get_status(int sdkHandle, vtxtsdk_status_t *status)
{
    vtxt_device_t *dev;
    int rc = 0;

    pthread_mutex_lock(&g_lock);
    dev = device_of(sdkHandle);
    if (dev != NULL && status != NULL)
    {
        memset(status, 0, sizeof(*status));
        snprintf(status->fw_master, sizeof(status->fw_master), "vtxtsdk stand-in");
        snprintf(status->fw_slave, sizeof(status->fw_slave), "COM%d %dx%d", dev->port, dev->width, dev->height);
        status->nChannel = 1;
        status->videoSystem = 0;
        rc = 1;
    }
    pthread_mutex_unlock(&g_lock);
    return rc;
}

/* answers the size given to open, which Open takes as the overlay size */
int vtxt_get_overlayStatus(int sdkHandle, int overlayID, vtxtsdk_overlayStatus_t *status)
{
    vtxt_device_t *dev;
    int rc = 0;

    (void)overlayID;
    pthread_mutex_lock(&g_lock);
    dev = device_of(sdkHandle);
    if (dev != NULL && status != NULL)
    {
        status->channel = 1;
        status->width = dev->width;
        status->height = dev->height;
        status->cursorX = dev->cursorX;
        status->cursorY = dev->cursorY;
        rc = 1;
    }
    pthread_mutex_unlock(&g_lock);
    return rc;
}

int vtxt_raw_cls(int sdkHandle, int overlayID)
{
    vtxt_device_t *dev;

    (void)overlayID;
    pthread_mutex_lock(&g_lock);
    dev = device_of(sdkHandle);
    if (dev != NULL)
    {
        memset(dev->grid, ' ', (size_t)dev->width * dev->height);
        dev->cursorX = 0;
        dev->cursorY = 0;
        publish(dev);
    }
    pthread_mutex_unlock(&g_lock);
    return dev != NULL ? 1 : 0;
}

/* writes msg from (cursorX, cursorY) along the row, cut at the right edge */
int vtxt_raw_writeXY(int sdkHandle, int overlayID, int cursorX, int cursorY, const char *msg)
{
    vtxt_device_t *dev;
    int x;

    (void)overlayID;
    pthread_mutex_lock(&g_lock);
    dev = device_of(sdkHandle);
    if (dev == NULL || msg == NULL || cursorX < 0 || cursorY < 0 || cursorY >= dev->height)
    {
        pthread_mutex_unlock(&g_lock);
        return 0;
    }
    for (x = cursorX; *msg != '\0' && x < dev->width; msg++, x++)
        dev->grid[(size_t)cursorY * dev->width + x] = (*msg == '\r' || *msg == '\n') ? ' ' : *msg;
    dev->cursorX = x;
    dev->cursorY = cursorY;
    publish(dev);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

/* planes are kept as a number only: the grid shows every plane */
int vtxt_raw_selectOverlay(int sdkHandle, int overlayID, int overlaySelected)
{
    vtxt_device_t *dev;

    (void)overlayID;
    pthread_mutex_lock(&g_lock);
    dev = device_of(sdkHandle);
    if (dev != NULL)
        dev->overlaySelected = overlaySelected;
    pthread_mutex_unlock(&g_lock);
    return dev != NULL ? 1 : 0;
}

int vtxt_raw_homeCursor(int sdkHandle, int overlayID)
{
    vtxt_device_t *dev;

    (void)overlayID;
    pthread_mutex_lock(&g_lock);
    dev = device_of(sdkHandle);
    if (dev != NULL)
    {
        dev->cursorX = 0;
        dev->cursorY = 0;
    }
    pthread_mutex_unlock(&g_lock);
    return dev != NULL ? 1 : 0;
}
