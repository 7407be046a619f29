#!/bin/sh
# STAND-IN for a learning application that the agent starts: it writes the arguments it was
# given, one a line, into args.txt beside this script, and ends.
printf '%s\n' "$@" > "$(dirname "$0")/args.txt"
