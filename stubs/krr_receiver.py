#!/usr/bin/env python3
"""Stand-in, not project code: a KRR-5FH receiver on a pseudo-terminal.

It links the pty's slave to a serial port name (default /dev/ttyUSB0), registers the device in
Mono's registry folder as a Windows driver would (Enum key with FriendlyName and a
"Device Parameters" subkey holding PortName), and answers what KRRClass sends:
  every byte sent comes back first (single-wire echo), then the reply;
  BF 00                -> 3F 00, rate pair (115200: 00 0A, 1.25 Mbps: 00 00), ID pair 01 0F
  DF 00 r1 r2 01 0F    -> 5F 00, then it runs at the rate written
  BF 7F 00 07          -> 3F 7F 00 07, then seven values as high/low nibble byte pairs:
                          buttons high byte, buttons low byte, PA1..PA4, and an unused one
It answers only while the port runs at its rate (B38400 on the pty marks the custom 1.25 Mbps
that serialpty.so leaves), otherwise it stays silent. The held buttons and analog values come
from a state file, read again on every data request:
  buttons=0x0000  pa1=0  pa2=0  pa3=0  pa4=0  id=31   (one per line)
id is the receiver's ID; another value makes it answer as another receiver.
SIGSTOP silences it with the port still open (a receiver switched off); SIGCONT resumes.
"""
import argparse, os, pty, select, signal, sys, termios, tty

RATES = {115200: (0x00, 0x0A), 1250000: (0x00, 0x00)}
SPEEDS = {termios.B115200: 115200, termios.B38400: 1250000}


def read_state(path):
    state = {"buttons": 0, "pa1": 0, "pa2": 0, "pa3": 0, "pa4": 0, "id": 31}
    try:
        with open(path) as f:
            for line in f:
                if "=" in line:
                    key, value = line.split("=", 1)
                    state[key.strip()] = int(value.strip(), 0)
    except (OSError, ValueError):
        pass
    return state


def nibbles(value):
    return [(value >> 4) & 0x0F, value & 0x0F]


def register(registry, port):
    key = os.path.join(registry, "LocalMachine", "system", "currentcontrolset", "enum", "usb",
                       "krr5fh", "0000")
    params = os.path.join(key, "device parameters")
    os.makedirs(params, exist_ok=True)
    with open(os.path.join(key, "values.xml"), "w") as f:
        f.write('<values>\n<value name="FriendlyName" type="string">KRR-5FH receiver</value>\n</values>\n')
    with open(os.path.join(params, "values.xml"), "w") as f:
        f.write('<values>\n<value name="PortName" type="string">%s</value>\n</values>\n' % port)
    # Mono lowercases key folders; the Windows spelling is what ManagedDevices looks for.
    link = os.path.join(key, "Device Parameters")
    if not os.path.lexists(link):
        os.symlink("device parameters", link)


def answer(cmd, rate, state):
    """The reply to one whole command, and the rate to run at afterwards."""
    rid = 0x20 + state["id"]
    if cmd == [0xBF, 0x00]:
        return [rid, 0x00] + list(RATES[rate]) + [0x01, 0x0F], rate
    if cmd[:2] == [0xDF, 0x00]:
        new_rate = [r for r, pair in RATES.items() if list(pair) == cmd[2:4]]
        return [0x40 + state["id"], 0x00], (new_rate[0] if new_rate else rate)
    data = []
    for value in (state["buttons"] >> 8, state["buttons"] & 0xFF,
                  state["pa1"], state["pa2"], state["pa3"], state["pa4"], 0):
        data += nibbles(value)
    return [rid, 0x7F, 0x00, 0x07] + data, rate


def command_length(buf):
    if buf[0] == 0xDF:
        return 6
    if buf[0] == 0xBF and len(buf) > 1:
        return 4 if buf[1] == 0x7F else 2
    return 2 if buf[0] == 0xBF else 0


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("state", help="state file (buttons, pa1..pa4, id)")
    ap.add_argument("--port", default="/dev/ttyUSB0")
    ap.add_argument("--registry", default=os.environ.get("MONO_REGISTRY_PATH"))
    ap.add_argument("--rate", type=int, default=115200, choices=sorted(RATES))
    args = ap.parse_args()

    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.islink(args.port):
        os.remove(args.port)
    elif os.path.exists(args.port):
        sys.exit("%s exists and is not a link: choose another --port" % args.port)
    os.symlink(os.ttyname(slave), args.port)
    if args.registry:
        register(args.registry, args.port)
    if not os.path.exists(args.state):
        with open(args.state, "w") as f:
            f.write("buttons=0x0000\npa1=0\npa2=0\npa3=0\npa4=0\n")
    print("KRR-5FH receiver stand-in on %s (%s), state file %s" % (args.port, os.ttyname(slave), args.state),
          flush=True)

    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    rate, buf = args.rate, []
    try:
        while True:
            select.select([master], [], [])
            data = os.read(master, 256)
            if SPEEDS.get(termios.tcgetattr(master)[5]) != rate:
                buf = []
                continue
            os.write(master, data)
            buf += list(data)
            while buf:
                n = command_length(buf)
                if n == 0:
                    buf.pop(0)
                    continue
                if len(buf) < n:
                    break
                reply, rate = answer(buf[:n], rate, read_state(args.state))
                os.write(master, bytes(reply))
                del buf[:n]
    except KeyboardInterrupt:
        pass
    finally:
        if os.path.islink(args.port):
            os.remove(args.port)


if __name__ == "__main__":
    sys.exit(main())
