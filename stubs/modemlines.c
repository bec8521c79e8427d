/*
 * 替身（stand-in）：串口适配器的调制解调器控制线（RTS/DTR/CTS...）。
 * 伪终端（pty）不支持TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC，Mono的SerialPort.Open设置RTS时会失败
 * （IOException "Inappropriate ioctl for device"）。本库用LD_PRELOAD载入程序：这四个请求在真实调用
 * 失败时按成功返回（TIOCMGET报告DSR、CTS、CD有效），其它调用原样转给系统。
 * 构建：gcc -shared -fPIC -o modemlines.so modemlines.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
        result = 0;
    }
    return result;
}
