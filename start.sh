#!/usr/bin/env bash
# Starts Welnenix as a user runs it: builds, starts the stand-in services in the background (SQL Server on
# 127.0.0.1:1433 with the legacy instance <host>\WELNENIX_SQL on port 1435, the MSL connectivity service, the ICD-10
# lookup service on 127.0.0.1:5100), then Welnenix.exe
# under Mono with the server and login on its command line. Extra arguments go to Welnenix.exe; with --ask first, no
# credentials are passed, so the program uses its saved credential file or asks for one in its credentials dialog.
# WELNENIX_DATA (default ~/.welnenix) keeps the databases (sql/, and sql-WELNENIX_SQL/ for the legacy instance);
# WELNENIX_SA_PASSWORD (default below) is sa's password. The tutorial practice's files are made when missing.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Welnenix.slnx -v q -nologo >/dev/null
data=${WELNENIX_DATA:-$HOME/.welnenix}
sa=${WELNENIX_SA_PASSWORD:-Welnenix#2026}
mkdir -p "$data/sql"
[ -f "$data/sql/Welnenix Tutorial.dat" ] || mono stubs/WelnenixSetup/bin/Debug/WelnenixSetup.exe tutorial "$data/sql" "$sa"
pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
mono stubs/SqlServer/bin/Debug/SqlServer.exe "$data/sql" "$sa" WELNENIX_SQL "$data/sql-WELNENIX_SQL" 1435 & pids+=($!)
(cd stubs/MSLService/bin/Debug && exec mono MSLService.exe) & pids+=($!)
(cd stubs/Icd10Lookup/bin/Debug && exec mono Icd10Lookup.exe 5100) & pids+=($!)
sleep 2
cd Welnenix/bin/Debug
if [ "${1:-}" = --ask ]; then shift; mono Welnenix.exe "$@"
else mono Welnenix.exe /Server:127.0.0.1 /Login:sa "/Password:$sa" "$@"; fi
