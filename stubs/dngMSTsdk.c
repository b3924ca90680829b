/*
 * Stand-in for dngMSTsdk.dll, the shared-memory link between TELNEREX and the DVR that hosts it
 * (remote mode and the NEXUS record/still requests, used through
 * src/PelnoVo/SyriTixHD/MSTinfo.cs). There is no DVR here: the state is kept in this process,
 * setters store and getters copy back what was stored, messages to the DVR window are answered
 * with success, the provider lists (TPS) are empty and dngDVR_getLiveImage returns 0 bytes, so a
 * NEXUS frame request falls back to nexusStill.jpg. Only the functions the program reaches are
 * here. Built into libdngMSTsdk.so by TELNEREX.csproj.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

/* StringBuilder capacities MSTinfo.cs gives the getters that take no size */
#define MST_EVENT_SB 256
#define MST_DVR_SB 512
#define MST_TEXT_MAX 1024

typedef struct
{
    char name[128];
    int isMaster;
    void *hWnd;
    int msgId;

    /* overlay state (MSTSET_*) */
    int bIsValid;
    int bEnabled, bShowDate, bShowEvent, bShowLabel, bShowComment;
    int iEventDisplayMs;
    int bEventIsShowing;
    int64_t lEventDisplayedAt;
    char szEvent[MST_TEXT_MAX], szLabel[MST_TEXT_MAX], szComment[MST_TEXT_MAX];

    /* DVR state (DVRSET_*) */
    int bDVRIsValid;
    int iCmdId, iCmdStatus;
    char szCmdMessage[MST_TEXT_MAX];
    int dwCaptureNumber, dwEncoderNumber, dwDisplayMode;
    char szCaptureConfig[MST_TEXT_MAX], szEncoderList[MST_TEXT_MAX], szDisplayList[MST_TEXT_MAX];
    char szEncoderConfig[MST_TEXT_MAX];
    int bRecState, iRecFileNo, dwRecTimecode;
    char szRecFilename[MST_TEXT_MAX];
    double dRecFileTimecode;
    int bClipState, iClipFileNo;
    char szClipFilename[MST_TEXT_MAX];
    double dClipFileTimecode;
    int iStillFileNo;
    char szStillFile[MST_TEXT_MAX];
    int dwRecFileDuration, bRecAddDate, bRecAddTime, bRecAddFileno;
    char szRecPath[MST_TEXT_MAX], szRecTemplate[MST_TEXT_MAX], szRecFirstFile[MST_TEXT_MAX];
    char szClipPath[MST_TEXT_MAX], szClipTemplate[MST_TEXT_MAX], szClipFirstFile[MST_TEXT_MAX];
    char szStillPath[MST_TEXT_MAX], szStillTemplate[MST_TEXT_MAX], szStillFirstFile[MST_TEXT_MAX];
} mst_instance_t;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;

/* stores a string argument, cut to the field (at a UTF-8 character boundary) */
static void store(char *dst, const char *src)
{
    size_t n = src != NULL ? strlen(src) : 0;

    if (n >= MST_TEXT_MAX)
    {
        n = MST_TEXT_MAX - 1;
        while (n > 0 && ((unsigned char)src[n] & 0xC0) == 0x80)
            n--;
    }
    if (n > 0)
        memcpy(dst, src, n);
    dst[n] = '\0';
}

/* copies a stored string into an out buffer of size chars, cut to fit with its terminator */
static void fetch(char *dst, int size, const char *src)
{
    size_t n = strlen(src);

    if (dst == NULL || size <= 0)
        return;
    if (n >= (size_t)size)
    {
        n = (size_t)size - 1;
        while (n > 0 && ((unsigned char)src[n] & 0xC0) == 0x80)
            n--;
    }
    memcpy(dst, src, n);
    dst[n] = '\0';
}

#define SETOUT(p, v) do { if ((p) != NULL) *(p) = (v); } while (0)

