/*
 * Stand-in, not project code: an LD_PRELOAD library that lets Mono's SerialPort use the
 * pseudo-terminal of the KRR-5FH receiver stand-in (krr_receiver.py) as if it were a serial
 * adapter. On a /dev/pts/N descriptor only:
 *  - the modem-line calls (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC) succeed;
 *  - the serial-struct calls (TIOCGSERIAL/TIOCSSERIAL) succeed, so a custom rate such as
 *    1.25 Mbps leaves the terminal speed at B38400, which the stand-in reads as that rate;
 *  - tcsetattr clears PARENB, which a pty cannot keep.
 * Everything else passes through unchanged.
 * Build: gcc -shared -fPIC -o serialpty.so serialpty.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>
#include <termios.h>
#include <sys/ioctl.h>
#include <linux/serial.h>

static int is_pty(int fd)
{
	char path[64], target[64];
	ssize_t n;
	snprintf(path, sizeof path, "/proc/self/fd/%d", fd);
	n = readlink(path, target, sizeof target - 1);
	if (n <= 0)
		return 0;
	target[n] = 0;
	return strncmp(target, "/dev/pts/", 9) == 0;
}

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

	if (is_pty(fd)) {
		switch (request) {
		case TIOCMGET:
			*(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR;
			return 0;
		case TIOCMSET:
		case TIOCMBIS:
		case TIOCMBIC:
			return 0;
		case TIOCGSERIAL:
			memset(arg, 0, sizeof(struct serial_struct));
			((struct serial_struct *)arg)->baud_base = 24000000;
			return 0;
		case TIOCSSERIAL:
			return 0;
		}
	}
	return real_ioctl(fd, request, arg);
}

int tcsetattr(int fd, int actions, const struct termios *t)
{
	static int (*real_tcsetattr)(int, int, const struct termios *);
	struct termios copy = *t;

	if (!real_tcsetattr)
		real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
	if (is_pty(fd))
		copy.c_cflag &= ~PARENB;
	return real_tcsetattr(fd, actions, &copy);
}
