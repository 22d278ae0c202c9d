#!/usr/bin/env bash
# The start: prepares the machine, adds the sample's users and contacts, starts the PBX stand-in on
# 127.0.0.1 with stubs/pbx, and runs the service under Mono in run/ until Enter or end of input.
set -euo pipefail
cd "$(dirname "$0")"
./setup.sh
PGPASSWORD=servercluster psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U servercluster -d servercluster -f stubs/pbx/cluster.sql
dotnet build -nologo -v q src/AudioVisual.csproj
mkdir -p run
cd run
mono ../src/bin/Debug/net48/Stubs.exe 18080 ../stubs/pbx &
trap "kill $!" EXIT
MONO_IOMAP=all mono ../src/bin/Debug/net48/PELDEBEX.ServerCluster.AudioVisual.exe
