/* Stand-in for a serial cable's modem lines: an LD_PRELOAD library that answers the modem-line ioctls
   (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC) on a pseudo-terminal, which has none, so Mono's SerialPort can open
   the socat pty links that stand for /dev/ttyUSB0 and /dev/ttyUSB1. Every other call goes to the C library. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, req);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int rc = real(fd, req, arg);
    if (rc == 0 || (req != TIOCMGET && req != TIOCMSET && req != TIOCMBIS && req != TIOCMBIC)) return rc;
    int *v = arg;
    if (req == TIOCMGET) *v = lines;
    if (req == TIOCMSET) lines = *v;
    if (req == TIOCMBIS) lines |= *v;
    if (req == TIOCMBIC) lines &= ~*v;
    errno = 0;
    return 0;
}
