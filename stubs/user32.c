/*
 * Stand-in for user32.dll, the Windows input and window calls, done on the X display in
 * DISPLAY: the input through XTest, the window look-ups and messages through Xlib.
 * Only the members that ShinobiClick calls. Built by the Makefile beside it into
 * libuser32.so, which Mono loads through the dllmap in ShinobiClick.exe.config.
 */
#include <stdint.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/extensions/XTest.h>

#define INPUT_MOUSE 0
#define MOUSEEVENTF_MOVE 0x0001
#define MOUSEEVENTF_LEFTDOWN 0x0002
#define MOUSEEVENTF_LEFTUP 0x0004
#define MOUSEEVENTF_RIGHTDOWN 0x0008
#define MOUSEEVENTF_RIGHTUP 0x0010
#define MOUSEEVENTF_ABSOLUTE 0x8000

/* the native INPUT: the union follows type at the alignment of dwExtraInfo, and MOUSEINPUT,
   its largest member, sets the size */
typedef struct
{
    int32_t type;
    struct
    {
        int32_t dx, dy, mouseData, dwFlags, time;
        uintptr_t dwExtraInfo;
    } mi;
} INPUT;

static Display *dpy;

/* the display, opened on first use */
static Display *display(void)
{
    if (dpy == NULL)
    {
        dpy = XOpenDisplay(NULL);
    }
    return dpy;
}

/* presses and releases the buttons named by flags where the pointer is */
static void buttons(int flags)
{
    if (flags & MOUSEEVENTF_LEFTDOWN)
    {
        XTestFakeButtonEvent(dpy, 1, True, CurrentTime);
    }
    if (flags & MOUSEEVENTF_LEFTUP)
    {
        XTestFakeButtonEvent(dpy, 1, False, CurrentTime);
    }
    if (flags & MOUSEEVENTF_RIGHTDOWN)
    {
        XTestFakeButtonEvent(dpy, 3, True, CurrentTime);
    }
    if (flags & MOUSEEVENTF_RIGHTUP)
    {
        XTestFakeButtonEvent(dpy, 3, False, CurrentTime);
    }
}

unsigned int SendInput(unsigned int n, const INPUT *pInputs, int cbSize)
{
    unsigned int i;
    /* as Windows does, a size other than the native INPUT's is refused */
    if (display() == NULL || cbSize != (int)sizeof(INPUT))
    {
        return 0;
    }
    for (i = 0; i < n; i++)
    {
        int32_t type = pInputs[i].type, dx = pInputs[i].mi.dx, dy = pInputs[i].mi.dy;
        int32_t flags = pInputs[i].mi.dwFlags;
        if (type != INPUT_MOUSE)
        {
            continue;
        }
        if ((flags & MOUSEEVENTF_MOVE) && (flags & MOUSEEVENTF_ABSOLUTE))
        {
            /* 0..65535 onto the screen, to the nearest pixel */
            int scr = DefaultScreen(dpy);
            int x = (int)(((int64_t)dx * DisplayWidth(dpy, scr) + 32767) / 65535);
            int y = (int)(((int64_t)dy * DisplayHeight(dpy, scr) + 32767) / 65535);
            XTestFakeMotionEvent(dpy, scr, x, y, CurrentTime);
        }
        buttons(flags);
    }
    XSync(dpy, False);
    return n;
}

void mouse_event(int dwFlags, int dx, int dy, int dwData, intptr_t dwExtraInfo)
{
    if (display() == NULL)
    {
        return;
    }
    buttons(dwFlags);
    XSync(dpy, False);
}

intptr_t WindowFromPoint(int x, int y)
{
    Window root, w, child;
    int cx, cy;
    if (display() == NULL)
    {
        return 0;
    }
    /* descend from the root to the deepest mapped window under the point */
    root = DefaultRootWindow(dpy);
    w = root;
    while (XTranslateCoordinates(dpy, root, w, x, y, &cx, &cy, &child) && child != None)
    {
        w = child;
    }
    return (intptr_t)w;
}

int GetWindowText(intptr_t hWnd, char *lpString, int nMaxCount)
{
    Window w = (Window)hWnd, root, parent, *children;
    unsigned int nchildren;
    char *name;
    if (display() == NULL || nMaxCount <= 0)
    {
        return 0;
    }
    /* that window's title, or that of its nearest titled ancestor */
    while (w != None)
    {
        name = NULL;
        if (XFetchName(dpy, w, &name) && name != NULL && name[0] != '\0')
        {
            strncpy(lpString, name, nMaxCount - 1);
            lpString[nMaxCount - 1] = '\0';
            XFree(name);
            return (int)strlen(lpString);
        }
        if (name != NULL)
        {
            XFree(name);
        }
        if (!XQueryTree(dpy, w, &root, &parent, &children, &nchildren))
        {
            return 0;
        }
        if (children != NULL)
        {
            XFree(children);
        }
        w = (w == root) ? None : parent;
    }
    lpString[0] = '\0';
    return 0;
}

/* the window under w titled txt, as the handle its Mono form knows: the titled window's child */
static Window find(Window w, const char *txt)
{
    Window root, parent, *children, found = None;
    unsigned int nchildren, i;
    char *name;
    if (XFetchName(dpy, w, &name) && name != NULL)
    {
        int same = strcmp(name, txt) == 0;
        XFree(name);
        if (same)
        {
            found = w;
        }
    }
    if (!XQueryTree(dpy, w, &root, &parent, &children, &nchildren))
    {
        return found;
    }
    if (found != None && nchildren > 0)
    {
        found = children[0];
    }
    for (i = 0; found == None && i < nchildren; i++)
    {
        found = find(children[i], txt);
    }
    if (children != NULL)
    {
        XFree(children);
    }
    return found;
}

intptr_t FindWindow(const char *lpClassName, const char *lpWindowName)
{
    if (display() == NULL || lpWindowName == NULL)
    {
        return 0;
    }
    return (intptr_t)find(DefaultRootWindow(dpy), lpWindowName);
}

int PostMessage(intptr_t hWnd, unsigned int Msg, intptr_t wParam, intptr_t lParam)
{
    XEvent ev;
    if (display() == NULL || hWnd == 0)
    {
        return 0;
    }
    /* posted as Mono's Windows Forms posts one to its own windows */
    memset(&ev, 0, sizeof(ev));
    ev.xclient.type = ClientMessage;
    ev.xclient.window = (Window)hWnd;
    ev.xclient.message_type = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = (long)hWnd;
    ev.xclient.data.l[1] = (long)Msg;
    ev.xclient.data.l[2] = (long)wParam;
    ev.xclient.data.l[3] = (long)lParam;
    XSendEvent(dpy, (Window)hWnd, False, NoEventMask, &ev);
    XSync(dpy, False);
    return 1;
}
