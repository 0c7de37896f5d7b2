/*
 * Stand-in for the modem lines of a serial device, for running the program on a pty pair.
 *
 * Mono opens a serial port and then reads and sets DTR and RTS with the ioctls TIOCMGET, TIOCMSET,
 * TIOCMBIS and TIOCMBIC, which a pty refuses with ENOTTY, so the port fails to open. Loaded with
 * LD_PRELOAD, this library answers just those four with success, and no lines set, where the real
 * call fails with ENOTTY; every other call goes through unchanged.
 *
 * Build: gcc -shared -fPIC -o stubs/libptyioctl.so stubs/ptyioctl.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long int request, ...)
{
    static int (*real_ioctl)(int, unsigned long int, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);

    if (real_ioctl == NULL)
        real_ioctl = (int (*)(int, unsigned long int, void *))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY)
    {
        switch (request)
        {
        case TIOCMGET:
            *(int *)arg = 0;
            return 0;
        case TIOCMSET:
        case TIOCMBIS:
        case TIOCMBIC:
            return 0;
        }
    }
    return result;
}
