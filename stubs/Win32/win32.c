/* Stand-in for the Windows libraries user32, gdi32 (and the few kernel32 and ole32 entry points beside them)
 * that the WinForms parts call where they run under Mono: 047's OutlookBar and 019's layout panel (DragDetect),
 * 019's drag images and selection rectangle (GDI), 016's DropDownForm (MsgWaitForMultipleObjects), 027's
 * CenterWinDialog and ApplicationStartUpTools, ImageHelper (DeleteObject), 014's DomHost (CoInitialize).
 * Mono maps the DLL names to this library through the <dllmap> entries of dllmap.config (build.sh copies it
 * beside each calling assembly). Each function does the plainest thing that lets the calling code go on:
 * DragDetect follows the X pointer, the drawing calls succeed and draw nothing, the window functions find no
 * window. Built by build.sh with the system's C compiler; X11 and libgdiplus are opened at run time. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/syscall.h>

typedef int BOOL;
typedef struct { int x, y; } POINT;
typedef struct { int left, top, right, bottom; } RECT;
typedef BOOL (*WNDENUMPROC)(void *hwnd, void *lparam);

/* ---- X11, opened at run time (DragDetect) ---- */

#define Button1Mask (1 << 8)
typedef void *(*XOpenDisplayFn)(const char *);
typedef unsigned long (*XDefaultRootWindowFn)(void *);
typedef int (*XQueryPointerFn)(void *, unsigned long, unsigned long *, unsigned long *, int *, int *, int *, int *,
                               unsigned int *);
static void *s_display;
static XQueryPointerFn s_queryPointer;

/* The pointer in screen (root window) coordinates and the button mask; false when there is no X display. */
static int query_pointer(unsigned long window, int *x, int *y, unsigned int *mask)
{
    unsigned long root, child;
    int winX, winY;
    if (s_display == NULL) {
        void *x11 = dlopen("libX11.so.6", RTLD_NOW);
        XOpenDisplayFn openDisplay = x11 ? (XOpenDisplayFn)dlsym(x11, "XOpenDisplay") : NULL;
        s_queryPointer = x11 ? (XQueryPointerFn)dlsym(x11, "XQueryPointer") : NULL;
        if (openDisplay == NULL || s_queryPointer == NULL) return 0;
        s_display = openDisplay(NULL);
        if (s_display == NULL) return 0;
    }
    return s_queryPointer(s_display, window, &root, &child, x, y, &winX, &winY, mask);
}

/* As in Windows: waits while the left button is held; true as soon as the pointer leaves the drag rectangle
 * around pt (4 x 4 pixels, SM_CXDRAG/SM_CYDRAG), false when the button is released first. pt is in screen
 * coordinates, as user32's DragDetect takes it. */
BOOL DragDetect(void *hwnd, POINT pt)
{
    int x, y;
    unsigned int mask;
    while (query_pointer((unsigned long)hwnd, &x, &y, &mask)) {
        if ((mask & Button1Mask) == 0) return 0;
        if (abs(x - pt.x) > 2 || abs(y - pt.y) > 2) return 1;
        usleep(10000);
    }
    return 0;
}

/* Mono's message queue cannot be watched from here: a short nap (at most the time given) stands for the wait
 * for input, so the caller's DoEvents loop neither spins nor lags. Answers WAIT_TIMEOUT. */
int MsgWaitForMultipleObjects(int count, int handles, short waitAll, int milliseconds, int wakeMask)
{
    usleep((useconds_t)(milliseconds < 0 || milliseconds > 20 ? 20 : milliseconds) * 1000);
    return 0x102;
}

/* ---- window functions: the thread's windows are Mono's, which this library does not see ---- */

BOOL EnumThreadWindows(int threadId, WNDENUMPROC callback, void *lparam) { return 0; }
int GetClassName(void *hwnd, char *buffer, int length) { if (length > 0) buffer[0] = 0; return 0; }
BOOL GetWindowRect(void *hwnd, RECT *rect) { memset(rect, 0, sizeof *rect); return 0; }
BOOL MoveWindow(void *hwnd, int x, int y, int width, int height, BOOL repaint) { return 0; }
void *FindWindow(const char *className, const char *windowName) { return NULL; }
BOOL SetForegroundWindow(void *hwnd) { return 0; }
BOOL ShowWindow(void *hwnd, int cmdShow) { return 0; }

