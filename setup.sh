#!/usr/bin/env bash
# Prepares this machine for the tests and the start: installs Mono and PostgreSQL when missing,
# starts PostgreSQL, creates the role and database that src/App.config names, applies src/schema.sql.
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v mono >/dev/null || ! command -v pg_ctlcluster >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel postgresql >/dev/null
fi

if ! pg_lsclusters -h | grep -q online; then
    pg_ctlcluster $(pg_lsclusters -h | head -n 1 | awk '{print $1, $2}') start
fi

as_postgres() { su postgres -c "psql -v ON_ERROR_STOP=1 -tAc \"$1\""; }
[ "$(as_postgres "SELECT 1 FROM pg_roles WHERE rolname = 'servercluster'")" = 1 ] ||
    as_postgres "CREATE ROLE servercluster LOGIN PASSWORD 'servercluster'"
[ "$(as_postgres "SELECT 1 FROM pg_database WHERE datname = 'servercluster'")" = 1 ] ||
    as_postgres "CREATE DATABASE servercluster OWNER servercluster"

PGPASSWORD=servercluster PGOPTIONS='--client-min-messages=warning' psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U servercluster -d servercluster -f src/schema.sql