void *dngTELNEREX_Open(const char *pShmToken, int bOpenAsMaster, void *hWnd, int msgId)
{
    mst_instance_t *inst = calloc(1, sizeof(*inst));

    if (inst == NULL)
        return NULL;
    if (pShmToken != NULL)
        strncpy(inst->name, pShmToken, sizeof(inst->name) - 1);
    inst->isMaster = bOpenAsMaster;
    inst->hWnd = hWnd;
    inst->msgId = msgId;
    return inst;
}

int dngTELNEREX_Close(void *pInstance)
{
    if (pInstance == NULL)
        return 0;
    free(pInstance);
    return 1;
}

int dngTELNEREX_getIsValid(void *pInstance)
{
    mst_instance_t *s = pInstance;
    return s != NULL ? s->bIsValid : 0;
}

int dngTELNEREX_setIsValid(void *pInstance, int bIsValid)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    s->bIsValid = bIsValid;
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_getAll(void *pInstance, int *bEnabled, int *bShowDate, int *bShowEvent, int *bShowLabel,
                       int *bShowComment, int *iEventDisplayMs, int *bEventIsShowing, int64_t *iEventDisplayedAt,
                       char *szEvent, char *szLabel, char *szComment)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    SETOUT(bEnabled, s->bEnabled);
    SETOUT(bShowDate, s->bShowDate);
    SETOUT(bShowEvent, s->bShowEvent);
    SETOUT(bShowLabel, s->bShowLabel);
    SETOUT(bShowComment, s->bShowComment);
    SETOUT(iEventDisplayMs, s->iEventDisplayMs);
    SETOUT(bEventIsShowing, s->bEventIsShowing);
    SETOUT(iEventDisplayedAt, s->lEventDisplayedAt);
    fetch(szEvent, MST_EVENT_SB, s->szEvent);
    fetch(szLabel, MST_EVENT_SB, s->szLabel);
    fetch(szComment, MST_EVENT_SB, s->szComment);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_setSettings(void *pInstance, int bEnabled, int bShowDate, int bShowEvent, int bShowLabel,
                            int bShowComment, int iEventDisplayMs)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    s->bEnabled = bEnabled;
    s->bShowDate = bShowDate;
    s->bShowEvent = bShowEvent;
    s->bShowLabel = bShowLabel;
    s->bShowComment = bShowComment;
    s->iEventDisplayMs = iEventDisplayMs;
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_setEvent(void *pInstance, int bEventIsShowing, int64_t bEventShownAt,
                         const char *szEvent, const char *szLabel, const char *szComment)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    s->bEventIsShowing = bEventIsShowing;
    s->lEventDisplayedAt = bEventShownAt;
    store(s->szEvent, szEvent);
    store(s->szLabel, szLabel);
    store(s->szComment, szComment);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_setAll(void *pInstance, int bEnabled, int bShowDate, int bShowEvent, int bShowLabel,
                       int bShowComment, int iEventDisplayMs, int bEventIsShowing, int64_t iEventDisplayedAt,
                       const char *szEvent, const char *szLabel, const char *szComment)
{
    return dngTELNEREX_setSettings(pInstance, bEnabled, bShowDate, bShowEvent, bShowLabel, bShowComment, iEventDisplayMs)
        && dngTELNEREX_setEvent(pInstance, bEventIsShowing, iEventDisplayedAt, szEvent, szLabel, szComment);
}

int dngTELNEREX_getDVRIsValid(void *pInstance)
{
    mst_instance_t *s = pInstance;
    return s != NULL ? s->bDVRIsValid : 0;
}

int dngTELNEREX_setDVRIsValid(void *pInstance, int bIsValid)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    s->bDVRIsValid = bIsValid;
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_getDVRConfig(void *pInstance, int *dwCaptureNumber, char *sbCaptureConfig,
                             int *dwEncoderNumber, char *sbEncoderConfig, int *dwDisplayMode, char *sbDisplayList)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    SETOUT(dwCaptureNumber, s->dwCaptureNumber);
    fetch(sbCaptureConfig, MST_DVR_SB, s->szCaptureConfig);
    SETOUT(dwEncoderNumber, s->dwEncoderNumber);
    fetch(sbEncoderConfig, MST_DVR_SB, s->szEncoderList);
    SETOUT(dwDisplayMode, s->dwDisplayMode);
    fetch(sbDisplayList, MST_DVR_SB, s->szDisplayList);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