/* ---- kernel32, ole32 ---- */

int GetCurrentThreadId(void) { return (int)syscall(SYS_gettid); }
int CoInitialize(void *reserved) { return 0; } /* S_OK: there is no COM here, nothing to start */
void CoUninitialize(void) { }

/* ---- gdi32: device contexts that draw into nothing ---- */

/* A device context is a libgdiplus graphics over one shared 1 x 1 bitmap: the callers hand a memory DC to
 * Graphics.FromHdc, which takes it as a libgdiplus graphics. Bitmaps are numbered handles without pixels. */
typedef struct DC { void *graphics; void *selected; struct DC *next; } DC;
static DC *s_dcs;
static void *s_bitmap;
static unsigned long s_nextBitmap = 0x10000;

typedef int (*GdipCreateBitmapFromScan0Fn)(int, int, int, int, void *, void **);
typedef int (*GdipGetImageGraphicsContextFn)(void *, void **);
typedef int (*GdipDeleteGraphicsFn)(void *);
static GdipDeleteGraphicsFn s_deleteGraphics;

static void *create_dc(void)
{
    static GdipGetImageGraphicsContextFn getContext;
    void *graphics = NULL;
    DC *dc;
    if (s_bitmap == NULL) {
        void *gdiplus = dlopen("libgdiplus.so.0", RTLD_NOW);
        GdipCreateBitmapFromScan0Fn createBitmap =
            gdiplus ? (GdipCreateBitmapFromScan0Fn)dlsym(gdiplus, "GdipCreateBitmapFromScan0") : NULL;
        getContext = gdiplus ? (GdipGetImageGraphicsContextFn)dlsym(gdiplus, "GdipGetImageGraphicsContext") : NULL;
        s_deleteGraphics = gdiplus ? (GdipDeleteGraphicsFn)dlsym(gdiplus, "GdipDeleteGraphics") : NULL;
        if (createBitmap == NULL || getContext == NULL || s_deleteGraphics == NULL) return NULL;
        if (createBitmap(1, 1, 0, 0x26200A /* 32 bpp ARGB */, NULL, &s_bitmap) != 0) return NULL;
    }
    if (getContext(s_bitmap, &graphics) != 0) return NULL;
    dc = calloc(1, sizeof *dc);
    dc->graphics = graphics;
    dc->next = s_dcs;
    s_dcs = dc;
    return graphics;
}

static DC *find_dc(void *hdc)
{
    DC *dc;
    for (dc = s_dcs; dc != NULL && dc->graphics != hdc; dc = dc->next) { }
    return dc;
}

void *CreateDC(const char *driver, const char *device, const char *output, void *init) { return create_dc(); }
void *CreateCompatibleDC(void *hdc) { return create_dc(); }
void *CreateCompatibleBitmap(void *hdc, int width, int height) { return (void *)s_nextBitmap++; }

BOOL DeleteDC(void *hdc)
{
    DC **link;
    for (link = &s_dcs; *link != NULL; link = &(*link)->next) {
        if ((*link)->graphics == hdc) {
            DC *dc = *link;
            *link = dc->next;
            s_deleteGraphics(dc->graphics);
            free(dc);
            return 1;
        }
    }
    return 0;
}

void *SelectObject(void *hdc, void *object)
{
    DC *dc = find_dc(hdc);
    void *previous;
    if (dc == NULL) return NULL;
    previous = dc->selected;
    dc->selected = object;
    return previous;
}

BOOL DeleteObject(void *object) { return object != NULL; }
BOOL BitBlt(void *dest, int x, int y, int width, int height, void *src, int srcX, int srcY, unsigned int rop)
{
    return 1;
}
BOOL PatBlt(void *hdc, int x, int y, int width, int height, unsigned int rop) { return 1; }
BOOL Rectangle(void *hdc, int left, int top, int right, int bottom) { return 1; }
