/* Stand-in for the Windows calls of ScreenAdapter (user32.dll, kernel32.dll), which Linux lacks:
   one top-level window for the calling process. ShowWindow keeps and prints its new state;
   SetLastError sets errno, where .NET reads the last error on Linux. Built as both libraries. */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <unistd.h>

typedef int (*WNDENUMPROC)(void *hwnd, uint32_t lParam);

static void *const window = (void *)1;
static int state = 1;

int ShowWindow(void *hwnd, int nCmdShow)
{
    static const char *names[] = {"", "restored", "minimised", "maximised"};
    if (hwnd != window || nCmdShow < 1 || nCmdShow > 3) return 0;
    state = nCmdShow;
    printf("window %s\n", names[state]);
    fflush(stdout);
    return 1;
}

void *GetForegroundWindow(void) { return window; }

int EnumWindows(WNDENUMPROC lpEnumFunc, uint32_t lParam) { return lpEnumFunc(window, lParam); }

void *GetParent(void *hWnd) { return NULL; }

uint32_t GetWindowThreadProcessId(void *hWnd, uint32_t *lpdwProcessId)
{
    *lpdwProcessId = (uint32_t)getpid();
    return (uint32_t)getpid();
}

void SetLastError(uint32_t dwErrCode) { errno = (int)dwErrCode; }
