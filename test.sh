#!/usr/bin/env bash
# Prepares the machine (setup.sh), then builds the three projects and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
./setup.sh
MONO_IOMAP=all dotnet test AudioVisual.slnx -nologo
