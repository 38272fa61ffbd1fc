# Moves and clicks the X pointer through XTest, as a player's mouse does: one command a line on
# stdin ("move x y", "down b", "up b"), answered "ok" once the X server has it.
import sys
from Xlib import display, X
from Xlib.ext import xtest

d = display.Display()
for line in sys.stdin:
    c = line.split()
    if c[0] == 'move':
        xtest.fake_input(d, X.MotionNotify, x=int(c[1]), y=int(c[2]))
    elif c[0] == 'down':
        xtest.fake_input(d, X.ButtonPress, int(c[1]))
    elif c[0] == 'up':
        xtest.fake_input(d, X.ButtonRelease, int(c[1]))

    d.sync()
    print('ok', flush=True)