/* bSetMode is always 1 from the program; the display mode and list are always stored */
int dngTELNEREX_setDVRConfig(void *pInstance, int dwCaptureNumber, const char *szCaptureConfig,
                             int dwEncoderNumber, const char *szEncoderConfig, int bSetMode,
                             int dwDisplayMode, const char *szDisplayList)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    s->dwCaptureNumber = dwCaptureNumber;
    store(s->szCaptureConfig, szCaptureConfig);
    s->dwEncoderNumber = dwEncoderNumber;
    store(s->szEncoderList, szEncoderConfig);
    (void)bSetMode;
    s->dwDisplayMode = dwDisplayMode;
    store(s->szDisplayList, szDisplayList);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_getDVREncoderConfig(void *pInstance, char *sbEncoderConfig, int dwMaxLength)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    fetch(sbEncoderConfig, dwMaxLength, s->szEncoderConfig);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_setDVREncoderConfig(void *pInstance, const char *szEncoderConfig)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    store(s->szEncoderConfig, szEncoderConfig);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_getDVRSettings(void *pInstance, int *dwRecFileDuration, int *bRecAddDate, int *bRecAddTime,
                               int *bRecAddFileno, char *sbRecPath, char *sbRecTemplate, char *sbRecFirstFile,
                               char *sbClipPath, char *sbClipTemplate, char *sbClipFirstFile,
                               char *sbStillPath, char *sbStillTemplate, char *sbStillFirstFile)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    SETOUT(dwRecFileDuration, s->dwRecFileDuration);
    SETOUT(bRecAddDate, s->bRecAddDate);
    SETOUT(bRecAddTime, s->bRecAddTime);
    SETOUT(bRecAddFileno, s->bRecAddFileno);
    fetch(sbRecPath, MST_DVR_SB, s->szRecPath);
    fetch(sbRecTemplate, MST_DVR_SB, s->szRecTemplate);
    fetch(sbRecFirstFile, MST_DVR_SB, s->szRecFirstFile);
    fetch(sbClipPath, MST_DVR_SB, s->szClipPath);
    fetch(sbClipTemplate, MST_DVR_SB, s->szClipTemplate);
    fetch(sbClipFirstFile, MST_DVR_SB, s->szClipFirstFile);
    fetch(sbStillPath, MST_DVR_SB, s->szStillPath);
    fetch(sbStillTemplate, MST_DVR_SB, s->szStillTemplate);
    fetch(sbStillFirstFile, MST_DVR_SB, s->szStillFirstFile);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_setDVRSettings(void *pInstance, int dwRecFileDuration, int bRecAddDate, int bRecAddTime,
                               int bRecAddFileno, const char *sbRecPath, const char *sbRecTemplate,
                               const char *sbRecFirstFile, const char *sbClipPath, const char *sbClipTemplate,
                               const char *sbClipFirstFile, const char *sbStillPath, const char *sbStillTemplate,
                               const char *sbStillFirstFile)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    s->dwRecFileDuration = dwRecFileDuration;
    s->bRecAddDate = bRecAddDate;
    s->bRecAddTime = bRecAddTime;
    s->bRecAddFileno = bRecAddFileno;
    store(s->szRecPath, sbRecPath);
    store(s->szRecTemplate, sbRecTemplate);
    store(s->szRecFirstFile, sbRecFirstFile);
    store(s->szClipPath, sbClipPath);
    store(s->szClipTemplate, sbClipTemplate);
    store(s->szClipFirstFile, sbClipFirstFile);
    store(s->szStillPath, sbStillPath);
    store(s->szStillTemplate, sbStillTemplate);
    store(s->szStillFirstFile, sbStillFirstFile);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_getDVRState(void *pInstance, int *bRecState, int *iRecFileNo, int *dwRecTimecode,
                            char *sbRecFilename, double *dRecFileTimecode, int *bClipState, int *iClipFileNo,
                            char *sbClipFilename, double *dClipFileTimecode, int *iStillFileNo, char *sbStillFile)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    SETOUT(bRecState, s->bRecState);
    SETOUT(iRecFileNo, s->iRecFileNo);
    SETOUT(dwRecTimecode, s->dwRecTimecode);
    fetch(sbRecFilename, MST_DVR_SB, s->szRecFilename);
    SETOUT(dRecFileTimecode, s->dRecFileTimecode);
    SETOUT(bClipState, s->bClipState);
    SETOUT(iClipFileNo, s->iClipFileNo);
    fetch(sbClipFilename, MST_DVR_SB, s->szClipFilename);
    SETOUT(dClipFileTimecode, s->dClipFileTimecode);
    SETOUT(iStillFileNo, s->iStillFileNo);
    fetch(sbStillFile, MST_DVR_SB, s->szStillFile);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_setDVRState(void *pInstance, int bRecState, int iRecFileNo, int dwRecTimecode,
                            const char *sbRecFilename, double dRecFileTimecode, int bClipState, int iClipFileNo,
                            const char *sbClipFilename, double dClipFileTimecode, int iStillFileNo,
                            const char *sbStillFile)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    s->bRecState = bRecState;
    s->iRecFileNo = iRecFileNo;
    s->dwRecTimecode = dwRecTimecode;
    store(s->szRecFilename, sbRecFilename);
    s->dRecFileTimecode = dRecFileTimecode;
    s->bClipState = bClipState;
    s->iClipFileNo = iClipFileNo;
    store(s->szClipFilename, sbClipFilename);
    s->dClipFileTimecode = dClipFileTimecode;
    s->iStillFileNo = iStillFileNo;
    store(s->szStillFile, sbStillFile);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_getDVRCmdReturn(void *pInstance, int *iCommandId, int *iCommandStatus, char *sbReturnMessage)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    SETOUT(iCommandId, s->iCmdId);
    SETOUT(iCommandStatus, s->iCmdStatus);
    fetch(sbReturnMessage, MST_DVR_SB, s->szCmdMessage);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

