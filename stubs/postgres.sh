#!/usr/bin/env bash
# Stand-in for the farm's SQL Server: starts Debian's PostgreSQL cluster on loopback when it is down and makes the
# role the starting farm names (DatabaseAccount spadev, may create databases). Run as root.
set -e
read -r version cluster status <<< "$(pg_lsclusters --no-header | awk 'NR==1 {print $1, $2, $4}')"
[ "$status" = "online" ] || pg_ctlcluster "$version" "$cluster" start
runuser -u postgres -- psql -q -c "DO \$\$ BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'spadev') THEN CREATE ROLE spadev LOGIN CREATEDB PASSWORD 'spadev'; END IF; END \$\$;"
