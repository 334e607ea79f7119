#!/bin/sh
# Stand-in for the application's start script, which is not part of this project: one line
# on standard output saying which folder it runs in, and one line on standard error.
echo "certifio-manager runs in $(pwd)"
echo "certifio-manager: a line on standard error" >&2