int dngTELNEREX_setDVRCmdReturn(void *pInstance, int iCommandId, int iCommandStatus, const char *sbReturnMessage)
{
    mst_instance_t *s = pInstance;

    if (s == NULL)
        return 0;
    pthread_mutex_lock(&g_lock);
    s->iCmdId = iCommandId;
    s->iCmdStatus = iCommandStatus;
    store(s->szCmdMessage, sbReturnMessage);
    pthread_mutex_unlock(&g_lock);
    return 1;
}

/* no DVR window to post to: the message is taken as delivered */
int dngTELNEREX_sendDVRWndMsg(void *pInstance, int bMaster, int64_t wParam, int64_t lParam)
{
    (void)bMaster;
    (void)wParam;
    (void)lParam;
    return pInstance != NULL ? 1 : 0;
}

/* no providers are registered here: the list is empty */
int dngTELNEREX_TPS_listProviders(void *hSdk, int maxListSize, char *pProviderList)
{
    (void)hSdk;
    fetch(pProviderList, maxListSize, "");
    return 0;
}

int dngTELNEREX_TPS_listParams(void *hSdk, int providerId, const char *ProviderName, int maxParamListSize,
                               char *pParamList)
{
    (void)hSdk;
    (void)providerId;
    (void)ProviderName;
    fetch(pParamList, maxParamListSize, "");
    return 0;
}

/* no live picture: 0 bytes, so the caller falls back to its still image */
int dngDVR_getLiveImage(const char *szSource, void *pBuffer, int bufferMaxSz, const char *szImageFormat)
{
    (void)szSource;
    (void)pBuffer;
    (void)bufferMaxSz;
    (void)szImageFormat;
    return 0;
}
