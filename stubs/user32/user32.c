/*
 * Stand-in for the part of Windows' user32.dll that ZOrder calls, for Mono on Linux (X11). It is
 * not user32: it restacks, raises, lowers, shows and hides the real X windows it is given, through
 * a connection of its own to the display of DISPLAY.
 *
 * The handle of a Mono form (Form.Handle) is its client X window, the only child of the form's
 * frame window; the frame is what stacks among its siblings (the MDI children of a parent, or the
 * top-level windows), so every call acts on the frame of the window it is given.
 *
 * Built by src/obroRex.csproj (cc -shared -fPIC ... -lX11) as libuser32.so next to obroRex.exe;
 * obroRex.exe.config maps user32.dll to it.
 */
#include <X11/Xlib.h>
#include <X11/Xutil.h>

#define HWND_TOP 0
#define HWND_BOTTOM 1
#define HWND_TOPMOST (-1)
#define HWND_NOTOPMOST (-2)

#define SWP_NOSIZE 0x0001
#define SWP_NOMOVE 0x0002
#define SWP_NOZORDER 0x0004
#define SWP_SHOWWINDOW 0x0040
#define SWP_HIDEWINDOW 0x0080

#define SW_HIDE 0
#define SW_SHOW 5

static Display *display_;

/* Errors (a window gone, windows that are no siblings) are ignored, as user32 reports them by its
 * return value only. The handler is set around each call alone: Xlib keeps one per process, and
 * Mono's own connection has its own. */
static int ignore_error(Display *display, XErrorEvent *event)
{
    (void)display;
    (void)event;
    return 0;
}

typedef int (*error_handler)(Display *, XErrorEvent *);

static Display *begin(error_handler *previous)
{
    if (display_ == NULL)
        display_ = XOpenDisplay(NULL);
    if (display_ != NULL)
        *previous = XSetErrorHandler(ignore_error);
    return display_;
}

static void end(error_handler previous)
{
    XSync(display_, False);
    XSetErrorHandler(previous);
}

static Window parent_of(Window window, unsigned int *siblings)
{
    Window root = None, parent = None, *children = NULL;
    unsigned int count = 0;
    int found = XQueryTree(display_, window, &root, &parent, &children, &count);
    if (children != NULL)
        XFree(children);
    if (!found || parent == root)
        return None;
    if (siblings != NULL)
    {
        children = NULL;
        *siblings = 0;
        XQueryTree(display_, parent, &root, &root, &children, siblings);
        if (children != NULL)
            XFree(children);
    }
    return parent;
}

/* The frame of a window: up through the parents that hold it alone, below the root. */
static Window frame_of(Window window)
{
    unsigned int siblings;
    Window parent;
    while ((parent = parent_of(window, &siblings)) != None && siblings == 1)
        window = parent;
    return window;
}

/* The window a frame holds: down through the frames that hold a single child. */
static Window client_of(Window window)
{
    for (;;)
    {
        Window root, parent, *children = NULL, only = None;
        unsigned int count = 0;
        if (XQueryTree(display_, window, &root, &parent, &children, &count) && count == 1)
            only = children[0];
        if (children != NULL)
            XFree(children);
        if (only == None)
            return window;
        window = only;
    }
}

/* SetWindowPos: stacks the window (unless SWP_NOZORDER) at the top, at the bottom, or right below
 * hWndInsertAfter; moves and sizes it unless told not to; shows or hides it when asked. */
int SetWindowPos(int hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, unsigned int uFlags)
{
    error_handler previous;
    Window frame;
    if (begin(&previous) == NULL || hWnd == 0)
        return 0;
    frame = frame_of((Window)(unsigned int)hWnd);
    if (!(uFlags & SWP_NOZORDER))
    {
        if (hWndInsertAfter == HWND_TOP || hWndInsertAfter == HWND_TOPMOST)
            XRaiseWindow(display_, frame);
        else if (hWndInsertAfter == HWND_BOTTOM)
            XLowerWindow(display_, frame);
        else if (hWndInsertAfter != HWND_NOTOPMOST)
        {
            XWindowChanges changes;
            changes.sibling = frame_of((Window)(unsigned int)hWndInsertAfter);
            changes.stack_mode = Below;
            if (changes.sibling != frame)
                XConfigureWindow(display_, frame, CWSibling | CWStackMode, &changes);
        }
    }
    if (!(uFlags & SWP_NOMOVE))
        XMoveWindow(display_, frame, X, Y);
    if (!(uFlags & SWP_NOSIZE) && cx > 0 && cy > 0)
        XResizeWindow(display_, frame, (unsigned int)cx, (unsigned int)cy);
    if (uFlags & SWP_SHOWWINDOW)
        XMapWindow(display_, frame);
    if (uFlags & SWP_HIDEWINDOW)
        XUnmapWindow(display_, frame);
    end(previous);
    return 1;
}

/* GetTopWindow: the child of hWnd (of the root for 0) at the top of the stacking order, as the
 * handle its frame holds; 0 when it has none. */
int GetTopWindow(int hWnd)
{
    error_handler previous;
    Window root, parent, *children = NULL, top = None;
    unsigned int count = 0;
    if (begin(&previous) == NULL)
        return 0;
    if (XQueryTree(display_, hWnd == 0 ? DefaultRootWindow(display_) : (Window)(unsigned int)hWnd, &root, &parent, &children, &count))
    {
        if (count > 0)
            top = client_of(children[count - 1]);
        if (children != NULL)
            XFree(children);
    }
    end(previous);
    return (int)top;
}

/* GetForegroundWindow: the top-level window holding the input focus, as the handle its frame
 * holds; 0 when none has it. */
int GetForegroundWindow(void)
{
    error_handler previous;
    Window focus, parent;
    int revert;
    if (begin(&previous) == NULL)
        return 0;
    XGetInputFocus(display_, &focus, &revert);
    if (focus == None || focus == PointerRoot)
        focus = None;
    else
    {
        while ((parent = parent_of(focus, NULL)) != None)
            focus = parent;
        focus = client_of(focus);
    }
    end(previous);
    return (int)focus;
}

/* SetForegroundWindow: raises the window and gives it the input focus. */
int SetForegroundWindow(int hwnd)
{
    error_handler previous;
    if (begin(&previous) == NULL || hwnd == 0)
        return 0;
    XRaiseWindow(display_, frame_of((Window)(unsigned int)hwnd));
    XSetInputFocus(display_, (Window)(unsigned int)hwnd, RevertToParent, CurrentTime);
    end(previous);
    return 1;
}

/* ShowWindow: SW_HIDE unmaps the window, any other command maps it, and SW_SHOW raises it too;
 * the result tells whether it was visible before. */
int ShowWindow(void *hWnd, int nCmdShow)
{
    error_handler previous;
    XWindowAttributes attributes;
    Window frame;
    int wasVisible = 0;
    if (begin(&previous) == NULL || hWnd == NULL)
        return 0;
    frame = frame_of((Window)(unsigned long)hWnd);
    if (XGetWindowAttributes(display_, frame, &attributes))
        wasVisible = attributes.map_state == IsViewable;
    if (nCmdShow == SW_HIDE)
        XUnmapWindow(display_, frame);
    else
    {
        XMapWindow(display_, frame);
        if (nCmdShow == SW_SHOW)
            XRaiseWindow(display_, frame);
    }
    end(previous);
    return wasVisible;
}
